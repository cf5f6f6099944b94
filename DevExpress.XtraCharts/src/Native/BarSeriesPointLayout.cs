/*
 * Holds where one bar-like series point was laid out: a diagram rectangle, a screen rectangle and
 * a gradient rotation flag. It also builds the region used to hit-test that point. Each subclass
 * widens its parent's hit region: the bar adds its screen rectangle, and the range bar adds its
 * min and max marker polygons. The Gantt layout keeps that region and also carries task link
 * layouts that are assigned after construction.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	#region BarSeriesPointLayout
	public class BarSeriesPointLayout : SeriesPointLayout {
		ZPlaneRectangle screenRect;
		ZPlaneRectangle diagramRect;
		bool gradientRotated;
		public ZPlaneRectangle DiagramRect { get { return diagramRect; } }
		public ZPlaneRectangle ScreenRect { get { return screenRect; } }
		public bool GradientRotated { get { return gradientRotated; } }
		public BarSeriesPointLayout(ZPlaneRectangle diagramRect, ZPlaneRectangle screenRect, bool gradientRotated) {
			this.diagramRect = diagramRect;
			this.screenRect = screenRect;
			this.gradientRotated = gradientRotated;
		}
		/// <summary>
		/// Starts from the base hit region and unions the screen rectangle into it. The temporary
		/// bar region is disposed after the union, and the returned region belongs to the caller.
		/// </summary>
		public override Region CalculateHitRegion() {
			Region result = base.CalculateHitRegion();
			using (Region bar = new Region((Rectangle)screenRect)) {
				result.Union(bar);
			}
			return result;
		}
	}
	#endregion

	#region RangeBarSeriesPointLayout

	public class RangeBarSeriesPointLayout : BarSeriesPointLayout {
		IPolygon minMarkerPolygon;
		IPolygon maxMarkerPolygon;
		public IPolygon MaxMarkerPolygon { get { return maxMarkerPolygon; } }
		public IPolygon MinMarkerPolygon { get { return minMarkerPolygon; } }

		public RangeBarSeriesPointLayout(ZPlaneRectangle diagramRect, ZPlaneRectangle screenRect, bool gradientRotated, IPolygon minMarkerPolygon, IPolygon maxMarkerPolygon)
			: base(diagramRect, screenRect, gradientRotated) {
			this.minMarkerPolygon = minMarkerPolygon;
			this.maxMarkerPolygon = maxMarkerPolygon;
		}

		/// <summary>
		/// Calls the bar version first, so the result covers the screen rectangle plus both marker
		/// polygons. Each polygon is turned into a region and disposed once it has been merged.
		/// </summary>
		public override Region CalculateHitRegion() {
			Region result = base.CalculateHitRegion();
			using (Region minMarker = GraphicUtils.MakeRegion(minMarkerPolygon)) {
				result.Union(minMarker);
			}
			using (Region maxMarker = GraphicUtils.MakeRegion(maxMarkerPolygon)) {
				result.Union(maxMarker);
			}
			return result;
		}
	}

	#endregion

	#region GanttSeriesPointLayout

	public class GanttSeriesPointLayout : RangeBarSeriesPointLayout {
		TaskLinkLayout[] linkLayouts;

		public TaskLinkLayout[] LinkLayouts {
			get { return linkLayouts; }
			set { linkLayouts = value; }
		}
		
		public GanttSeriesPointLayout( ZPlaneRectangle diagramRect, ZPlaneRectangle screenRect, bool gradientRotated, IPolygon minMarkerPolygon, IPolygon maxMarkerPolygon )
			: base(diagramRect, screenRect, gradientRotated, minMarkerPolygon, maxMarkerPolygon) {
		}
	}

	#endregion
}
