/*
 * Enumerates the outcomes of adding a box: success, intersections, or leaving the column.
 */
namespace DevExpress.XtraRichTextEdit {
	#region AddBoxResult
	public enum AddBoxResult {
		Success,
		HorizontalIntersect,
		LeaveColumn,
		IntersectWithFloatObject
	}
	#endregion
}
