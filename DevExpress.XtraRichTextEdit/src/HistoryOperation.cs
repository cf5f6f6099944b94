/*
 * Kinds of history entries, covering style changes, text insertion and splitting, character and
 * paragraph formatting, table edits and border edits.
 */
namespace DevExpress.XtraRichTextEdit {
	#region HistoryOperation (enum)
	public enum HistoryOperation {
		/// <summary>
		/// None is zero, the default value of an unset field of this type.
		/// </summary>
		None,
		Composite,
		ModifyStyle,
		AddStyle,
		RemoveStyle,
		InsertText,
		SplitTextRange,
		JoinTextRanges,
		InsertParagraphRange,
		InsertParagraph,
		/// <summary>
		/// One value for each character property changed on a text range.
		/// </summary>
		ChangeTextRangeCharacterStyle,
		ChangeTextRangeFontName,
		ChangeTextRangeFontSize,
		ChangeTextRangeFontBold,
		ChangeTextRangeFontItalic,
		ChangeTextRangeAllCaps,
		ChangeTextRangeUnderlineWordsOnly,
		ChangeTextRangeStrikeoutWordsOnly,
		ChangeTextRangeFontUnderlineType,
		ChangeTextRangeFontStrikeoutType,
		ChangeTextRangeBackColor,
		ChangeTextRangeForeColor,
		ChangeTextRangeUnderlineColor,
		ChangeTextRangeStrikeoutColor,
		ChangeTextRangeScript,
		ChangeParagraphStyle,
		InsertInlinePictureRange,
		InsertInlineTableRange,
		/// <summary>
		/// Table structure and sizing edits.
		/// </summary>
		MergeTableCellsHorizontally,
		MergeTableCellsVertically,
		InsertTableRowCell,
		DeleteTableRowCell,
		BreakTableRowCellsMerge,
		InsertTableRow,
		DeleteTableRow,
		SetTableRowLeftIndent,
		SetTableCellWidth,
		SetTableRowHeight,
		/// <summary>
		/// Border edits that match the three properties a border side stores: width, line style and
		/// color.
		/// </summary>
		ModifyBorderLineWidth,
		ModifyBorderLineStyle,
		ModifyBorderColor
	}
	#endregion
}
