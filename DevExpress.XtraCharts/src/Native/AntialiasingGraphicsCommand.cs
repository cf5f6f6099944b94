/*
 * Graphics commands that switch antialiasing on before execution and off again afterward, with
 * separate hooks for GDI+ and OpenGL. The commands draw nothing themselves, since both
 * ExecuteInternal overloads are empty. For GDI+, the shared base records the current smoothing
 * mode and later restores it. The subclasses differ only in their OpenGL hooks.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts.GLGraphics;

namespace DevExpress.XtraCharts.Native {
	public abstract class AntialiasingGraphicsCommand : GraphicsCommand {
		/// <summary>
		/// Written by BeforeExecute and read by AfterExecute, so the two calls must be paired on
		/// the same Graphics.
		/// </summary>
		SmoothingMode defaultMode = SmoothingMode.Default;

		public AntialiasingGraphicsCommand() {
		}

		protected override void BeforeExecute(Graphics gr) {
			defaultMode = gr.SmoothingMode;
			gr.SmoothingMode = SmoothingMode.AntiAlias;
		}
		protected override void AfterExecute(Graphics gr) {
			gr.SmoothingMode = defaultMode;
		}
		protected override void ExecuteInternal(Graphics gr) {
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
		}
	}
	/// <summary>
	/// The OpenGL hooks are empty, so antialiasing applies only to GDI+ drawing.
	/// </summary>
	public class SimpleAntialiasingGraphicsCommand : AntialiasingGraphicsCommand {
		public SimpleAntialiasingGraphicsCommand() { 
		}
		protected override void BeforeExecute(OpenGLGraphics gr) {
		}
		protected override void AfterExecute(OpenGLGraphics gr) {
		}
	}
	public class LineAntialiasingGraphicsCommand : AntialiasingGraphicsCommand {
		public LineAntialiasingGraphicsCommand() { 
		}
		protected override void BeforeExecute(OpenGLGraphics gr) {
			// Asks for the best-quality line smoothing before turning it on.
			GL.Hint(HintTarget.LineSmoothHint, HintMode.Nicest);
			GL.Enable(Capability.LineSmooth);
		}
		protected override void AfterExecute(OpenGLGraphics gr) {
			// Turns line smoothing off, whatever its state was before BeforeExecute.
			GL.Disable(Capability.LineSmooth);
		}
	}
}
