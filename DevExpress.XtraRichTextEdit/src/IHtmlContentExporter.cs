/*
 * Writes document ranges into a web control, one overload per range kind. ComVisible(false) keeps
 * the interface hidden from COM.
 */
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace DevExpress.XtraRichTextEdit {
	#region IHtmlContentExporter
	[ComVisible(false)]
	public interface IHtmlContentExporter {
		void Export(WebControl parent, TextRange range);
		void Export(WebControl parent, InlineTableRange range);
		void Export(WebControl parent, InlineObjectRange range);
		void Export(WebControl parent, InlinePictureRange range);
		void Export(WebControl parent, ParagraphRange range);
	}
	#endregion
}
