namespace DevExpress.XtraRichTextEdit {
}
