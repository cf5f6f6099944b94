/*
 * Builds an ASP.NET control tree from a document's piece table. Each paragraph becomes a P control
 * with a registered CSS class, and each range inside it gets this exporter through range.Export,
 * where the IHtmlContentExporter overloads below handle text, table, object, picture and paragraph
 * ranges. Text becomes styled spans, inline pictures become spans holding a bitmap resized at the
 * default bitmap resolution, and table, object and paragraph ranges add nothing. HtmlExportHelper
 * does the styling and image work and registers every style string with the script container
 * passed at construction.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Forms.PrintPreview;
using System.Text;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraPrinting.Export.Web;

namespace DevExpress.XtraRichTextEdit {
	#region HtmlContentExporter
	public sealed class HtmlContentExporter : IHtmlContentExporter {
		PieceTable pieceTable;
		HtmlExportHelper exportHelper;
		/// <summary>
		/// A null documentManager is rejected here, and the helper's constructor also rejects a
		/// null scriptContainer.
		/// </summary>
		public HtmlContentExporter(DocumentManager documentManager, IScriptContainer scriptContainer) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			this.pieceTable = documentManager.PieceTable;
			this.exportHelper = new HtmlExportHelper(documentManager, scriptContainer);
		}
		#region Properties
		PieceTable PieceTable { get { return pieceTable; } }
		#endregion
		public void Export(WebControl parent) {
			if (parent == null)
				Exceptions.ThrowArgumentException("parent", parent);
			ExportParagraphs(parent, PieceTable.Paragraphs);
		}
		void ExportCore(WebControl parent, TextRangeBase range, string text, Color foreColor, Color backColor, bool underline, bool strikeout) {
			parent.Controls.Add(exportHelper.CreateTextControl(range, text, foreColor, backColor, underline, strikeout));
		}
		void ExportParagraphs(WebControl parent, ParagraphCollection paragraphs) {
			int count = paragraphs.Count;
			for (int i = 0; i < count; i++)
				ExportParagraph(parent, paragraphs[i]);
		}
		void ExportParagraph(WebControl parent, Paragraph paragraph) {
			WebControl paragraphControl = CreateParagraphControl(paragraph);
			parent.Controls.Add(paragraphControl);
			// A paragraph whose start range index is not below its end index has no ranges to
			// walk. Its start range is used only to supply a font for a non-breaking-space
			// placeholder, so the empty P still has content.
			if (paragraph.StartRangeIndex >= paragraph.EndRangeIndex)
				ExportEmptyParagraph(paragraphControl, PieceTable.Ranges[paragraph.StartRangeIndex]);
			else
				ExportRanges(paragraphControl, paragraph.StartRangeIndex, paragraph.EndRangeIndex);
		}
		void ExportRanges(WebControl parent, int startRangeIndex, int endRangeIndex) {
			TextRangeCollection ranges = PieceTable.Ranges;
			// The end index is exclusive, matching the check in ExportParagraph.
			for (int i = startRangeIndex; i < endRangeIndex; i++)
				ExportRange(parent, ranges[i]);
		}
		void ExportRange(WebControl parent, TextRangeBase range) {
			range.Export(parent, this);
		}
		WebControl CreateParagraphControl(Paragraph paragraph) {
			return exportHelper.CreateParagraphControl(paragraph);
		}
		void ExportEmptyParagraph(WebControl parent, TextRangeBase range) {
			// Both colors are transparent and no decoration is applied, so only the range's font
			// affects the placeholder's style.
			ExportCore(parent, range, "&nbsp;", Color.Transparent, Color.Transparent, false, false);
		}
		#region IHtmlContentExporter Members
		void IHtmlContentExporter.Export(WebControl parent, TextRange range) {
			// The plain text is read through the piece table's GrowBuffer, then preprocessed for
			// HTML before it is wrapped in a span.
			string text = range.GetPlainText(pieceTable.GrowBuffer);
			text = HtmlStyleHelper.PreprocessHtmlContentText(text);
			Color foreColor = range.ForeColor;
			Color backColor = range.BackColor;
			// Unset colors fall back to black text on a transparent background.
			if (foreColor == Color.Empty)
				foreColor = Color.Black;
			if (backColor == Color.Empty)
				backColor = Color.Transparent;
			// Any underline or strikeout type other than None becomes a single on/off flag, so the
			// specific line style is not carried into the HTML.
			bool underline = range.FontUnderlineType != FontUnderlineType.None;
			bool strikeout = range.FontStrikeoutType != FontStrikeoutType.None;
			ExportCore(parent, range, text, foreColor, backColor, underline, strikeout);
		}
		/// <summary>
		/// Tables, other inline objects and paragraph marks produce no output.
		/// </summary>
		void IHtmlContentExporter.Export(WebControl parent, InlineTableRange range) {
		}
		void IHtmlContentExporter.Export(WebControl parent, InlineObjectRange range) {
		}
		void IHtmlContentExporter.Export(WebControl parent, InlinePictureRange range) {
			parent.Controls.Add(exportHelper.CreateImageControl(range));
		}
		void IHtmlContentExporter.Export(WebControl parent, ParagraphRange range) {
		}
		#endregion
	}
	#endregion

	#region HtmlExportHelper
	/// <summary>
	/// Creates the span, paragraph and image controls. Each style string goes through
	/// scriptContainer.RegisterCssClass, and the returned class name is set on the control.
	/// </summary>
	public class HtmlExportHelper {
		DocumentManager documentManager;
		IScriptContainer scriptContainer;
		/// <summary>
		/// Every bitmap created for image export is added here, and nothing in this class removes
		/// or disposes them.
		/// </summary>
		ArrayList images = new ArrayList();
		/// <summary>
		/// Resolutions are read once, in the constructor, from a fresh 1x1 bitmap and are used to
		/// convert picture sizes from document units to pixels.
		/// </summary>
		float horizontalResolution;
		float verticalResolution;
		public HtmlExportHelper(DocumentManager documentManager, IScriptContainer scriptContainer) {
			if(documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			if(scriptContainer == null)
				Exceptions.ThrowArgumentException("scriptContainer", scriptContainer);
			this.documentManager = documentManager;
			this.scriptContainer = scriptContainer;
			CalculateDefaultImageResolution();
		}
		public WebControl CreateTextControl(TextRangeBase range, string text, Color foreColor, Color backColor, bool underline, bool strikeout) {
			if (range == null)
				Exceptions.ThrowArgumentException("range", range);
			WebControl descendantControl = new WebControl(HtmlTextWriterTag.Span);
			// The font comes from the document's font cache at the range's FontCacheIndex and is
			// combined with the two colors, and any text-decoration is appended.
			string style = DevExpress.XtraPrinting.Export.Web.HtmlStyleRender.GetHtmlStyle(documentManager.FontCache[range.FontCacheIndex].Font, foreColor, backColor);
			style += GetTextDecoration(underline, strikeout);
			string className = scriptContainer.RegisterCssClass(style);
			descendantControl.CssClass = className;
			descendantControl.Controls.Add(new LiteralControl(text));
			return descendantControl;
		}
		/// <summary>
		/// Example: both flags give ";text-decoration: line-through underline", and neither flag
		/// gives an empty string, which leaves the caller's style unchanged.
		/// </summary>
		internal static string GetTextDecoration(bool underline, bool strikeout) {
			StringBuilder result = new StringBuilder();
			if (strikeout)
				result.Append(" line-through");
			if(underline)
				result.Append(" underline");
			if (result.Length > 0)
				result.Insert(0, ";text-decoration:");
			return result.ToString();
		}
		public WebControl CreateParagraphControl(Paragraph paragraph) {
			WebControl paragraphControl = new WebControl(HtmlTextWriterTag.P);
			string paragraphStyle = HtmlParagraphStyleHelper.GetHtmlParagraphStyle(paragraph);
			string className = scriptContainer.RegisterCssClass(paragraphStyle);
			paragraphControl.CssClass = className;
			// Tab stops go into an inline style rather than the registered class, and only when
			// the helper returns a non-empty string.
			string tabStops = HtmlParagraphTabsHelper.CreateTabStops(paragraph);
			if (tabStops.Length > 0)
				paragraphControl.Style.Add("tab-stops", tabStops);
			return paragraphControl;
		}
		public WebControl CreateImageControl(InlinePictureRange range) {
			if (range == null)
				Exceptions.ThrowArgumentException("range", range);
			WebControl spanControl = new WebControl(HtmlTextWriterTag.Span);
			System.Web.UI.WebControls.Image imageControl = new System.Web.UI.WebControls.Image();
			spanControl.Controls.Add(imageControl);
			System.Drawing.Image htmlImage = GetHtmlImage(range);
			imageControl.ImageUrl = DevExpress.XtraPrinting.Export.Web.HtmlHelper.GetImageSource(htmlImage, true);
			return spanControl;
		}
		System.Drawing.Image GetHtmlImage(InlinePictureRange range) {
			// The scale values are percentages, so an original width of 400 at ScaleX 50 gives 200
			// document units, which Units.DocumentsToPixels converts at the horizontal resolution.
			int width = Units.DocumentsToPixels(range.OriginalSize.Width * range.ScaleX / 100, horizontalResolution);
			int height = Units.DocumentsToPixels(range.OriginalSize.Height * range.ScaleY / 100, verticalResolution);
			return CreateBitmapFromSourceImage(range.Image, width, height);
		}
		Bitmap CreateBitmapFromSourceImage(System.Drawing.Image image, int width, int height) {
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics gr = Graphics.FromImage(bitmap)) {
				// The bitmap is cleared to transparent before drawing, and DrawImage stretches the
				// source to exactly width by height.
				gr.Clear(Color.Transparent);
				gr.DrawImage(image, 0, 0, width, height);
			}
			images.Add(bitmap);
			return bitmap;
		}
		void CalculateDefaultImageResolution() {
			using (Bitmap bitmap = new Bitmap(1, 1)) {
				horizontalResolution = bitmap.HorizontalResolution;
				verticalResolution = bitmap.VerticalResolution;
			}
		}
	}
	#endregion
}
