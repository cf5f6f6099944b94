/*
 * Maps diagram points, whose y grows upward from zero, into the mapping bounds by flipping y and
 * moving the origin to the bottom-left corner of the bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native {
	public class XYDiagramProjector : IXYDiagramProjector {
		#region fields and properties
		private Rectangle mappingBounds;
		public Rectangle MappingBounds { get { return mappingBounds; } }

		Matrix matrix = new Matrix();
		public Matrix Matrix { get { return matrix; } }
		#endregion fields and properties

		public XYDiagramProjector(Rectangle mappingBounds) {
			this.mappingBounds = mappingBounds;
			IntializeMatrix();
		}

		#region IXYDiagramProjector implementation
		DiagramPoint IXYDiagramProjector.Project(DiagramPoint diagramPoint) {
			return MatrixTransform.ApplyTransform(matrix, diagramPoint);
		}
		#endregion

		#region methods
		private void IntializeMatrix() {
			matrix.Scale(1, -1, MatrixOrder.Append);
			// With Left 10 and Bottom 120, the point (5,30) becomes (5,-30) and then (15,90).
			matrix.Translate(mappingBounds.Left, mappingBounds.Bottom, MatrixOrder.Append);
		}
		#endregion methods
	}
}
