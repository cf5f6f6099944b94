/*
 * Wraps a TableCore with an editing API in which every change is made by creating a history item,
 * adding it to the document's History and then calling its Redo. The History therefore records the
 * change, and one code path both performs and replays it. Multi-step edits such as merging,
 * inserting or deleting cells, inserting rows and setting a row's left indent are placed between
 * BeginTransaction and EndTransaction, with EndTransaction in a finally block. Before an insert,
 * delete or indent change, vertical merges that the change would cross are broken first.
 * TableRows, TableRow and TableRowCells are lightweight views that are created anew on each
 * access.
 */
namespace DevExpress.XtraRichTextEdit {
	using System;
	using DevExpress.XtraRichTextEdit.Tables;
	using DevExpress.XtraRichTextEdit.Utils;
	#region Table
	public class Table {
		#region Fields
		TableCore table;
		#endregion
		#region Constructors
		public Table(TableCore table) {
			this.table = table;
		}
		#endregion
		#region Properties
		internal TableCore TableCore { get { return table; } }
		DocumentManager DocumentManager { get { return TableCore.DocumentManager; } }
		/// <summary>
		/// Returns a new view each time; it holds only a reference to this Table.
		/// </summary>
		public TableRows Rows { get { return new TableRows(this); } }
		#endregion
		/// <summary>
		/// Gives one FirstCellIndex per range, in the order of the collection, so that the vertical
		/// merge receives the cells column by column in row order.
		/// </summary>
		static int[] GetMergedCellsIndexes(TableRowCellsRangeCollection ranges) {
			int count = ranges.Count;
			int[] result = new int[count];
			for (int i = 0; i < count; i++) {
				TableRowCellsRange cellRange = ranges[i];
				result[i] = cellRange.FirstCellIndex;
			}
			return result;
		}
		/// <summary>
		/// Takes the first and last ranges as the top and bottom rows, so the collection must
		/// already be in row order, which MergeCells ensures.
		/// </summary>
		internal void MergeCellsVertically(TableRowCellsRangeCollection ranges) {
			int count = ranges.Count;
			int[] indexes = GetMergedCellsIndexes(ranges);
			MergeTableCellsVerticallyHistoryItem item = new MergeTableCellsVerticallyHistoryItem();
			TableRowCore bottomRow = ranges[count - 1].Row;
			item.FirstRowIndex = TableCore.Rows.IndexOf(ranges[0].Row);
			item.LastRowIndex = TableCore.Rows.IndexOf(bottomRow);
			item.SetCellsIndexes(indexes);
			item.Table = this.TableCore;
			// The item is added to History before Redo applies it, which is the pattern every edit
			// in this file follows.
			DocumentManager.History.Add(item);
			item.Redo(DocumentManager);
		}
		/// <summary>
		/// Sorts a copy, leaving the caller's collection in its original order.
		/// </summary>
		TableRowCellsRangeCollection CreateSortedRowCellsRanges(TableRowCellsRangeCollection ranges) {
			TableRowCellsRangeCollection result = new TableRowCellsRangeCollection();
			result.AddRange(ranges);
			result.Sort(new TableRowCellRangeRowsOrderComparer(TableCore));
			return result;
		}
		/// <summary>
		/// Merges within each row first and then across rows, both inside one transaction. Both
		/// passes use the same sorted list.
		/// </summary>
		public void MergeCells(TableRowCellsRangeCollection ranges) {
			this.DocumentManager.History.BeginTransaction();
			try {
				TableRowCellsRangeCollection sortedRanges = CreateSortedRowCellsRanges(ranges);
				MergeCellsHorizontally(this.DocumentManager, sortedRanges);
				MergeCellsVertically(sortedRanges);
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
		}
		static void MergeCellsHorizontally(DocumentManager documentManager, TableRowCellsRangeCollection ranges) {
			int count = ranges.Count;
			for (int i = 0; i < count; i++) {
				TableRowCellsRange cellRange = ranges[i];
				TableRow row = new TableRow(documentManager, cellRange.Row);
				row.MergeCellsHorizontally(cellRange.FirstCellIndex, cellRange.CellCount);
			}
		}
		/// <summary>
		/// Uses the same row as top and bottom, so the merge break covers only that row from
		/// startCellIndex.
		/// </summary>
		void BreakMerge(TableRowCore row, int startCellIndex) {
			BreakTableRowCellsMergeHistoryItem item = new BreakTableRowCellsMergeHistoryItem();
			item.Table = TableCore;
			item.BottomRow = row;
			item.TopRow = row;
			item.StartTopCellIndex = startCellIndex;
			item.StartBottomCellIndex = startCellIndex;
			DocumentManager.History.Add(item);
			item.Redo(DocumentManager);
		}
		internal void InsertCell(int rowIndex, int cellIndex, TableCellCore newCell) {
			ValidateRowIndex(rowIndex);
			TableRow row = Rows[rowIndex];
			this.DocumentManager.History.BeginTransaction();
			try {
				// Breaks the merge before inserting, so the new cell does not land inside a
				// vertical merge group.
				BreakMerge(row.Row, cellIndex);
				row.InsertCell(cellIndex, newCell);
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
		}
		internal void InsertCellShiftCellsRight(int rowIndex, int cellIndex) {
			ValidateRowIndex(rowIndex);
			// The new cell copies the cell at cellIndex without its content; InsertCell then
			// places it at that index, which pushes the existing cells right.
			TableCellCore newCell = TableCore.Rows[rowIndex].CloneCellWithoutContent(cellIndex);
			InsertCell(rowIndex, cellIndex, newCell);
		}
		void ValidateRowIndex(int rowIndex) {
			if (rowIndex < 0 || rowIndex >= TableCore.Rows.Count)
				Exceptions.ThrowArgumentException("rowIndex", rowIndex);
		}
		internal TableCellCore DeleteCellShiftCellsLeft(int rowIndex, int cellIndex) {
			ValidateRowIndex(rowIndex);
			TableRowCore row = TableCore.Rows[rowIndex];
			// The cell is looked up before the transaction, with the index clamped into range, so
			// the method can return it after deletion.
			TableCellCore result = row.Cells[row.ValidateExistingCellIndex(cellIndex)];
			this.DocumentManager.History.BeginTransaction();
			try {
				BreakMerge(row, cellIndex);
				TableRow tableRow = new TableRow(this.DocumentManager, row);
				tableRow.DeleteCell(cellIndex);
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
			return result;
		}
		/// <summary>
		/// Breaks the vertical merge between the row above rowIndex and the row at rowIndex, so
		/// that the new row can be placed between them.
		/// </summary>
		void BreakMergeBeforeInsert(int rowIndex) {
			BreakTableRowCellsMergeHistoryItem item = new BreakTableRowCellsMergeHistoryItem();
			TableRowCoreCollection rows = table.Rows;
			item.BottomRow = rows[rowIndex - 1];
			item.TopRow = rows[rowIndex];
			item.StartBottomCellIndex = 0;
			item.StartBottomCellIndex = 0;
			item.Table = table;
			DocumentManager.History.Add(item);
			item.Redo(DocumentManager);
		}
		public TableRow InsertNewRow(int rowIndex, int cellCount) {
			this.DocumentManager.History.BeginTransaction();
			try {
				TableRowCoreCollection rows = table.Rows;
				// Runs only when a row exists both above and at rowIndex. For index 0 or an index
				// equal to Count, no merge break is needed.
				if (0 < rowIndex && rowIndex < rows.Count && rows[rowIndex].ContainsVerticalMerge())
					BreakMergeBeforeInsert(rowIndex);
				TableRowCore newRow = new TableRowCore(this.DocumentManager, cellCount);
				InsertTableRowHistoryItem item = new InsertTableRowHistoryItem();
				item.RowIndex = rowIndex;
				item.Row = newRow;
				item.Table = TableCore;
				this.DocumentManager.History.Add(item);
				item.Redo(this.DocumentManager);
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
			// Returns a view of the row that now sits at rowIndex.
			return Rows[rowIndex];
		}
	}
	#endregion
	#region TableRows
	public class TableRows {
		#region Fields
		Table table;
		#endregion
		internal TableRows(Table table) {
			this.table = table;
		}
		/// <summary>
		/// Creates a new TableRow view on every read; two reads give different wrappers over the
		/// same TableRowCore.
		/// </summary>
		public TableRow this[int index] { get { return new TableRow(table.TableCore.DocumentManager, table.TableCore.Rows[index]); } }
		public int Count { get { return table.TableCore.Rows.Count; } }
	}
	#endregion
	#region TableRow
	public class TableRow {
		#region Fields
		TableRowCore row;
		DocumentManager documentManager;
		#endregion
		public TableRow(DocumentManager documentManager, TableRowCore row) {
			this.row = row;
			this.documentManager = documentManager;
		}
		DocumentManager DocumentManager { get { return documentManager; } }
		internal TableRowCore Row { get { return row; } }
		public TableRowCells Cells { get { return new TableRowCells(this); } }
		public int LeftIndent {
			get { return row.LeftIndent; }
			set {
				// A value equal to the current one returns early, so that no history entry is
				// recorded.
				if (row.LeftIndent == value)
					return;
				SetLeftIndent(value);
			}
		}
		public int Height {
			get { return row.Height; }
			set {
				// A value of zero or less throws before the equality check, even if it matches the
				// current height.
				if (value <= 0)
					Exceptions.ThrowArgumentException("Height", value);
				if (row.Height == value)
					return;
				SetHeight(value);
			}
		}
		/// <summary>
		/// Adds a merge-break item only when the row takes part in a vertical merge.
		/// </summary>
		void BreakMergeInRow() {
			if (row.ContainsVerticalMerge()) {
				BreakTableRowCellsMergeHistoryItem item = new BreakTableRowCellsMergeHistoryItem();
				item.Table = row.Table;
				item.TopRow = row;
				item.BottomRow = row;
				item.StartTopCellIndex = 0;
				item.StartBottomCellIndex = 0;
				DocumentManager.History.Add(item);
				item.Redo(DocumentManager);
			}
		}
		void SetLeftIndent(int leftIndent) {
			this.DocumentManager.History.BeginTransaction();
			try {
				BreakMergeInRow();
				SetTableRowLeftIndentHistoryItem item = new SetTableRowLeftIndentHistoryItem();
				item.Row = this.Row;
				item.LeftIndent = leftIndent;
				this.DocumentManager.History.Add(item);
				item.Redo(this.DocumentManager);
			}
			finally {
				this.DocumentManager.History.EndTransaction();
			}
		}
		/// <summary>
		/// Unlike SetLeftIndent, this uses no transaction and breaks no merges.
		/// </summary>
		void SetHeight(int height) {
			SetTableRowHeightHistoryItem item = new SetTableRowHeightHistoryItem();
			item.Row = this.Row;
			item.Height = height;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
		}
		internal void InsertCell(int index, TableCellCore cell) {
			index = ValidateNewCellIndex(index);
			InsertTableRowCellHistoryItem item = new InsertTableRowCellHistoryItem();
			item.Cell = cell;
			item.Row = this.Row;
			item.CellIndex = index;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
		}
		internal int ValidateNewCellIndex(int index) {
			// Clamps the index to the range 0..Count. Example: with 3 cells, -2 becomes 0 and 9
			// becomes 3, which appends the cell.
			return Math.Max(0, Math.Min(index, this.Row.Cells.Count));
		}
		internal void AddCell(TableCellCore cell) {
			// int.MaxValue clamps to Cells.Count, so the cell always goes at the end.
			InsertCell(int.MaxValue, cell);
		}
		internal TableCellCore DeleteCell(int index) {
			index = ValidateExistingCellIndex(index);
			DeleteTableRowCellHistoryItem item = new DeleteTableRowCellHistoryItem();
			item.Row = this.Row;
			item.CellIndex = index;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
			// Returns the cell that the item holds after its Redo removed it from the row.
			return item.Cell;
		}
		internal int ValidateExistingCellIndex(int index) {
			// Clamps the index to the range 0..Count-1. Example: with 3 cells, 7 becomes 2.
			return Math.Max(0, Math.Min(index, this.Row.Cells.Count - 1));
		}
		internal void MergeCellsHorizontally(int firstCellIndex, int cellCount) {
			MergeTableCellsHorizontallyHistoryItem item = new MergeTableCellsHorizontallyHistoryItem();
			item.Row = this.Row;
			item.FirstCellIndex = firstCellIndex;
			item.CellCount = cellCount;
			this.DocumentManager.History.Add(item);
			item.Redo(documentManager);
		}
	}
	#endregion
	#region TableRowCells
	public class TableRowCells {
		#region Fields
		TableRow row;
		#endregion
		internal TableRowCells(TableRow row) {
			this.row = row;
		}
		public TableCell this[int index] { get { return GetCellByIndex(index); } }
		/// <summary>
		/// Follows PrevCellInMergeGroup back to the start of the chain. Example: if cells 1 and 2
		/// are merged into cell 0, index 2 returns a view of cell 0.
		/// </summary>
		TableCell GetCellByIndex(int index) {
			TableCellCore cellCore = row.Row.Cells[index];
			while (cellCore.PrevCellInMergeGroup != null)
				cellCore = cellCore.PrevCellInMergeGroup;
			return new TableCell(row, cellCore);
		}
	}
	#endregion
}
