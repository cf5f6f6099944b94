/*
 * Graphics command that resets a transform matrix to identity on OpenGL and does nothing on GDI+.
 */
namespace DevExpress.XtraCharts.Native {
    using System.Drawing;
    using System.Drawing.Drawing2D;
	using DevExpress.XtraCharts.GLGraphics;

	public class IdentityTransformGraphicsCommand : GraphicsCommand {
		TransformMatrix matrix;
		public IdentityTransformGraphicsCommand(TransformMatrix matrix) {
			this.matrix = matrix;
		}
		protected override void ExecuteInternal(Graphics gr) {

		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			// The matrix field picks the active OpenGL matrix mode, which LoadIdentity then
			// resets.
			GL.MatrixMode(matrix == TransformMatrix.ModelView ? GLConst.GL_PROJECTION : GLConst.GL_MODELVIEW);
			GL.LoadIdentity();
		}
	}
}
