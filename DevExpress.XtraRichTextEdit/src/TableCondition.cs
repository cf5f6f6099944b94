/*
 * Table parts a condition can refer to: first and last rows and columns, odd and even banding
 * stripes, and the four corner cells.
 */
namespace DevExpress.XtraRichTextEdit {
	public enum TableCondition {
		FirstRow,
		LastRow,
		FirstColumn,
		LastColumn,
		OddColumnBanding,
		EvenColumnBanding,
		OddRowBanding,
		EvenRowBanding,
		TopLeftCell,
		TopRightCell,
		BottomLeftCell,
		BottomRightCell
	}
}
