/*
 * Holds a series' drawing data for a simple diagram and hands painting to a layout object that the
 * series view calculates. CalculateLayout must run first: until it stores a layout, each Create
 * method here returns null.
 */
namespace DevExpress.XtraCharts.Native {
	using System.Drawing;
	using DevExpress.XtraCharts;

	public abstract class SimpleDiagramSeriesLayout {
		SimpleDiagramSeriesViewData seriesViewData;
		RectangleF bounds;
		
		protected SimpleDiagramSeriesViewData SeriesViewData { get { return seriesViewData; } }
		public RectangleF Bounds { get { return bounds; } }

		public SimpleDiagramSeriesLayout(SimpleDiagramSeriesViewData seriesViewData, RectangleF bounds) {
			this.seriesViewData = seriesViewData;
			this.bounds = bounds;
		}
		public abstract GraphicsCommand CreateGraphicsCommand();
		public abstract GraphicsCommand CreateShadowGraphicsCommand();

		/// <summary>
		/// The base layout produces no extra command, and subclasses override this to supply one.
		/// </summary>
		public virtual GraphicsCommand CreateExclamationGraphicsCommand() {
			return null;
		}
	}

	public class SimpleDiagramSeriesViewData : SeriesViewData {
		SimpleDiagramSeriesLayout layout = null;
		public SimpleDiagramSeriesLayout Layout { get { return layout; } }

		public SimpleDiagramSeriesViewData(SeriesViewBase view) : base(view) {}
		
		public void CalculateLayout(INativeGraphics gr, Rectangle bounds) {
			SimpleDiagramSeriesViewBase simpleView = View as SimpleDiagramSeriesViewBase;
			// For a view of another type, the layout is left as it was rather than cleared.
			if (simpleView != null)
				layout = simpleView.CalculateLayout(gr, bounds, this);
		}

		/// <summary>
		/// Replaces each point's label data. The direct cast throws if the view is not a
		/// SimpleDiagramSeriesViewBase and there is at least one point.
		/// </summary>
		public void CalculateSeriesLabelsViewData(INativeGraphics gr, Rectangle bounds) {
			for (int i = 0; i < SeriesPointsViewData.Length; i++)
				SeriesPointsViewData[i].LabelViewData = 
					((SimpleDiagramSeriesViewBase)View).CalculateSeriesLabelViewData(gr, bounds, SeriesPointsViewData[i].SeriesPoint);
		}

		public override GraphicsCommand CreateGraphicsCommand() {
			return layout != null ? layout.CreateGraphicsCommand() : null;
		}

		public override GraphicsCommand CreateShadowGraphicsCommand() {
			return layout != null ? layout.CreateShadowGraphicsCommand() : null;
		}

		public GraphicsCommand CreateExclamationGraphicsCommand() {
			return layout != null ? layout.CreateExclamationGraphicsCommand() : null;
		}
	}
}
