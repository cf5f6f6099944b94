/*
 * Maps XY diagram values to screen points, with or without clipping, and adjusts offsets, angles
 * and bounds for diagrams that may be rotated or have reversed axes. Each helper reads the
 * mapping's Rotated, XReverse and YReverse flags or its Projector.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public sealed class XYDiagramMappingHelper {
		static Point GetScreenPoint(XYDiagramMapping diagramMapping, double argument, double value, bool doClip) {
			DiagramPoint diagramPoint = diagramMapping.GetDiagramPoint(argument, value, doClip);
			return (Point)diagramMapping.Projector.Project(diagramPoint);
		}
		static double CorrectAngleRotated(XYDiagramMapping diagramMapping, double angle) {
			// Rotation swaps the axes, so the angle is measured from the other axis: angle 0 gives
			// pi/2, XReverse then makes it -pi/2, and YReverse as well gives 3pi/2.
			double ret = Math.PI / 2 - angle;
			if (diagramMapping.XReverse)
				ret = -ret;
			if (diagramMapping.YReverse)
				ret = Math.PI - ret;
			return ret;
		}
		static double CorrectAngleNotRotated(XYDiagramMapping diagramMapping, double angle) {
			double ret = angle;
			// Example: pi/4 with XReverse becomes 3pi/4, and adding YReverse gives -3pi/4.
			if (diagramMapping.XReverse)
				ret = Math.PI - ret;
			if (diagramMapping.YReverse)
				ret = -ret;
			return ret;
		}
		
		public static Point GetScreenPoint(XYDiagramMapping diagramMapping, double argument, double value) {
			return GetScreenPoint(diagramMapping, argument, value, true);
		}
		public static Point GetScreenPointNoClipping(XYDiagramMapping diagramMapping, double argument, double value) {
			return GetScreenPoint(diagramMapping, argument, value, false);
		}
		public static Point ApplyXOffsetToPoint(XYDiagramMapping diagramMapping, Point point, int offset) {
			// When rotated, the X axis runs vertically, so the offset moves Y instead; a positive
			// offset decreases Y unless X is reversed.
			if (diagramMapping.Rotated)
				point.Y += diagramMapping.XReverse ? offset : -offset;
			else
				point.X += diagramMapping.XReverse ? -offset : offset;
			return point;
		}
		public static Point ApplyYOffsetToPoint(XYDiagramMapping diagramMapping, Point point, int offset) {
			if (diagramMapping.Rotated)
				point.X += diagramMapping.YReverse ? -offset : offset;
			else
				point.Y += diagramMapping.YReverse ? offset : -offset;
			return point;
		}
		public static double CorrectAngle(XYDiagramMapping diagramMapping, double angle) {
			return diagramMapping.Rotated ?
				CorrectAngleRotated(diagramMapping, angle) :
				CorrectAngleNotRotated(diagramMapping, angle);
		}
		public static bool PointInMappingBounds(XYDiagramMapping diagramMapping, Point point) {
			Rectangle bounds = GetMappingBounds(diagramMapping);
			// Bounds are inclusive on all sides, so a point lying on Right or Bottom counts as
			// inside.
			return point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom;
		}
		public static Rectangle GetMappingBounds(XYDiagramMapping diagramMapping) {
			return diagramMapping.Projector.MappingBounds;
		}
		public static Matrix GetTotalMatrix(XYDiagramMapping diagramMapping) {
			Matrix transformMatrix = diagramMapping.Transform.Matrix;
			Matrix projectorMatrix = diagramMapping.Projector.Matrix;
			Matrix totalMatrix = new Matrix();
			// Appending puts the diagram transform first and the projector second; the caller owns
			// the new Matrix and should dispose it.
			totalMatrix.Multiply(transformMatrix, MatrixOrder.Append);
			totalMatrix.Multiply(projectorMatrix, MatrixOrder.Append);
			return totalMatrix;
		}
		
		XYDiagramMappingHelper() {
		}
	}
}
