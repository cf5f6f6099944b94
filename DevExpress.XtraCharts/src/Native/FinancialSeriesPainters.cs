/*
 * Supplies the color order for center-based gradient fills: two vertical painters split a fill
 * into a top and a bottom part, and two radial painters choose a center and a surround color. Each
 * class only overrides factory hooks of its base painter, which decides when they are called. The
 * From-center variants put the first color where the parts meet or at the center; the To-center
 * variants swap the two colors.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts.Native;
using System.Resources;

namespace DevExpress.XtraCharts.Native {
	public class FromCenterVerticalGradientPainter : CenterVerticalGradientPainter {
		/// <summary>
		/// LinearGradientMode.Vertical puts a brush's first color at the rectangle's top, so here
		/// color2 sits at the top edge and color at the bottom edge, next to the bottom part.
		/// </summary>
		protected override Brush CreateTopBrush(Rectangle rect, Color color, Color color2) {
			return new LinearGradientBrush(rect, color2, color, LinearGradientMode.Vertical);
		}
		/// <summary>
		/// Mirror of the top brush: color at the top edge fading to color2 at the bottom, so both
		/// parts show color where they meet.
		/// </summary>
		protected override Brush CreateBottomBrush(Rectangle rect, Color color, Color color2) {
			return new LinearGradientBrush(rect, color, color2, LinearGradientMode.Vertical);
		}
		/// <summary>
		/// The command overloads repeat the brush argument order for the 2D ZPlaneRectangle and the
		/// 3D PlaneRectangle and PlaneQuad forms; change them together with the brush methods so
		/// every overload shades the same way.
		/// </summary>
		protected override GraphicsCommand CreateTopGraphicsCommand(ZPlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateTopGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateTopGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
			return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand(ZPlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
			return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.Vertical);
		}
	}
	/// <summary>
	/// Same layout as FromCenterVerticalGradientPainter with every color pair swapped: color2 lands
	/// where the two parts meet and color at the outer edges.
	/// </summary>
	public class ToCenterVerticalGradientPainter : CenterVerticalGradientPainter {
		protected override Brush CreateTopBrush(Rectangle rect, Color color, Color color2) {
			return new LinearGradientBrush(rect, color, color2, LinearGradientMode.Vertical);
		}
		protected override Brush CreateBottomBrush(Rectangle rect, Color color, Color color2) {
			return new LinearGradientBrush(rect, color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateTopGraphicsCommand(ZPlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateTopGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color, color2, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateTopGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
			return new GradientPolygonGraphicsCommand(quad.GetPoints(), color, color2, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand(ZPlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand3D(PlaneRectangle rect, Color color, Color color2) {
			return new GradientRectangleGraphicsCommand(rect, color2, color, LinearGradientMode.Vertical);
		}
		protected override GraphicsCommand CreateBottomGraphicsCommand3D(PlaneQuad quad, Color color, Color color2) {
			return new GradientPolygonGraphicsCommand(quad.GetPoints(), color2, color, LinearGradientMode.Vertical);
		}
	}
}
namespace DevExpress.XtraCharts.Native {
	using System.Drawing.Drawing2D;
	/// <summary>
	/// The base asks for a center and a surround color; for example, color1 white and color2 blue
	/// give a white core fading to blue.
	/// </summary>
	class FromCenterGradientPainter : RadialGradientPainter {
		protected override Color GetCenterColor(Color color1, Color color2) {
			return color1;
		}
		protected override Color GetSurroundColor(Color color1, Color color2) {
			return color2;
		}
	}
	/// <summary>
	/// Inverse of FromCenterGradientPainter: color2 at the center, color1 around it.
	/// </summary>
	class ToCenterGradientPainter : RadialGradientPainter {
		protected override Color GetCenterColor(Color color1, Color color2) {
			return color2;
		}
		protected override Color GetSurroundColor(Color color1, Color color2) {
			return color1;
		}
	}
}
