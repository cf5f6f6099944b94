/*
 * How a paragraph's first line is offset: not at all, indented, or hanging.
 */
namespace DevExpress.XtraRichTextEdit {
	#region ParagraphFirstLineIndent (enum)
	public enum ParagraphFirstLineIndent {
		None,
		Indented,
		Hanging
	}
	#endregion
}
