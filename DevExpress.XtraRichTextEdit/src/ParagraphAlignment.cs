/*
 * Paragraph alignment, with fixed numeric values zero through three.
 */
namespace DevExpress.XtraRichTextEdit {
	#region ParagraphAlignment (enum)
	public enum ParagraphAlignment {
		Left = 0,
		Right = 1,
		Center = 2,
		Justify = 3
	}
	#endregion
}
