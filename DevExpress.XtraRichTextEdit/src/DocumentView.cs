/*
 * Holds the caret and the page list. The constructor adds one empty Page, so a new view never
 * starts with zero pages.
 */
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraRichTextEdit.History;

namespace DevExpress.XtraRichTextEdit {
	#region DocumentView
	public class DocumentView {
		Caret caret;
		PageCollection pages;
		public DocumentView() {
			this.caret = new Caret();
			this.pages = new PageCollection();
			InsertInitialPage();
		}
		public Caret Caret { get { return caret; } }
		public PageCollection Pages { get { return pages; } }
		void InsertInitialPage() {
			Pages.Add(new Page());
		}
	}
	#endregion
}
