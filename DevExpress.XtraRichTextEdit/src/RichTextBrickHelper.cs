/*
 * Renders rich text inside the printing system. RichTextBrick imports an RTF stream into its own
 * DocumentManager, formats it to a given size with a GraphicsDocumentPrinter, and takes its height
 * from the formatted result. Drawing, page-break checks, and RTF, HTML, text-layout and XLS export
 * all delegate to that printer or document manager, mostly through the static RichTextBrickHelper
 * methods. HTML export writes plain paragraphs when the brick is unclipped, and a positioned,
 * scaled rendering otherwise.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Export;
using DevExpress.XtraPrinting.Export.Html;
using DevExpress.XtraPrinting.Export.Rtf;
using DevExpress.XtraPrinting.Export.Web;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraPrinting.Export.XLS;

namespace DevExpress.XtraRichTextEdit {	
	#region RichTextBrickHelper
	public class RichTextBrickHelper {
		#region ValidatePageBottom
		public static float ValidateRelativePageBottom(float pageBottom, ColumnCollection columns) {
			// This overload uses a scale factor of 1, so row bounds are compared unscaled.
			return ValidateRelativePageBottom(pageBottom, columns, 1);
		}
		/// <summary>
		/// Scans every column's rows in order and returns the scaled top of the first row whose
		/// content bounds contain pageBottom, with the top inclusive and the bottom exclusive.
		/// Otherwise pageBottom is returned unchanged. Example: a row spanning 50 to 70 at scale 1
		/// turns 60 into 50, while 70 falls to the next row.
		/// </summary>
		public static float ValidateRelativePageBottom(float pageBottom, ColumnCollection columns, float scaleFactor) {
			RectangleF clipBounds = RectangleF.Empty;
			int columnCount = columns.Count;
			for (int i = 0; i < columnCount; i++) {
				Column column = columns[i];
				int rowCount = column.Rows.Count;
				for (int j = 0; j < rowCount; j++) {
					clipBounds = MathMethods.Scale(BoxExporter.CalcRowContentBounds(column.Rows[j]), scaleFactor);
					if (clipBounds.Top <= pageBottom && pageBottom < clipBounds.Bottom)
						return clipBounds.Top;
				}
			}
			return pageBottom;
		}
		#endregion

		#region GetRtfData
		public static BrickViewData[] GetRtfData(DocumentManager docManager, RtfExportHelper rtfExportHelper, BrickStyle style, Rectangle bounds) {
			BrickViewData richTextData = new BrickViewData(style, bounds);
			// The RTF comes from a TableCellRtfExporter over the whole document and is stored as
			// the RichText kind of one view-data entry carrying the brick's style and bounds.
			richTextData[BrickViewDataKind.RichText] = new TableCellRtfExporter(docManager, rtfExportHelper).Export();
			return new BrickViewData[] { richTextData };
		}
		#endregion

		#region CreateTextLayoutTable
		public static DevExpress.XtraPrinting.Native.TextLayoutTable CreateTextLayoutTable(GraphicsDocumentPrinter printer) {
			DevExpress.XtraPrinting.Native.TextLayoutTable result = new DevExpress.XtraPrinting.Native.TextLayoutTable();
			// The result is a one-row table whose single cell holds the printer's formatted plain
			// text.
			result.AddRow(1);
			result[0][0] = printer.GetFormattedPlainText();
			return result;
		}
		#endregion

		#region GetHtmlControl
		public static void AddRtfContentHtmlControl(DocumentManager docManager, GraphicsDocumentPrinter printer, HtmlPSControl control, IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds, RectangleF clientClipBounds) {
			AddRtfContentHtmlControl(docManager, printer, control, scriptContainer, bounds, clipBounds, clientClipBounds, 1f);
		}
		public static void AddRtfContentHtmlControl(DocumentManager docManager, GraphicsDocumentPrinter printer, HtmlPSControl control, IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds, RectangleF clientClipBounds, float scaleFactor) {
			// Equal bounds and clip bounds mean the brick is shown whole, so plain paragraph HTML
			// is exported. Otherwise the clipped, offset rendering is used.
			if (bounds == clipBounds)
				control.ContentCell.Controls.Add(CreatePlainHtmlTextControl(docManager, scriptContainer));
			else {
				control.ContentCell.Style["vertical-align"] = "top";
				// The offset is how far the brick sits from the clip origin. Example: bounds at
				// (10,20) and a clip at (30,50) give (-20,-30).
				Point offset = new Point(bounds.Left - clipBounds.Left, bounds.Top - clipBounds.Top);
				control.ContentCell.Controls.Add(CreateHtmlControl(printer, scriptContainer, clientClipBounds, offset, scaleFactor));
			}
		}
		static Control CreateHtmlControl(GraphicsDocumentPrinter printer, IScriptContainer scriptContainer, RectangleF clipBounds, Point offset, float scaleFactor) {
			// The offset and clip bounds are converted from pixels to 300 units per inch for the
			// printer, while the CSS size below uses 72 units per inch, which are points.
			PointF locationInInches = GraphicsUnitConverter.Convert(offset, GraphicsDpi.Pixel, 300);
			RectangleF clipBoundsInInches = GraphicsUnitConverter.Convert(clipBounds, GraphicsDpi.Pixel, 300);
			RectangleF controlLogicalBounds = new RectangleF(PointF.Empty, clipBoundsInInches.Size);
			WebControl control = new WebControl(HtmlTextWriterTag.Div);
			SizeF size = GraphicsUnitConverter.Convert(clipBounds.Size, GraphicsDpi.Pixel, 72);
			// The invariant culture keeps a decimal point in the CSS numbers under any current
			// culture, and overflow:hidden crops the content to the div.
			string style = String.Format(CultureInfo.InvariantCulture, "position:absolute;overflow:hidden;height:{0}pt;width:{1}pt", size.Height, size.Width);
			control.Attributes.Add("class", scriptContainer.RegisterCssClass(style));
			printer.CreateHtmlContent(scriptContainer, controlLogicalBounds, control, locationInInches, scaleFactor);
			return control;
		}
		static Control CreatePlainHtmlTextControl(DocumentManager docManager, IScriptContainer scriptContainer) {
			WebControl control = new WebControl(HtmlTextWriterTag.Div);
			HtmlContentExporter exporter = new HtmlContentExporter(docManager, scriptContainer);
			exporter.Export(control);
			return control;
		}
		#endregion

	}
	#endregion

	public class RichTextBrick : VisualBrick {
		DocumentManager docManager;
		GraphicsDocumentPrinter printer;
		/// <summary>
		/// The text is read from the brick's own piece table, not from the formatted printer
		/// output.
		/// </summary>
		public string Text { get { return TextManipulatorHelper.GetText(docManager.PieceTable); } }
		public RichTextBrick(Stream stream, SizeF formatSize)
			: base() {
			Style.BorderWidth = 0f;
			docManager = new DocumentManager();
			printer = new GraphicsDocumentPrinter(docManager);
			using(RtfImporter importer = new RtfImporter(docManager)) {
				// The stream is rewound first, so a stream still positioned at its end after
				// writing, as RichTextBoxLinkPrinter passes it, is read from the start.
				stream.Seek(0, SeekOrigin.Begin);
				importer.Import(stream);
				printer.Format(formatSize);
			}
			// The width is the requested format width, and the height is what the formatted
			// content takes.
			Rect = new RectangleF(PointF.Empty, new SizeF(formatSize.Width, printer.GetEffectiveHeight()));
		}
		/// <summary>
		/// Both fields are set to null after disposal, so a second call skips them and goes
		/// straight to the base Dispose.
		/// </summary>
		public override void Dispose() {
			if(printer != null) {
				printer.Dispose();
				printer = null;
			}
			if(docManager != null) {
				docManager.Dispose();
				docManager = null;
			}
			base.Dispose();
		}

		protected override void DrawInternal(IGraphics gr, RectangleF rect, RectangleF parentRect, bool drawMarked) {
			printer.Draw(gr, rect, GetScaleFactor());
		}
		public override float ValidatePageBottom(float pageBottom, RectangleF rect) {
			// Converts the absolute page bottom to one relative to the brick top, snaps it to a
			// row top, raises negative results to zero, and converts back. Example: top 100,
			// bottom 160 and a row from 50 to 70 give 60, then 50, then 150.
			float validated = pageBottom - rect.Top;
			validated = RichTextBrickHelper.ValidateRelativePageBottom(validated, printer.Columns, GetScaleFactor());
			return Math.Max(validated, 0) + rect.Top;
		}
		protected override BrickViewData[] GetRtfData(RectangleF rect, RtfExportHelper rtfExportHelper) {
			return RichTextBrickHelper.GetRtfData(docManager, rtfExportHelper, Style, Rectangle.Round(rect));
		}
		protected override DevExpress.XtraPrinting.Native.TextLayoutTable GetTextLayout() {
			return RichTextBrickHelper.CreateTextLayoutTable(printer);
		}
		protected override Control GetHtmlControl(IScriptContainer scriptContainer, Rectangle bounds, Rectangle clipBounds) {
			HtmlPSControl control = CreateHtmlPSControl(scriptContainer, Style, bounds.Size);
			RectangleF clientClipBounds = new RectangleF(clipBounds.X, clipBounds.Y, clipBounds.Width, clipBounds.Height);
			RichTextBrickHelper.AddRtfContentHtmlControl(docManager, printer, control, scriptContainer, bounds, clipBounds, clientClipBounds, GetScaleFactor());
			return control;
		}
		protected override BrickViewData[] GetXlsData(RectangleF rect, XlsExportOptions xlsExportOptions, RtfExportHelper rtfExportHelper) {
			BrickViewData plainTextData = new BrickViewData(Style, rect);
			// XLS export carries only the formatted plain text, with no rich formatting.
			plainTextData[BrickViewDataKind.PlainText] = printer.GetFormattedPlainText();
			return new BrickViewData[] { plainTextData };
		}
	}
}
