/*
 * Undo/redo records for table edits: breaking vertical merges, inserting and deleting cells and
 * rows, merging cells horizontally and vertically, and changing a row's indent or height, a cell's
 * width, or a border's line width, style or color. The caller fills in each item's target and new
 * values. Redo then applies the change through the table, row or cell core methods, and in most
 * items it first records what Undo needs: the old value, the removed row or cell, the original
 * cells or the old merge links. Undo writes that recorded state back, so it restores correctly
 * only after a Redo on a structure that has not changed since. Every Undo and Redo does nothing
 * when given a null DocumentManager, and otherwise does not use it.
 */
#region Using Directives


using System;

#endregion

namespace DevExpress.XtraRichTextEdit {
	#region TableRowHistoryItemBase
	/// <summary>
	/// Base class for items that act on one row. The caller assigns Row before Undo or Redo, and
	/// DeleteTableRowHistoryItem replaces it during Redo.
	/// </summary>
	public abstract class TableRowHistoryItemBase : HistoryItem {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableRowCore row;
		#endregion
		#region Properties
		public DevExpress.XtraRichTextEdit.Tables.TableRowCore Row {
			get { return row; }
			set { row = value; }
		}
		#endregion
	}
	#endregion
	#region TableHistoryItemBase
	/// <summary>
	/// Base class for items that act on a whole table. The caller assigns Table before Undo or
	/// Redo.
	/// </summary>
	public abstract class TableHistoryItemBase : HistoryItem {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCore table;
		#endregion
		#region Properties
		public DevExpress.XtraRichTextEdit.Tables.TableCore Table {
			get { return table; }
			set { table = value; }
		}
		#endregion
	}
	#endregion
	#region BreakTableRowCellsMergeHistoryItem
	/// <summary>
	/// Redo saves the merge links of TopRow and BottomRow from their start indexes, then calls the
	/// table's break methods. Undo re-links the saved pairs. Top-row cells keep their previous
	/// links and bottom-row cells keep their next links.
	/// </summary>
	public class BreakTableRowCellsMergeHistoryItem : TableHistoryItemBase {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableRowCore topRow;
		DevExpress.XtraRichTextEdit.Tables.TableRowCore bottomRow;
		int startTopCellIndex;
		int startBottomCellIndex;
		/// <summary>
		/// Indexed by top-row cell position, this holds each cell's PrevCellInMergeGroup as Redo
		/// found it. Slots below StartTopCellIndex stay null.
		/// </summary>
		DevExpress.XtraRichTextEdit.Tables.TableCellCore[] prevCells;
		/// <summary>
		/// Indexed by bottom-row cell position, this holds each cell's NextCellInMergeGroup as Redo
		/// found it. Slots below StartBottomCellIndex stay null.
		/// </summary>
		DevExpress.XtraRichTextEdit.Tables.TableCellCore[] nextCells;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.BreakTableRowCellsMerge; } }
		public DevExpress.XtraRichTextEdit.Tables.TableRowCore TopRow {
			get { return topRow; }
			set { topRow = value; }
		}
		public DevExpress.XtraRichTextEdit.Tables.TableRowCore BottomRow {
			get { return bottomRow; }
			set { bottomRow = value; }
		}
		public int StartTopCellIndex {
			get { return startTopCellIndex; }
			set { startTopCellIndex = value; }
		}
		public int StartBottomCellIndex {
			get { return startBottomCellIndex; }
			set { startBottomCellIndex = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			RestoreVerticalMergeInformation();
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// The links are read before the break calls run, so Undo gets them as they were before
			// this edit.
			SaveVerticalMergeInformation();
			this.Table.BreakTopMergeCore(TopRow, startTopCellIndex);
			this.Table.BreakBottomMergeCore(BottomRow, startBottomCellIndex);
		}
		#endregion
		void SaveTopVerticalMergeInformation() {
			if (TopRow == null) 
				return;
			DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection topCells = TopRow.Cells;
			int count = topCells.Count;
			// The array covers the whole row so it can be indexed by cell position. For example,
			// with 4 cells and StartTopCellIndex 2, it ends as [null, null, prev of cell 2, prev
			// of cell 3].
			prevCells = new DevExpress.XtraRichTextEdit.Tables.TableCellCore[count];
			for (int i = StartTopCellIndex; i < count; i++)
				prevCells[i] = topCells[i].PrevCellInMergeGroup;
		}
		void SaveBottomVerticalMergeInformation() {
			if (BottomRow == null)
				return;
			DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection bottomCells = BottomRow.Cells;
			int count = bottomCells.Count;
			nextCells = new DevExpress.XtraRichTextEdit.Tables.TableCellCore[count];
			for (int i = StartBottomCellIndex; i < count; i++)
				nextCells[i] = bottomCells[i].NextCellInMergeGroup;
		}
		void SaveVerticalMergeInformation() {
			SaveTopVerticalMergeInformation();
			SaveBottomVerticalMergeInformation();
		}
		/// <summary>
		/// Sets the link in both directions, so a restored pair is consistent from either cell.
		/// </summary>
		static void MergeCells(DevExpress.XtraRichTextEdit.Tables.TableCellCore firstCell, DevExpress.XtraRichTextEdit.Tables.TableCellCore secondCell) {
			firstCell.NextCellInMergeGroup = secondCell;
			secondCell.PrevCellInMergeGroup = firstCell;
		}
		void RestoreTopVerticalMergeInformation() {
			if (TopRow == null) 
				return;
			DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection topCells = TopRow.Cells;
			int count = topCells.Count;
			// Needs the row to have the same cells as when Redo saved them, because a longer row
			// would index past prevCells. A null entry means the cell had no previous cell, and
			// that cell is left unchanged.
			for (int i = startTopCellIndex; i < count; i++) {
				DevExpress.XtraRichTextEdit.Tables.TableCellCore prevCell = prevCells[i];
				if (prevCell != null)
					MergeCells(prevCell, topCells[i]);
			}
		}
		void RestoreBottomVerticalMergeInformation() {
			if (BottomRow == null)
				return;
			DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection bottomCells = BottomRow.Cells;
			int count = bottomCells.Count;
			// This is the mirror of the top-row restore: each saved next cell is linked back below
			// its bottom-row cell, under the same requirement that the row has not grown.
			for (int i = startBottomCellIndex; i < count; i++) {
				DevExpress.XtraRichTextEdit.Tables.TableCellCore nextCell = nextCells[i];
				if (nextCell != null) 
					MergeCells(bottomCells[i], nextCell);
			}
		}
		void RestoreVerticalMergeInformation() {
			RestoreTopVerticalMergeInformation();
			RestoreBottomVerticalMergeInformation();
		}
	}
	#endregion
	#region InsertTableRowCellHistoryItem
	/// <summary>
	/// Redo inserts Cell into Row at CellIndex, and Undo deletes whatever cell is at CellIndex.
	/// Cell must be set before the first Redo.
	/// </summary>
	public class InsertTableRowCellHistoryItem : TableRowHistoryItemBase {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCellCore cell;
		int cellIndex;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.InsertTableRowCell; } }
		public DevExpress.XtraRichTextEdit.Tables.TableCellCore Cell {
			get { return cell; }
			set { cell = value; }
		}
		public int CellIndex {
			get { return cellIndex; }
			set { cellIndex = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Row.DeleteCellCore(CellIndex);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Row.InsertCellCore(CellIndex, Cell);
		}
		#endregion
	}
	#endregion
	#region DeleteTableRowCellHistoryItem
	public class DeleteTableRowCellHistoryItem : TableRowHistoryItemBase {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCellCore cell;
		int cellIndex;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.DeleteTableRowCell; } }
		/// <summary>
		/// Read-only, because Redo fills it from the result of DeleteCellCore. Undo therefore
		/// reinserts the same object that was removed. An Undo before any Redo passes a null cell.
		/// </summary>
		internal DevExpress.XtraRichTextEdit.Tables.TableCellCore Cell { get { return cell; } }
		public int CellIndex {
			get { return cellIndex; }
			set { cellIndex = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Row.InsertCellCore(CellIndex, Cell);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			cell = this.Row.DeleteCellCore(CellIndex);
		}
		#endregion
	}
	#endregion
	#region MergeTableCellsHorizontallyHistoryItem
	public class MergeTableCellsHorizontallyHistoryItem : TableRowHistoryItemBase {
		#region Fields
		int firstCellIndex;
		int cellCount;
		/// <summary>
		/// Redo fills this with the cells in the merged range, and Undo passes them to ReplaceCell
		/// at FirstCellIndex.
		/// </summary>
		DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection originalCells;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.MergeTableCellsHorizontally; } }
		public int FirstCellIndex {
			get { return firstCellIndex; }
			set { firstCellIndex = value; }
		}
		public int CellCount {
			get { return cellCount; }
			set { cellCount = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Row.ReplaceCell(FirstCellIndex, originalCells);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// A new collection is created on each Redo, so a Redo after an Undo does not append to
			// cells saved by the previous Redo. The cells are saved before the merge call runs.
			this.originalCells = new DevExpress.XtraRichTextEdit.Tables.TableCellCoreCollection();
			SaveOriginalCells(this.Row);
			this.Row.MergeCellsHorizontallyCore(FirstCellIndex, CellCount);
		}
		#endregion
		/// <summary>
		/// Copies CellCount consecutive cells starting at FirstCellIndex: for example,
		/// FirstCellIndex 1 and CellCount 3 saves cells 1, 2 and 3. The row needs at least
		/// FirstCellIndex + CellCount cells.
		/// </summary>
		void SaveOriginalCells(DevExpress.XtraRichTextEdit.Tables.TableRowCore row) {
			int index = FirstCellIndex;
			for (int i = 0; i < CellCount; i++) {
				this.originalCells.Add(row.Cells[index]);
				index++;
			}
		}
	}
	#endregion
	#region MergeTableCellsVerticallyHistoryItem
	public class MergeTableCellsVerticallyHistoryItem : TableHistoryItemBase {
		#region Fields
		int[] cellsIndexes;
		int firstRowIndex;
		int lastRowIndex;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.MergeTableCellsVertically; } }
		public int FirstRowIndex {
			get { return firstRowIndex; }
			set { firstRowIndex = value; }
		}
		public int LastRowIndex {
			get { return lastRowIndex; }
			set { lastRowIndex = value; }
		}
		#endregion
		/// <summary>
		/// Stores the caller's array itself rather than a copy, so later changes the caller makes
		/// to it affect Undo and Redo.
		/// </summary>
		public void SetCellsIndexes(int[] val) {
			this.cellsIndexes = val;
		}
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Table.UnmergeCellsVertically(cellsIndexes, firstRowIndex);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Needs one cell index for each merged row: rows 2 to 4 need 3 entries. LastRowIndex
			// is used only by this debug check, because both core calls take only the indexes and
			// FirstRowIndex.
			System.Diagnostics.Debug.Assert(cellsIndexes.Length == lastRowIndex - firstRowIndex + 1);
			this.Table.MergeCellsVerticallyCore(cellsIndexes, firstRowIndex);
		}
	}
	#endregion
	#region InsertTableRowHistoryItem
	public class InsertTableRowHistoryItem : TableRowHistoryItemBase {
		#region Fields
		/// <summary>
		/// This row item keeps its own Table in addition to the inherited Row. The row is inserted
		/// into and deleted from this table at RowIndex.
		/// </summary>
		DevExpress.XtraRichTextEdit.Tables.TableCore table;
		int rowIndex;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.InsertTableRow; } }
		public DevExpress.XtraRichTextEdit.Tables.TableCore Table {
			get { return table; }
			set { table = value; }
		}
		public int RowIndex {
			get { return rowIndex; }
			set { rowIndex = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Table.DeleteRowCore(RowIndex);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Table.InsertRowCore(RowIndex, this.Row);
		}
		#endregion
	}
	#endregion
	#region DeleteTableRowHistoryItem
	public class DeleteTableRowHistoryItem : TableRowHistoryItemBase {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCore table;
		int rowIndex;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.DeleteTableRow; } }
		public DevExpress.XtraRichTextEdit.Tables.TableCore Table {
			get { return table; }
			set { table = value; }
		}
		public int RowIndex {
			get { return rowIndex; }
			set { rowIndex = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Table.InsertRowCore(RowIndex, this.Row);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Keeps the removed row object so Undo reinserts the same row at the same index.
			this.Row = this.Table.DeleteRowCore(RowIndex);
		}
		#endregion
	}
	#endregion
	#region SetTableRowLeftIndentHistoryItem
	public class SetTableRowLeftIndentHistoryItem : TableRowHistoryItemBase {
		#region Fields
		int newLeftIndent;
		int oldLeftIndent;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.SetTableRowLeftIndent; } }
		/// <summary>
		/// LeftIndent holds only the new value. The old value is read from the row during Redo, so
		/// an Undo before any Redo writes 0.
		/// </summary>
		public int LeftIndent {
			get { return newLeftIndent; }
			set { newLeftIndent = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			Row.LeftIndent = oldLeftIndent;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			oldLeftIndent = Row.LeftIndent;
			Row.LeftIndent = newLeftIndent;
		}
		#endregion
	}
	#endregion
	#region SetTableCellWidthHistoryItem
	public class SetTableCellWidthHistoryItem : HistoryItem {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCellCore cell;
		int newWidth;
		int oldWidth;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.SetTableCellWidth; } }
		public DevExpress.XtraRichTextEdit.Tables.TableCellCore Cell {
			get { return cell; }
			set { cell = value; }
		}
		public int NewWidth {
			get { return newWidth; }
			set { newWidth = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			SetCellWidth(oldWidth);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			oldWidth = Cell.Width;
			SetCellWidth(NewWidth);
		}
		/// <summary>
		/// Works out the change before assigning the new width, then passes it to OffsetCells
		/// starting at the next cell. Example: going from 100 to 140 gives a diff of 40, and Undo
		/// back to 100 gives -40. The cell must be in Cell.Row.Cells; otherwise IndexOf returns -1
		/// and the offset starts at index 0.
		/// </summary>
		void SetCellWidth(int width) {
			int diff = width - Cell.Width;
			Cell.Width = width;
			DevExpress.XtraRichTextEdit.Tables.TableRowCore row = Cell.Row;
			int index = row.Cells.IndexOf(Cell);
			row.OffsetCells(index + 1, diff);
		}
		#endregion
	}
	#endregion
	#region SetTableRowHeightHistoryItem
	public class SetTableRowHeightHistoryItem : TableRowHistoryItemBase {
		#region Fields
		int oldHeight;
		int newHeight;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.SetTableRowHeight; } }
		public int Height {
			get { return newHeight; }
			set { newHeight = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Row.Height = oldHeight;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// The old height is read on each Redo, so an Undo always returns to the height found
			// just before the latest Redo.
			oldHeight = this.Row.Height;
			this.Row.Height = newHeight;
		}
		#endregion
   }
	#endregion
	#region TableCellBorderHistoryItem
	/// <summary>
	/// Shared state for the three border edits: the cell, the border side, and the info and options
	/// cache indexes that side used before Redo. Subclasses add only the new value to apply.
	/// </summary>
	public abstract class TableCellBorderHistoryItem : HistoryItem {
		#region Fields
		DevExpress.XtraRichTextEdit.Tables.TableCellCore cell;
		int oldFormattingInfoIndex;
		int oldFormattingOptionsIndex;
		BorderSide borderSide;
		#endregion
		#region Properties
		public DevExpress.XtraRichTextEdit.Tables.TableCellCore Cell {
			get { return cell; }
			set { cell = value; }
		}
		public BorderSide BorderSide {
			get { return borderSide; }
			set { borderSide = value; }
		}
		protected int OldFormattingInfoIndex {
			get { return oldFormattingInfoIndex; }
			set { oldFormattingInfoIndex = value; }
		}
		protected int OldFormattingOptionsIndex {
			get { return oldFormattingOptionsIndex; }
			set { oldFormattingOptionsIndex = value; }
		}
		#endregion
	}
	#endregion
	#region ModifyBorderLineWidthHistoryItem
	public class ModifyBorderLineWidthHistoryItem : TableCellBorderHistoryItem {
		#region Fields
		int newLineWidth;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.ModifyBorderLineWidth; } }
		public int LineWidth {
			get { return newLineWidth; }
			set { newLineWidth = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Undo writes both saved indexes back directly instead of setting the old value
			// through Cell.Borders. This returns the side to the exact info and options entries it
			// referred to before.
			this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex = this.OldFormattingInfoIndex;
			this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex = this.OldFormattingOptionsIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Both indexes are saved before the setter runs, so they describe the border as it was
			// before this edit.
			this.OldFormattingInfoIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex;
			this.OldFormattingOptionsIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex;
			this.Cell.Borders[this.BorderSide].LineWidth = newLineWidth;
		}
		#endregion
	}
	#endregion
	#region ModifyBorderLineStyleHistoryItem
	public class ModifyBorderLineStyleHistoryItem : TableCellBorderHistoryItem {
		#region Fields
		BorderLineStyle newLineStyle;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.ModifyBorderLineStyle; } }
		public BorderLineStyle LineStyle {
			get { return newLineStyle; }
			set { newLineStyle = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex = this.OldFormattingInfoIndex;
			this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex = this.OldFormattingOptionsIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.OldFormattingInfoIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex;
			this.OldFormattingOptionsIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex;
			this.Cell.Borders[this.BorderSide].LineStyle = this.newLineStyle;
		}
		#endregion
	}
	#endregion
	#region ModifyBorderColorHistoryItem
	public class ModifyBorderColorHistoryItem : TableCellBorderHistoryItem {
		#region Fields
		System.Drawing.Color newColor;
		#endregion
		#region Properties
		public override HistoryOperation Operation { get { return HistoryOperation.ModifyBorderLineStyle; } }
		public System.Drawing.Color Color {
			get { return newColor; }
			set { newColor = value; }
		}
		#endregion
		#region Overrides
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex = this.OldFormattingInfoIndex;
			this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex = this.OldFormattingOptionsIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			this.OldFormattingInfoIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingInfoIndex;
			this.OldFormattingOptionsIndex = this.Cell.Borders.Formatting[this.BorderSide].FormattingOptionsIndex;
			this.Cell.Borders[this.BorderSide].Color = newColor;
		}
		#endregion
	}
	#endregion
}
