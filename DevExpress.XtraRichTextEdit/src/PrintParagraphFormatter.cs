/*
 * Gives the paragraph formatter real measurements taken with GDI+ on the supplied Graphics. Text
 * and hyphens are measured with a typographic format that counts trailing spaces and does not wrap
 * or clip; the width is rounded up and the height is the font's line spacing. Spaces use the
 * font's space width per character, tabs have zero width, and paragraph and line-break marks are 1
 * wide.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using DevExpress.XtraPrinting;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraRichTextEdit {
	public class PrintParagraphFormatter : ParagraphFormatter {
		StringFormat sf;
		Graphics gr;
		public PrintParagraphFormatter(DocumentManager docManager, RowsController rowsController, Graphics gr) : base(docManager, rowsController) {
			this.sf = CreateStringFormat();
			this.gr = gr;
		}
		static StringFormat CreateStringFormat() {
			StringFormat result = (StringFormat)StringFormat.GenericTypographic.Clone();
			result.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			return result;
		}
		public override void MeasureText(BoxInfo boxInfo, string text, FontInfo fontInfo) {
			Size size = MeasureString(gr, text, fontInfo);
			boxInfo.Size = size;
		}
		public override void MeasureSpaces(BoxInfo boxInfo) {
			FontInfo fontInfo = boxInfo.GetFontInfo(DocumentManager);
			// Offsets are inclusive, so a box from offset 3 to 5 holds three spaces; with
			// SpaceWidth 10 it is 30 wide.
			boxInfo.Size = new Size(fontInfo.SpaceWidth * (boxInfo.EndPos.Offset - boxInfo.StartPos.Offset + 1), fontInfo.LineSpacing);
		}
		public override void MeasureTab(BoxInfo boxInfo) {
			FontInfo fontInfo = boxInfo.GetFontInfo(DocumentManager);
			boxInfo.Size = new Size(0, fontInfo.LineSpacing);
		}
		public override Size MeasureHyphen(FormatterPosition prevCharacterPos, BoxInfo hyphenBoxInfo) {
			// The hyphen is measured in the font of the character before it.
			FontInfo fontInfo = GetFontInfo(prevCharacterPos);
			Size size = MeasureString(gr, HyphenBox.HyphenString, fontInfo);
			return size;
		}
		FontInfo GetFontInfo(FormatterPosition pos) {
			TextRangeBase range = DocumentManager.PieceTable.Ranges[pos.RangeIndex];
			int fontCacheIndex = range.FontCacheIndex;
			return DocumentManager.FontCache[fontCacheIndex];
		}
		public override void MeasureParagraphMark(BoxInfo boxInfo) {
			boxInfo.Size = new Size(1, boxInfo.GetFontInfo(DocumentManager).LineSpacing);
		}
		public override void MeasureLineBreakMark(BoxInfo boxInfo) {
			boxInfo.Size = new Size(1, boxInfo.GetFontInfo(DocumentManager).LineSpacing);
		}
		Size MeasureString(Graphics gr, string text, FontInfo fontInfo) {
			SizeF sizeF = gr.MeasureString(text, fontInfo.Font, 0, sf);
			Size resultSize = Size.Empty;
			resultSize.Width = (int)Math.Ceiling(sizeF.Width);
			resultSize.Height = fontInfo.LineSpacing;
			return resultSize;
		}
		public override Size MeasureInlinePicture(InlinePictureRange pic) {
			// Scales are percentages, so an original width of 200 at ScaleX 150 gives 300; results
			// below 1 become 1.
			int width = pic.OriginalSize.Width * pic.ScaleX / 100;
			int height = pic.OriginalSize.Height * pic.ScaleY / 100;
			return new Size(Math.Max(1, width), Math.Max(1, height));
		}
	}
}
