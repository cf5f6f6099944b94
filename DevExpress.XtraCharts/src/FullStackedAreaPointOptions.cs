/*
 * Point options for full-stacked area series can show each point's value as a percentage worked
 * out by the owning view. When percent display is on, the value comes from
 * FullStackedAreaSeriesView; otherwise, or when the view has no percentage for the point, the base
 * options supply it. The nested converter makes design-time serialization rebuild the options
 * through the parameterless constructor.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using DevExpress.XtraCharts.Design;
using DevExpress.Utils.Design;
using System.Diagnostics;

namespace DevExpress.XtraCharts {
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	[TypeConverter(typeof(FullStackedAreaPointOptions.TypeConverter))]
	public class FullStackedAreaPointOptions : FullStackedPointOptions {
		/// <summary>
		/// The debug assertion flags options attached to any other view type; in release builds the
		/// cast simply yields null.
		/// </summary>
		protected FullStackedAreaSeriesView View { 
			get { 
				FullStackedAreaSeriesView result = SeriesBase.View as FullStackedAreaSeriesView;
				Debug.Assert(result != null, "view can't be null");
				return result;
			} 
		}
		/// <summary>
		/// With ValueAsPercent set, the result is a one-element array holding the view's percentage
		/// for this point.
		/// </summary>
		protected override object[] GetPointValues(SeriesPoint point) {
			if(PercentOptions.ValueAsPercent) {
				double percentValue = View.GetPercentValue(point);
				// double.Equals treats NaN as equal to itself, unlike ==, so this test does catch
				// NaN. That NaN falls through to the base values.
				if(!percentValue.Equals(double.NaN))
					return new object[]{percentValue};
			} 
			return base.GetPointValues(point);
		}
		protected override ChartElement CreateObjectForClone() {
			return new FullStackedAreaPointOptions();
		}
		/// <summary>
		/// Builds on the point-options converter and adds InstanceDescriptor output, which points
		/// at the parameterless constructor.
		/// </summary>
		internal class TypeConverter : DevExpress.XtraCharts.Design.PointOptionsTypeConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo ci = typeof(FullStackedAreaPointOptions).GetConstructor(new Type[] { });
					return new InstanceDescriptor(ci, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
