/*
 * Defines the argument (X) and value (Y) axis bases of an XY diagram, a secondary Y axis that a
 * designer can create and serialize, and the typed collections that hold secondary axes on a
 * diagram. The X and Y bases differ only in constant defaults, in how they report Vertical, and in
 * which X- or Y-specific tickmarks, title and range objects their factory overrides hand to the
 * Axis base. Orientation is not stored. It is read from the owning XYDiagram's Rotated flag on
 * every access, so the two bases always report opposite Vertical values for the same diagram.
 */
using System;
using System.ComponentModel;
using DevExpress.Data.Utils;
using System.ComponentModel.Design.Serialization;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts {
	#region AxisXBase
	public abstract class AxisXBase : Axis {
		protected internal override int DefaultMinorCount {
			get {
				return 4;
			}
		}
		protected internal override bool IsValuesAxis {
			get {
				return false;
			}
		}
		protected internal override bool Vertical {
			get {
				// The cast is unchecked, so Diagram must already be an XYDiagram when this is
				// read. In an unrotated diagram the X axis is horizontal.
				return ((XYDiagram)Diagram).Rotated;
			}
		}
		protected override double GridSpacingFactor {
			get {
				return 50;
			}
		}
		protected AxisXBase(string name, XYDiagram diagram) : base(name, diagram) {
		}
		protected override Tickmarks CreateTickmarks() {
			return new TickmarksX(this);
		}
		protected override AxisTitle CreateAxisTitle() {
			return new AxisTitleX(this);
		}
		protected override AxisRange CreateAxisRange() {
			return new AxisXRange(this);
		}
		protected override AxisRange CreateMaximumAxisRange() {
			return new MaximumAxisXRange(this);
		}
	}
	#endregion

	#region AxisYBase
	public abstract class AxisYBase : Axis {
		protected internal override int DefaultMinorCount {
			get {
				return 2;
			}
		}
		protected internal override bool IsValuesAxis {
			get {
				return true;
			}
		}
		protected internal override bool Vertical {
			get {
				// This is the negation of the X rule: the value axis is vertical in an unrotated
				// diagram and horizontal in a rotated one.
				return !((XYDiagram)Diagram).Rotated;
			}
		}
		protected override double GridSpacingFactor {
			get {
				return 30;
			}
		}
		protected AxisYBase(string name, XYDiagram diagram) : base(name, diagram) {
		}
		protected override Tickmarks CreateTickmarks() {
			return new TickmarksY(this);
		}
		protected override AxisTitle CreateAxisTitle() {
			return new AxisTitleY(this);
		}
		protected override AxisRange CreateAxisRange() {
			return new AxisYRange(this);
		}
		protected override AxisRange CreateMaximumAxisRange() {
			return new MaximumAxisYRange(this);
		}
	}
	#endregion

	#region SecondaryAxisY
	[TypeConverter(typeof(SecondaryAxisY.TypeConverter))]
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class SecondaryAxisY : AxisYBase, ISupportInitialize {
		#region TypeConverter
		/// <summary>
		/// Lets the designer emit a constructor call for a SecondaryAxisY. The InstanceDescriptor
		/// names the public parameterless constructor with no arguments, and isComplete false tells
		/// the serializer that the rest of the axis state must still be written separately.
		/// </summary>
		internal class TypeConverter : DevExpress.XtraCharts.Design.AxisBaseTypeConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) 
					return true;
				return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					System.Reflection.ConstructorInfo ci = typeof(SecondaryAxisY).GetConstructor(new Type[0]);
					return new InstanceDescriptor(ci, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion
		protected override AxisAlignment DefaultAlignment { get { return AxisAlignment.Far; } }
		/// <summary>
		/// True between ISupportInitialize.BeginInit and EndInit, and reported through the Loading
		/// override. Calls are not counted, so after nested BeginInit calls the first EndInit
		/// already clears it.
		/// </summary>
		bool loading = false;
		[Description("Gets or sets the value used to specify the position of an axis in the diagram. ")]
		[Localizable(true)]
		public override AxisAlignment Alignment
		{
			get { return base.Alignment; }
			// A secondary axis rejects Zero alignment with a localized
			// InvalidAxisAlignmentException before the base setter runs, so the stored alignment
			// stays as it was.
			set { 
				if (value == AxisAlignment.Zero)
					throw new InvalidAxisAlignmentException(ChartLocalizer.GetString(ChartStringId.MsgInvalidZeroAxisAlignment));
				base.Alignment = value;
			}
		}
		protected internal override bool Loading {
			get { return loading; }
		}

		SecondaryAxisY(string name, XYDiagram diagram) : base(name, diagram) {
		}

		void ISupportInitialize.BeginInit() {
			loading = true;
		}
		void ISupportInitialize.EndInit() {
			loading = false;
		}
		/// <summary>
		/// Follows the designer ShouldSerialize convention: Alignment is written to code only when
		/// it differs from Far, the secondary axis default.
		/// </summary>
		bool ShouldSerializeAlignment() {
			return !(Alignment == DefaultAlignment);
		}

		/// <summary>
		/// Passes a null diagram, so members that cast Diagram, such as Vertical, need Diagram to
		/// be set first.
		/// </summary>
		public SecondaryAxisY(string name) : this(name, null) {
		}
		public SecondaryAxisY() : this(String.Empty, null) {
		}
		protected override ChartElement CreateObjectForClone() {
			return new SecondaryAxisY();
		}
		protected override GridLines CreateGridLines() {
			return new SecondaryGridLinesY(this);
		}
	}
	#endregion

	public class InvalidAxisAlignmentException : Exception {
		public InvalidAxisAlignmentException(string message) : base(message) { }
	}

	#region SecondaryAxisCollections
	public abstract class SecondaryAxisCollection : ChartElementNamedCollection {
		internal XYDiagram Owner { get { return (XYDiagram)base.Owner; } }
		/// <summary>
		/// Builds a new array of names in list order on each read; casting each entry to Axis
		/// assumes the list holds only axes.
		/// </summary>
		internal string[] Names {
			get {
				string[] names = new string[Count];
				for (int i = 0; i < Count; i++)
					names[i] = ((Axis)List[i]).Name;
				return names;
			}
		}
		public Axis this[int index] { get { return (Axis)List[index]; } }

		internal SecondaryAxisCollection(XYDiagram diagram) : base(diagram) {
		}

		/// <summary>
		/// A match counts when obj is one of the axes itself or when an axis's own Contains reports
		/// it, so child elements of an axis are found too.
		/// </summary>
		internal bool ContainsWithChildren(object obj) {
			for ( int n = 0; n < Count; n++ ) {
				if (List[n] == obj) return true;
				if (((Axis)List[n]).Contains(obj)) return true;
			}
			return false;
		}
		public void AddRange(Axis[] coll) {
		    base.AddRange(coll);
		}
		public void Remove(Axis axis) {
			base.Remove(axis);
		}
		public bool Contains(Axis axis) {
			return base.Contains(axis);
		} 
		public Axis GetAxisByName(string name) {
			return (Axis)GetElementByName(name);
		}
	}

	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartCollectionSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class SecondaryAxisXCollection : SecondaryAxisCollection {
		protected override string NamePrefix { get { return "secondaryAxisX"; } }
		/// <summary>
		/// This indexer returns the typed axis by casting the List entry to SecondaryAxisX.
		/// </summary>
		[Description("Provides indexed access to individual items in the collection.")]
		public SecondaryAxisX this[int index] { get { return (SecondaryAxisX)List[index]; } }

		internal SecondaryAxisXCollection(XYDiagram diagram) : base(diagram) {
		}

		public int Add(SecondaryAxisX axis) {
			return base.Add(axis);
		}
		public void AddRange(SecondaryAxisX[] coll) {
			base.AddRange(coll);
		}
		public void Remove(SecondaryAxisX axis) {
			base.Remove(axis);
		}
		public bool Contains(SecondaryAxisX axis) {
			return base.Contains(axis);
		} 
	}
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartCollectionSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class SecondaryAxisYCollection : SecondaryAxisCollection {
		protected override string NamePrefix { get { return "secondaryAxisY"; } }
		[Description("Provides indexed access to individual items in the collection.")]
		public SecondaryAxisY this[int index] { get { return (SecondaryAxisY)List[index]; } }

		internal SecondaryAxisYCollection(XYDiagram diagram) : base(diagram) {
		}

		public int Add(SecondaryAxisY axis) {
			return base.Add(axis);
		}
		public void AddRange(SecondaryAxisY[] coll) {
			base.AddRange(coll);
		}
		public void Remove(SecondaryAxisY axis) {
			base.Remove(axis);
		}
		public bool Contains(SecondaryAxisY axis) {
			return base.Contains(axis);
		} 
	}
	#endregion
}
