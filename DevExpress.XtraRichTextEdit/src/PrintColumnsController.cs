/*
 * Supplies columns of a fixed Size stacked vertically: the first starts at 0,0 and each next one
 * starts at the previous column's bottom. Every column it creates is appended to Columns.
 */
#region Using Directives

using System.Drawing;
using DevExpress.Utils.Drawing;
#endregion

namespace DevExpress.XtraRichTextEdit {
	public class PrintColumnsController : ColumnsController {
		Size size;
		public Size Size {
			get { return size; }
			set { size = value; }
		}
		public override Column GetNextColumn(Column column) {
			Column newColumn = new Column();
			if (column == null)
				newColumn.Bounds = new Rectangle(0, 0, size.Width, size.Height); 
			else
				newColumn.Bounds = new Rectangle(0, column.Bounds.Bottom, size.Width, size.Height);
			columns.Add(newColumn);
			return newColumn;
		}
		ColumnCollection columns = new ColumnCollection();
		public ColumnCollection Columns { get { return columns; } }
	}
}
