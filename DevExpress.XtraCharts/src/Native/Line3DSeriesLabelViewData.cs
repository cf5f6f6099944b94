/*
 * Places a series point label in a 3D line chart. The label is anchored at the point's projected
 * diagram position and sits at the end of a connector pointing straight up or down. It returns
 * false, leaving the label unplaced, when the view or label has the wrong type or when the point
 * lies outside the diagram.
 */
using System;
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class Line3DSeriesLabelViewData : ConnectorSeriesLabelViewData {
		public Line3DSeriesLabelViewData() {
		}

		protected override bool CalculateLayout(INativeGraphics gr, XYDiagram3DCoordsCalculator coordsCalculator, Series series, SeriesPoint seriesPoint) {
			Line3DSeriesView seriesView = series.View as Line3DSeriesView;
			Line3DSeriesLabel seriesLabel = series.Label as Line3DSeriesLabel;
			if(seriesView == null || seriesLabel == null)
				return false;

			// Only the first value of the point is used as the anchor height.
			double value = seriesPoint.Values[0];
			DiagramPoint diagPoint = coordsCalculator.GetDiagramPoint(series, series.PointScale.GetPointArgument(seriesPoint), value, false);
			// Points outside 0..Width or 0..Height are rejected.
			if(diagPoint.X < 0 || diagPoint.X > coordsCalculator.Width ||
				diagPoint.Y < 0 || diagPoint.Y > coordsCalculator.Height)
				return false;

			BoxPlane plane = coordsCalculator.CalcVisiblePlanes();
			// Moves the anchor half the line width toward the visible side of the line. For
			// example, a width of 4 gives +2 on Z when the top plane is visible, and -2 otherwise.
			double boxLineOffset = (((plane & BoxPlane.Top) > 0) ? 1 : -1) * seriesView.CalcLineWidth(coordsCalculator) / 2.0;
			diagPoint.Z += boxLineOffset;
			SetStartPoint(diagPoint);
			SetConnectorVisible(seriesLabel.LineVisible);
			// -π/2 is the direction used to compute the connector's end point.
			SetAngle(-Math.PI / 2);
			SetFinishPoint(seriesLabel.CalcEndPoint((float)this.Angle, this.StartPoint));
			DiagramPoint finishPoint3D = coordsCalculator.Project(FinishPoint);
			DiagramPoint zeroPoint3D = coordsCalculator.Project(DiagramPoint.Zero);
			// The result is -π/2 when projecting the diagram's top-left corner gives a larger
			// screen Y than projecting the origin, and π/2 otherwise. This sets which way the text
			// is placed relative to the connector end.
			double textTangentAngle = (coordsCalculator.Project(new DiagramPoint(0, coordsCalculator.Height, 0)).Y >
				zeroPoint3D.Y ? -Math.PI : Math.PI) / 2; 
			PointF textLeftTopCorner =
				ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing((PointF)finishPoint3D,
				TextSize, textTangentAngle, seriesLabel.Border.ActualThickness);
			// The text rectangle has TextSize and starts at the computed corner, which accounts
			// for the border thickness.
			SetBounds(new RectangleF(textLeftTopCorner, TextSize));
			return true;
		}
	}
}
