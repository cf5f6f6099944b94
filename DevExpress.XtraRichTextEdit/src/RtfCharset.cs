/*
 * Character set families an RTF document can declare in its header.
 */
namespace DevExpress.XtraRichTextEdit {
	#region RtfCharset (enum)
	public enum RtfCharset {
		Ansi,
		Mac,
		PC,
		Pca
	}
	#endregion
}
