/*
 * Centers a row's visible boxes horizontally, counting space boxes at their minimum width, then
 * passes any boxes after the last visible one to AlignLeft, starting where the centered run ends.
 */
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region CenterAlignmentCalculator
	public class CenterAlignmentCalculator : ParagraphAlignmentCalculatorBase {
		protected override void AlignRowCore(Row row) {
			BoxCollection boxes = row.Boxes;
			int count = boxes.Count;
			if (count <= 0)
				return;
			int lastBoxIndex = row.FindLastVisibleBoxIndex();
			// When IsBoxOutsideOfRow reports the last visible box, centering is skipped and the
			// whole row is left-aligned from its left edge.
			if (row.IsBoxOutsideOfRow(lastBoxIndex)) {
				AlignLeft(boxes, row.Bounds.Left, 0);
				return;
			}
			int width = 0;
			for (int i = 0; i <= lastBoxIndex; i++) {
				Box box = boxes[i];
				SpaceBox spaceBox = box as SpaceBox;
				if (spaceBox != null)
					width += spaceBox.MinWidth;
				else
					width += boxes[i].Bounds.Width;
			}
			// Integer division picks the start. Example: bounds 100 to 300 with a content width of
			// 120 give (100 + 300 - 120) / 2 = 140.
			int startX = (row.Bounds.Left + row.Bounds.Right - width) / 2;
			for (int i = 0; i <= lastBoxIndex; i++) {
				Box box = boxes[i];
				Rectangle rectangle = box.Bounds;
				SpaceBox spaceBox = box as SpaceBox;
				if (spaceBox != null)
					rectangle.Width = spaceBox.MinWidth;
				rectangle.X = startX;
				startX += rectangle.Width;
				box.Bounds = rectangle;
			}
			AlignLeft(boxes, startX, lastBoxIndex + 1);
		}
	}
	#endregion
}
