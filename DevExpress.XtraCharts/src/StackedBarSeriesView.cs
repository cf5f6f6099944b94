/*
 * Builds the stacked-bar series view, which hands all stacking arithmetic to one StackedAlgorithm
 * created in the constructor. Point values, zero levels, per-argument values and the min/max range
 * are all read back from that algorithm, keyed by each point's argument on the series' point
 * scale. The algorithm's tables are filled by PrepareCalculateInteraction, CalculateInteraction
 * and CalcMinMaxValues, so they must run before any of those reads. A nested converter lets
 * designer code serialization recreate the view through its parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts {
	[TypeConverterAttribute(typeof(StackedBarSeriesView.TypeConverter))]
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]	
	public class StackedBarSeriesView : BarSeriesView {
		internal class TypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				// The descriptor has no arguments and isComplete set to false, so the serializer
				// writes the view's properties after the constructor call.
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo constructor = typeof(StackedBarSeriesView).GetConstructor(new Type[] {});
					return new InstanceDescriptor(constructor, null, false);
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		readonly StackedAlgorithm stackedAlgorithm;
		protected internal override object MinValue { get { return stackedAlgorithm.Min; } }
		protected internal override object MaxValue { get { return stackedAlgorithm.Max; } }
		protected internal override object GlobalMinValue { get { return stackedAlgorithm.GlobalMin; } }
		protected internal override object GlobalMaxValue { get { return stackedAlgorithm.GlobalMax; } } 
		protected internal override string StringId { get { return ChartLocalizer.GetString(ChartStringId.SvnStackedBar); } }		
		/// <summary>
		/// Each read builds a new Bitmap from the embedded resource, so the caller owns it and
		/// should dispose it.
		/// </summary>
		protected internal override Image Image {
			get {
				return new Bitmap(
					Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.stackedbars.bmp")
				);
			}
		}
		protected internal override Image SmallImage {
			get {
				return new Bitmap(
					Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.stackedbars_s.bmp")
				);
			}
		}
		protected internal override bool DateTimeValuesSupported { get { return false; } }
		/// <summary>
		/// The cast works because CreateSeriesLabel below supplies a StackedBarSeriesLabel; any
		/// other label type here would throw InvalidCastException.
		/// </summary>
		protected internal new StackedBarSeriesLabel Label { get { return (StackedBarSeriesLabel)base.Label; } }
		protected StackedAlgorithm StackedAlgorithm { get { return stackedAlgorithm; } }
		/// <summary>
		/// CreateStackedAlgorithm is virtual, so a derived override runs before the derived
		/// constructor body and must not rely on state set there.
		/// </summary>
		public StackedBarSeriesView() {
			this.stackedAlgorithm = CreateStackedAlgorithm();
		}
		protected internal override bool ShouldSerialize() { return true; }
		/// <summary>
		/// The point's argument is mapped to a number by the series' point scale and looked up in
		/// the algorithm's table, which GetZeroValue and GetValuesByArgument also read.
		/// </summary>
		protected internal override double GetActualValue(SeriesPoint seriesPoint) {
			return stackedAlgorithm[this.Series.PointScale.GetPointArgument(seriesPoint)].Value;
		}
		protected internal override double GetZeroValue(SeriesPoint seriesPoint) {
			return stackedAlgorithm[this.Series.PointScale.GetPointArgument(seriesPoint)].ZeroValue;
		}
		protected internal override SeriesLabelViewData CreateSeriesLabelViewData() {
			return new StackedBarsSeiesLabelViewData();
		}
		protected internal override void CalcMinMaxValues(double minArgument, double maxArgument) {
			stackedAlgorithm.CalcMinMaxValues(minArgument, maxArgument);
		}
		protected internal override double[] GetValuesByArgument(double argument) {
			// Returns a single-element array holding the stacked value at this argument.
			return new double[] { stackedAlgorithm[argument].Value };
		}
		protected virtual StackedAlgorithm CreateStackedAlgorithm() {
			return new StackedAlgorithm(true);
		}
		protected internal override void PrepareCalculateInteraction(Series[] series) {
			// Takes every series involved, not only this view's, so the algorithm's summary state
			// is cleared before CalculateInteraction runs for this series.
			StackedAlgorithm.ClearSummaryHash(series);
		}
		protected internal override void CalculateInteraction() {
			stackedAlgorithm.CalculateInteractionForIndividualSeries(this.Series);
		}
		protected override ChartElement CreateObjectForClone() {
			return new StackedBarSeriesView();
		}
		protected internal override SimpleSeriesLabel CreateSeriesLabel() {
			return new StackedBarSeriesLabel();
		}
	}
}
