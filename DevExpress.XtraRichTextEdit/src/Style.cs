/*
 * Defines a document style, which adds a table style to the inner styles of StyleBase, and the
 * collection that holds a document's styles. The collection creates a default style at slot 0 and
 * recreates it after Clear, and Remove never flags index 0. Removing any other style only marks it
 * Deleted, and the indexer then hands back the default, so stored style indices stay usable. Each
 * style added to the list has its Changing and Changed events wired to the document history, and
 * unwired when it leaves the list.
 */
namespace DevExpress.XtraRichTextEdit {
	#region Style
	using System;
	using System.Collections;
	public class Style : StyleBase {
		#region Fields
		bool deleted;
		readonly DocumentManager documentManager;
		TableStyle tableStyle;
		#endregion
		public Style(DocumentManager documentManager) {
			this.documentManager = documentManager;
			CreateInnerStyles();
			SubscribeInnerStylesEvents();
		}
		#region Properties
		public override DocumentManager DocumentManager { get { return documentManager; } }
		public bool Deleted {
			set { deleted = value; }
			get { return deleted; }
		}
		public TableStyle TableStyle { get { return tableStyle; } }
		#endregion
		#region Locking
		/// <summary>
		/// The base creates its inner styles first; the table style is added after them so it joins
		/// the same subscription and update plumbing.
		/// </summary>
		protected override void CreateInnerStyles() {
			base.CreateInnerStyles();
			this.tableStyle = new TableStyle(this);
		}
		protected override void SubscribeInnerStylesEvents() {
			base.SubscribeInnerStylesEvents();
			tableStyle.Changing += new EventHandler(this.OnInnerStyleChanging);
			tableStyle.Changed += new EventHandler(this.OnInnerStyleChanged);
		}
		/// <summary>
		/// Update locks reach the table style too, so its changes are batched with the rest of the
		/// style.
		/// </summary>
		protected override void BeginInnerStylesUpdate() {
			base.BeginInnerStylesUpdate();
			tableStyle.BeginUpdate();
		}
		protected override void EndInnerStylesUpdate() {
			base.EndInnerStylesUpdate();
			tableStyle.EndUpdate();
		}
		#endregion
		#region Events
		EventHandler onChanging;
		public event EventHandler Changing {
			add { onChanging += value; }
			remove { onChanging -= value; }
		}
		EventHandler onChanged;
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		/// <summary>
		/// StyleBase calls these only when an update lock does not suppress them, so the history
		/// sees one Changing and one Changed per batch.
		/// </summary>
		protected override void RaiseOnChanging() {
			if (onChanging != null)
				onChanging(this, EventArgs.Empty);
		}
		protected override void RaiseOnChanged() {
			if (onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		#endregion
	}
	#endregion
	#region StyleCollection
	public class StyleCollection : CollectionBase {
		#region Private members
		readonly DocumentManager documentManager;
		#endregion
		#region Indexer
		/// <summary>
		/// A deleted style resolves to the default at index 0, so code holding an old index keeps
		/// working; InternalGetStyle bypasses this check.
		/// </summary>
		public Style this[int index] {
			get {
				Style result = InternalGetStyle(index);
				if (result.Deleted)
					return InternalGetStyle(0);
				return result;
			}
		}
		internal Style InternalGetStyle(int index) {
			return (Style)InnerList[index];
		}
		#endregion
		public Style DefaultItem { get { return this[0]; } }
		public StyleCollection(DocumentManager mgr) {
			documentManager = mgr;
			CreateDefaultItem();
		}
		protected void CreateDefaultItem() {
			Style def = new Style(documentManager);
			// The default style's character, paragraph and all eight border-side formattings point
			// at formatting option 1.
			def.CharacterStyle.FormattingOptionsIndex = 1;
			def.ParagraphStyle.FormattingOptionsIndex = 1;
			for (int i = 0, count = 8; i < count; i++)
				def.BorderStyle.Formatting[(BorderSide)i].FormattingOptionsIndex = 1;
			// List.Add runs OnInsertComplete, which wires the history events, but records no
			// style-added history entry.
			List.Add(def);
		}
		void SubscribeStyleEvents(Style style) {
			style.Changing += new EventHandler(documentManager.History.OnStyleChanging);
			style.Changed += new EventHandler(documentManager.History.OnStyleChanged);
		}
		void UnsubscribeStyleEvents(Style style) {
			style.Changing -= new EventHandler(documentManager.History.OnStyleChanging);
			style.Changed -= new EventHandler(documentManager.History.OnStyleChanged);
		}
		protected override void OnClear() {
			// Removing items one by one through List lets OnRemoveComplete unsubscribe each style
			// from history before the list is cleared.
			while (Count > 0)
				List.RemoveAt(0);
			base.OnClear();
		}
		protected override void OnClearComplete() {
			base.OnClearComplete();
			// Re-adds the default so the collection is not left empty after Clear.
			CreateDefaultItem();
		}
		protected override void OnInsertComplete(int index, object value) {
			Style style = (Style)value;
			SubscribeStyleEvents(style);
			base.OnInsertComplete(index, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			Style style = (Style)value;
			UnsubscribeStyleEvents(style);
			base.OnRemoveComplete(index, value);
		}
		#region List.CollectionBase implementation
		public void CopyTo(Style[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		public int Add(Style style) {
			if (style == null)
				return -1;
			// A style already present returns its existing index with no new history entry; a null
			// style returns -1.
			int index = InnerList.IndexOf(style);
			if (index < 0) {
				index = List.Add(style);
				documentManager.History.OnStyleAdded(style);
			}
			return index;
		}
		public void Remove(Style style) {
			if (style == null)
				return;
			int index = IndexOf(style);
			// Index 0 (the default) and styles not in the list (-1) are ignored. Other styles stay
			// in the list, flagged Deleted, and the removal is reported to history.
			if (index > 0) {
				style.Deleted = true; 
				documentManager.History.OnStyleRemoved(style);
			}
		}
		public int IndexOf(Style style) {
			return List.IndexOf(style);
		}
		public bool Contains(Style item) {
			return List.Contains(item);
		}
		public void Insert(int index, Style item) {
			// Going through List means OnInsertComplete still wires history events, but unlike Add
			// this does not check for duplicates or report to history.
			List.Insert(index, item);
		}
		#endregion
	}
	#endregion
}
