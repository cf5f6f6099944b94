/*
 * Label layout for range bars that combines three labels: one centred label owned by this object,
 * plus separate max and min labels. Calculate runs all three and records which succeeded.
 * Diagram-bounds and axis-range corrections then always go to both child labels, but this object's
 * own correction runs only when its own label was calculated.
 */
using System.Drawing;
using DevExpress.XtraCharts.Configuration;
using DevExpress.XtraCharts.Localization;

namespace DevExpress.XtraCharts.Native {
	public class RangeBarSeiesLabelViewData : RangeBarSeiesLabelViewDataBase {
		MaxRangeBarSeiesLabelViewData maxLabelViewData = new MaxRangeBarSeiesLabelViewData();
		MinRangeBarSeiesLabelViewData minLabelViewData = new MinRangeBarSeiesLabelViewData();
		
		/// <summary>
		/// All values pass the filter for this centred label.
		/// </summary>
		protected override ValueFilterMode FilterMode { get { return ValueFilterMode.All; } }
		public MaxRangeBarSeiesLabelViewData MaxLabelViewData { get { return maxLabelViewData; } }
		public MinRangeBarSeiesLabelViewData MinLabelViewData { get { return minLabelViewData; } }
		public RangeBarSeiesLabelViewData() {
		}
		/// <summary>
		/// The centred label is shown only in OneLabel mode; the max and min labels apply their own
		/// visibility rules.
		/// </summary>
		protected override bool IsVisible(RangeBarSeriesLabel label) {
			return label.Kind == RangeBarLabelKind.OneLabel;
		}
		/// <summary>
		/// Midpoint of the bar: with zero 10 and actual 30, the label sits at 10 + 20 / 2 = 20.
		/// </summary>
		protected override double CalcLabelPositionValue(double actualValue, double zeroValue) {
			return zeroValue + (actualValue - zeroValue) / 2;
		}
		protected override Point CalcBorderLeftTopPoint(XYDiagramMapping digramMapping, RangeBarSeriesLabel label, Point origin) {
			return Point.Round(SimpleSeriesLabel.CalcBorderLeftTopPointForCenterDrawing(origin, TextSize));
		}
		/// <summary>
		/// All three calculations run whatever each one returns, so every calculated flag is
		/// refreshed on each pass.
		/// </summary>
		public override SeriesLabelViewDataCalculationResult Calculate(INativeGraphics gr, XYDiagramMapping digramMapping, Series series, SeriesPoint seriesPoint) {
			SeriesLabelViewDataCalculationResult maxPointInDiagram = maxLabelViewData.Calculate(gr, digramMapping, series, seriesPoint);
			SeriesLabelViewDataCalculationResult minPointInDiagram = minLabelViewData.Calculate(gr, digramMapping, series, seriesPoint);
			SeriesLabelViewDataCalculationResult res = base.Calculate(gr, digramMapping, series, seriesPoint);
			maxLabelViewData.SetCalculated(maxPointInDiagram == SeriesLabelViewDataCalculationResult.Calculated);
			minLabelViewData.SetCalculated(minPointInDiagram == SeriesLabelViewDataCalculationResult.Calculated);
			SetCalculated(res == SeriesLabelViewDataCalculationResult.Calculated);
			// Any single calculated label makes the whole result Calculated. Otherwise an
			// out-of-bounds result from any of the three outranks Error; for example, Error,
			// OutboundLabel and Error gives OutboundLabel.
			if (IsCalculated || maxLabelViewData.IsCalculated ||minLabelViewData.IsCalculated)
				return SeriesLabelViewDataCalculationResult.Calculated;
			return((res == SeriesLabelViewDataCalculationResult.OutboundLabel || 
				maxPointInDiagram == SeriesLabelViewDataCalculationResult.OutboundLabel || 
				minPointInDiagram == SeriesLabelViewDataCalculationResult.OutboundLabel) ? SeriesLabelViewDataCalculationResult.OutboundLabel : SeriesLabelViewDataCalculationResult.Error);
		}
		/// <summary>
		/// Child corrections are forwarded unconditionally; each child's own logic handles its
		/// state.
		/// </summary>
		public override void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			maxLabelViewData.CalculateDiagramBoundsCorrection(rectCorrection);
			minLabelViewData.CalculateDiagramBoundsCorrection(rectCorrection);
			if(IsCalculated)
				base.CalculateDiagramBoundsCorrection(rectCorrection);
		}
		public override void PerformAxisRangeCorrection(AxisRangeCorrection correction, bool applyXCorrection, bool applyYCorrection) {
			maxLabelViewData.PerformAxisRangeCorrection(correction, applyXCorrection, applyYCorrection);
			minLabelViewData.PerformAxisRangeCorrection(correction, applyXCorrection, applyYCorrection);
			if(IsCalculated)
				base.PerformAxisRangeCorrection(correction, applyXCorrection, applyYCorrection);
		}
	}
}
