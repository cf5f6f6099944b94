/*
 * Holds one separate formatting object per border side, all tied to the same document manager.
 */
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region BordersFormatting
	class BordersFormatting {
		#region Fields
		BorderSideFormatting[] borderSideFormattings;
		#endregion
		public BordersFormatting(DocumentManager documentManager) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			// Sized by BorderSides.Count so the indexer can cast any BorderSide value straight to
			// a slot.
			int count = BorderSides.Count;
			borderSideFormattings = new BorderSideFormatting[count];
			for (int i = 0; i < count; i++)
				borderSideFormattings[i] = new BorderSideStyleFormatting(documentManager);
		}
		public BorderSideFormatting this[BorderSide index] { get { return borderSideFormattings[(int)index]; } }
	}
	#endregion
}
