/*
 * States of the row formatter, from an empty row through text, tab, hyphenation and line-break
 * states to Final; RowEmpty is explicitly zero.
 */
namespace DevExpress.XtraRichTextEdit {
	public enum FormatterState {
		RowEmpty = 0,
		RowWithSpacesOnly,
		RowWithTextOnly,
		RowWithTextOnlyAfterFirstLeadingTab,
		RowSpaces,
		RowText,
		RowTextSplit,
		RowTextSplitAfterFirstLeadingTab,
		RowEmptyHyphenation,
		RowTextHyphenationFirstSyllable,
		RowTextHyphenationFirstSyllableAfterFirstLeadingTab,
		RowTextHyphenation,
		RowFirstLeadingTab,
		RowLeadingTab,
		RowTab,
		Final,
		RowLineBreak
	}
}
