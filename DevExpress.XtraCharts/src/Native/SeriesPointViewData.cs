/*
 * Holds the drawing state for one display point of a series: the point itself, its own copy of the
 * series draw options set up for that point, an optional label, and a layout. Either the XY or the
 * 3D CalculateLayout overload must run before CalculateHitRegion, because that method reads the
 * stored layout. Legend text and legend graphics are delegated to the owning series, and the label
 * commands return null when there is no visible label.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class SeriesPointViewData : ILegendItem {
		SeriesViewData seriesViewData;
		DrawOptions drawOptions;
		SeriesPoint seriesPoint;
		SeriesPointLayout layout;
		SeriesLabelViewData labelViewData;

		SeriesViewData SeriesViewData { get { return seriesViewData; } }
		public SeriesPoint SeriesPoint { get { return seriesPoint; } }
		public DrawOptions DrawOptions { get { return drawOptions; } }
		public SeriesPointLayout Layout { get { return layout; } }
		public SeriesLabelViewData LabelViewData {
			get { return labelViewData; }
			set { labelViewData = value; }
		}

		public SeriesPointViewData(SeriesViewData seriesViewData, int seriesPointIndex) {
			this.seriesViewData = seriesViewData;
			SeriesViewBase seriesView = SeriesViewData.View;
			Series series = seriesView.Series;
			// The index refers to the display points, not the raw point collection, so it must be
			// within the range of GetDisplayPoints.
			seriesPoint = series.GetDisplayPoints()[seriesPointIndex];
			// Cloning gives this point a separate options object, so per-point initialization does
			// not write into the series-level options.
			drawOptions = (DrawOptions)seriesViewData.DrawOptions.Clone();
			drawOptions.InitializeSeriesPointDrawOptions(seriesView, seriesPointIndex);
		}
		string ILegendItem.Text {
			get {
				return SeriesViewData.View.Series.PointOptions.ConstructText(SeriesPoint);
			}
		}
		GraphicsCommand ILegendItem.CreateGraphicsCommand(Rectangle bounds) {
			// Both the point's options and the series options are passed, so the legend marker can
			// draw with either set.
			return SeriesViewData.View.Series.CreateLegendItemGraphicsCommand(bounds, DrawOptions, SeriesViewData.DrawOptions, SeriesPoint);
		}
		public void RaiseCustomDraw() {
			CustomDrawSeriesPointEventArgs e = new CustomDrawSeriesPointEventArgs(SeriesPoint, SeriesViewData.View.Series, DrawOptions);
			SeriesViewData.View.Chart.Container.OnCustomDrawSeriesPoint(e);
		}
		public void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			if (labelViewData != null && labelViewData.Visible)
				labelViewData.CalculateDiagramBoundsCorrection(rectCorrection);
		}
		public void CalculateLayout(XYDiagramMapping digramMapping) {
			XYDiagramSeriesViewBase view = SeriesViewData.View as XYDiagramSeriesViewBase;
			// For views that are not XY diagram views, layout keeps its previous value, which is
			// null if it was never set.
			if (view != null) layout = view.CalculateSeriesPointLayout(digramMapping, this);
		}
		public void CalculateLayout(XYDiagram3DCoordsCalculator coordsCalculator) {
			XYDiagram3DSeriesViewBase view = SeriesViewData.View as XYDiagram3DSeriesViewBase;
			if (view != null) layout = view.CalculateSeriesPointLayout(coordsCalculator, this);
		}
		public Region CalculateHitRegion() {
			// Throws a null reference if no CalculateLayout overload has stored a layout yet.
			return layout.CalculateHitRegion();
		}
		public GraphicsCommand CreateGraphicsCommand() {
			return SeriesViewData.View.CreateGraphicsCommand(this);
		}
		public GraphicsCommand CreateShadowGraphicsCommand() {
			// The cast throws for any view that does not derive from XYDiagramSeriesViewBase.
			return ((XYDiagramSeriesViewBase)SeriesViewData.View).CreateShadowGraphicsCommand(this);
		}
		public GraphicsCommand CreateSeriesLabelGraphicsCommand() {
			// A null result means there is no label to draw, and callers must allow for it.
			if (!(labelViewData != null && labelViewData.Visible))
				return null;
			return SeriesViewData.View.Label.CreateGraphicsCommand(labelViewData, DrawOptions.Color);
		}
		public GraphicsCommand CreateSeriesLabelConnectorGraphicsCommand() {
			if (!(labelViewData != null && labelViewData.Visible))
				return null;
			return SeriesViewData.View.Label.CreateConnectorGraphicsCommand(labelViewData, DrawOptions.Color);
		}
	}
}
