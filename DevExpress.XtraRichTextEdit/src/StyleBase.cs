/*
 * Base for styles built from character, paragraph, tab and border inner styles, with update
 * locking that batches change notifications. Each inner style's Changing and Changed events are
 * forwarded into this style's OnChanging and OnChanged. While BeginUpdate locks are held, Changing
 * is raised at most once and Changed is held back. The last EndUpdate raises Changed once if
 * anything changed. Subclasses supply the document manager and the actual event raising.
 */
namespace DevExpress.XtraRichTextEdit {
	#region StyleBase (abstract class)
	using System;
	using D = System.Diagnostics.Debug;
	public abstract class StyleBase { 
		#region Fields
		CharacterStyle characterStyle;
		ParagraphStyle paragraphStyle;
		TabStyle tabStyle;
		BorderStyle borderStyle;
		int parentStyleIndex;
		int suspendCount = 0;
		bool changed;
		#endregion
		#region Properties
		public abstract DocumentManager DocumentManager { get; }
		#endregion
		#region Abstract Events
		protected abstract void RaiseOnChanging();
		protected abstract void RaiseOnChanged();
		#endregion
		#region Methods
		/// <summary>
		/// This must run before SubscribeInnerStylesEvents, which uses all four inner styles.
		/// </summary>
		protected virtual void CreateInnerStyles() {
			this.characterStyle = new CharacterStyle(this);
			this.paragraphStyle = new ParagraphStyle(this);
			this.tabStyle = new TabStyle(this);
			this.borderStyle = new BorderStyle(this);
		}
		public CharacterStyle CharacterStyle {
			get { return characterStyle; }
		}
		public ParagraphStyle ParagraphStyle {
			get { return paragraphStyle; }
		}
		public TabStyle TabStyle {
			get { return tabStyle; }
		}
		public BorderStyle BorderStyle {
			get { return borderStyle; }
		}
		public virtual Style ParentStyle { 
			// Looks up the parent through the document's style collection, so a deleted parent
			// resolves to the default style.
			get { return DocumentManager.Styles[parentStyleIndex]; } 
		}
		internal int ParentStyleIndex { 
			get { return parentStyleIndex; } 
			set { 
				OnChanging(); 
				SetParentStyleIndexCore(value); 
				OnChanged(); 
			} 
		}
		/// <summary>
		/// Sets the index without raising Changing or Changed, unlike the ParentStyleIndex setter.
		/// </summary>
		internal void SetParentStyleIndexCore(int index) {
			parentStyleIndex = index;
		}
		#endregion
		protected virtual void SubscribeInnerStylesEvents() {
			characterStyle.Changing += new EventHandler(this.OnInnerStyleChanging);
			characterStyle.Changed += new EventHandler(this.OnInnerStyleChanged);
			paragraphStyle.Changing += new EventHandler(this.OnInnerStyleChanging);
			paragraphStyle.Changed += new EventHandler(this.OnInnerStyleChanged);
			tabStyle.Changing += new EventHandler(this.OnInnerStyleChanging);
			tabStyle.Changed += new EventHandler(this.OnInnerStyleChanged);
			borderStyle.Changing += new EventHandler(this.OnInnerStyleChanging);
			borderStyle.Changed += new EventHandler(this.OnInnerStyleChanged);
		}
		protected void OnInnerStyleChanging(object sender, EventArgs e) {
			OnChanging();
		}
		protected void OnInnerStyleChanged(object sender, EventArgs e) {
			OnChanged();
		}
		void OnChanging() {
			if (IsUpdateLocked) {
				// Under a lock only the first change raises Changing, and the flag tells EndUpdate
				// to raise Changed later. Example: BeginUpdate, three edits, then EndUpdate give
				// one Changing and one Changed.
				if (!changed) {
					changed = true;
					RaiseOnChanging();
				}
				return;
			}
			RaiseOnChanging();
		}
		void OnChanged() {
			if (IsUpdateLocked)
				return;
			RaiseOnChanged();
		}
		#region Locking
		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		public void BeginUpdate() {
			// Only the outermost BeginUpdate resets the flag, so changes made at an outer level
			// are not forgotten by nested locks.
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
			BeginInnerStylesUpdate();
		}
		public void EndUpdate() {
			// An EndUpdate without a matching BeginUpdate does nothing.
			if (IsUpdateLocked) {
				// Inner styles end their update while this style is still locked. Any Changed they
				// forward at that point is swallowed by OnChanged and replaced by the single
				// Changed below.
				EndInnerStylesUpdate();
				suspendCount--;
				if (!IsUpdateLocked && changed)
					OnChanged();
			}
		}
		protected virtual void BeginInnerStylesUpdate() {
			characterStyle.BeginUpdate();
			paragraphStyle.BeginUpdate();
			tabStyle.BeginUpdate();
			borderStyle.BeginUpdate();
		}
		protected virtual void EndInnerStylesUpdate() {
			characterStyle.EndUpdate();
			paragraphStyle.EndUpdate();
			tabStyle.EndUpdate();
			borderStyle.EndUpdate();
		}
		#endregion
	}
	#endregion
}
