/*
 * Collects the plain text of the exported layout. Text, space and tab boxes are appended to a
 * buffer, and each exported row stores the buffer as one line. GetResultingText joins the lines
 * with CRLF and adds no trailing newline.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using System.Collections.Specialized;
using System.Text;
#endregion

namespace DevExpress.XtraRichTextEdit {
	public class TextBoxExporter : BoxExporter {
		StringCollection strings = new StringCollection();
		StringBuilder builder = new StringBuilder();
		public TextBoxExporter(DocumentManager docManager)
			: base(docManager) {
		}
		public string GetResultingText() {
			StringBuilder result = new StringBuilder();
			int count = strings.Count;
			for (int i = 0; i < count; i++) {
				result.Append(strings[i]);
				if (i < count - 1)
					result.Append("\r\n");
			}
			return result.ToString();
		}
		public override void ExportRow(Row row) {
			base.ExportRow(row);
			strings.Add(builder.ToString());
			// Clearing the buffer keeps each row's text separate.
			builder.Length = 0;
		}
		public override void ExportTextBox(TextBox box) {
			AddBox(box);
		}
		public override void ExportSpaceBox(SpaceBox box) {
			AddBox(box);
		}
		public override void ExportTabSpaceBox(TabSpaceBox box) {
			AddBox(box);
		}
		void AddBox(Box box) {
			builder.Append(GetBoxText(box));
		}
	}
}
