/*
 * Callbacks, one per layout box type, that an exporter implements to write out rows and their
 * boxes.
 */
namespace DevExpress.XtraRichTextEdit {
	public interface IBoxExporter {
		void ExportRow(Row row);
		void ExportTextBox(TextBox box);
		void ExportHyphenBox(HyphenBox box);
		void ExportInlinePictureBox(InlinePictureBox box);
		void ExportSpaceBox(SpaceBox box);
		void ExportTabSpaceBox(TabSpaceBox box);
		void ExportLineBreakBox(LineBreakBox box);
		void ExportParagraphMarkBox(ParagraphMarkBox box);
		/// <summary>
		/// Underline and strikeout both arrive as an UnderlineBox, passed together with their row.
		/// </summary>
		void ExportUnderlineBox(Row row, UnderlineBox underlineBox);
		void ExportStrikeoutBox(Row row, UnderlineBox strikeoutBox);
	}
}
