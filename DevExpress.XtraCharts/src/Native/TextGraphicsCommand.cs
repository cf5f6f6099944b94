/*
 * Text drawing commands for the chart graphics pipeline. The abstract base holds text, font, color
 * and the antialiasing flag, and it disposes the font together with the command. On an OpenGL
 * target it calls GL.Finish before drawing through that target's GDI+ Graphics. The two subclasses
 * draw either at a point or inside a rectangle with given alignments.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using DevExpress.XtraCharts.GLGraphics;

namespace DevExpress.XtraCharts.Native {
	public abstract class TextGraphicsCommand : GraphicsCommand {
		string text;
		NativeFont font;
		Color color;
		bool antialiasing;

		protected string Text { get { return text; } }
		protected NativeFont Font { get { return font; } }
		protected Color Color { get { return color; } }
		protected bool Antialiasing { get { return antialiasing; } }

		public TextGraphicsCommand(string text, NativeFont font, Color color, bool antialiasing) {
			this.text = text;
			this.font = font;
			this.color = color;
			this.antialiasing = antialiasing;
		}
		protected override void DisposeInternal() {
			if(font != null) {
				font.Dispose();
				font = null;
			}
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			// Blocks until the queued OpenGL commands complete, so the GDI+ text lands after the
			// OpenGL output already issued.
			GL.Finish();
			ExecuteInternal(gr.GDIPlusGraphics);
		}
	}
	public class PositionedTextGraphicsCommand : TextGraphicsCommand {
		PointF position;

		public PositionedTextGraphicsCommand(string text, NativeFont font, Color color, bool antialiasing, PointF position) : base(text, font, color, antialiasing) {
			this.position = position;
		}
		protected override void ExecuteInternal(Graphics gr) {
			// Antialiased glyphs when requested, otherwise one-bit grid-fitted glyphs.
			gr.TextRenderingHint = Antialiasing ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
			try {
				using(Brush brush = new SolidBrush(Color)) {
					gr.DrawString(Text, Font.GdiPlusFont, brush, position);
				}
			}
			finally {
				// Resets to SystemDefault, not to the hint the Graphics had before, and does so
				// even if DrawString throws.
				gr.TextRenderingHint = TextRenderingHint.SystemDefault;
			}
		}
	}
	public class BoundedTextGraphicsCommand : TextGraphicsCommand {
		RectangleF bounds;
		StringAlignment alignment;
		StringAlignment lineAlignment;

		public BoundedTextGraphicsCommand(string text, NativeFont font, Color color, bool antialiasing, RectangleF bounds, StringAlignment alignment, StringAlignment lineAlignment)
			: base(text, font, color, antialiasing) {
			this.bounds = bounds;
			this.alignment = alignment;
			this.lineAlignment = lineAlignment;
		}
		protected override void ExecuteInternal(Graphics gr) {
			// The format's two alignments place the text horizontally and vertically within the
			// bounds; it is disposed after drawing.
			using(StringFormat format = new StringFormat()) {
				format.Alignment = alignment;
				format.LineAlignment = lineAlignment;
				gr.TextRenderingHint = Antialiasing ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
				try {
					using(Brush brush = new SolidBrush(Color)) {
						gr.DrawString(Text, Font.GdiPlusFont, brush, bounds, format);
					}
				}
				finally {
					gr.TextRenderingHint = TextRenderingHint.SystemDefault;
				}
			}
		}
	}
}
