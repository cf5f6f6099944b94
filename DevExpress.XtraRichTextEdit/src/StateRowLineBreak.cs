/*
 * Handles a line break for whichever state was active when it was reached. It builds the
 * line-break box and lets the previous state apply the mark's size to the row. It then advances
 * past the break and lets the previous state finish the line.
 */
using System;
using System.Diagnostics;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region StateRowLineBreak
	public class StateRowLineBreak : FormatterStartEndState {
		FormatterStateBase prevState;
		public StateRowLineBreak(ParagraphFormatter formatter, FormatterStateBase prevState)
			: base(formatter) {
			// A previous state is required because every step of ContinueFormat delegates to it.
			if (prevState == null)
				Exceptions.ThrowArgumentException("prevState", prevState);
			this.prevState = prevState;
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.RowLineBreak; } }		
		#endregion
		protected override void FinishParagraph() {
		}
		protected internal override void FinishLine(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected override bool IsTerminatorChar(char ch) {
			return true;
		}
		public override void ContinueFormat() {
			BoxInfo boxInfo = CreateLineBreakBoxInfo();
			prevState.ApplyLineBreakMarkSize(boxInfo);
			// The iterator moves past the break before FinishLine, so the next row starts after
			// it.
			Iterator.Next();
			prevState.FinishLine(boxInfo);
		}
	}
	#endregion
}
