/*
 * Places full-stacked area labels at the screen point for each point's argument and a centre value
 * derived from the point's band. Each label is centred on that anchor.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class FullStackedAreasSeriesLabelViewData : SeriesLabelViewData {
		protected override bool CalculateLayout(INativeGraphics gr, XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint) {
			FullStackedAreaSeriesView seriesView = series.View as FullStackedAreaSeriesView;
			if(seriesView == null)
				return false;
			double actualValue = seriesView.GetActualValue(seriesPoint);
			double zeroValue = seriesView.GetZeroValue(seriesPoint);
			// A zero-height band, where the top equals the bottom, gets no label, and layout
			// reports failure.
			if(MathUtils.CompareDoubles(actualValue, zeroValue) == 0)
				return false;
			double argument = series.PointScale.GetPointArgument(seriesPoint);
			// The point is mapped without clipping, so the anchor can fall outside the visible
			// diagram.
			Point originPoint = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, argument, seriesView.CalcCenterValue(actualValue, zeroValue));
			SetAnchorPoint(originPoint);
			SetBounds(new RectangleF(SimpleSeriesLabel.CalcBorderLeftTopPointForCenterDrawing(originPoint, TextSize), TextSize));
			return true;
		}
	}
}
