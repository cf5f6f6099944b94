/*
 * Holds the view data for one series on a 3D XY diagram, lays it out and turns it into graphics
 * commands. CalculateLayout places each point and then the whole series; CreateGraphicsCommand
 * builds a container with the whole-series command first and then one command per point in array
 * order. No shadow command is produced.
 */
using DevExpress.XtraPrinting;

namespace DevExpress.XtraCharts.Native {
	public class XYDiagram3DSeriesViewData : SeriesViewData {
		/// <summary>
		/// Direct cast: a base view of another type throws, while null passes through as null.
		/// </summary>
		protected internal XYDiagram3DSeriesViewBase View { get { return (XYDiagram3DSeriesViewBase)base.View; } }

		public XYDiagram3DSeriesViewData(SeriesViewBase view)
			: base(view) {
		}
		public override GraphicsCommand CreateGraphicsCommand() {
			XYDiagram3DSeriesViewBase seriesView = View;		
			if (seriesView == null)
				return null;
			GraphicsCommand seriesDataCommand = new ContainerGraphicsCommand();
			// The whole-series command is added before any point command, so it comes first among
			// the children.
			seriesDataCommand.AddChildCommand(seriesView.CreateWholeSeriesGraphicsCommand(this));
			for (int i = 0; i< SeriesPointsViewData.Length; i++) {
				SeriesPointViewData pointviewData = SeriesPointsViewData[i];
				seriesDataCommand.AddChildCommand(pointviewData.CreateGraphicsCommand());
			}

			return seriesDataCommand;
		}
		public override GraphicsCommand CreateShadowGraphicsCommand() {
			return null;
		}
		public void CalculateLayout(XYDiagram3DCoordsCalculator coordsCalculator) {
			// Sorting happens before layout, so points are laid out in their sorted order.
			if (View.NeedSortPoints)
				SortSeriesPointsViewData();
			for (int i = 0; i < SeriesPointsViewData.Length; i++) {
				SeriesPointViewData pointViewData = SeriesPointsViewData[i];
				pointViewData.CalculateLayout(coordsCalculator);
			}
			// The whole-series layout runs only after every point has been laid out.
			View.CalculateWholeSeriesLayout(coordsCalculator, this);
		}
		public void CalculateSeriesLabelsViewData(INativeGraphics gr, XYDiagram3DCoordsCalculator coordsCalculator) {
			XYDiagram3DSeriesViewBase seriesView = View;
			if (seriesView == null)
				return;
			Series series = seriesView.Series;
			SimpleSeriesLabel label = seriesView.Series.Label;
			// The count comes from ActualPoints while the loop indexes SeriesPointsViewData, so
			// that array must hold at least this many entries.
			int count = series.ActualPoints.Count;
			for (int i = 0; i < count; i++)
				SeriesPointsViewData[i].LabelViewData = seriesView.CalculateSeriesLabelViewData(gr, coordsCalculator, SeriesPointsViewData[i].SeriesPoint);
		}
	}
}
