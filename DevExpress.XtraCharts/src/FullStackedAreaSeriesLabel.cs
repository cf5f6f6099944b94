/*
 * Label class for full-stacked area series. Its appearance comes from the point-series label
 * settings of the actual chart appearance. The nested converter exposes the label as expandable,
 * also reports support for string conversion, and serializes the label through the parameterless
 * constructor. Cloning starts from a new default instance.
 */
using System;

using DevExpress.XtraCharts.Configuration;
using DevExpress.XtraCharts.Native;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using DevExpress.XtraCharts.Designer.Native;
using DevExpress.XtraCharts.Design;

namespace DevExpress.XtraCharts {
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	[TypeConverter(typeof(FullStackedAreaSeriesLabel.TypeConverter)),
	]
	public class FullStackedAreaSeriesLabel : SimpleSeriesLabel {
		internal class TypeConverter : ExpandableObjectConverter {
			/// <summary>
			/// String conversion is only announced here; ConvertTo passes string requests on to
			/// ExpandableObjectConverter's default handling.
			/// </summary>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				return destinationType == typeof(InstanceDescriptor) ||
					destinationType == typeof(string) ||
					base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo ci = typeof(FullStackedAreaSeriesLabel).GetConstructor(new Type[] { });
					return new InstanceDescriptor(ci, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		/// <summary>
		/// Area labels use the point series view's label appearance, not one of their own.
		/// </summary>
		protected internal override SeriesLabelAppearance LabelAppearance { get { return CommonUtils.GetActualAppearance(this).PointSeriesViewAppearance.LabelAppearance; } }
		protected override ChartElement CreateObjectForClone() {
			return new FullStackedAreaSeriesLabel();
		}
	}
}
