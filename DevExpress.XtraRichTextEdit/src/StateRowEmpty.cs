/*
 * Handles a row that holds no boxes yet by dispatching on the current character: a paragraph mark,
 * leading spaces, a first leading tab, a line break or text. When a paragraph mark or line break
 * closes the empty row, the mark's size sets the row height. If the row then does not fit the
 * column, the formatter rolls back to the row start, moves the row to the next column and restarts
 * in RowEmpty.
 */
using System;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	public class StateRowEmpty : FormatterStartEndState {
		public StateRowEmpty(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowEmpty; } }
		#endregion
		public override void ContinueFormat() {
			char ch = Iterator.CurrentChar;
			switch (ch) {
				case ParagraphFormatter.ParagraphChar: 
					FinishParagraph();
					break;
				case ParagraphFormatter.SpaceChar: 
					ChangeState(FormatterState.RowWithSpacesOnly);
					break;
				case ParagraphFormatter.TabChar: 
					ChangeState(FormatterState.RowFirstLeadingTab);
					break;
				case ParagraphFormatter.LineBreakChar: 
					ChangeState(FormatterState.RowLineBreak);
					break;
				default:
					ChangeState(FormatterState.RowWithTextOnly);
					break;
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
		protected override void ApplyParagraphMarkSize(BoxInfo boxInfo) {
			// An empty row still has the default height, so the mark alone defines its height.
			Debug.Assert(CurrentRow.Height == RowsController.DefaultRowHeight);
			RowsController.UpdateCurrentRowHeight(boxInfo);
		}
		protected internal override void ApplyLineBreakMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height == RowsController.DefaultRowHeight);
			RowsController.UpdateCurrentRowHeight(boxInfo);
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
}
