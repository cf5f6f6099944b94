/*
 * Writes each kind of document range into an RTF builder, one overload per range type, covering
 * the same five kinds as the HTML exporter.
 */
using DevExpress.XtraRichTextEdit.Export.Rtf;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit.RtfExport.Native {
	public interface IRtfContentExporter {
		void Export(RtfBuilder rtfBuilder, TextRange range);
		void Export(RtfBuilder rtfBuilder, InlineTableRange range);
		void Export(RtfBuilder rtfBuilder, InlineObjectRange range);
		void Export(RtfBuilder rtfBuilder, InlinePictureRange range);
		void Export(RtfBuilder rtfBuilder, ParagraphRange range);
	}
}
