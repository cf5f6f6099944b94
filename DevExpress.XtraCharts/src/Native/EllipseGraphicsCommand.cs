/*
 * Ellipse commands store a center and two semi-axes, and get their bounds by inflating a zero-size
 * rectangle at the center. The bounded variant strokes that outline on GDI+ with a pen of the
 * given color and width, disposed after use, and draws nothing on OpenGL.
 */
using System.Drawing;
namespace DevExpress.XtraCharts.Native {
	public abstract class EllipseGraphicsCommand : GraphicsCommand {
		private PointF center;
		private float semiAxis1;
		private float semiAxis2;
		/// <summary>
		/// For example, center (10,20) with semi-axes 5 and 3 gives X 5, Y 17, width 10 and height
		/// 6.
		/// </summary>
		public RectangleF BoundRectangle {
			get {
				return RectangleF.Inflate(new RectangleF(center, SizeF.Empty), semiAxis1, semiAxis2);
			}
		}
		public EllipseGraphicsCommand(PointF center, float semiAxis1, float semiAxis2)
		{
			this.center = center;
			this.semiAxis1 = semiAxis1;
			this.semiAxis2 = semiAxis2;
		}
	}
	public class BoundedEllipseGraphicsCommand : EllipseGraphicsCommand {
		Color color;
		int thickness;
		public BoundedEllipseGraphicsCommand(PointF center, float semiAxis1, float semiAxis2, Color color, int thickness)
			: base(center, semiAxis1, semiAxis2) {
			this.color = color;
			this.thickness = thickness;
		}
		protected override void ExecuteInternal(Graphics gr) {
			using(Pen pen = new Pen(color, thickness))
				gr.DrawEllipse(pen, BoundRectangle);
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
		}
	}
}
