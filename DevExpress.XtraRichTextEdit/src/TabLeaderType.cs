/*
 * Fill drawn before a tab stop, with explicit values starting at None as zero.
 */
namespace DevExpress.XtraRichTextEdit {
	#region TabLeaderType (enum)
	public enum TabLeaderType {
		None = 0,
		Dots = 1,
		MiddleDots = 2,
		Hyphens = 3,
		Underline = 4,
		ThickLine = 5,
		EqualSign = 6
	}
	#endregion
}
