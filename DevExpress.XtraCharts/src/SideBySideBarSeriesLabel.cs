/*
 * Label settings for side-by-side bars, adding a Position that chooses between center and top
 * placement to the connector label. Its appearance comes from the bar view label appearance of the
 * actual root appearance. Position changes are wrapped in Changing and Changed notifications, Top
 * is treated as the default and left out of serialization, and clone and assign carry the position
 * over. The nested converter lets designer code generation create the label through its
 * parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Security.Permissions;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	[TypeConverter(typeof(SideBySideBarSeriesLabel.TypeConverter)),
	DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class SideBySideBarSeriesLabel : ConnectorSeriesLabel {
		/// <summary>
		/// Not set by the constructor, so it starts at the enum's default value.
		/// </summary>
		BarSeriesLabelPosition position;

		protected internal override SeriesLabelAppearance LabelAppearance {
			get {
				RootAppearance appearance = CommonUtils.GetActualAppearance(this);
				return appearance.BarSeriesViewAppearance.LabelAppearance;
			}
		}
		[
		Category("Behavior"),
		Description("Gets or sets a value that specifies the position of bar labels relative to the corresponding bars."),
		RefreshProperties(RefreshProperties.All)
		]
		public BarSeriesLabelPosition Position {
			get { return position; }
			set {
				// Setting the same value returns early, so no change notification fires.
				if (value == position)
					return;
				Changing();
				position = value;
				Changed();
			}
		}

		public SideBySideBarSeriesLabel() : base() {
		}

		private bool ShouldSerializePosition() {
			// Top is treated as the default and is not written out.
			return position != BarSeriesLabelPosition.Top;
		}
		protected internal override bool ShouldSerialize() {
			// The label is serialized if either the base state or the position needs it.
			return base.ShouldSerialize() || ShouldSerializePosition();
		}
		protected override ChartElement CreateObjectForClone() {
			return new SideBySideBarSeriesLabel();
		}
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			// Assigning from another label type copies only the base properties.
			SideBySideBarSeriesLabel label = obj as SideBySideBarSeriesLabel;
			if (label == null)
				return;
			// The field is copied directly, so no Changing or Changed notification is raised here.
			this.position = label.position;
		}

		internal class TypeConverter : System.ComponentModel.ExpandableObjectConverter {
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) { 
				// String conversion is claimed here but is left to the base converter.
				return destinationType == typeof(InstanceDescriptor) || destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if(destinationType == typeof(InstanceDescriptor)) {
					// The descriptor uses the parameterless constructor with no arguments and is
					// not complete, so the serializer writes the properties separately.
					System.Reflection.ConstructorInfo constructor = typeof(SideBySideBarSeriesLabel).GetConstructor(new Type[0]);
					return new InstanceDescriptor(constructor, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
