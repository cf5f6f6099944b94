/*
 * Text states. StateRowWithTextOnlyBase measures words up to a space, tab or line break, adds them
 * as text boxes and picks the next state from the terminating character. When a word overflows, it
 * rolls back to the word start and switches to a hyphenation state, or to a split state when
 * hyphenation is suppressed; subclasses choose both. StateRowWithTextOnly covers rows holding only
 * text, and its AfterFirstLeadingTab variant covers rows that began with one tab. StateRowText
 * covers text after other boxes and wraps the word to the next row instead of splitting when
 * hyphenation is off.
 */
using System;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowWithTextOnlyBase
	public abstract class StateRowWithTextOnlyBase : FormatterStateBase {
		protected StateRowWithTextOnlyBase(ParagraphFormatter formatter)
			: base(formatter) {
		}
		protected override bool IsTerminatorChar(char ch) {
			// A word box ends at a space, tab or line break; a paragraph mark is not included
			// here.
			return ch == ParagraphFormatter.SpaceChar || ch == ParagraphFormatter.TabChar || ch == ParagraphFormatter.LineBreakChar;
		}
		protected override void AddSuccess(BoxInfo boxInfo) {
			AddTextBox(boxInfo);
			char currentCharacter = Iterator.CurrentChar;
			if (ShouldChangeStateManually(boxInfo.IteratorResult, currentCharacter)) {
				FormatterState nextState = CalcNextState(currentCharacter);
				ChangeState(nextState);
			}
		}
		protected virtual FormatterState CalcNextState(char currentCharacter) {
			switch (currentCharacter) {
				case ParagraphFormatter.SpaceChar: 
					return FormatterState.RowSpaces;
				case ParagraphFormatter.TabChar: 
					return FormatterState.RowTab;
				default:
					return FormatterState.RowLineBreak;
			}
		}
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			Formatter.RollbackToStartOfWord();
			if (Formatter.SuppressHyphenation)
				ChangeState(NoHyphenationNextState);
			else
				ChangeState(HyphenationState);
		}
		protected override void FinishParagraph() {
			// A text row already has height from its boxes. The paragraph box is added and the row
			// ended without a column check, and the paragraph ends in Final.
			Debug.Assert(CurrentRow.Height > 0);
			BoxInfo boxInfo = CreateParagraphMarkBoxInfo();
			ApplyParagraphMarkSize(boxInfo);
			Formatter.RowsController.AddBox(ParagraphFormatter.paragraphBox, boxInfo);
			EndRow();
			ChangeState(FormatterState.Final);
		}
		protected internal override void FinishLine(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height > 0);
			Formatter.RowsController.AddBox(ParagraphFormatter.lineBreakBox, boxInfo);
			EndRow();
			// After a line break the next row starts empty.
			ChangeState(FormatterState.RowEmpty);
		}
		protected abstract FormatterState HyphenationState { get; }
		protected abstract FormatterState NoHyphenationNextState { get; }
	}
	#endregion
	#region StateRowWithTextOnly
	public class StateRowWithTextOnly : StateRowWithTextOnlyBase {
		public StateRowWithTextOnly(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowWithTextOnly; } }
		#endregion
		protected override FormatterState HyphenationState { 
			get { return FormatterState.RowEmptyHyphenation; }
		}	
		protected override FormatterState NoHyphenationNextState { 
			get { return FormatterState.RowTextSplit; }
		}	
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			// The whole row is reformatted from its start in the next column.
			Formatter.RollbackToStartOfRow();
			RowsController.MoveRowToNextColumn();
			ChangeState(FormatterState.RowEmpty);
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			return CanAddBoxCore(boxInfo);
		}
		#endregion
	}
	#endregion
	#region StateRowWithTextOnlyAfterFirstLeadingTab
	public class StateRowWithTextOnlyAfterFirstLeadingTab : StateRowWithTextOnly {
		public StateRowWithTextOnlyAfterFirstLeadingTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowWithTextOnlyAfterFirstLeadingTab; } }
		#endregion
		protected override FormatterState HyphenationState {
			get { return FormatterState.RowTextHyphenationFirstSyllableAfterFirstLeadingTab; }
		}
		protected override FormatterState NoHyphenationNextState {
			get { return FormatterState.RowTextSplitAfterFirstLeadingTab; }
		}
	}
	#endregion
	#region StateRowText
	public class StateRowText : StateRowWithTextOnly {
		public StateRowText(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowText; } }
		#endregion
		protected override FormatterState HyphenationState { 
			get { return FormatterState.RowTextHyphenationFirstSyllable; }
		}
		/// <summary>
		/// Only the suppressed-hyphenation branch changes: the word wraps to a new row, so the
		/// inherited RowTextSplit successor is not used here.
		/// </summary>
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			if (Formatter.SuppressHyphenation)
				WrapLine();
			else
				base.HorizontalOverfull(boxInfo);
		}
		void WrapLine() {
			Formatter.RollbackToStartOfWord();
			// A tab just before the word is also rolled back and its box removed when present, so
			// the tab moves with the word.
			Formatter.RollbackToLastTab();
			RowsController.TryToRemoveLastTabBox();
			// If rollback left the row without height, it takes the last box's height. If it then
			// does not fit the column, the row restarts in the next column.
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
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
}
