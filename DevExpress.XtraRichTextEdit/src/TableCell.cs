/*
 * Wraps one table cell core for the public API, giving access to its borders, height and width.
 * Height is stored on the owning row. A width change is applied as undoable history items to every
 * cell of the cell's merge group, and then merging is broken past those cells, all inside one
 * history transaction.
 */
namespace DevExpress.XtraRichTextEdit {
	#region TableCell
	using System;
	using D = System.Diagnostics.Debug;
	using DevExpress.XtraRichTextEdit.Utils;
	using DevExpress.XtraRichTextEdit.Tables;
	public class TableCell {
		#region Fields
		readonly TableCellCore cell;
		readonly TableRow row;
		readonly Borders borders;
		#endregion
		public TableCell(TableRow row, TableCellCore cell) {
			this.cell = cell;
			this.row = row;
			this.borders = new Borders(this);
		}
		#region Properties
		internal TableCellCore Cell { get { return cell; } }
		int CellIndex { get { return cell.Row.Cells.IndexOf(cell); } }
		internal DocumentManager DocumentManager { get { return cell.DocumentManager; } }
		public Borders Borders { get { return borders; } }
		public int Height {
			get { return cell.Height; }
			set {
				if (value <= 0)
					Exceptions.ThrowArgumentException("Height", value);
				// Height is stored on the row, so setting it on one cell changes the whole row;
				// zero and negative values are rejected above.
				row.Height = value;
			}
		}
		public int Width {
			get { return cell.Width; }
			set {
				// An unchanged width is skipped so no empty history transaction is recorded.
				if (Width != value)
					SetWidth(value);
			}
		}
		#endregion
		void SetWidth(int width) {
			this.DocumentManager.History.BeginTransaction();
			try {
				TableCellCore firstCell = Cell;
				// Walks the merge group from this cell onward; after the loop, firstCell holds the
				// group's last cell.
				for (;;) {
					SetTableCellWidthHistoryItem item = new SetTableCellWidthHistoryItem();
					item.Cell = firstCell;
					item.NewWidth = width;
					this.DocumentManager.History.Add(item);
					item.Redo(this.DocumentManager);
					if (firstCell.NextCellInMergeGroup == null)
						break;
					firstCell = firstCell.NextCellInMergeGroup;
				}
				TableRowCore startRow = Cell.Row;
				TableCellCore endCell = firstCell;
				TableRowCore endRow = endCell.Row;
				// Breaks the merge from the cell after this one in the top row to the cell after
				// the last merged cell in the bottom row.
				BreakMergeAfter(startRow, endRow, startRow.Cells.IndexOf(cell), endRow.Cells.IndexOf(endCell));
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
		}
		void BreakMergeAfter(TableRowCore topRow, TableRowCore bottomRow, int startTopCellIndex, int startBottomCellIndex) {
			BreakTableRowCellsMergeHistoryItem item = new BreakTableRowCellsMergeHistoryItem();
			item.Table = topRow.Table;
			item.TopRow = topRow;
			item.BottomRow = bottomRow;
			// Both start indices point one past the cells that were passed in.
			item.StartTopCellIndex = startTopCellIndex + 1;
			item.StartBottomCellIndex = startBottomCellIndex + 1;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
		}
	}
	#endregion
}
