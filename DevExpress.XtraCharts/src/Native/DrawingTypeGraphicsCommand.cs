/*
 * Container command that, only on the OpenGL back end, passes its stored flag to SetDrawingType.
 */
using DevExpress.XtraCharts.GLGraphics;
namespace DevExpress.XtraCharts.Native {
	public class DrawingTypeGraphicsCommand : ContainerGraphicsCommand {
		bool nativeDrawing;
		public DrawingTypeGraphicsCommand(bool nativeDrawing) {
			this.nativeDrawing = nativeDrawing;
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			gr.SetDrawingType(nativeDrawing);
		}
	}
}
