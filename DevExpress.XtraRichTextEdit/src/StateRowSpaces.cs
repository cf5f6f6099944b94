/*
 * Two states for runs of space characters. StateRowSpaces follows text or tabs on a row. Its
 * spaces form one measured box that is always accepted, and after adding it the next state comes
 * from the character that ended the run. StateRowWithSpacesOnly covers rows that so far hold only
 * spaces. There the paragraph or line-break mark sets the row height, and a row that does not fit
 * the column moves to the next column and restarts in RowEmpty.
 */
using System;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowSpaces
	public class StateRowSpaces : FormatterStateBase {
		public StateRowSpaces(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowSpaces; } }
		#endregion
		protected override void MeasureBoxContent(BoxInfo boxInfo) {
			Formatter.MeasureSpaces(boxInfo);
		}
		protected override bool IsTerminatorChar(char ch) {
			// Any non-space ends the box, so a run of spaces like three in a row becomes a single
			// box.
			return ch != ParagraphFormatter.SpaceChar;
		}
		protected override void AddSuccess(BoxInfo boxInfo) {
			RowsController.AddBox(ParagraphFormatter.spaceBox, boxInfo);
			char currentCharacter = Iterator.CurrentChar;
			// The state changes only when ShouldChangeStateManually agrees; otherwise it stays
			// current.
			if (ShouldChangeStateManually(boxInfo.IteratorResult, currentCharacter)) {
				FormatterState nextState = CalcNextState(currentCharacter);
				ChangeState(nextState);
			}
		}
		protected virtual FormatterState CalcNextState(char currentCharacter) {
			switch (currentCharacter) {
				case ParagraphFormatter.TabChar: 
					return FormatterState.RowTab;
				case ParagraphFormatter.LineBreakChar:
					return FormatterState.RowLineBreak;
				default:
					return FormatterState.RowText;
			}
		}	
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			// Spaces are accepted even past the right edge, so the overfull handlers above only
			// assert.
			return AddBoxResult.Success;
		}
		#endregion
		#region Calculate Current Row height		
		protected override void ApplyParagraphMarkSize(BoxInfo boxInfo) {
			// Spaces here follow other content, so the row already has a height and the mark
			// leaves it unchanged.
			Debug.Assert(CurrentRow.Height != 0);
		}
		protected internal override void ApplyLineBreakMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height != 0);
		}
		#endregion
	}
	#endregion
	#region StateRowWithSpacesOnly
	public class StateRowWithSpacesOnly : StateRowSpaces {
		public StateRowWithSpacesOnly(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowWithSpacesOnly; } }
		#endregion
		#region Calculate Current Row height		
		protected override void ApplyParagraphMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height == RowsController.DefaultRowHeight);
			RowsController.UpdateCurrentRowHeight(boxInfo);
		}
		protected internal override void ApplyLineBreakMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height == RowsController.DefaultRowHeight);
			RowsController.UpdateCurrentRowHeight(boxInfo);
		}
		#endregion
		protected override FormatterState CalcNextState(char currentCharacter) {
			switch (currentCharacter) {
				case ParagraphFormatter.TabChar: 
					// A tab after leading spaces still counts as leading, hence RowLeadingTab
					// rather than RowTab.
					return FormatterState.RowLeadingTab;
				case ParagraphFormatter.LineBreakChar:
					return FormatterState.RowLineBreak;
				default:
					return FormatterState.RowText;
			}
		}
		protected override void FinishParagraph() {
			BoxInfo boxInfo = CreateParagraphMarkBoxInfo();			
			ApplyParagraphMarkSize(boxInfo);
			if (RowsController.CanFitCurrentRowToColumn(boxInfo))
				FinalizeParagraph(boxInfo);
			else {
				Formatter.RollbackToStartOfRow();
				RowsController.MoveRowToNextColumn();
				ChangeState(FormatterState.RowEmpty);
			}
		}
		protected internal override void FinishLine(BoxInfo boxInfo) {
			if (RowsController.CanFitCurrentRowToColumn(boxInfo))
				FinalizeLine(boxInfo);
			else {
				Formatter.RollbackToStartOfRow();
				RowsController.MoveRowToNextColumn();
				ChangeState(FormatterState.RowEmpty);
			}
		}
	}
	#endregion
}
