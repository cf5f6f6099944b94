/*
 * Holds a table's rows and keeps each row's Table reference in step with membership.
 * CollectionBase hooks set the reference when a row is added or inserted, clear it when a row is
 * removed, and reset it for every row before Clear empties the list. Add returns the existing
 * index for a row already present, Remove ignores rows that are absent, and Insert adds without
 * checking for duplicates.
 */
using System;
namespace DevExpress.XtraRichTextEdit.Tables {
	using System.Collections;
	#region TableRowCoreCollection    
	public class TableRowCoreCollection : CollectionBase {
		#region Fields
		TableCore table;
		#endregion
		public TableRowCore this[int index] { get { return (TableRowCore)List[index]; } }
		public void CopyTo(TableRowCore[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		public int Add(TableRowCore row) {
			int index = IndexOf(row);
			if (index >= 0)
				return index;
			return List.Add(row);
		}
		public int IndexOf(TableRowCore row) { return List.IndexOf(row); }
		public bool Contains(TableRowCore row) { return List.Contains(row); }
		public void Remove(TableRowCore row) {
			int index = IndexOf(row);
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, TableRowCore row) { List.Insert(index, row); }
		public TableRowCoreCollection(TableCore table) {
			this.table = table;
		}
		#region Properties
		TableCore Table { get { return table; } }
		#endregion
		protected override void OnInsertComplete(int index, object value) {
			TableRowCore cell = (TableRowCore)value;
			cell.Table = this.Table;
			base.OnInsertComplete(index, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			TableRowCore cell = (TableRowCore)value;
			cell.Table = null;
			base.OnRemoveComplete(index, value);
		}
		/// <summary>
		/// Clear does not call the per-item removal hook, so this loop resets each row's Table
		/// reference itself.
		/// </summary>
		protected override void OnClear() {
			int count = Count;
			for (int i = 0; i < count; i++)
				this[i].Table = null;
			base.OnClear();
		}
	}
	#endregion
}
