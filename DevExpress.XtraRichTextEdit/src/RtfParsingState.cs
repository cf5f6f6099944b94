/*
 * Reader mode: ordinary RTF tokens, raw binary data, or hexadecimal data.
 */
namespace DevExpress.XtraRichTextEdit {
	#region RtfParsingState (enum)
	public enum RtfParsingState {
		Normal,
		BinData,
		HexData
	}
	#endregion
}
