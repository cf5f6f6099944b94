/*
 * Left-aligns a row by passing all of its boxes, from index 0, to AlignLeft starting at the row's
 * left edge.
 */
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region LeftAlignmentCalculator
	public class LeftAlignmentCalculator : ParagraphAlignmentCalculatorBase {
		protected override void AlignRowCore(Row row) {
			int start = row.Bounds.Left;
			AlignLeft(row.Boxes, start, 0);
		}
	}
	#endregion
}
