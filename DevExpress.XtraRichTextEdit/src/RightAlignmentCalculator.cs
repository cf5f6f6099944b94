/*
 * Right-aligns a row's visible boxes by walking them backwards from the row's right edge, with
 * space boxes at their minimum width. Trailing boxes go to AlignLeft starting at that edge.
 */
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region RightAlignmentCalculator
	public class RightAlignmentCalculator : ParagraphAlignmentCalculatorBase {
		protected override void AlignRowCore(Row row) {
			BoxCollection boxes = row.Boxes;
			int count = boxes.Count;
			if (count <= 0)
				return;
			int lastBoxIndex = row.FindLastVisibleBoxIndex();
			if (row.IsBoxOutsideOfRow(lastBoxIndex))
				AlignLeft(boxes, row.Bounds.Left, 0);
			else {
				AlignLeft(boxes, row.Bounds.Right, lastBoxIndex + 1);
				int curX = row.Bounds.Right;
				for (int i = lastBoxIndex; i >= 0; i--) {
					Box box = boxes[i];
					Rectangle rectangle = box.Bounds;
					SpaceBox spaceBox = box as SpaceBox;
					if (spaceBox != null)
						rectangle.Width = spaceBox.MinWidth;
					// Example: a right edge of 300 with widths 20 then 40 from the end places the
					// last box at 280 and the one before it at 240.
					curX -= rectangle.Width;
					rectangle.X = curX;
					box.Bounds = rectangle;
				}
			}
		}
	}
	#endregion
}
