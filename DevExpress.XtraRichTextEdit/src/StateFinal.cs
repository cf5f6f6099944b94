/*
 * Terminal state of the paragraph formatter, reported as FormatterState.Final. Reaching
 * FinishParagraph or FinishLine here trips a debug assertion.
 */
using System;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit {
	#region StateFinal
	public class StateFinal : FormatterStartEndState {
		public StateFinal(ParagraphFormatter formatter)
			: base(formatter) {
		}
		#region Abstract Methods
		public override FormatterState Type { get { return FormatterState.Final; } }		
		#endregion		
		protected override void FinishParagraph() {
			Debug.Assert(false);
		}
		protected internal override void FinishLine(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
	}
	#endregion
}
