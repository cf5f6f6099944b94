/*
 * Result of a paragraph iteration step: success, range finished, or finished.
 */
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.Utils.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	public enum ParagraphIteratorResult { Success, RangeFinished, Finished }
}
