/*
 * Signature for keyword handlers; hasParameter tells whether parameterValue was given.
 */
namespace DevExpress.XtraRichTextEdit {
	#region TranslateKeywordHandler
	public delegate void TranslateKeywordHandler(RtfImporter importer, int parameterValue, bool hasParameter);
	#endregion
}
