/*
 * Side an underline is anchored to: left or right.
 */
namespace DevExpress.XtraRichTextEdit {
	public enum UnderlineAnchorType { Left, Right }
}
