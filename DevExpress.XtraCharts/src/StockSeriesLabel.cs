/*
 * Defines the label for stock series: hidden from construction, with fixed colors and no
 * appearance object, plus a designer converter that rebuilds it from its parameterless
 * constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraCharts.Native;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Globalization;

namespace DevExpress.XtraCharts {
	[
	DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", 
	"System.ComponentModel.Design.Serialization.CodeDomSerializer"),
	TypeConverter(typeof(StockSeriesLabel.TypeConverter))
	]
	public class StockSeriesLabel : SimpleSeriesLabel {
		/// <summary>
		/// Null, so this label has no appearance object of its own; the fixed Actual colors below
		/// apply instead.
		/// </summary>
		protected internal override SeriesLabelAppearance LabelAppearance { 
			get { return null; } 
		}
		protected internal override Color ActualBackColor {
			get { return Color.White; }
		}
		protected internal override Color ActualTextColor {
			get { return Color.Empty; }
		}
		protected internal override Color ActualBorderColor {
			get { return Color.Empty; }
		}
		/// <summary>
		/// Always true, so Visible is serialized even while it still holds the false set by the
		/// constructor.
		/// </summary>
		protected override bool ShouldSerializeVisible() { 
			return true; 
		}
		public StockSeriesLabel() {
			SetVisible(false);
		}
		protected override ChartElement CreateObjectForClone() {
			return new StockSeriesLabel();
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// The other object must be a StockSeriesLabel before base state is compared, so a label of
		/// another type with equal settings never equals this one.
		/// </summary>
		public override bool Equals(object obj) {
			StockSeriesLabel label = obj as StockSeriesLabel;
			return label != null && base.Equals(obj);
		}
		internal class TypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo ctorInfo = typeof(StockSeriesLabel).GetConstructor(new Type[0]);
					// isComplete is false, so the designer serializer emits the parameterless
					// constructor call and then writes changed properties as separate statements.
					return new InstanceDescriptor(ctorInfo, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
