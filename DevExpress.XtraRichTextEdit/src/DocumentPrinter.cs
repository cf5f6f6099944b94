/*
 * Lays out a document's paragraphs into columns and lets subclasses export the result. Format
 * builds a fresh PrintColumnsController and RowsController, measures on a graphics switched to
 * Document units (1/300 inch), and formats each paragraph of the piece table in order. It then
 * restores the unit and runs a final pass over each column. Columns, GetEffectiveHeight and Export
 * read the layout from the last Format, so Format must run first; before that, Columns is null.
 */
#region Using Directives

using System;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichTextEdit.Utils;
#endregion

namespace DevExpress.XtraRichTextEdit {
	#region DocumentPrinter
	public abstract class DocumentPrinter : IDisposable {
		DocumentManager docManager;
		Size columnSize;
		PrintColumnsController columnsController;
		public ColumnCollection Columns { get { return columnsController == null ? null : this.columnsController.Columns; }
		}
		#region Properties
		protected DocumentManager DocManager { get { return docManager; }
		}
		protected Size ColumnSize {
			get { return columnSize; }
			set { columnSize = value; }
		}
		#endregion
		protected DocumentPrinter(DocumentManager docManager) {
			if (docManager == null)
				Exceptions.ThrowArgumentException("docManager", docManager);
			this.docManager = docManager;
		}
		/// <summary>
		/// Returns the bottom of the last row of the last column, which is the height the content
		/// uses, and needs a prior Format. A layout of one column with one row holding only a
		/// paragraph mark counts as empty and gives 0.
		/// </summary>
		public int GetEffectiveHeight() {
			int columnCount = columnsController.Columns.Count;
			Column lastColumn = columnsController.Columns[columnCount - 1];
			int rowCount = lastColumn.Rows.Count;
			Row lastRow = lastColumn.Rows[rowCount - 1];
			if (columnCount == 1 && rowCount == 1 && lastRow.Boxes.Count == 1 && lastRow.Boxes[0] is ParagraphMarkBox)
				return 0;
			return lastRow.Bounds.Bottom;
		}
		#region Dispose
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
			}
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~DocumentPrinter() {
			Dispose(false);
		}
		#endregion
		#region Format
		protected void Format() {
			columnsController = new PrintColumnsController();
			columnsController.Size = Size.Empty;
			RowsController rowsController = new RowsController(columnsController);
			GraphicsInfo gi = new GraphicsInfo();
			gi.AddGraphics(null);
			// The page unit is saved so the finally block can restore it whether or not formatting
			// throws.
			System.Drawing.GraphicsUnit oldPageUnit = gi.Graphics.PageUnit;
			PrintParagraphFormatter formatter;
			PieceTable pieceTable;
			ParagraphCollection paragraphs;
			int count;
			try {
				gi.Graphics.PageUnit = System.Drawing.GraphicsUnit.Document;
				columnsController.Size = this.ColumnSize;
				rowsController.Init();
				formatter = new PrintParagraphFormatter(docManager, rowsController, gi.Graphics);
				pieceTable = docManager.PieceTable;
				paragraphs = pieceTable.Paragraphs;
				count = docManager.PieceTable.Paragraphs.Count;
				for (int i = 0; i < count; i++) {
					ParagraphIterator iterator = new ParagraphIterator(paragraphs[i], pieceTable);
					formatter.Format(iterator);
				}
			}
			finally {
				gi.Graphics.PageUnit = oldPageUnit;
				gi.ReleaseGraphics();
			}
			// The final pass runs after the graphics are released, over every column the layout
			// produced.
			ParagraphFinalFormatter finalFormatter = new ParagraphFinalFormatter(docManager);
			FinalizeColumnsFormatting(columnsController.Columns, finalFormatter);
		}
		protected virtual void Export(IBoxExporter exporter) {
			columnsController.Columns.ExportTo(exporter);
		}
		static void FinalizeColumnsFormatting(ColumnCollection columns, ParagraphFinalFormatter formatter) {
			int count = columns.Count;
			for (int i = 0; i < count; i++)
				formatter.FormatColumn(columns[i]);
		}
		#endregion
	}
	#endregion
}
