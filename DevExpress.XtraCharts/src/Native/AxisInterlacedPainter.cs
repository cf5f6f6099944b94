/*
 * Paints the interlaced strips of a 3D axis onto the diagram box planes, given one rectangle array
 * per plane (back, fore, left, right, bottom). GetPolygons hands out every rectangle with a shared
 * weight. For each polygon passed back, Contains and CreateGraphicsCommand find its plane by
 * looking it up in those arrays, and build the fill from the axis interlaced color and fill style
 * for that plane.
 */
using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraCharts;
namespace DevExpress.XtraCharts.Native {
	public class AxisInterlacedPainter : IPolygonPainter {
		readonly Axis3D axis;
		readonly PlaneRectangle[] backRects;
		readonly PlaneRectangle[] foreRects;
		readonly PlaneRectangle[] leftRects;
		readonly PlaneRectangle[] rightRects;
		readonly PlaneRectangle[] bottomRects;
		public AxisInterlacedPainter(Axis3D axis, PlaneRectangle[] backRects, PlaneRectangle[] foreRects, PlaneRectangle[] leftRects, PlaneRectangle[] rightRects, PlaneRectangle[] bottomRects) {
			this.axis = axis;
			this.backRects = backRects;
			this.foreRects = foreRects;
			this.leftRects = leftRects;
			this.rightRects = rightRects;
			this.bottomRects = bottomRects;
		}
		#region IPolygonPainter Members
		bool IPolygonPainter.Contains(Polygon polygon) {
			PlaneRectangle rect = polygon as PlaneRectangle;
			if (rect == null)
				return false;
			BoxPlane diagramBoxPlane = GetDiagramBoxPlane(rect);
			return diagramBoxPlane != BoxPlane.None;
		}
		GraphicsCommand IPolygonPainter.CreateGraphicsCommand(Polygon polygon) {
			PlaneRectangle rect = polygon as PlaneRectangle;
			if (rect == null)
				return null;
			BoxPlane diagramBoxPlane = GetDiagramBoxPlane(rect);
			if (diagramBoxPlane == BoxPlane.None)
				return null;
			Color color = axis.ActualInterlacedColor;
			Color borderColor = Color.Empty;
			// Color and borderColor go in by ref so the plane-specific style lookup can replace
			// them, and the command is built from whatever values come back.
			RectangleFillStyle3D fillStyle = XYDiagram3DViewData.GetDiagramPlaneFillStyle(axis.ActualInterlacedFillStyle, diagramBoxPlane, ref color, ref borderColor);
			return fillStyle.CreateGraphicsCommand(rect, color, borderColor);
		}
		/// <summary>
		/// Null arrays are skipped, and the Weight of each rectangle object itself is overwritten,
		/// so the weight set by the latest call is the one that stays.
		/// </summary>
		Polygon[] IPolygonPainter.GetPolygons(int weight) {
			ArrayList rectList = new ArrayList();
			if (backRects != null)
				rectList.AddRange(backRects);
			if (foreRects != null)
				rectList.AddRange(foreRects);
			if (leftRects != null)
				rectList.AddRange(leftRects);
			if (rightRects != null)
				rectList.AddRange(rightRects);
			if (bottomRects != null)
				rectList.AddRange(bottomRects);
			foreach (Polygon polygon in rectList)
				polygon.Weight = weight;
			return (Polygon[])rectList.ToArray(typeof(Polygon));
		}
		#endregion
		/// <summary>
		/// Linear scan using ==, and a null array counts as no match.
		/// </summary>
		bool Contains(PlaneRectangle rect, PlaneRectangle[] rects) {
			if (rects == null)
				return false;
			foreach (PlaneRectangle theRect in rects) {
				if (theRect == rect)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Arrays are checked in the fixed order back, fore, left, right, bottom. A rectangle held
		/// in several arrays gets the first plane, so one in both leftRects and bottomRects yields
		/// Left. None means it is in none of the arrays.
		/// </summary>
		public BoxPlane GetDiagramBoxPlane(PlaneRectangle rect) {
			if (rect == null)
				return BoxPlane.None;
			if (Contains(rect, backRects))
				return BoxPlane.Back;
			if (Contains(rect, foreRects))
				return BoxPlane.Fore;
			if (Contains(rect, leftRects))
				return BoxPlane.Left;
			if (Contains(rect, rightRects))
				return BoxPlane.Right;
			if (Contains(rect, bottomRects))
				return BoxPlane.Bottom;
			return BoxPlane.None;
		}
	}
}
