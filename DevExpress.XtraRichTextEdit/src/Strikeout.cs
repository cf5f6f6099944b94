/*
 * Abstract base for strikeout line kinds, built on CharacterLine.
 */
using DevExpress.XtraPrinting;

namespace DevExpress.XtraRichTextEdit {
	public abstract class Strikeout : CharacterLine {
		protected Strikeout() { }
	}
}
