/*
 * Prints a Windows Forms RichTextBox by saving its content as RTF into a memory stream and drawing
 * a RichTextBrick built from that stream at the given format size.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.XtraPrintingLinks;

namespace DevExpress.XtraRichTextEdit {
	public class RichTextBoxLinkPrinter : IRichTextBoxLinkPrinter {
		static void ForceCreateHandle(Control control)
		{
			IntPtr handle = control.Handle;
		}
	
		#region IRichTextBoxLinkPrinter Members

		void IRichTextBoxLinkPrinter.CreateBricks(RichTextBox richTextBox, PrintingSystem ps, BrickGraphics graph, SizeF formatSize) {
			using(MemoryStream rtfStream = new MemoryStream()) {
				// Reading Handle creates the native window if it does not exist yet, so SaveFile
				// runs against a created control.
				ForceCreateHandle(richTextBox);
				richTextBox.SaveFile(rtfStream, RichTextBoxStreamType.RichText);
				RichTextBrick rtfBrick = new RichTextBrick(rtfStream, formatSize);
				graph.DrawBrick(rtfBrick);
			}
		}

		#endregion
	}
}
