using DevExpress.Utils;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraRichTextEdit.Localization;
namespace DevExpress.XtraRichTextEdit {
}
