/*
 * Tab states. StateRowTabBase measures each tab as a one-character box and stores the tab stop
 * found by CanAddBox in CurrentTab. It adds a zero-width tab box and lets the subclass pick the
 * next state from the following character. StateRowFirstLeadingTab takes a row's first tab and
 * always accepts it, StateRowLeadingTab takes further tabs before any text, and StateRowTab takes
 * tabs after text. A default tab stop past the paragraph's right bound counts as horizontal
 * overflow and ends the row before the tab.
 */
using System;
using System.Diagnostics;
using System.Drawing;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowTabBase
	public abstract class StateRowTabBase : FormatterStateBase {
		/// <summary>
		/// Set by CanAddBox and read by AddSuccess, so CanAddBox must run first for each tab.
		/// </summary>
		TabInfo currentTab; 
		protected StateRowTabBase(ParagraphFormatter formatter)
			: base(formatter) {
		}
		/// <summary>
		/// Every character terminates, so a tab box covers exactly one character.
		/// </summary>
		protected override bool IsTerminatorChar(char ch) {
			return true;
		}
		protected override void MeasureBoxContent(BoxInfo boxInfo) {
			Formatter.MeasureTab(boxInfo);
		}
		protected override void AddSuccess(BoxInfo boxInfo) {
			// The measured width is dropped and only the height kept; the tab stop travels with
			// the box via CurrentTab.
			boxInfo.Size = new Size(0, boxInfo.Size.Height);
			RowsController.AddTabBox(CurrentTab, boxInfo);
			SwitchToNextState();
		}
		protected abstract void SwitchToNextState();
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected TabInfo CurrentTab { get { return currentTab; } set { currentTab = value; } }
	}
	#endregion
	#region StateRowLeadingTab
	public class StateRowLeadingTab : StateRowTabBase {
		public StateRowLeadingTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowLeadingTab; } }
		#endregion
		protected override void SwitchToNextState() {
			FormatterState newState;
			char ch = Iterator.CurrentChar;
			switch (ch) {
				case ParagraphFormatter.SpaceChar:
					newState = FormatterState.RowWithSpacesOnly;
					break;
				case ParagraphFormatter.TabChar:
					// A further tab keeps this state and only calls StartNewTab.
					Formatter.StartNewTab();
					return;
				case ParagraphFormatter.LineBreakChar:
					newState = FormatterState.RowLineBreak;
					break;
				// A paragraph mark causes no state change, so this state stays current.
				case ParagraphFormatter.ParagraphChar:
					return;
				default: 
					newState = FormatterState.RowText;
					break;
			}
			ChangeState(newState);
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
		protected internal override void ApplyLineBreakMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height == RowsController.DefaultRowHeight);
			RowsController.UpdateCurrentRowHeight(boxInfo);
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			CurrentTab = RowsController.GetNextTab(Formatter);
			// A zero-size probe checks whether the row has room for anything at all.
			if (!RowsController.CanFitBoxToCurrentRow(Size.Empty))
				return AddBoxResult.HorizontalIntersect;
			// Explicit stops are always accepted. A default stop is shifted by the column's left
			// edge before the bound test; for example, stop 600 with column left 100 tests
			// position 700.
			if (!CurrentTab.IsDefault)
				return AddBoxResult.Success;
			else
				if (RowsController.IsPositionOutsideRightParagraphBound(CurrentTab.Position + RowsController.CurrentColumn.Bounds.Left))
					return AddBoxResult.HorizontalIntersect;
				else
					return AddBoxResult.Success;
		}
		#endregion
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			Formatter.RollbackToStartOfWord();
			// The row so far holds only leading tabs, so it takes the last box's height before the
			// fit checks.
			SetCurrentRowHeightToLastBoxHeight();
			if (RowsController.CanFitCurrentRowToColumn()) {
				RowsController.EndRow(Formatter);
				// Ending the row may leave the new row outside the column, so the fit is checked
				// again.
				if (!RowsController.CanFitCurrentRowToColumn())
					RowsController.MoveRowToNextColumn();
			}
			else {
				Formatter.RollbackToStartOfRow();
				RowsController.MoveRowToNextColumn();
			}
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
	#region StateRowFirstLeadingTab
	public class StateRowFirstLeadingTab : StateRowLeadingTab {
		public StateRowFirstLeadingTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowFirstLeadingTab; } }		
		#endregion
		protected override void SwitchToNextState() {
			FormatterState newState;
			char ch = Iterator.CurrentChar;
			switch (ch) {
				case ParagraphFormatter.SpaceChar:
					newState = FormatterState.RowWithSpacesOnly;
					break;
				case ParagraphFormatter.TabChar:
					// Later tabs on this row are no longer the first, so they go to RowLeadingTab.
					newState = FormatterState.RowLeadingTab;
					break;
				case ParagraphFormatter.LineBreakChar:
					newState = FormatterState.RowLineBreak;
					break;
				case ParagraphFormatter.ParagraphChar:
					return; 
				default:
					// Text after the first leading tab uses its own state with different
					// hyphenation and split successors.
					newState = FormatterState.RowWithTextOnlyAfterFirstLeadingTab;
					break;
			}
			ChangeState(newState);
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			// The first tab is always accepted, so HorizontalOverfull below only asserts.
			CurrentTab = RowsController.GetNextTab(Formatter);
			return AddBoxResult.Success;
		}
		#endregion
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
	}
	#endregion
	#region StateRowTab
	public class StateRowTab : StateRowTabBase {
		public StateRowTab(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowTab; } }
		#endregion 
		protected override void SwitchToNextState() {
			FormatterState newState;
			char ch = Iterator.CurrentChar;
			switch (ch) {
				case ParagraphFormatter.SpaceChar:
					newState = FormatterState.RowSpaces;
					break;
				case ParagraphFormatter.TabChar:
					Formatter.StartNewTab();
					return;
				case ParagraphFormatter.LineBreakChar:
					newState = FormatterState.RowLineBreak;
					break;
				case ParagraphFormatter.ParagraphChar:
					return;
				default:
					newState = FormatterState.RowText;
					break;
			}
			ChangeState(newState);
		}
		/// <summary>
		/// Unlike the leading-tab states, this state finalizes without its own column-fit check.
		/// </summary>
		protected override void FinishParagraph() {
			BoxInfo boxInfo = CreateParagraphMarkBoxInfo();
			ApplyParagraphMarkSize(boxInfo);
			FinalizeParagraph(boxInfo);
		}
		protected internal override void FinishLine(BoxInfo boxInfo) {
			FinalizeLine(boxInfo);
		}
		#region Try Add Box
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			CurrentTab = RowsController.GetNextTab(Formatter);
			// Same default-stop test as for leading tabs, but skipped when RowsController
			// suppresses horizontal overfull.
			if (!CurrentTab.IsDefault)
				return AddBoxResult.Success;
			else
				if (!RowsController.SuppressHorizontalOverfull && RowsController.IsPositionOutsideRightParagraphBound(CurrentTab.Position + RowsController.CurrentColumn.Bounds.Left))
					return AddBoxResult.HorizontalIntersect;
				else
					return AddBoxResult.Success;
		}
		#endregion
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			// Returns the iterator to the start of the word and ends the row, so formatting
			// resumes there on a fresh row.
			Formatter.RollbackToStartOfWord();
			RowsController.EndRow(Formatter);
			ChangeState(FormatterState.RowEmpty);
		}
	}
	#endregion
}
