/*
 * Draws underline and strikeout lines, with one overload per line type. The static type of the
 * line object the caller passes decides which drawing routine runs. Each call gets a
 * floating-point rectangle to draw in and the line color.
 */
using System.Drawing;
namespace DevExpress.XtraRichTextEdit {
	public interface ICharacterLinePainter {
		void DrawUnderline(UnderlineSingle underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDashed underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDashDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDashDotDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDouble underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineHeavyWave underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineLongDashed underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickSingle underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickDashed underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickDashDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickDashDotDotted underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineThickLongDashed underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineDoubleWave underline, RectangleF bounds, Color color);
		void DrawUnderline(UnderlineWave underline, RectangleF bounds, Color color);
		/// <summary>
		/// Only single and double strikeouts have overloads, against sixteen underline kinds above.
		/// </summary>
		void DrawStrikeout(StrikeoutSingle Strikeout, RectangleF bounds, Color color);
		void DrawStrikeout(StrikeoutDouble Strikeout, RectangleF bounds, Color color);
	}
}
