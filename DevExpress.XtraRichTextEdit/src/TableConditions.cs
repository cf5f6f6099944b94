/*
 * Exposes a constant Count of 12; the private constructor prevents creating instances.
 */
namespace DevExpress.XtraRichTextEdit {
	internal class TableConditions {
		public const int Count = 12;
		TableConditions() {
		}
	}
}
