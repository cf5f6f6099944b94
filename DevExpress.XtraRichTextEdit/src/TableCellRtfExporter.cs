/*
 * Exports a document as RTF like RtfExporter, but prefixes each ExportParagraphProperties call
 * with \intbl, the RTF command marking a paragraph as table-cell content.
 */
using DevExpress.XtraPrinting.Export.Rtf;
using DevExpress.XtraRichTextEdit.RtfExport.Native;

namespace DevExpress.XtraRichTextEdit {
	public class TableCellRtfExporter : RtfExporter {
		public TableCellRtfExporter(DocumentManager documentManager, RtfExportHelper rtfExportHelper)
			: base(documentManager, rtfExportHelper) {
		}
		protected override void ExportParagraphProperties(Paragraph paragraph) {
			RtfBuilder.WriteCommand(@"\intbl");
			base.ExportParagraphProperties(paragraph);
		}
	}
}
