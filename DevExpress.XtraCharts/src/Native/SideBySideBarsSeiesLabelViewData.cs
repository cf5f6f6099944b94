/*
 * Places the label of one side-by-side bar point. It finds the screen point at the bar's center or
 * top, moves it sideways by the series' fixed offset within its argument group, and then sets the
 * label bounds either centered on that point or at the end of a connector. It returns false, and
 * places no label, when the view or label is not of the bar types or the point's value is zero.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
	public class SideBySideBarsSeiesLabelViewData : ConnectorSeriesLabelViewData {
		public SideBySideBarsSeiesLabelViewData() : base(){
		}
		protected override bool CalculateLayout(INativeGraphics gr, XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint) {
			BarSeriesView view = series.View as BarSeriesView;
			SideBySideBarSeriesLabel barLabel = series.Label as SideBySideBarSeriesLabel;
			if (view == null || barLabel == null)
				return false;
			double y = view.GetActualValue(seriesPoint);
			// Points whose value compares equal to zero get no label.
			if (MathUtils.CompareDoubles(y, 0.0) == 0)
				return false;
			double x = view.GetArgument(seriesPoint);
			double zeroValue = view.GetZeroValue(seriesPoint);
			Point screenLabelPoint;
			// Center uses the middle between the value and the zero value, Top uses the value
			// itself, and any other position throws.
			switch (barLabel.Position) {
				case BarSeriesLabelPosition.Center:
					screenLabelPoint = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, x, view.CalcCenterValue(y, zeroValue));
					break;
				case BarSeriesLabelPosition.Top:
					screenLabelPoint = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, x, y);
					break;
				default:
					throw new DefaultSwitchException();
			}
			double pointArgument = series.PointScale.GetPointArgument(seriesPoint);
			// The sideways shift uses the same fixed offset as the bar, so the label follows its
			// own series within the group.
			Point startPoint = XYDiagramMappingHelper.ApplyXOffsetToPoint(diagramMapping, screenLabelPoint, view.CalcFixedOffset(pointArgument));
			SetAnchorPoint(startPoint);
			SetStartPoint((DiagramPoint)startPoint);
			// A centered label has its box centered on the start point, and no connector angle or
			// end point is set here.
			if (barLabel.Position == BarSeriesLabelPosition.Center)
				SetBounds(new RectangleF(SimpleSeriesLabel.CalcBorderLeftTopPointForCenterDrawing((PointF)StartPoint, TextSize), TextSize));
			else {
				SetConnectorVisible(barLabel.LineVisible);
				// A negative value points the connector down (-π/2) and any other value points it
				// up; the angle is then adjusted by the diagram mapping.
				double angle = (y < 0.0) ? (-Math.PI / 2.0) : (Math.PI / 2.0);
				double correctAngle = XYDiagramMappingHelper.CorrectAngle(diagramMapping, angle);
				SetAngle(correctAngle);
				SetFinishPoint(barLabel.CalcEndPoint((float)Angle, StartPoint));
				PointF borderTopLeftPoint = ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing((PointF)FinishPoint, TextSize, Angle,
					barLabel.Border.ActualThickness);
				SetBounds(new RectangleF(borderTopLeftPoint, TextSize));
			}
			return true;
		}
	}
}
