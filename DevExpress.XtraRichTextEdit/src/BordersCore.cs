/*
 * Holds a BordersFormatting and one side accessor per BorderSide for a border owner. A subclass
 * constructor must call Init, which creates the formatting before calling CreateAccessors, so the
 * accessors can reach it.
 */
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	public abstract class BordersCore {
		#region Fields
		BordersFormatting formatting;
		BorderSideCoreFormattingAccessor[] accessors;
		#endregion
		protected void Init(DocumentManager documentManager) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			this.formatting = new BordersFormatting(documentManager);
			this.accessors = CreateAccessors();
		}
		protected abstract BorderSideCoreFormattingAccessor[] CreateAccessors();
		/// <summary>
		/// The array is indexed by the enum's integer value, so CreateAccessors must put each
		/// side's accessor at position (int)side.
		/// </summary>
		public BorderSideCoreFormattingAccessor this[BorderSide index] { get { return accessors[(int)index]; } }
		internal BordersFormatting Formatting { get { return formatting; } }
	}
}
