/*
 * Provides the data label used by 3D line series views. Its appearance is read from the Line3D
 * section of the chart's current root appearance, and its shadow is hidden from designers and
 * serialization. A new label starts hidden, but its visibility is always written out. The nested
 * converter lets design-time code generation recreate a label by calling the parameterless
 * constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	[TypeConverter(typeof(Line3DSeriesLabelTypeConverter))]
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class Line3DSeriesLabel : ConnectorSeriesLabel {
		/// <summary>
		/// The appearance is looked up again on every read rather than stored.
		/// </summary>
		protected internal override SeriesLabelAppearance LabelAppearance { 
			get {
				RootAppearance appearance = CommonUtils.GetActualAppearance(this);
				return appearance.Line3DSeriesViewAppearance.LabelAppearance;
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		NonTestableProperty]
		public new Shadow Shadow { get { return base.Shadow; } }
		/// <summary>
		/// A new label starts hidden.
		/// </summary>
		public Line3DSeriesLabel() : base() {
			SetVisible(false);
		}
		/// <summary>
		/// Returns true every time, so the hidden state set by the constructor is also written out.
		/// </summary>
		protected override bool ShouldSerializeVisible() {
			return true;
		}
		/// <summary>
		/// Cloning builds its copy on an instance of this type, so the copy keeps the 3D line label
		/// type.
		/// </summary>
		protected override ChartElement CreateObjectForClone() {
			return new Line3DSeriesLabel();
		}
		internal class Line3DSeriesLabelTypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
			}
			/// <summary>
			/// For InstanceDescriptor, the label is described as a call to the parameterless
			/// constructor with no arguments. The false flag marks that description as incomplete,
			/// so the label's other properties are serialized separately.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo ci = typeof(Line3DSeriesLabel).GetConstructor(new Type[] {});
					return new InstanceDescriptor(ci, null, false);
				}
				else return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
