/*
 * Builds a GDI+ matrix by appending an axis swap and mirror flips, then maps integer diagram
 * points through it; each call composes with what the matrix already holds, so the order of calls
 * fixes the result.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native {
	public class MatrixTransform {
		#region static
		public static DiagramPoint ApplyTransform(
			System.Drawing.Drawing2D.Matrix matrix, DiagramPoint diagramPoint) {
			System.Drawing.Point[] transformPoints = new System.Drawing.Point[] { (System.Drawing.Point)diagramPoint };
			matrix.TransformPoints(transformPoints);
			return (DiagramPoint)transformPoints[0];
		}
		#endregion // static

		#region fields and properties

		Matrix matrix = new Matrix();
		public Matrix Matrix { get { return matrix; } }

		#endregion // fields and properties

		/// <summary>
		/// Mirroring x and then rotating by -90 degrees about the origin swaps the coordinates:
		/// (3,5) becomes (-3,5), then (5,3).
		/// </summary>
		public void Rotate() {
			matrix.Scale(-1, 1, MatrixOrder.Append);
			matrix.RotateAt(-90, new PointF(0, 0), MatrixOrder.Append);
		}

		public void VerticalReverse(float height) {
			matrix.Scale(1f, -1f, MatrixOrder.Append);
			matrix.Translate(0, height, MatrixOrder.Append);
		}

		public void HorizontalReverse(float width) {
			matrix.Scale(-1f, 1f, MatrixOrder.Append);
			matrix.Translate(width, 0, MatrixOrder.Append);
		}

		public DiagramPoint Apply(DiagramPoint diagramPoint) {
			return ApplyTransform(matrix, diagramPoint);
		}
	}
}
