/*
 * Models a table cell's bounds, borders and links, plus the collections that hold cells and row
 * ranges. A cell keeps a back-reference to its row, which TableRowCellCollection maintains as
 * cells are added or removed. Previous/next links chain merged cells into a group.
 * TableRowCellsRange names a run of consecutive cells in one row, and TableRowCellsRangeCollection
 * keeps at most one range per row through Add and Insert.
 */
using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit.Tables {
	#region TableCellCore
	public class TableCellCore {
		#region Fields
		DocumentManager documentManager;
		/// <summary>
		/// Starts at 1 by 1 so that Width and Height are positive before either setter runs.
		/// </summary>
		Rectangle bounds = new Rectangle(0, 0, 1, 1);
		TableCellCore prevCellInMergeGroup;
		TableCellCore nextCellInMergeGroup;
		TableCellCoreBorders borders;
		TableRowCore row;
		#endregion
		public TableCellCore(DocumentManager documentManager) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			this.documentManager = documentManager;
			// Must come after the documentManager assignment: TableCellCoreBorders calls Init with
			// cell.DocumentManager, and Init throws when that is null.
			this.borders = new TableCellCoreBorders(this);
		}
		public DocumentManager DocumentManager { get { return documentManager; } }
		public Rectangle Bounds { get { return bounds; } }
		public int Width {
			get { return bounds.Width; }
			set {
				// Zero or negative widths throw, which keeps Right greater than Left; for example,
				// Left 100 and Width 50 give Right 150.
				if (value <= 0)
					Exceptions.ThrowArgumentException("Width", value);
				bounds.Width = value;
			}
		}
		internal int Height {
			get { return bounds.Height; }
			set {
				if (value <= 0)
					Exceptions.ThrowArgumentException("Height", value);
				bounds.Height = value;
			}
		}
		internal int Left {
			get { return bounds.X; }
			set { bounds.X = value; }
		}
		internal int Right { get { return Left + Width; } }
		internal TableCellCore PrevCellInMergeGroup { get { return prevCellInMergeGroup; } set { prevCellInMergeGroup = value; } }
		internal TableCellCore NextCellInMergeGroup { get { return nextCellInMergeGroup; } set { nextCellInMergeGroup = value; } }
		public BordersCore Borders { get { return borders; } }
		/// <summary>
		/// Delegates to the row, so Row must be set by adding the cell to a TableRowCellCollection
		/// before a border lookup falls back.
		/// </summary>
		internal BorderSideCoreFormattingAccessor GetParentBorderAccessor(BorderSide side) {
			return this.Row.GetParentBorderAccessor(side);
		}
		internal TableRowCore Row { get { return row; } set { row = value; } }
		/// <summary>
		/// Copies only Width; Left, Height, row, merge links and border formatting all start fresh
		/// in the copy.
		/// </summary>
		public TableCellCore CloneWithoutContent() {
			TableCellCore result = new TableCellCore(documentManager);
			result.Width = Width;
			return result;
		}
		/// <summary>
		/// Follows prev links until one is null, so the links must not form a cycle or the loop
		/// never ends. Example: called on C in A&lt;-&gt;B&lt;-&gt;C, it returns A.
		/// </summary>
		public TableCellCore GetFirstCellInMergeGroup() {
			TableCellCore result = this;
			while (true) {
				if (result.PrevCellInMergeGroup == null)
					return result;
				result = result.PrevCellInMergeGroup;
			}
		}
		/// <summary>
		/// Mirrors the walk above along next links; called on A in A&lt;-&gt;B&lt;-&gt;C, it
		/// returns C.
		/// </summary>
		public TableCellCore GetLastCellInMergeGroup() {
			TableCellCore result = this;
			while (true) {
				if (result.NextCellInMergeGroup == null)
					return result;
				result = result.NextCellInMergeGroup;
			}
		}
	}
	#region TableCellCoreCollection
	public class TableCellCoreCollection : CollectionBase {
		public TableCellCore this[int index] { get { return (TableCellCore)List[index]; } }
		public void CopyTo(TableCellCore[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		/// <summary>
		/// IndexOf relies on Equals, which TableCellCore does not override, so adding the same cell
		/// instance again returns its existing index.
		/// </summary>
		public int Add(TableCellCore cell) {
			int index = IndexOf(cell);
			if (index >= 0)
				return index;
			return List.Add(cell);
		}
		public int IndexOf(TableCellCore cell) { return List.IndexOf(cell); }
		public bool Contains(TableCellCore cell) { return List.Contains(cell); }
		/// <summary>
		/// Removing a cell that is not in the collection does nothing.
		/// </summary>
		public void Remove(TableCellCore cell) {
			int index = IndexOf(cell);
			if (index >= 0)
				List.RemoveAt(index);
		}
		/// <summary>
		/// Unlike Add, Insert does not check for an existing entry.
		/// </summary>
		public void Insert(int index, TableCellCore cell) { List.Insert(index, cell); }
	}
	#endregion
	#region TableRowCellCollection
	public class TableRowCellCollection : TableCellCoreCollection {
		#region Fields
		TableRowCore row;
		#endregion
		public TableRowCellCollection(TableRowCore row) {
			this.row = row;
		}
		#region Properties
		TableRowCore Row { get { return row; } }
		#endregion
		/// <summary>
		/// CollectionBase calls this after both List.Add and List.Insert, so every way of adding a
		/// cell sets its back-reference to this row.
		/// </summary>
		protected override void OnInsertComplete(int index, object value) {
			TableCellCore cell = (TableCellCore)value;
			cell.Row = this.Row;
			base.OnInsertComplete(index, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			TableCellCore cell = (TableCellCore)value;
			cell.Row = null;
			base.OnRemoveComplete(index, value);
		}
		/// <summary>
		/// Clear does not call OnRemoveComplete for each item, so the back-references are reset
		/// here before the list is emptied.
		/// </summary>
		protected override void OnClear() {
			int count = Count;
			for (int i = 0; i < count; i++)
				this[i].Row = null;
			base.OnClear();
		}
	}
	#endregion
	#endregion
	#region TableRowCellsRange
	public class TableRowCellsRange {
		#region Fields
		TableRowCore row;
		int firstCellIndex;
		int cellCount;
		#endregion
		/// <summary>
		/// Validates only once, at construction. Example: in a row of 5 cells, first 3 with count 2
		/// passes and covers cells 3 and 4, while first 3 with count 3 gives 6 &gt; 5 and throws.
		/// </summary>
		public TableRowCellsRange(TableRowCore row, int firstCellIndex, int cellCount) {
			if (row == null)
				Exceptions.ThrowArgumentException("row", row);
			if (firstCellIndex < 0 || firstCellIndex >= row.Cells.Count)
				Exceptions.ThrowArgumentException("firstCellIndex", firstCellIndex);
			if (cellCount <= 0)
				Exceptions.ThrowArgumentException("cellCount", cellCount);
			if (firstCellIndex + cellCount > row.Cells.Count)
				Exceptions.ThrowArgumentException("firstCellIndex + cellsCount", firstCellIndex + cellCount);
			this.row = row;
			this.firstCellIndex = firstCellIndex;
			this.cellCount = cellCount;
		}
		#region Properties
		public TableRowCore Row { get { return row; } }
		/// <summary>
		/// Left and Right index into the row's cells on each call, so they assume the row still
		/// holds the cells that were checked at construction.
		/// </summary>
		public int Left { get { return Row.Cells[firstCellIndex].Left; } }
		public int Right { get { return Row.Cells[firstCellIndex + cellCount - 1].Right; } }
		public int CellCount { get { return cellCount; } }
		public int FirstCellIndex { get { return firstCellIndex; } }
		#endregion
	}
	#region TableRowCellsRangeCollection
	public class TableRowCellsRangeCollection : CollectionBase {
		public TableRowCellsRange this[int index] { get { return (TableRowCellsRange)List[index]; } }
		public void CopyTo(TableRowCellsRange[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		/// <summary>
		/// A range for a row that already has one replaces it in place and returns the old index,
		/// which keeps one range per row.
		/// </summary>
		public int Add(TableRowCellsRange range) {
			int index = FindRangeWithSameRow(range);
			if (index < 0)
				return List.Add(range);
			else {
				List[index] = range;
				return index;
			}
		}
		public int IndexOf(TableRowCellsRange range) { return List.IndexOf(range); }
		public bool Contains(TableRowCellsRange range) { return List.Contains(range); }
		public void Remove(TableRowCellsRange range) {
			int index = IndexOf(range);
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, TableRowCellsRange range) {
			// Inserting a second range for the same row raises an internal exception instead of
			// replacing the existing one.
			if (FindRangeWithSameRow(range) >= 0)
				Exceptions.ThrowInternalException();
			List.Insert(index, range);
		}
		/// <summary>
		/// Sort and AddRange write to InnerList directly, so AddRange does not apply the
		/// one-range-per-row check that Add and Insert use.
		/// </summary>
		public void Sort(IComparer comparer) { InnerList.Sort(comparer); }
		public void AddRange(TableRowCellsRangeCollection src) { InnerList.AddRange(src); }
		internal int FindRangeWithSameRow(TableRowCellsRange range) {
			TableRowCore row = range.Row;
			int count = Count;
			for (int i = 0; i < count; i++)
				if (this[i].Row == row)
					return i;
			return -1;
		}
	}
	#endregion
	#endregion
}
