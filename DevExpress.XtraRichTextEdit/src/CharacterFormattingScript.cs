/*
 * Vertical text position: normal baseline, subscript or superscript.
 */
namespace DevExpress.XtraRichTextEdit {
	#region CharacterFormattingScript (enum)
	public enum CharacterFormattingScript { Normal, Subscript, Superscript }
	#endregion
}
