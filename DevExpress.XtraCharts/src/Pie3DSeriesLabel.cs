/*
 * Label for 3D pie series that takes its colors from the Pie3DSeriesViewAppearance of the
 * appearance currently in effect. It hides the inherited Shadow from designers and editors and
 * supplies cloning and designer code generation. The type converter describes any instance as a
 * call to the parameterless constructor. Generated code therefore recreates the label through that
 * constructor and writes property values as separate statements.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Design;

namespace DevExpress.XtraCharts {
	/// <summary>
	/// The serializer is named by an assembly-qualified string that is resolved when the designer
	/// loads it.
	/// </summary>
	[
	TypeConverter(typeof(Pie3DSeriesLabel.Pie3DSeriesLabelTypeConverter)),
	DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")
	]
	public class Pie3DSeriesLabel : PieSeriesLabel
	{
		protected internal override SeriesLabelAppearance LabelAppearance {
			get { 
				// The appearance is looked up on every access, so a change of the applied
				// appearance shows without any caching here.
				RootAppearance rootAppearance = CommonUtils.GetActualAppearance(this);
				return rootAppearance.Pie3DSeriesViewAppearance.LabelAppearance; 
			}
		}
		
		/// <summary>
		/// Not applicable
		/// </summary>
		[
		NonTestableProperty,
		Description("Overrides the SimpleSeriesLabel.Shadow property."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new Shadow Shadow {get {return base.Shadow;}}

		/// <summary>
		/// Returns a new label of this exact type so clones stay Pie3DSeriesLabel.
		/// </summary>
		protected override ChartElement CreateObjectForClone() {
            return new Pie3DSeriesLabel();
        }

		internal class Pie3DSeriesLabelTypeConverter : PieSeriesLabelTypeConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				else 
					return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					// An empty type array selects the public parameterless constructor. The false
					// flag marks the description as incomplete, so the remaining properties are
					// serialized separately.
					ConstructorInfo cInfo = typeof(Pie3DSeriesLabel).GetConstructor(new Type[]{});
					return new InstanceDescriptor(cInfo, null, false);
				} 
				else 
					return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
