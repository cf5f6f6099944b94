/*
 * Splits words that do not fit a row when hyphenation is suppressed. On horizontal overflow
 * SplitBox cuts the box and the part that fits is added. The row then ends unless a line break
 * follows. Formatting continues in RowEmpty at a space, tab or line break, and otherwise in this
 * state for the rest of the word. If no part fits, the row is ended and splitting goes on; the
 * AfterFirstLeadingTab variant instead rolls back to the word start and closes or moves the row.
 */
using System;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowTextSplit
	public class StateRowTextSplit : FormatterStateBase {
		public StateRowTextSplit(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTextSplit; } }
		#endregion
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			SplitBoxResult result = SplitBox(boxInfo);
			if (result != SplitBoxResult.FailedHorizontalOverfull) {
				AddTextBox(boxInfo);
				// At the iterator's end nothing more is done here.
				if (!Iterator.IsEnd) {
					// A line break right after the split keeps the row open for RowLineBreak,
					// unless overfull was suppressed.
					if (Iterator.CurrentChar != ParagraphFormatter.LineBreakChar || result == SplitBoxResult.SuccessSuppressedHorizontalOverfull) {
						EndRow();
						// A terminator next means the word is finished; otherwise the rest of the
						// word keeps splitting.
						if(IsTerminatorChar(Iterator.CurrentChar))
							ChangeState(FormatterState.RowEmpty);
						else
							ChangeState(FormatterState.RowTextSplit);
					}
					else
						ChangeState(FormatterState.RowLineBreak);
				}
			}
			else {
				HandleUnsuccessfulSplitting();
			}
		}
		protected virtual void HandleUnsuccessfulSplitting() {
			EndRow();
			ChangeState(FormatterState.RowTextSplit);
		}
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			Formatter.RollbackToStartOfRow();
			RowsController.MoveRowToNextColumn();
			ChangeState(FormatterState.RowEmpty);
		}
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			return CanAddBoxCore(boxInfo);
		}		
		protected override bool IsTerminatorChar(char ch) {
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
		protected override void FinishParagraph() {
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
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
	#region StateRowTextSplitAfterFirstLeadingTab
	public class StateRowTextSplitAfterFirstLeadingTab : StateRowTextSplit {
		public StateRowTextSplitAfterFirstLeadingTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTextSplitAfterFirstLeadingTab; } }
		#endregion
		void CompleteRowProcessing() {
			if (!RowsController.CanFitCurrentRowToColumn()) {
				Formatter.RollbackToStartOfRow();
				RowsController.MoveRowToNextColumn();
			}
			else
				EndRow();
		}
		/// <summary>
		/// The row holds only the leading tab, so it closes with the last box's height, moving to
		/// the next column if it does not fit.
		/// </summary>
		protected override void HandleUnsuccessfulSplitting() {
			Formatter.RollbackToStartOfWord();
			SetCurrentRowHeightToLastBoxHeight();
			CompleteRowProcessing();
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
}
