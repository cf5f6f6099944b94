/*
 * Builds the eight border-side accessors for a cell, placing the accessor for (BorderSide)i at
 * index i as BordersCore's indexer expects. The cell is stored before Init is called because Init
 * calls CreateAccessors, which passes the cell to the factory.
 */
namespace DevExpress.XtraRichTextEdit.Tables {
	public class TableCellCoreBorders : BordersCore {
		#region Fields
		TableCellCore cell;
		#endregion
		public TableCellCoreBorders(TableCellCore cell) {
			this.cell = cell;
			Init(cell.DocumentManager);
		}
		protected override BorderSideCoreFormattingAccessor[] CreateAccessors() {
			int count = 8;
			BorderSideCoreFormattingAccessor[] result = new BorderSideCoreFormattingAccessor[count];
			for (int block = 0; block < count; block++)
				result[block] = BorderSideFormattingTableCellCoreAccessor.Create(cell, (BorderSide)block);
			return result;
		}
	}
}
