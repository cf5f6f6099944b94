/*
 * Identifiers for localizable messages: a not-valid message and an internal-error message.
 */
namespace DevExpress.XtraRichTextEdit.Localization {
	public enum XtraRichTextEditStringId {
		MsgIsNotValid,
		MsgInternalError
	}
}
