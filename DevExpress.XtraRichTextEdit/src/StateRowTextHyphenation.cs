/*
 * Hyphenation states used once text already sits on the row. StateRowTextHyphenationFirstSyllable
 * handles a word that overflows after other boxes. If even its first syllable does not fit, the
 * word and a preceding tab are rolled back on both iterators and moved to a new row instead of
 * being split. The AfterFirstLeadingTab variant splits that syllable where possible.
 * StateRowTextHyphenation adds further syllables until one overflows, then ends the row after a
 * hyphen box and continues in RowEmptyHyphenation.
 */
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowTextHyphenationFirstSyllable
	public class StateRowTextHyphenationFirstSyllable : StateRowEmptyHyphenation {
		public StateRowTextHyphenationFirstSyllable(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTextHyphenationFirstSyllable; } }
		#endregion
		protected override FormatterState NextState { get { return FormatterState.RowTextHyphenation; } }
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			// Both the main iterator and the syllable iterator are rolled back so they agree on
			// the word start and the tab before it.
			Formatter.RollbackToStartOfWord(Formatter.Iterator);
			Formatter.RollbackToStartOfWord();
			Formatter.RollbackToLastTab(Formatter.Iterator);
			Formatter.RollbackToLastTab();
			RowsController.TryToRemoveLastTabBox();
			// If the row has no height after removal, it takes the last box's height, and if it
			// still does not fit it moves to the next column.
			if (CurrentRow.Height <= 0) {
				SetCurrentRowHeightToLastBoxHeight();
				if (!RowsController.CanFitCurrentRowToColumn()) {
					Formatter.ClearSyllableIterator();
					Formatter.RollbackToStartOfRow();
					RowsController.MoveRowToNextColumn();
					ChangeState(FormatterState.RowEmpty);
					return;
				}
			}
			EndRow();
			// The syllable iterator is discarded so the next row formats the word afresh.
			Formatter.ClearSyllableIterator();
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
	#region StateRowTextHyphenationFirstSyllableAfterFirstLeadingTab
	public class StateRowTextHyphenationFirstSyllableAfterFirstLeadingTab : StateRowTextHyphenationFirstSyllable {
		public StateRowTextHyphenationFirstSyllableAfterFirstLeadingTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTextHyphenationFirstSyllableAfterFirstLeadingTab; } }
		#endregion
		void CompleteRowProcessing() {
			if (!RowsController.CanFitCurrentRowToColumn()) {
				Formatter.RollbackToStartOfRow();
				RowsController.MoveRowToNextColumn();
			}
			else
				EndRow();
		}
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			SplitBoxResult result = SplitBox(boxInfo);
			// The split succeeded: the fitting part stays on this row and the rest continues in
			// RowEmptyHyphenation.
			if (result != SplitBoxResult.FailedHorizontalOverfull) {
				AddTextBox(boxInfo);
				EndRow();
				ChangeState(FormatterState.RowEmptyHyphenation);
			}
			else {
				// Nothing fits, so hyphenation is dropped for this word. Formatting returns to its
				// start, and the row closes with the last box's height or moves on.
				Formatter.ClearSyllableIterator();
				Formatter.RollbackToStartOfWord();
				SetCurrentRowHeightToLastBoxHeight();
				CompleteRowProcessing();
				ChangeState(FormatterState.RowEmpty);
			}
		}
	}
	#endregion
	#region StateRowTextHyphenation
	public class StateRowTextHyphenation : StateRowEmptyHyphenation {
		public StateRowTextHyphenation(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTextHyphenation; } }
		#endregion
		protected override FormatterState NextState { get { return FormatterState.RowEmptyHyphenation; } }
		protected override void AddSuccess(BoxInfo boxInfo) {
			AddTextBox(boxInfo);
			// Unlike the base, a delimiter does not change state; a new word segment starts and
			// syllables keep collecting on this row.
			if (Iterator.CurrentChar == ParagraphFormatter.WordDelimiter) {
				Iterator.Next();
				Formatter.StartNewWord();
			}
		}
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			// The overflowing syllable is rolled back, and the hyphen marks the break after the
			// last syllable that fit.
			Formatter.RollbackToStartOfWord();
			InsertHyphenBox();
			RowsController.EndRow(Formatter);
			ChangeState(NextState);		   
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			return CanAddBoxWithHyphenCore(boxInfo);
		}
		protected override AddBoxResult CanAddBoxWithoutHyphen(BoxInfo boxInfo) {
			return CanAddBoxCore(boxInfo);
		}
		#endregion	  
		void InsertHyphenBox() {
			BoxInfo boxInfo = CreateHyphenBoxInfo();
			RowsController.AddBox(ParagraphFormatter.hyphenBox, boxInfo);
		}
		protected BoxInfo CreateHyphenBoxInfo() {
			BoxInfo result = new BoxInfo();
			// StartPos equals EndPos, so the hyphen spans no characters and its size comes from
			// measuring at the previous position.
			result.StartPos = Iterator.GetPreviousPosition();
			result.EndPos = result.StartPos;
			result.Size = Formatter.MeasureHyphen(result.StartPos, result);
			return result;
		}
	}
	#endregion
}
