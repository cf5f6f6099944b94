/*
 * Turns laid-out boxes into web controls added to a parent control, each absolutely positioned in
 * points. Text, space, tab and line-break boxes become text controls with HTML-preprocessed text,
 * paragraph marks become an unescaped "<br>", and inline pictures become image controls. Boxes
 * whose drawing bounds fail IsValidBounds are skipped. Colors, underline and strikeout come from
 * the box's range when it is a TextRange.
 */
#region Using Directives

using System;
using DevExpress.XtraPrinting.Export.Web;
using System.Web.UI.WebControls;
using System.Drawing;
using DevExpress.XtraPrinting;
using System.Web.UI;
using System.Globalization;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.Utils;
#endregion

namespace DevExpress.XtraRichTextEdit {
	#region HtmlBoxExporter
	public class HtmlBoxExporter : BoundedBoxExporter {
		WebControl parent;
		HtmlExportHelper exportHelper;
		PointF offset;
		protected override PointF Offset { get { return offset; }
		}
		public HtmlBoxExporter(DocumentManager docManager, IScriptContainer scriptContainer, RectangleF bounds, WebControl parent, PointF offset, float scaleFactor)
			: base(docManager, bounds, scaleFactor) {
			if (scriptContainer == null)
				Exceptions.ThrowArgumentException("scriptContainer", scriptContainer);
			this.parent = parent;
			this.offset = offset;
			this.exportHelper = new HtmlExportHelper(docManager, scriptContainer);
		}
		public override void ExportTextBox(TextBox box) {
			ExportBoxAsText(box);
		}
		public override void ExportSpaceBox(SpaceBox box) {
			ExportBoxAsText(box);
		}
		public override void ExportLineBreakBox(LineBreakBox box) {
			ExportBoxAsText(box);
		}
		public override void ExportInlinePictureBox(InlinePictureBox box) {
			if (!CanExportBox(box))
				return;
			AddControl(exportHelper.CreateImageControl(box.GetRange(DocManager)), box);
		}
		public override void ExportTabSpaceBox(TabSpaceBox box) {
			ExportBoxAsText(box);
		}
		public override void ExportParagraphMarkBox(ParagraphMarkBox box) {
			ExportTextAsIs(box, "<br>");
		}
		bool CanExportBox(Box box) {
			RectangleF b = GetDrawingBounds(box.Bounds);
			return IsValidBounds(b);
		}
		void ExportBoxAsText(Box box) {
			ExportText(box, GetBoxText(box));
		}
		void ExportText(Box box, string text) {
			ExportTextAsIs(box, HtmlStyleHelper.PreprocessHtmlContentText(text));
		}
		/// <summary>
		/// Defaults are black text on a transparent background with no lines. A TextRange's empty
		/// colors fall back to these same defaults, and any underline or strikeout type other than
		/// None turns the matching flag on.
		/// </summary>
		void ExportTextAsIs(Box box, string text) {
			if (!CanExportBox(box))
				return;
			TextRangeBase range = box.GetRange(DocManager);
			Color bgColor = Color.Transparent;
			Color fgColor = Color.Black;
			bool isUnderlined = false;
			bool isStrikedOut = false;
			TextRange textRange = range as TextRange;
			if (textRange != null) {
				bgColor = textRange.BackColor;
				fgColor = textRange.ForeColor;
				if (fgColor == Color.Empty)
					fgColor = Color.Black;
				if (bgColor == Color.Empty)
					bgColor = Color.Transparent;
				isUnderlined = textRange.FontUnderlineType != DevExpress.XtraRichTextEdit.FontUnderlineType.None;
				isStrikedOut = textRange.FontStrikeoutType != DevExpress.XtraRichTextEdit.FontStrikeoutType.None;
			}
			AddControl(exportHelper.CreateTextControl(range, text, fgColor, bgColor, isUnderlined, isStrikedOut), box);
		}
		void AddControl(WebControl control, Box box) {
			parent.Controls.Add(control);
			// Bounds are converted from 300 to 72 units per inch, from document units to points,
			// so a left of 600 becomes 144pt.
			RectangleF drawingBounds = GraphicsUnitConverter.Convert(GetDrawingBounds(box.Bounds), 300, 72);
			// InvariantCulture keeps the decimal separator a dot in the CSS whatever the current
			// culture is.
			string controlBounds = string.Format(CultureInfo.InvariantCulture, "position:absolute;left:{0}pt;top:{1}pt;", drawingBounds.Left, drawingBounds.Top);
			control.Attributes.Add("style", controlBounds);
		}
	}
	#endregion
}
