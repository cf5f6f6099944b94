/*
 * Holds the result of PieceTable.FindRangeInfo: the paragraph and range indices at both ends of a
 * span, plus three log positions. ObtainAffectedRangeInfo adjusts the range indices in place after
 * splitting. The start and end positions describe the containing ranges, not the selection edges.
 */
namespace DevExpress.XtraRichTextEdit {
	#region RangeInfo
	internal class RangeInfo {
		#region Fields
		/// <summary>
		/// Log position where the start range begins. It is not updated after splits.
		/// </summary>
		int startPosition;
		int endPosition;
		int startRangeIndex;
		int endRangeIndex;
		/// <summary>
		/// Last selected log position, inclusive (start + length - 1).
		/// </summary>
		int logPositionEnd;
		int startParagraphIndex;
		int endParagraphIndex;
		#endregion
		#region Properties
		public int StartPosition { get { return startPosition; } set { startPosition = value; } }
		public int EndPosition { get { return endPosition; } set { endPosition = value; } }
		public int StartRangeIndex { get { return startRangeIndex; } set { startRangeIndex = value; } }
		public int EndRangeIndex { get { return endRangeIndex; } set { endRangeIndex = value; } }
		public int LogPositionEnd { get { return logPositionEnd; } set { logPositionEnd = value; } }
		public int StartParagraphIndex { get { return startParagraphIndex; } set { startParagraphIndex = value; } }
		public int EndParagraphIndex { get { return endParagraphIndex; } set { endParagraphIndex = value; } }
		#endregion
	}
	#endregion
}
