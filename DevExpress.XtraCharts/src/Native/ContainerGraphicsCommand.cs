/*
 * A command whose GDI+ and OpenGL execute steps both do nothing. Subclasses override only the step
 * they need.
 */
namespace DevExpress.XtraCharts.Native {
	public class ContainerGraphicsCommand : GraphicsCommand {
		public ContainerGraphicsCommand() {
		}
		protected override void ExecuteInternal(System.Drawing.Graphics gr) {
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
		}
	}
}
