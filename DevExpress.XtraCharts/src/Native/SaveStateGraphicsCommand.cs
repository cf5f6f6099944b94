/*
 * Graphics command that saves drawing state before executing and restores it afterwards, drawing
 * nothing itself; on GDI+ the state waits in a field between those two steps.
 */
namespace DevExpress.XtraCharts.Native {
    using System.Drawing;
    using System.Drawing.Drawing2D;
	using DevExpress.XtraCharts.Native;
	using DevExpress.XtraCharts.GLGraphics;

	public class SaveStateGraphicsCommand : GraphicsCommand {
		GraphicsState state;
		internal GraphicsState State { get { return state; } }

		public SaveStateGraphicsCommand() {
		}

		protected override void BeforeExecute(Graphics gr) {
			state = gr.Save();
		}
		protected override void AfterExecute(Graphics gr) {
			gr.Restore(state);
		}

		protected override void BeforeExecute(OpenGLGraphics gr) {
			// Each OpenGL matrix mode has its own stack, so both are pushed here and both are
			// popped in AfterExecute.
			GL.MatrixMode(GLConst.GL_MODELVIEW);
			GL.PushMatrix();
			GL.MatrixMode(GLConst.GL_PROJECTION);
			GL.PushMatrix();
		}
		protected override void AfterExecute(OpenGLGraphics gr) {
			GL.MatrixMode(GLConst.GL_MODELVIEW);
			GL.PopMatrix();
			GL.MatrixMode(GLConst.GL_PROJECTION);
			GL.PopMatrix();
		}

		protected override void ExecuteInternal(Graphics gr) {

		}

		protected override void ExecuteInternal(OpenGLGraphics gr) {

		}
	}
}
