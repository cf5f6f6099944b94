/*
 * Records style edits so they can be undone and redone, and hosts the document manager that owns
 * the formatting caches, styles, paragraph table and undo history. Every style history item keeps
 * a style index and resolves it through the manager's StyleCollection on each Undo or Redo. Modify
 * items copy formatting indices from a style's character, paragraph, tab, border and
 * table-condition parts. SaveOldInfo must run before the edit and SaveNewInfo after it, because
 * only the old snapshot stores the style index. DocumentManager finds the paragraph holding a log
 * position and runs each insertion inside a HistoryTransaction.
 */
using System;
using DevExpress.XtraRichTextEdit.Commands;
using DevExpress.XtraRichTextEdit.Native;
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraRichTextEdit.Tables;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region HistoryItem
	/// <summary>
	/// Base undo unit using the standard dispose pattern: the finalizer calls Dispose(false) and
	/// Dispose() suppresses it, so subclasses release resources by overriding Dispose(bool) alone.
	/// </summary>
	public abstract class HistoryItem : IDisposable {
		public abstract HistoryOperation Operation { get; }
		public abstract void Undo(DocumentManager mgr);
		public abstract void Redo(DocumentManager mgr);
		#region IDisposable Members
		protected virtual void Dispose(bool disposing) {
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~HistoryItem() {
			Dispose(false);
		}
		#endregion
	}
	#endregion
	#region StyleHistoryItem
	/// <summary>
	/// Keeps the style only as an index into mgr.Styles and fetches the Style afresh on every Undo
	/// and Redo.
	/// </summary>
	public abstract class StyleHistoryItem : HistoryItem {
		/// <summary>
		/// Starts at -1 (unset); the asserts below require a non-negative value before undo or
		/// redo.
		/// </summary>
		int styleIndex = -1;
		public int StyleIndex { get { return styleIndex; } set { styleIndex = value; } }
		public override void Undo(DocumentManager mgr) {
			// A null manager makes Undo a silent no-op rather than an error.
			if (mgr == null)
				return;
			// Debug.Assert is checked only in debug builds; in release a negative index goes
			// straight to InternalGetStyle.
			System.Diagnostics.Debug.Assert(StyleIndex >= 0);
			Style style = mgr.Styles.InternalGetStyle(StyleIndex);
			Undo(style);
		}
		protected abstract void Undo(Style style);
		public override void Redo(DocumentManager mgr) {
			// As in Undo, a null manager is ignored.
			if (mgr == null)
				return;
			System.Diagnostics.Debug.Assert(StyleIndex >= 0);
			Style style = mgr.Styles.InternalGetStyle(StyleIndex);
			Redo(style);
		}
		protected abstract void Redo(Style style);
	}
	#endregion
	#region AddStyleHistoryItem
	/// <summary>
	/// Undoing an add only sets Deleted and keeps the style in the collection, so StyleIndex still
	/// addresses it when Redo clears the flag.
	/// </summary>
	public class AddStyleHistoryItem : StyleHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.AddStyle; } }
		protected override void Undo(Style style) {
			style.Deleted = true;
		}
		protected override void Redo(Style style) {
			style.Deleted = false;
		}
	}
	#endregion
	#region RemoveStyleHistoryItem
	/// <summary>
	/// The inverse of AddStyleHistoryItem: removal is a Deleted flag, so undo restores the same
	/// style object at the same index.
	/// </summary>
	public class RemoveStyleHistoryItem : StyleHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.RemoveStyle; } }
		protected override void Undo(Style style) {
			style.Deleted = false;
		}
		protected override void Redo(Style style) {
			style.Deleted = true;
		}
	}
	#endregion
	#region ModifyStyleSubHistoryItems
	#region ModifyBorderSideHistoryItem
	/// <summary>
	/// Saves one border side's formatting as two cache indices (info and options) and writes them
	/// back. No formatting objects are copied.
	/// </summary>
	class ModifyBorderSideHistoryItem {
		#region Fields
		int oldFormattingInfoIndex;
		int newFormattingInfoIndex;
		int oldFormattingOptionsIndex;
		int newFormattingOptionsIndex;
		#endregion
		#region Methods
		public void SaveOldInfo(BorderSideFormatting formatting) {
			oldFormattingInfoIndex = formatting.FormattingInfoIndex;
			oldFormattingOptionsIndex = formatting.FormattingOptionsIndex;
		}
		public void SaveNewInfo(BorderSideFormatting formatting) {
			newFormattingInfoIndex = formatting.FormattingInfoIndex;
			newFormattingOptionsIndex = formatting.FormattingOptionsIndex;
		}
		public void Undo(BorderSideFormatting formatting) {
			formatting.FormattingInfoIndex = oldFormattingInfoIndex;
			formatting.FormattingOptionsIndex = oldFormattingOptionsIndex;
		}
		public void Redo(BorderSideFormatting formatting) {
			formatting.FormattingInfoIndex = newFormattingInfoIndex;
			formatting.FormattingOptionsIndex = newFormattingOptionsIndex;
		}
		#endregion
	}
	#endregion
	#region ModifyBordersStyleHistoryItem
	/// <summary>
	/// Keeps one side item per value 0 through 7, cast to BorderSide. Item i always pairs with
	/// style.Formatting[(BorderSide)i], so every method must use the same order and count.
	/// </summary>
	class ModifyBordersStyleHistoryItem {
		#region Fields
		ModifyBorderSideHistoryItem[] items;
		#endregion
		public ModifyBordersStyleHistoryItem() {
			// The count 8 is repeated in each method below; all five places must change together
			// or items will be misaligned or out of range.
			int count = 8;
			items = new ModifyBorderSideHistoryItem[count];
			for (int i = 0; i < count; i++)
				items[i] = new ModifyBorderSideHistoryItem();
		}
		public void SaveOldInfo(BorderStyle style) {
			int count = 8;
			for (int i = 0; i < count; i++)
				items[i].SaveOldInfo(style.Formatting[(BorderSide)i]);
		}
		public void SaveNewInfo(BorderStyle style) {
			int count = 8;
			for (int i = 0; i < count; i++)
				items[i].SaveNewInfo(style.Formatting[(BorderSide)i]);
		}
		public void Undo(BorderStyle style) {
			int count = 8;
			for (int i = 0; i < count; i++)
				items[i].Undo(style.Formatting[(BorderSide)i]);
		}
		public void Redo(BorderStyle style) {
			int count = 8;
			for (int i = 0; i < count; i++)
				items[i].Redo(style.Formatting[(BorderSide)i]);
		}
	}
	#endregion
	#region ModifyBaseStyleHistoryItem
	/// <summary>
	/// Snapshot of a StyleBase: character and paragraph info and options indices, the tab info
	/// index only, and all border sides. Fields start at -1 until SaveOldInfo or SaveNewInfo fills
	/// them.
	/// </summary>
	class ModifyBaseStyleHistoryItem {
		#region Fields
		int oldCharacterStyleOptionsIndex = -1;
		int newCharacterStyleOptionsIndex = -1;
		int oldCharacterStyleInfoIndex = -1;
		int newCharacterStyleInfoIndex = -1;
		int oldParagraphStyleOptionsIndex = -1;
		int newParagraphStyleOptionsIndex = -1;
		int oldParagraphStyleInfoIndex = -1;
		int newParagraphStyleInfoIndex = -1;
		/// <summary>
		/// Tab formatting has only an info index here, so no options index is saved or restored for
		/// it.
		/// </summary>
		int oldTabStyleInfoIndex = -1;
		int newTabStyleInfoIndex = -1;
		ModifyBordersStyleHistoryItem borderStyleHistoryItem = new ModifyBordersStyleHistoryItem();
		#endregion

		public void SaveOldInfo(StyleBase style) {
			oldCharacterStyleInfoIndex = style.CharacterStyle.FormattingInfoIndex;
			oldCharacterStyleOptionsIndex = style.CharacterStyle.FormattingOptionsIndex;
			oldParagraphStyleInfoIndex = style.ParagraphStyle.FormattingInfoIndex;
			oldParagraphStyleOptionsIndex = style.ParagraphStyle.FormattingOptionsIndex;
			oldTabStyleInfoIndex = style.TabStyle.FormattingInfoIndex;
			borderStyleHistoryItem.SaveOldInfo(style.BorderStyle);
		}
		public void SaveNewInfo(StyleBase style) {
			newCharacterStyleInfoIndex = style.CharacterStyle.FormattingInfoIndex;
			newCharacterStyleOptionsIndex = style.CharacterStyle.FormattingOptionsIndex;
			newParagraphStyleInfoIndex = style.ParagraphStyle.FormattingInfoIndex;
			newParagraphStyleOptionsIndex = style.ParagraphStyle.FormattingOptionsIndex;
			newTabStyleInfoIndex = style.TabStyle.FormattingInfoIndex;
			borderStyleHistoryItem.SaveNewInfo(style.BorderStyle);
		}
		/// <summary>
		/// Options indices are written before info indices for character and paragraph formatting;
		/// keep this order when adding parts.
		/// </summary>
		public void Undo(StyleBase style) {
			style.CharacterStyle.FormattingOptionsIndex = oldCharacterStyleOptionsIndex;
			style.CharacterStyle.FormattingInfoIndex = oldCharacterStyleInfoIndex;
			style.ParagraphStyle.FormattingOptionsIndex = oldParagraphStyleOptionsIndex;
			style.ParagraphStyle.FormattingInfoIndex = oldParagraphStyleInfoIndex;
			style.TabStyle.FormattingInfoIndex = oldTabStyleInfoIndex;
			borderStyleHistoryItem.Undo(style.BorderStyle);
		}
		/// <summary>
		/// Mirrors Undo with the "new" snapshot. Calling Redo before SaveNewInfo would write the
		/// initial -1 values into the style.
		/// </summary>
		public void Redo(StyleBase style) {
			style.CharacterStyle.FormattingOptionsIndex = newCharacterStyleOptionsIndex;
			style.CharacterStyle.FormattingInfoIndex = newCharacterStyleInfoIndex;
			style.ParagraphStyle.FormattingOptionsIndex = newParagraphStyleOptionsIndex;
			style.ParagraphStyle.FormattingInfoIndex = newParagraphStyleInfoIndex;
			style.TabStyle.FormattingInfoIndex = newTabStyleInfoIndex;
			borderStyleHistoryItem.Redo(style.BorderStyle);
		}
	}
	#endregion
	#region ModifyTableStyleHistoryItem
	/// <summary>
	/// Holds one ModifyBaseStyleHistoryItem per TableCondition value 0 through 11, so each
	/// conditional part of a table style is saved and restored like a whole StyleBase.
	/// </summary>
	class ModifyTableStyleHistoryItem {
		#region Fields
		ModifyBaseStyleHistoryItem[] items;
		#endregion
		public ModifyTableStyleHistoryItem() {
			// The count 12 is repeated in every method and must match across all of them and the
			// number of Conditions entries.
			int count = 12;
			items = new ModifyBaseStyleHistoryItem[count];
			for (int i = 0; i < count; i++)
				items[i] = new ModifyBaseStyleHistoryItem();
		}
		public void SaveOldInfo(TableStyle style) {
			int count = 12;
			for (int i = 0; i < count; i++)
				items[i].SaveOldInfo(style.Conditions[(TableCondition)i]);
		}
		public void SaveNewInfo(TableStyle style) {
			int count = 12;
			for (int i = 0; i < count; i++)
				items[i].SaveNewInfo(style.Conditions[(TableCondition)i]);
		}
		public void Undo(TableStyle style) {
			int count = 12;
			for (int i = 0; i < count; i++)
				items[i].Undo(style.Conditions[(TableCondition)i]);
		}
		public void Redo(TableStyle style) {
			int count = 12;
			for (int i = 0; i < count; i++)
				items[i].Redo(style.Conditions[(TableCondition)i]);
		}
	}
	#endregion
	#endregion
	#region ModifyStyleHistoryItem
	/// <summary>
	/// Combines the base snapshot, the table-condition snapshot and the parent style index into one
	/// undoable style edit.
	/// </summary>
	public class ModifyStyleHistoryItem : StyleHistoryItem {
		#region Fields
		int oldParentStyleIndex = -1;
		int newParentStyleIndex = -1;
		ModifyBaseStyleHistoryItem baseHistoryItem = new ModifyBaseStyleHistoryItem();
		ModifyTableStyleHistoryItem tableStyleHistoryItem = new ModifyTableStyleHistoryItem();
		#endregion
		public override HistoryOperation Operation { get { return HistoryOperation.ModifyStyle; } }
		public void SaveOldInfo(Style style) {
			// Only this call sets StyleIndex, so SaveOldInfo must precede any Undo or Redo or the
			// base class assertion fails.
			StyleIndex = style.DocumentManager.Styles.IndexOf(style);
			baseHistoryItem.SaveOldInfo(style);
			tableStyleHistoryItem.SaveOldInfo(style.TableStyle);
			oldParentStyleIndex = style.ParentStyleIndex;
		}
		/// <summary>
		/// Call after the edit; it reuses the StyleIndex captured by SaveOldInfo.
		/// </summary>
		public void SaveNewInfo(Style style) {
			baseHistoryItem.SaveNewInfo(style);
			tableStyleHistoryItem.SaveNewInfo(style.TableStyle);
			newParentStyleIndex = style.ParentStyleIndex;
		}
		protected override void Undo(Style style) {
			baseHistoryItem.Undo(style);
			tableStyleHistoryItem.Undo(style.TableStyle);
			// The parent is set after formatting is restored, through SetParentStyleIndexCore
			// rather than the ParentStyleIndex property.
			style.SetParentStyleIndexCore(oldParentStyleIndex);
		}
		protected override void Redo(Style style) {
			baseHistoryItem.Redo(style);
			tableStyleHistoryItem.Redo(style.TableStyle);
			style.SetParentStyleIndexCore(newParentStyleIndex);
		}
	}
	#endregion
	#region DocumentManager
	/// <summary>
	/// Owns the formatting caches and repositories, the style collection, the paragraph table and
	/// the current History. Insert calls route through FindParagraphIndex and PieceTable core
	/// methods.
	/// </summary>
	public class DocumentManager : IDisposable {
		FontCache fontCache;
		CharacterFormattingInfoCache characterFormattingInfoCache;
		CharacterFormattingOptionsCache characterFormattingOptionsCache;
		BorderSideFormattingInfoCache borderSideFormattingInfoCache;
		BorderSideFormattingOptionsCache borderSideFormattingOptionsCache;
		ParagraphFormattingInfoCache paragraphFormattingInfoCache;
		ParagraphFormattingOptionsCache paragraphFormattingOptionsCache;
		TabFormattingInfoCache tabFormattingInfoCache;
		InlinePictureInfoCache inlinePictureInfoCache;
		UnderlineRepository underlineRepository;
		StrikeoutRepository strikeoutRepository;
		StyleCollection styles;
		History history;
		PieceTable pieceTable;
		Hyphenizer hyphenizer;
		/// <summary>
		/// Only stored and exposed through the HyphenateDocument property.
		/// </summary>
		bool hyphenateDocument;
		bool disposed;
		public DocumentManager() {
			this.fontCache = new FontCache();
			this.characterFormattingInfoCache = new CharacterFormattingInfoCache();
			this.characterFormattingOptionsCache = new CharacterFormattingOptionsCache();
			this.borderSideFormattingInfoCache = new BorderSideFormattingInfoCache();
			this.borderSideFormattingOptionsCache = new BorderSideFormattingOptionsCache();
			this.paragraphFormattingInfoCache = new ParagraphFormattingInfoCache();
			this.paragraphFormattingOptionsCache = new ParagraphFormattingOptionsCache();
			this.tabFormattingInfoCache = new TabFormattingInfoCache();
			this.inlinePictureInfoCache = new InlinePictureInfoCache();
			this.underlineRepository = new UnderlineRepository();
			this.strikeoutRepository = new StrikeoutRepository();
			// History is created before StyleCollection and PieceTable receive this manager, so
			// History is already non-null when they get it.
			SwitchToNormalHistory();
			this.styles = new StyleCollection(this);
			this.pieceTable = new PieceTable(this);
			// Seeds one paragraph; with no paragraphs FindParagraphIndex has right = -1, skips the
			// loop and rejects every position.
			this.pieceTable.InsertFirstParagraph();
		}
		#region Properties
		public CharacterFormattingOptionsCache CharacterFormattingOptionsCache { get { return characterFormattingOptionsCache; } }
		public CharacterFormattingInfoCache CharacterFormattingInfoCache { get { return characterFormattingInfoCache; } }
		public BorderSideFormattingOptionsCache BorderSideFormattingOptionsCache { get { return borderSideFormattingOptionsCache; } }
		public BorderSideFormattingInfoCache BorderSideFormattingInfoCache { get { return borderSideFormattingInfoCache; } }
		public StyleCollection Styles { get { return styles; } }
		public ParagraphFormattingOptionsCache ParagraphFormattingOptionsCache { get { return paragraphFormattingOptionsCache; } }
		public ParagraphFormattingInfoCache ParagraphFormattingInfoCache { get { return paragraphFormattingInfoCache; } }
		public TabFormattingInfoCache TabFormattingInfoCache { get { return tabFormattingInfoCache; } }
		public InlinePictureInfoCache InlinePictureInfoCache { get { return inlinePictureInfoCache; } }
		public UnderlineRepository UnderlineRepository { get { return underlineRepository; } }
		public StrikeoutRepository StrikeoutRepository { get { return strikeoutRepository; } }
		public History History { get { return history; } }
		public PieceTable PieceTable { get { return pieceTable; } }
		public FontCache FontCache { get { return fontCache; } }
		public bool HyphenateDocument { get { return hyphenateDocument; } set { hyphenateDocument = value; } }
		#endregion
		public void Undo() {
			History.Undo();
		}
		public void Redo() {
			History.Redo();
		}
		/// <summary>
		/// Disposes the current history before replacing it. The same applies to
		/// SwitchToNormalHistory, which the constructor also uses.
		/// </summary>
		internal void SwitchToEmptyHistory() {
			DisposeHistory();
			history = new EmptyHistory(this);
		}
		internal void SwitchToNormalHistory() {
			DisposeHistory();
			history = new History(this);
		}
		void DisposeHistory() {
			// The null check covers the first call from the constructor, when no history exists
			// yet.
			if (history != null)
				history.Dispose();
		}
		/// <summary>
		/// Binary search that relies on paragraphs being ordered by LogPosition. Example with
		/// starts 0, 5 and 8 and lengths 5, 3 and 4: position 6 probes index 1, 6 &gt; 5 and 6 &lt;
		/// 8, so it returns 1. Position 12 probes index 1, moves left to 2, then fails 12 &lt; 12
		/// and ends with left &gt; right.
		/// </summary>
		internal int FindParagraphIndex(int logPosition) {
			ParagraphCollection paragraphs = pieceTable.Paragraphs;
			int left = 0;
			int right = paragraphs.Count - 1;
			while (left <= right) {
				// A shift by one halves the sum, giving the midpoint.
				int index = (left + right) >> 1;
				Paragraph paragraph = paragraphs[index];
				int paragraphStart = paragraph.LogPosition;
				if (logPosition < paragraphStart)
					right = index - 1;
				else
					if (logPosition > paragraphStart) {
						int paragraphEnd = paragraphStart + paragraph.Length;
						// The end is exclusive, so a position equal to paragraphStart + Length
						// belongs to the next paragraph or to none.
						if (logPosition < paragraphEnd)
							return index;
						left = index + 1;
					}
					else
						return index;
			}
			// Reached when no paragraph covers the position; the return -1 after it only runs if
			// the helper returns.
			Exceptions.ThrowArgumentException("logPosition", logPosition);
			return -1;
		}
		/// <summary>
		/// Creates the hyphenizer lazily from two embedded resource streams on first call and
		/// returns the cached instance afterwards.
		/// </summary>
		public Hyphenizer GetHyphenizer() {
			if (hyphenizer == null) {
				System.IO.Stream dictionaryStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraRichTextEdit.Tests.hyphen.dic");
				System.IO.Stream exceptionDictionaryStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraRichTextEdit.Tests.hyphen_exc.dic");
				hyphenizer = new Hyphenizer(dictionaryStream, exceptionDictionaryStream);
			}
			return hyphenizer;
		}
		#region Insert methods
		public void InsertText(int logPosition, string text) {
			// Null or empty text is rejected before any history transaction opens.
			if (text == null || text.Length == 0) {
				Exceptions.ThrowArgumentException("text", text);
				return;
			}
			if (logPosition < 0)
				Exceptions.ThrowArgumentException("logPosition", logPosition);
			// The paragraph lookup and insertion share one HistoryTransaction, and the using block
			// disposes it even if the core call throws.
			using (new HistoryTransaction(History)) {
				int paragraphIndex = FindParagraphIndex(logPosition);
				pieceTable.InsertTextCore(paragraphIndex, logPosition, text);
			}
		}
		/// <summary>
		/// Same flow as InsertText: validate the position, find its paragraph, then insert inside a
		/// transaction.
		/// </summary>
		public void InsertParagraph(int logPosition) {
			if (logPosition < 0)
				Exceptions.ThrowArgumentException("logPosition", logPosition);
			using (new HistoryTransaction(History)) {
				int paragraphIndex = FindParagraphIndex(logPosition);
				pieceTable.InsertParagraphCore(paragraphIndex, logPosition);
			}
		}
		public void InsertInlinePicture(int logPosition, Image image) {
			if (logPosition < 0)
				Exceptions.ThrowArgumentException("logPosition", logPosition);
			// The image is checked before the transaction starts, like the position.
			if (image == null)
				Exceptions.ThrowArgumentException("image", image);
			using (new HistoryTransaction(History)) {
				int paragraphIndex = FindParagraphIndex(logPosition);
				pieceTable.InsertInlineImageCore(paragraphIndex, logPosition, image);
			}
		}
		/// <summary>
		/// Tables follow the same pattern, delegating to InsertInlineTableCore with the found
		/// paragraph index.
		/// </summary>
		public void InsertInlineTable(int logPosition, TableCore table) {
			if (logPosition < 0)
				Exceptions.ThrowArgumentException("logPosition", logPosition);
			if (table == null)
				Exceptions.ThrowArgumentException("table", table);
			using (new HistoryTransaction(History)) {
				int paragraphIndex = FindParagraphIndex(logPosition);
				pieceTable.InsertInlineTableCore(paragraphIndex, logPosition, table);
			}
		}
		#endregion
		#region IDisposable Members
		/// <summary>
		/// The disposed flag makes repeated calls no-ops. Only fontCache and history are disposed
		/// here, and only when called from Dispose().
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (!this.disposed) {
				if (disposing) {
					this.fontCache.Dispose();
					this.history.Dispose();
				}
				this.disposed = true;
			}
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The finalizer passes false, so managed members are left alone.
		/// </summary>
		~DocumentManager() {
			Dispose(false);
		}
		#endregion
	}
	#endregion
	#region MailMergeDocumentManager
	/// <summary>
	/// Adds a mail merge field info collection, created with the manager, to the base manager.
	/// </summary>
	public class MailMergeDocumentManager : DocumentManager {
		DevExpress.Data.MailMergeFieldInfoCollection fieldInfoCollection = new DevExpress.Data.MailMergeFieldInfoCollection();
		public DevExpress.Data.MailMergeFieldInfoCollection FieldInfoCollection { get { return fieldInfoCollection; } }
	}
	#endregion
	#region MailMergeRtfImporter
	/// <summary>
	/// Changes RtfImporter only by returning a MailMergeRtfParserStateManager from the factory
	/// method, and requires a MailMergeDocumentManager.
	/// </summary>
	public class MailMergeRtfImporter : RtfImporter {
		public MailMergeRtfImporter(MailMergeDocumentManager documentManager)
			: base(documentManager) {
		}
		protected override RtfParserStateManager CreateParserStateManager() {
			return new MailMergeRtfParserStateManager(this);
		}
	}
	#endregion
}
