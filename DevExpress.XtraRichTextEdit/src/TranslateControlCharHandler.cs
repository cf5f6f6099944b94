/*
 * Signature for handlers that receive the RTF importer and a single control character.
 */
namespace DevExpress.XtraRichTextEdit {
	#region TranslateControlCharHandler
	public delegate void TranslateControlCharHandler(RtfImporter importer, char ch);
	#endregion
}
