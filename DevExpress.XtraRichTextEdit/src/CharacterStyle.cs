/*
 * A character style whose properties resolve through a chain of styles. Each getter returns this
 * style's FormattingInfo value when the matching FormattingOptions flag is set, and otherwise the
 * value from the owner's parent style. The owner supplies both the DocumentManager and that
 * parent, so it is required at construction. Changing and Changed events report edits, and
 * BeginUpdate/EndUpdate group several edits so that each event fires once per group.
 */
using System;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
    public class CharacterStyle: CharacterFormatting {
		#region Fields
		StyleBase owner;
		EventHandler onChanging;
		EventHandler onChanged;
		/// <summary>
		/// The nesting depth of BeginUpdate calls; zero means unlocked.
		/// </summary>
		int suspendCount = 0;
		/// <summary>
		/// Set by the first edit made while locked; it tells the outermost EndUpdate to raise
		/// Changed.
		/// </summary>
		bool changed = false;
		#endregion
		public CharacterStyle(StyleBase owner) {
			if (owner == null)
				Exceptions.ThrowArgumentException("owner", owner);
			this.owner = owner;
		}
		protected override DocumentManager DocumentManager { get { return owner.DocumentManager; } }
		/// <summary>
		/// Resolved on every access, so a getter whose flag is clear follows the owner's current
		/// parent. For each property, the chain must reach a style that has that flag set.
		/// </summary>
		CharacterStyle ParentStyle { get { return owner.ParentStyle.CharacterStyle; } }
		#region Properties
		public string FontName { get { return GetFontName(); } set { SetFontNameCore(value); } }
		public int FontSize { get { return GetFontSize(); } set { SetFontSizeCore(value); } }
		public bool FontBold { get { return GetFontBold(); } set { SetFontBoldCore(value); } }
		public bool FontItalic { get { return GetFontItalic(); } set { SetFontItalicCore(value); } }
		public int FontStrikeoutType { get { return GetFontStrikeoutType(); } set { SetFontStrikeoutTypeCore(value); } }
		public int FontUnderlineType { get { return GetFontUnderlineType(); } set { SetFontUnderlineTypeCore(value); } }
		public bool AllCaps { get { return GetAllCaps(); } set { SetAllCapsCore(value); } }
		public bool UnderlineWordsOnly { get { return GetUnderlineWordsOnly(); } set { SetUnderlineWordsOnlyCore(value); } }
		public bool StrikeoutWordsOnly { get { return GetStrikeoutWordsOnly(); } set { SetStrikeoutWordsOnlyCore(value); } }
		public Color ForeColor { get { return GetForeColor(); } set { SetForeColorCore(value); } }
		public Color BackColor { get { return GetBackColor(); } set { SetBackColorCore(value); } }
		public Color UnderlineColor { get { return GetUnderlineColor(); } set { SetUnderlineColorCore(value); } }
		public Color StrikeoutColor { get { return GetStrikeoutColor(); } set { SetStrikeoutColorCore(value); } }
		public CharacterFormattingScript Script { get { return GetScript(); } set { SetScriptCore(value); } }
		#endregion
		/// <summary>
		/// Example: if UseFontName is clear here and the parent's FontName resolves to Arial,
		/// FontName returns Arial; once the flag is set here, FormattingInfo.FontName is returned
		/// instead.
		/// </summary>
		protected override string GetFontName() { return FormattingOptions.UseFontName ? FormattingInfo.FontName : ParentStyle.FontName; }
		protected override int GetFontSize() { return FormattingOptions.UseFontSize ? FormattingInfo.FontSize : ParentStyle.FontSize; }
		protected override bool GetFontBold() { return FormattingOptions.UseFontBold ? FormattingInfo.FontBold : ParentStyle.FontBold; }
		protected override bool GetFontItalic() { return FormattingOptions.UseFontItalic ? FormattingInfo.FontItalic : ParentStyle.FontItalic; }
		protected override int GetFontStrikeoutType() { return FormattingOptions.UseFontStrikeoutType ? FormattingInfo.FontStrikeoutType : ParentStyle.FontStrikeoutType; }
		protected override int GetFontUnderlineType() { return FormattingOptions.UseFontUnderlineType ? FormattingInfo.FontUnderlineType : ParentStyle.FontUnderlineType; }
		protected override bool GetAllCaps() { return FormattingOptions.UseAllCaps ? FormattingInfo.AllCaps : ParentStyle.AllCaps; }
		protected override bool GetUnderlineWordsOnly() { return FormattingOptions.UseUnderlineWordsOnly ? FormattingInfo.UnderlineWordsOnly : ParentStyle.UnderlineWordsOnly; }
		protected override bool GetStrikeoutWordsOnly() { return FormattingOptions.UseStrikeoutWordsOnly ? FormattingInfo.StrikeoutWordsOnly : ParentStyle.StrikeoutWordsOnly; }
		protected override Color GetForeColor() { return FormattingOptions.UseForeColor ? FormattingInfo.ForeColor : ParentStyle.ForeColor; }
		protected override Color GetBackColor() { return FormattingOptions.UseBackColor ? FormattingInfo.BackColor : ParentStyle.BackColor; }
		protected override Color GetUnderlineColor() { return FormattingOptions.UseUnderlineColor ? FormattingInfo.UnderlineColor : ParentStyle.UnderlineColor; }
		protected override Color GetStrikeoutColor() { return FormattingOptions.UseStrikeoutColor ? FormattingInfo.StrikeoutColor : ParentStyle.StrikeoutColor; }
		protected override CharacterFormattingScript GetScript() { return FormattingOptions.UseScript ? FormattingInfo.Script : ParentStyle.Script; }
		public event EventHandler Changing {
			add { onChanging += value; }
			remove { onChanging -= value; }
		}
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		/// <summary>
		/// While locked, only the first edit of a batch raises Changing and marks changed; later
		/// edits in the same batch raise nothing. When unlocked, every call raises Changing.
		/// </summary>
		protected override void OnChanging() {
			if (IsUpdateLocked) {
				if (!changed) {
					changed = true;
					RaiseOnChanging();
				}
			} else
				RaiseOnChanging();
		}
		void RaiseOnChanging() {
			if (onChanging != null)
				onChanging(this, EventArgs.Empty);
		}
		/// <summary>
		/// Suppressed while locked. EndUpdate calls this again after the outermost unlock if
		/// changed is set.
		/// </summary>
		protected override void OnChanged() {
			if (IsUpdateLocked)
				return;
			if (onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		/// <summary>
		/// changed is reset only on entering the outermost level, so edits made inside nested
		/// BeginUpdate calls still count toward the outer batch.
		/// </summary>
		public void BeginUpdate() {
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
		}
		/// <summary>
		/// A call with no matching BeginUpdate does nothing. Example: BeginUpdate, BeginUpdate, two
		/// edits, EndUpdate, EndUpdate raises Changing at the first edit and Changed once, after
		/// the second EndUpdate. A batch with no edits raises neither event.
		/// </summary>
		public void EndUpdate() {
			if (IsUpdateLocked) {
				suspendCount--;
				if (!IsUpdateLocked && changed)
					OnChanged();
			}
		}
    }
}
