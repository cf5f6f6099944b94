/*
 * Tells whether the RTF state stack still holds entries after a pop.
 */
namespace DevExpress.XtraRichTextEdit {
	#region PopRtfStateResult (enum)
	public enum PopRtfStateResult {
		StackNonEmpty,
		StackEmpty
	}
	#endregion
}
