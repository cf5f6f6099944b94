/*
 * Formats the document to a given size and then exports that same layout in one of three ways:
 * drawn on an IGraphics, as positioned web controls, or as plain text. Format(SizeF) must be
 * called before any of the export methods.
 */
#region Using Directives

using System.Drawing;
using DevExpress.XtraPrinting;
using System.Web.UI;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraPrinting.Export.Web;
using System.Web.UI.WebControls;
#endregion
namespace DevExpress.XtraRichTextEdit {
	public class GraphicsDocumentPrinter : DocumentPrinter {
		public GraphicsDocumentPrinter(DocumentManager docManager)
			: base(docManager) {
		}
		public void Format(SizeF formatSize) {
			// Size.Truncate drops fractions, so a width of 100.9 becomes 100.
			ColumnSize = Size.Truncate(formatSize);
			Format();
		}
		public void Draw(IGraphics gr, RectangleF bounds) {
			Draw(gr, bounds, 1);
		}
		public void Draw(IGraphics gr, RectangleF bounds, float scaleFactor) {
			using (GraphicsBoxExporter exporter = new GraphicsBoxExporter(DocManager, gr, bounds, scaleFactor)) {
				// Drawing is clipped to the intersection of the target bounds and the current
				// clip, and the original clip is restored even when export fails.
				RectangleF clipBounds = gr.ClipBounds;
				RectangleF newClipBounds = bounds;
				try {
					newClipBounds.Intersect(clipBounds);
					gr.ClipBounds = newClipBounds;
					Export(exporter);
				}
				finally {
					gr.ClipBounds = clipBounds;
				}
			}
		}
		public void CreateHtmlContent(IScriptContainer scriptContainer, RectangleF bounds, WebControl parent, PointF offset, float scaleFactor) {
			using (HtmlBoxExporter exporter = new HtmlBoxExporter(DocManager, scriptContainer, bounds, parent, offset, scaleFactor)) {
				Export(exporter);
			}
		}
		public string GetFormattedPlainText() {
			using (TextBoxExporter exporter = new TextBoxExporter(DocManager)) {
				Export(exporter);
				return exporter.GetResultingText();
			}
		}
	}
}
