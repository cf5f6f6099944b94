/*
 * Holds one border side's formatting as two indexes into caches owned by the document manager, not
 * as direct values. Reads go through FormattingInfo and FormattingOptions, which look the current
 * index up in its cache on every access. Each Set...Core method first asks the matching
 * ShouldAssign check, then calls OnChanging, the virtual setter and OnChanged in that order. The
 * setters build edited copies of the info and the options, set the matching Use flag, and replace
 * both indexes with the ones the caches return for those copies.
 */
using System.Drawing;
namespace DevExpress.XtraRichTextEdit {
	#region BorderSideFormatting
	public abstract class BorderSideFormatting {
		#region Fields
		/// <summary>
		/// Index into the document manager's info cache; the entry there holds line style, width
		/// and color.
		/// </summary>
		int formattingInfoIndex;
		/// <summary>
		/// Index into the options cache, whose flags record which of the three properties have been
		/// explicitly set.
		/// </summary>
		int formattingOptionsIndex;
		#endregion
		internal int FormattingInfoIndex { get { return formattingInfoIndex; } set { formattingInfoIndex = value; } }
		internal int FormattingOptionsIndex { get { return formattingOptionsIndex; } set { formattingOptionsIndex = value; } }
		#region DocumentManager
		/// <summary>
		/// Source of both caches; each subclass decides which manager it belongs to.
		/// </summary>
		protected abstract DocumentManager DocumentManager { get; }
		#endregion
		#region BorderFormattingInfoCache
		BorderSideFormattingInfoCache BorderFormattingInfoCache { get { return DocumentManager.BorderSideFormattingInfoCache; } }
		#endregion
		#region FormattingInfo
		internal BorderSideFormattingInfo FormattingInfo { get { return BorderFormattingInfoCache[formattingInfoIndex]; } }
		#endregion
		#region OptionsCache
		BorderSideFormattingOptionsCache OptionsCache { get { return DocumentManager.BorderSideFormattingOptionsCache; } }
		#endregion
		#region FormattingOptions
		protected internal virtual BorderSideFormattingOptions FormattingOptions { get { return OptionsCache[formattingOptionsIndex]; } }
		#endregion
		#region GetLineStyle
		public BorderLineStyle GetLineStyle() {
			return FormattingInfo.LineStyle;
		}
		#endregion
		#region ShouldAssignLineStyle
		/// <summary>
		/// True when the value differs or the style flag is still unset, so assigning an unchanged
		/// value still marks it as used. Example: LineStyle is Solid and UseLineStyle is false;
		/// passing Solid returns true.
		/// </summary>
		public bool ShouldAssignLineStyle(BorderLineStyle val) {
			return FormattingInfo.LineStyle != val || !FormattingOptions.UseLineStyle;
		}
		#endregion
		#region SetLineStyleCore
		/// <summary>
		/// The hooks run only around an effective change; if the check fails, neither OnChanging
		/// nor OnChanged is called.
		/// </summary>
		public void SetLineStyleCore(BorderLineStyle val) {
			if (ShouldAssignLineStyle(val)) {
				OnChanging();
				SetLineStyle(val);
				OnChanged();
			}
		}
		#endregion
		/// <summary>
		/// Edits a clone rather than the cached info, so the entry under the old index stays
		/// unchanged, then swaps in the indexes the caches return for the edited copies.
		/// </summary>
		protected virtual void SetLineStyle(BorderLineStyle val) {
			BorderSideFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.LineStyle = val;
			formattingInfoIndex = BorderFormattingInfoCache.GetItemIndex(newInfo);
			BorderSideFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseLineStyle = true;
			formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#region GetLineWidth
		public int GetLineWidth() {
			return FormattingInfo.LineWidth;
		}
		#endregion
		#region ShouldAssignLineWidth
		public bool ShouldAssignLineWidth(int val) {
			return FormattingInfo.LineWidth != val || !FormattingOptions.UseLineWidth;
		}
		#endregion
		#region SetLineWidthCore
		public void SetLineWidthCore(int val) {
			if (ShouldAssignLineWidth(val)) {
				OnChanging();
				SetLineWidth(val);
				OnChanged();
			}
		}
		#endregion
		/// <summary>
		/// Same copy-and-reindex steps as SetLineStyle, applied to the width and its UseLineWidth
		/// flag.
		/// </summary>
		protected virtual void SetLineWidth(int val) {
			BorderSideFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.LineWidth = val;
			formattingInfoIndex = BorderFormattingInfoCache.GetItemIndex(newInfo);
			BorderSideFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseLineWidth = true;
			formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#region GetColor
		public Color GetColor() {
			return FormattingInfo.Color;
		}
		#endregion
		#region ShouldAssignColor
		public bool ShouldAssignColor(Color val) {
			return FormattingInfo.Color != val || !FormattingOptions.UseColor;
		}
		#endregion
		#region SetColorCore
		public void SetColorCore(Color val) {
			if (ShouldAssignColor(val)) {
				OnChanging();
				SetColor(val);
				OnChanged();
			}
		}
		#endregion
		/// <summary>
		/// Same copy-and-reindex steps again, for the color and its UseColor flag.
		/// </summary>
		protected virtual void SetColor(Color val) {
			BorderSideFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.Color = val;
			formattingInfoIndex = BorderFormattingInfoCache.GetItemIndex(newInfo);
			BorderSideFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseColor = true;
			formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		/// <summary>
		/// Empty hooks called before and after each effective change; subclasses override them to
		/// publish events.
		/// </summary>
		protected virtual void OnChanging() {
		}
		protected virtual void OnChanged() {
		}
	}
	#endregion
}
