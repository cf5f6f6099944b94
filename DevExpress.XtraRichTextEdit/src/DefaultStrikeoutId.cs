/*
 * Defines integer ids for the strikeout styles and two strikeout line kinds, single and double.
 * Each kind reports its id and draws through the painter's DrawStrikeout. Each also computes its
 * line band and pen offset: the single band is one thickness tall at r.Y with the pen at half its
 * height, and the double band is three thicknesses tall around r.Y with no pen offset.
 */
using System;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraRichTextEdit {
	public class DefaultStrikeoutId {
		public const int None = 0;
		public const int Single = 1;
		public const int Double = 2;
	}
	public class StrikeoutSingle : Strikeout {
		public override int Id { get { return DefaultStrikeoutId.Single; } }
		public override void Draw(ICharacterLinePainter painter, System.Drawing.RectangleF bounds, System.Drawing.Color color) {
			painter.DrawStrikeout(this, bounds, color);
		}
		public override System.Drawing.Rectangle CalcLineBounds(System.Drawing.Rectangle r, int thickness) {
			return new System.Drawing.Rectangle(r.X, r.Y, r.Width, thickness);
		}
		public override float CalcLinePenVerticalOffset(System.Drawing.RectangleF lineBounds) {
			return lineBounds.Height / 2;
		}
	}
	public class StrikeoutDouble : Strikeout {
		public override int Id { get { return DefaultStrikeoutId.Double; } }
		public override void Draw(ICharacterLinePainter painter, System.Drawing.RectangleF bounds, System.Drawing.Color color) {
			painter.DrawStrikeout(this, bounds, color);
		}
		public override System.Drawing.Rectangle CalcLineBounds(System.Drawing.Rectangle r, int thickness) {
			// With thickness 2 the band starts 3 above r.Y and is 6 tall, so it is centred on r.Y;
			// with thickness 3, integer division gives an offset of 4 for a height of 9.
			return new System.Drawing.Rectangle(r.X, r.Y - 3 * thickness / 2, r.Width, 3 * thickness);
		}
		public override float CalcLinePenVerticalOffset(System.Drawing.RectangleF lineBounds) {
			return 0f;
		}
	}
}
