/*
 * Formats an overflowing word syllable by syllable, reading from the formatter's syllable iterator
 * instead of the main one. Each syllable box ends at WordDelimiter. After one fits, the delimiter
 * is skipped and control passes to NextState. If a syllable still overflows, SplitBox cuts it, and
 * the row is ended either to keep hyphenating or to resume normal formatting. FinishParagraph
 * closes the paragraph if the main iterator is at its end, and otherwise picks the follow-up state
 * from the main iterator's character. Both branches clear the syllable iterator.
 */
using System;
using DevExpress.XtraRichTextEdit.Utils;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowEmptyHyphenation
	public class StateRowEmptyHyphenation : FormatterStateBase {		
		/// <summary>
		/// Set when a split ended the row before something other than a plain line break, so
		/// CalcFinalState returns RowEmpty instead of a state based on the character.
		/// </summary>
		bool switchToRowEmpty;
		public StateRowEmptyHyphenation(ParagraphFormatter formatter)
			: base(formatter) {
		}		
		public override ParagraphIterator Iterator { 
			get { return Formatter.SyllableIterator; } 
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowEmptyHyphenation; } }
		#endregion
		protected virtual FormatterState NextState { get { return FormatterState.RowTextHyphenation; } }
		protected override bool IsTerminatorChar(char ch) {
			 return ch == ParagraphFormatter.WordDelimiter;
		}
		protected override void AddSuccess(BoxInfo boxInfo) {
			AddTextBox(boxInfo);
			if (Iterator.CurrentChar == ParagraphFormatter.WordDelimiter) {
				Iterator.Next();
				ChangeState(NextState);
			}
		}
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			SplitBoxResult result = SplitBox(boxInfo);
			if (result != SplitBoxResult.FailedHorizontalOverfull)
				AddTextBox(boxInfo);
			// Syllables remain, so this row ends and the word continues on a new row in this same
			// state.
			if (!IsHyphenationOfWordComplete()) {
				EndRow();
				ChangeState(FormatterState.RowEmptyHyphenation);
			}
			else
				if (!Formatter.Iterator.IsEnd) {
					// The word is done. A following line break keeps the row open so the break
					// lands on it, unless the split suppressed horizontal overfull.
					if (Formatter.Iterator.CurrentChar != ParagraphFormatter.LineBreakChar || result == SplitBoxResult.SuccessSuppressedHorizontalOverfull) {
						EndRow();
						this.switchToRowEmpty = true;
					}
				}
		}
		protected bool IsHyphenationOfWordComplete() {
			return Iterator.IsEnd;
		}
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			Formatter.RollbackToStartOfRow();
			RowsController.MoveRowToNextColumn();
			ChangeState(FormatterState.RowEmptyHyphenation);
		}
		protected override void FinishParagraph() {
			if (Formatter.Iterator.IsEnd) {
				Debug.Assert(CurrentRow.Height > 0);
				BoxInfo boxInfo = CreateParagraphMarkBoxInfo();
				ApplyParagraphMarkSize(boxInfo);
				Formatter.RowsController.AddBox(ParagraphFormatter.paragraphBox, boxInfo);
				EndRow();
				ChangeState(FormatterState.Final);
			}
			else {
				char ch = Formatter.Iterator.CurrentChar;
				ChangeState(CalcFinalState(ch));
			}
			Formatter.ClearSyllableIterator();
		}
		FormatterState CalcFinalState(char currentChar) {
			if (this.switchToRowEmpty)
				return FormatterState.RowEmpty;
			switch (currentChar) {
				case ParagraphFormatter.SpaceChar: 
					return FormatterState.RowSpaces;
				case ParagraphFormatter.TabChar: 
					return FormatterState.RowTab;
				default:
					// Any character other than space or tab, including a line break, leads to
					// RowLineBreak.
					return FormatterState.RowLineBreak;
			}
		}		
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			return CanAddBoxWithHyphenCore(boxInfo);
		}
		protected override AddBoxResult CanAddBoxWithoutHyphen(BoxInfo boxInfo) {
			return CanAddBoxCore(boxInfo);
		}
		#endregion
	}
	#endregion
}
