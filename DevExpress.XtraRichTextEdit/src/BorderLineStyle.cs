/*
 * Border line styles: either no line at all or a solid one.
 */
namespace DevExpress.XtraRichTextEdit {
	#region BorderLineStyle (enum)
	public enum BorderLineStyle { None, Solid }
	#endregion
}
