/*
 * Gives each table cell one border accessor per side and routes every border edit through the
 * document's undo history. Borders builds eight accessors up front, one per BorderSide value, and
 * its indexer picks one by casting the side to an array index. Each accessor reads line style,
 * width and color straight from the cell core's borders. It writes them by adding a history item
 * and calling its Redo, so the change is both applied and undoable. Changing a line style also
 * restyles the facing side of neighbouring cells inside one history transaction, so a shared edge
 * stays consistent and undoes as a single step.
 */
namespace DevExpress.XtraRichTextEdit {
	#region Borders
	using System;
	using System.Diagnostics;
	using DevExpress.XtraRichTextEdit.Utils;
	using DevExpress.XtraRichTextEdit.Tables;
	public class Borders {
		#region Fields
		readonly TableCell cell;
		/// <summary>
		/// Eight accessors, where slot i serves (BorderSide)i; they are built once in the
		/// constructor and never replaced.
		/// </summary>
		readonly BorderSideFormattingTableCellAccessor[] accessors;
		#endregion
		public Borders(TableCell cell) {
			// A null cell is rejected here because every accessor reaches the document and the
			// cell core through it.
			if (cell == null)
				Exceptions.ThrowArgumentException("cell", cell);
			this.cell = cell;
			this.accessors = CreateAccessors();
		}
		#region Properties
		public BorderSideFormattingTableCellAccessor this[BorderSide index] {
			get {
				// The enum value is used directly as the array slot, so only the eight sides built
				// in CreateAccessors are valid; any other value falls outside the array.
				return accessors[(int)index];
			}
		}
		#endregion
		BorderSideFormattingTableCellAccessor[] CreateAccessors() {
			// Eight matches the eight cases handled by Create; a larger count would reach its
			// default branch and raise an internal exception.
			int count = 8;
			BorderSideFormattingTableCellAccessor[] result = new BorderSideFormattingTableCellAccessor[count];
			for (int i = 0; i < count; i++)
				result[i] = BorderSideFormattingTableCellAccessor.Create(cell, (BorderSide)i );
			return result;
		}
	}
	#endregion
	#region BorderSideFormattingTableCellAccessor (abstract class)
	public abstract class BorderSideFormattingTableCellAccessor {
		#region Fields
		readonly TableCell cell;
		#endregion
		/// <summary>
		/// Maps a side to its concrete accessor. Only the Left, Right, Top and Bottom accessors
		/// override FindAdjacentCells and AdjacentSide; the rest edit this cell alone.
		/// </summary>
		public static BorderSideFormattingTableCellAccessor Create(TableCell cell, BorderSide borderSide) {
			switch (borderSide) {
				case BorderSide.Left:
					return new BorderSideFormattingTableCellLeftAccessor(cell);
				case BorderSide.Right:
					return new BorderSideFormattingTableCellRightAccessor(cell);
				case BorderSide.Top:
					return new BorderSideFormattingTableCellTopAccessor(cell);
				case BorderSide.Bottom:
					return new BorderSideFormattingTableCellBottomAccessor(cell);
				case BorderSide.Vertical:
					return new BorderSideFormattingTableCellVerticalAccessor(cell);
				case BorderSide.Horizontal:
					return new BorderSideFormattingTableCellHorizontalAccessor(cell);
				case BorderSide.DiagonalUp:
					return new BorderSideFormattingTableCellDiagonalUpAccessor(cell);
				case BorderSide.DiagonalDown:
					return new BorderSideFormattingTableCellDiagonalDownAccessor(cell);
				default:
					// An unknown side is an internal error; the return below only satisfies the
					// compiler.
					Exceptions.ThrowInternalException();
					return null;
			}
		}
		protected BorderSideFormattingTableCellAccessor(TableCell cell) {
			this.cell = cell;
		}
		#region Properties
		protected internal abstract BorderSide BorderSide { get; }
		/// <summary>
		/// The facing side on a neighbouring cell, read only when FindAdjacentCells returns cells.
		/// Sides without neighbours never reach this default, which raises an internal exception.
		/// </summary>
		protected virtual BorderSide AdjacentSide { 
			get { 
				Exceptions.ThrowInternalException();
				return this.BorderSide; 
			}
		}
		protected TableCellCore CellCore { get { return cell.Cell; } }
		BordersCore CellCoreBorders { get { return CellCore.Borders; } }
		DocumentManager DocumentManager { get { return cell.DocumentManager; } }
		/// <summary>
		/// The getters read the cell core's current border for this side; the setters go through
		/// history so undo can restore the old value.
		/// </summary>
		public BorderLineStyle LineStyle { 
			get { return CellCoreBorders[BorderSide].LineStyle; }
			set { SetLineStyle(value); }
		}
		public int LineWidth {
			get { return CellCoreBorders[BorderSide].LineWidth; }
			set { SetLineWidth(value); }
		}
		public System.Drawing.Color Color {
			get { return CellCoreBorders[BorderSide].Color; }
			set { SetColor(value); }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Collects the cells of another row that lie horizontally within this cell. A cell is kept
		/// when its left edge is at or right of this cell's left edge, and the scan stops at the
		/// first cell whose right edge passes this cell's right edge. Example: this cell spans 100
		/// to 300 and the row holds 0–150, 150–250, 250–300 and 300–400; the first is skipped, the
		/// next two are added, and the loop stops at the last. The early break relies on the row's
		/// cells being in left-to-right order.
		/// </summary>
		protected TableCellCoreCollection FindAdjacentCellsInRow(int rowIndex) {
			TableRowCore row = this.CellCore.Row.Table.Rows[rowIndex];
			TableCellCoreCollection rowCells = row.Cells;
			TableCellCoreCollection result = new TableCellCoreCollection();
			int count = rowCells.Count;
			int currentLeft = CellCore.Bounds.Left;
			int currentRight = CellCore.Bounds.Right; 
			for(int i = 0; i < count; i++) {
				TableCellCore currentCell = rowCells[i];
				if(currentCell.Bounds.Right > currentRight)
					break;
				if(currentCell.Bounds.Left >= currentLeft)
					result.Add(currentCell);
			}
			return result;
		}
		void SetLineStyleToAdjacentCells(TableCellCoreCollection adjacentCells, BorderLineStyle lineStyle) {
			int count = adjacentCells.Count;
			for (int i = 0; i < count; i++) {
				// Each neighbour gets its own history item, added before its Redo. The side
				// written is the facing side, for example Right on the left neighbour of a Left
				// edit.
				ModifyBorderLineStyleHistoryItem item = new ModifyBorderLineStyleHistoryItem();
				item.BorderSide = this.AdjacentSide;
				item.Cell = adjacentCells[i];
				item.LineStyle = lineStyle;
				this.DocumentManager.History.Add(item);
				item.Redo(this.DocumentManager);
			}
		}
		/// <summary>
		/// Default for sides with no neighbours: null tells SetLineStyle to change only this cell.
		/// </summary>
		protected virtual TableCellCoreCollection FindAdjacentCells() {
			return null;
		}
		void SetLineStyle(BorderLineStyle lineStyle) {
			// The transaction groups the neighbours' items with this cell's item, so a single undo
			// restores the whole edge.
			this.DocumentManager.History.BeginTransaction();
			try {
				// Neighbours are updated before this cell; a null result, as for the top side of
				// the first row, skips them.
				TableCellCoreCollection adjacentCells = FindAdjacentCells();
				if (adjacentCells != null)
					SetLineStyleToAdjacentCells(adjacentCells, lineStyle);
				ModifyBorderLineStyleHistoryItem item = new ModifyBorderLineStyleHistoryItem();
				item.BorderSide = this.BorderSide;
				item.Cell = CellCore;
				item.LineStyle = lineStyle;
				this.DocumentManager.History.Add(item);
				item.Redo(this.DocumentManager);
			}
			finally {
				// EndTransaction runs even if a history item throws, so the history is not left
				// inside an open transaction.
				this.DocumentManager.History.EndTransaction();
			}
		}
		/// <summary>
		/// Unlike line style, width and color change only this cell's side and leave neighbours as
		/// they are.
		/// </summary>
		void SetLineWidth(int lineWidth) {
			ModifyBorderLineWidthHistoryItem item = new ModifyBorderLineWidthHistoryItem();
			item.BorderSide = this.BorderSide;
			item.Cell = CellCore;
			item.LineWidth = lineWidth;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
		}
		void SetColor(System.Drawing.Color color) {
			ModifyBorderColorHistoryItem item = new ModifyBorderColorHistoryItem();
			item.BorderSide = this.BorderSide;
			item.Cell = CellCore;
			item.Color = color;
			this.DocumentManager.History.Add(item);
			item.Redo(this.DocumentManager);
		}
		#endregion
	}
	#endregion
	#region BorderSideFormattingTableCellLeftAccessor
	public class BorderSideFormattingTableCellLeftAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellLeftAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Left; } }
		protected override BorderSide AdjacentSide { get { return BorderSide.Right; } }
		protected override TableCellCoreCollection FindAdjacentCells() {
			// The loop walks the merge group from its first cell, so the assert expects this
			// accessor's cell to be that first cell.
			Debug.Assert(CellCore.PrevCellInMergeGroup == null);
			TableCellCoreCollection result = new TableCellCoreCollection();
			// Each merged cell sits in its own row. The cell just left of it in that row is a
			// neighbour; a cell in the first column gives index -1 and adds none.
			for (TableCellCore currentCell = CellCore; currentCell != null; currentCell = currentCell.NextCellInMergeGroup) { 
				TableCellCoreCollection rowCells = currentCell.Row.Cells;
				int index = rowCells.IndexOf(currentCell) - 1;
				if (index >= 0)
					result.Add( rowCells[index] );
			}
			return result;
		}
	}
	#endregion
	#region BorderSideFormattingTableCellRightAccessor
	public class BorderSideFormattingTableCellRightAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellRightAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Right; } }
		protected override BorderSide AdjacentSide { get { return BorderSide.Left; } }
		protected override TableCellCoreCollection FindAdjacentCells() {
			Debug.Assert(CellCore.PrevCellInMergeGroup == null);
			TableCellCoreCollection result = new TableCellCoreCollection();
			for (TableCellCore currentCell = CellCore; currentCell != null; currentCell = currentCell.NextCellInMergeGroup) { 
				TableCellCoreCollection rowCells = currentCell.Row.Cells;
				// The index is one past the cell, so a cell in the last column yields Count and
				// adds no neighbour.
				int index = rowCells.IndexOf(currentCell) + 1;
				if (index < rowCells.Count)
					result.Add( rowCells[index] );
			}
			return result;
		}
	}
	#endregion
	#region BorderSideFormattingTableCellTopAccessor
	public class BorderSideFormattingTableCellTopAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellTopAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Top; } }
		protected override BorderSide AdjacentSide { get { return BorderSide.Bottom; } }
		protected override TableCellCoreCollection FindAdjacentCells() {
			TableRowCore row = CellCore.Row;
			TableCore table = row.Table;
			// Takes the row above; for the table's first row the index is -1, null is returned,
			// and only this cell changes.
			int index = table.Rows.IndexOf(row) - 1;
			if (index < 0)
				return null;
			return FindAdjacentCellsInRow(index);
		}
	}
	#endregion
	#region BorderSideFormattingTableCellBottomAccessor
	public class BorderSideFormattingTableCellBottomAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellBottomAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Bottom; } }
		protected override BorderSide AdjacentSide { get { return BorderSide.Top; } }
		protected override TableCellCoreCollection FindAdjacentCells() {
			TableRowCore row = CellCore.Row;
			TableCore table = row.Table;
			// Follows the merge group to its last cell so the neighbours come from the row below
			// the whole merged block, not just below the first row.
			for (TableCellCore lastCell = CellCore.NextCellInMergeGroup; lastCell != null; lastCell = lastCell.NextCellInMergeGroup)
				row = lastCell.Row;
			int index = table.Rows.IndexOf(row) + 1;
			// Past the last row there is nothing below, so null leaves the neighbours alone.
			if (index >= table.Rows.Count)
				return null;
			return FindAdjacentCellsInRow(index);
		}
	}
	#endregion
	#region BorderSideFormattingTableCellVerticalAccessor
	public class BorderSideFormattingTableCellVerticalAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellVerticalAccessor(TableCell cell) : base(cell) {
		}
		/// <summary>
		/// Vertical, Horizontal and both diagonal accessors keep the base FindAdjacentCells, which
		/// returns null. Their edits therefore touch only this cell and never read AdjacentSide.
		/// </summary>
		protected internal override BorderSide BorderSide { get { return BorderSide.Vertical; } }
	}
	#endregion
	#region BorderSideFormattingTableCellHorizontalAccessor
	public class BorderSideFormattingTableCellHorizontalAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellHorizontalAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Horizontal; } }
	}
	#endregion
	#region BorderSideFormattingTableCellDiagonalUpAccessor
	public class BorderSideFormattingTableCellDiagonalUpAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellDiagonalUpAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.DiagonalUp; } }
	}
	#endregion
	#region BorderSideFormattingTableCellDiagonalDownAccessor
	public class BorderSideFormattingTableCellDiagonalDownAccessor : BorderSideFormattingTableCellAccessor {
		public BorderSideFormattingTableCellDiagonalDownAccessor(TableCell cell) : base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.DiagonalDown; } }
	}
	#endregion
}
