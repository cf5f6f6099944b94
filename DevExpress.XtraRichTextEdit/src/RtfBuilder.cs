using System.Drawing.Imaging;
namespace DevExpress.XtraRichTextEdit {
}
