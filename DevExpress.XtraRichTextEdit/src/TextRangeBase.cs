/*
 * Character formatting is stored as two integer indices into caches owned by a DocumentManager:
 * one cache holds the formatting values, and the other holds flags telling which values were set
 * explicitly. Each setter clones the current cached entry and changes one value, then stores the
 * index the cache returns for that copy. It then does the same with the flags entry. The Core
 * wrappers skip all of this when the value is unchanged and already flagged, and otherwise call
 * OnChanging and OnFontChanged or OnChanged around the update. TextRangeBase adds a position in a
 * text buffer, a lazily computed font index, and hooks for measuring and HTML/RTF export. The
 * table, object and picture ranges never join with neighbours and report empty plain text.
 */
namespace DevExpress.XtraRichTextEdit {
	using System;
	using System.Text;
	using System.Drawing;

	using DevExpress.XtraRichTextEdit.Utils;
	using DevExpress.XtraRichTextEdit.Tables;
	using DevExpress.XtraRichTextEdit.RtfExport.Native;
	using System.Web.UI.WebControls;

	#region CharacterFormatting
	/// <summary>
	/// Holds no formatting values itself, only indices, so every getter goes through
	/// DocumentManager and the indices are meaningful only against that manager's caches.
	/// </summary>
	public abstract class CharacterFormatting {
		/// <summary>
		/// Starts at 0 as the field default until a setter or FormattingInfoIndex assigns another
		/// cache index.
		/// </summary>
		int formattingInfoIndex;
		int formattingOptionsIndex;
		protected abstract DocumentManager DocumentManager { get; }
		/// <summary>
		/// These setters store raw indices with no check, so callers must pass indices that are
		/// valid in the current manager's caches.
		/// </summary>
		internal int FormattingInfoIndex { get { return formattingInfoIndex; } set { formattingInfoIndex = value; } }
		internal int FormattingOptionsIndex { get { return formattingOptionsIndex; } set { formattingOptionsIndex = value; } }
		CharacterFormattingInfoCache CharacterFormattingInfoCache { get { return DocumentManager.CharacterFormattingInfoCache; } }
		internal CharacterFormattingInfo FormattingInfo { get { return CharacterFormattingInfoCache[formattingInfoIndex]; } }
		CharacterFormattingOptionsCache OptionsCache { get { return DocumentManager.CharacterFormattingOptionsCache; } }
		protected internal virtual CharacterFormattingOptions FormattingOptions { get { return OptionsCache[formattingOptionsIndex]; } }

		protected virtual string GetFontName() {
			return FormattingInfo.FontName;
		}
		/// <summary>
		/// The update also runs when the value is equal but not yet flagged as used. For example,
		/// with FontName "Arial" and UseFontName false, setting "Arial" still goes through and
		/// turns UseFontName on.
		/// </summary>
		protected void SetFontNameCore(string val) {
			if ((FormattingInfo.FontName != val) || !FormattingOptions.UseFontName) {
				OnChanging();
				SetFontName(val);
				OnFontChanged();
			}				
		}
		/// <summary>
		/// Clones instead of editing the cached entry, because another formatting holding the same
		/// index would otherwise change too. The info index is replaced first, and then the options
		/// index is replaced with UseFontName set.
		/// </summary>
		protected virtual void SetFontName(string val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontName = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontName = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual int GetFontSize() {
			return FormattingInfo.FontSize;
		}
		/// <summary>
		/// Rejects 0 and negative sizes before OnChanging runs, so a failed call leaves the indices
		/// and callbacks untouched.
		/// </summary>
		protected void SetFontSizeCore(int val) {
			if (val <= 0)
				Exceptions.ThrowArgumentException("FontSize", val);			
			if ((FormattingInfo.FontSize != val) || !(FormattingOptions.UseFontSize)) {
				OnChanging();
				SetFontSize(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetFontSize(int val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontSize = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontSize = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual bool GetFontBold() {
			return FormattingInfo.FontBold;
		}
		protected void SetFontBoldCore(bool val) {
			if ((FormattingInfo.FontBold != val) || !FormattingOptions.UseFontBold) {
				OnChanging();
				SetFontBold(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetFontBold(bool val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontBold = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontBold = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual bool GetFontItalic() {
			return FormattingInfo.FontItalic;
		}
		protected void SetFontItalicCore(bool val) {
			if ((FormattingInfo.FontItalic != val) || !FormattingOptions.UseFontItalic) {
				OnChanging();
				SetFontItalic(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetFontItalic(bool val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontItalic = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontItalic = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		/// <summary>
		/// Unlike FontSize, the strikeout and underline type integers are stored without any range
		/// check.
		/// </summary>
		protected virtual int GetFontStrikeoutType() {
			return FormattingInfo.FontStrikeoutType;
		}
		protected void SetFontStrikeoutTypeCore(int val) {
			if ((FormattingInfo.FontStrikeoutType != val) || (!FormattingOptions.UseFontStrikeoutType)) {
				OnChanging();
				SetFontStrikeoutType(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetFontStrikeoutType(int val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontStrikeoutType = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontStrikeoutType = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual int GetFontUnderlineType() {
			return FormattingInfo.FontUnderlineType;
		}
		/// <summary>
		/// Like the other font-related setters above, this one ends with OnFontChanged. The color
		/// and script setters below call OnChanged directly, so an OnFontChanged override never
		/// sees color or script changes.
		/// </summary>
		protected void SetFontUnderlineTypeCore(int val) {
			if ((FormattingInfo.FontUnderlineType != val) || !FormattingOptions.UseFontUnderlineType) {
				OnChanging();
				SetFontUnderlineType(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetFontUnderlineType(int val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.FontUnderlineType = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseFontUnderlineType = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}
		
		protected virtual bool GetAllCaps() {
			return FormattingInfo.AllCaps;
		}
		protected void SetAllCapsCore(bool val) {
			if ((FormattingInfo.AllCaps != val) || !FormattingOptions.UseAllCaps) {
				OnChanging();
				SetAllCaps(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetAllCaps(bool val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.AllCaps = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseAllCaps = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual bool GetUnderlineWordsOnly() {
			return FormattingInfo.UnderlineWordsOnly;
		}
		protected void SetUnderlineWordsOnlyCore(bool val) {
			if ((FormattingInfo.UnderlineWordsOnly != val) || !FormattingOptions.UseUnderlineWordsOnly) {
				OnChanging();
				SetUnderlineWordsOnly(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetUnderlineWordsOnly(bool val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.UnderlineWordsOnly = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseUnderlineWordsOnly = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}
		
		protected virtual bool GetStrikeoutWordsOnly() {
			return FormattingInfo.StrikeoutWordsOnly;
		}
		protected void SetStrikeoutWordsOnlyCore(bool val) {
			if ((FormattingInfo.StrikeoutWordsOnly != val) || !FormattingOptions.UseStrikeoutWordsOnly) {
				OnChanging();
				SetStrikeoutWordsOnly(val);
				OnFontChanged();
			}				
		}
		protected virtual void SetStrikeoutWordsOnly(bool val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.StrikeoutWordsOnly = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseStrikeoutWordsOnly = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual System.Drawing.Color GetForeColor() {
			return FormattingInfo.ForeColor;
		}
		/// <summary>
		/// Color inequality also compares whether a color is named, so a named color and an unnamed
		/// color with the same ARGB value count as different and trigger the update.
		/// </summary>
		protected void SetForeColorCore(System.Drawing.Color val) {
			if ((FormattingInfo.ForeColor != val) || !FormattingOptions.UseForeColor) {
				OnChanging();
				SetForeColor(val);
				OnChanged();
			}				
		}
		protected virtual void SetForeColor(System.Drawing.Color val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.ForeColor = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseForeColor = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual System.Drawing.Color GetBackColor() {
			return FormattingInfo.BackColor;
		}
		protected void SetBackColorCore(System.Drawing.Color val) {
			if ((FormattingInfo.BackColor != val) || !FormattingOptions.UseBackColor) {
				OnChanging();
				SetBackColor(val);
				OnChanged();
			}				
		}
		protected virtual void SetBackColor(System.Drawing.Color val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.BackColor = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseBackColor = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}
		
		protected virtual System.Drawing.Color GetUnderlineColor() {
			return FormattingInfo.UnderlineColor;
		}
		protected void SetUnderlineColorCore(System.Drawing.Color val) {
			if ((FormattingInfo.UnderlineColor != val) || !FormattingOptions.UseUnderlineColor) {
				OnChanging();
				SetUnderlineColor(val);
				OnChanged();
			}
		}
		protected virtual void SetUnderlineColor(System.Drawing.Color val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.UnderlineColor = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseUnderlineColor = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}
		
		protected virtual System.Drawing.Color GetStrikeoutColor() {
			return FormattingInfo.StrikeoutColor;
		}
		protected void SetStrikeoutColorCore(System.Drawing.Color val) {
			if ((FormattingInfo.StrikeoutColor != val) || !FormattingOptions.UseStrikeoutColor) {
				OnChanging();
				SetStrikeoutColor(val);
				OnChanged();
			}				
		}
		protected virtual void SetStrikeoutColor(System.Drawing.Color val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.StrikeoutColor = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseStrikeoutColor = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		protected virtual CharacterFormattingScript GetScript() {
			return FormattingInfo.Script;
		}
		/// <summary>
		/// The same test applies here: an unchanged script that is not yet flagged with UseScript
		/// still gets stored and flagged.
		/// </summary>
		protected void SetScriptCore(CharacterFormattingScript val) {
			if ((FormattingInfo.Script != val) || !FormattingOptions.UseScript) {
				OnChanging();
				SetScript(val);
				OnChanged();
			}				
		}
		protected virtual void SetScript(CharacterFormattingScript val) {
			CharacterFormattingInfo modifier = FormattingInfo.Clone();
			modifier.Script = val;
			this.formattingInfoIndex = this.CharacterFormattingInfoCache.GetItemIndex(modifier);
			CharacterFormattingOptions modifier2 = FormattingOptions.Clone();
			modifier2.UseScript = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(modifier2);
		}

		/// <summary>
		/// Hook that runs before any index changes. It does nothing by default.
		/// </summary>
		protected virtual void OnChanging() {
		}
		/// <summary>
		/// Forwards to OnChanged by default, so a subclass that overrides only OnChanged is
		/// notified of font and non-font changes alike.
		/// </summary>
		protected virtual void OnFontChanged() {
			OnChanged();
		}
		protected virtual void OnChanged() {
		}
	}
	#endregion

	#region TextRangeBase
	/// <summary>
	/// Adds a position and length in a text buffer, plus a cached font index, to character
	/// formatting. The subclasses supply the paragraph, the style and the measuring and export
	/// behaviour.
	/// </summary>
	public abstract class TextRangeBase : CharacterFormatting {
		#region Fields
		/// <summary>
		/// Starts at 1, and the Length setter rejects 0 and below, so a range never has zero
		/// length.
		/// </summary>
		int length = 1;
		int startIndex;
		/// <summary>
		/// -1 means the font index has not been computed yet.
		/// </summary>
		int fontCacheIndex = -1;
		#endregion
		protected TextRangeBase()
			: this(0, 1) {
		}
		/// <summary>
		/// Assigns through the properties so that the same validation applies as for later
		/// assignments.
		/// </summary>
		protected TextRangeBase(int startIndex, int length) {
			StartIndex = startIndex;
			Length = length;
		}
		#region Properties
		/// <summary>
		/// Computed on first read from name, size, bold and italic only. The formatting setters do
		/// not clear it, so ResetFontCacheIndex must be called after a font change or the old index
		/// keeps being returned.
		/// </summary>
		public int FontCacheIndex {
			get {
				if (fontCacheIndex < 0)
					fontCacheIndex = Paragraph.DocumentManager.FontCache.CalcFontIndex(GetFontName(),  GetFontSize(), GetFontBold(), GetFontItalic());
				return fontCacheIndex;
			}
		}
		/// <summary>
		/// Bypasses the lazy computation: reading returns -1 if the index was never computed, and
		/// writing stores any value unchecked.
		/// </summary>
		internal int InnerFontCacheIndex { get { return fontCacheIndex; } set { fontCacheIndex = value; } }

		public int StartIndex {
			get { return startIndex; }
			set {
				if (value < 0)
					Exceptions.ThrowArgumentException("StartIndex", value);
				startIndex = value;
			}
		}
		public virtual int Length {
			get { return length; }
			set {
				if (value <= 0)
					Exceptions.ThrowArgumentException("Length", value);
				length = value;
			}
		}
		/// <summary>
		/// Inclusive end: StartIndex 5 with Length 3 gives EndIndex 7.
		/// </summary>
		public int EndIndex { get { return StartIndex + Length - 1; } }
		public CharacterStyle Style { get { return DocumentManager.Styles[StyleIndex].CharacterStyle; } }
		#endregion
		/// <summary>
		/// Because the manager comes through Paragraph, Paragraph must be set before any formatting
		/// getter, setter or Style is used.
		/// </summary>
		protected override DocumentManager DocumentManager { get { return Paragraph.DocumentManager; } }
		protected internal void ResetFontCacheIndex() {
			fontCacheIndex = -1;
		}
#region Abstract Members
		public abstract Paragraph Paragraph { get; set; }
		public abstract bool CanJoinWith(TextRangeBase nextRange);
		public abstract int StyleIndex { get; set; }
		protected internal abstract void Measure(BoxInfo boxInfo, IObjectMeasurer measurer);
		/// <summary>
		/// Slices the buffer at StartIndex for Length characters. StringBuilder.ToString throws
		/// ArgumentOutOfRangeException if that span runs past the buffer's end.
		/// </summary>
		protected internal virtual string GetText(System.Text.StringBuilder growBuffer) {
			return growBuffer.ToString(StartIndex, Length);
		}
		protected internal virtual string GetPlainText(System.Text.StringBuilder growBuffer) {
			return GetText(growBuffer);
		}
		/// <summary>
		/// from and to are offsets relative to StartIndex, and both ends are included: StartIndex
		/// 10, from 2, to 4 reads ToString(12, 3).
		/// </summary>
		protected internal virtual string GetText(System.Text.StringBuilder growBuffer, int from, int to) {
			return growBuffer.ToString(StartIndex + from, to - from + 1);
		}
		protected internal virtual string GetPlainText(System.Text.StringBuilder growBuffer, int from, int to) {
			return GetText(growBuffer, from, to);
		}
		protected internal abstract void Export(System.Web.UI.WebControls.WebControl parent, IHtmlContentExporter exporter);
		protected internal abstract void Export(RtfBuilder rtfBuilder, IRtfContentExporter exporter);
#endregion
	}
	#endregion

	#region InlineTableRange
	/// <summary>
	/// Range that places a TableCore inline in a paragraph. The base default constructor gives it
	/// StartIndex 0 and Length 1.
	/// </summary>
	public class InlineTableRange : TextRangeBase {
		Paragraph paragraph;
		TableCore table;
		public override Paragraph Paragraph {
			get { return paragraph; }
			set {
				if (value == null)
					Exceptions.ThrowArgumentException("Paragraph", value);
				paragraph = value;
			}
		}
		/// <summary>
		/// Style index is always 0, and assignments are ignored.
		/// </summary>
		public override int StyleIndex { get { return 0; } set { } }
		public TableCore Table { get { return table; } }
		/// <summary>
		/// The table is checked before Paragraph is assigned, so a null table throws even when the
		/// paragraph is valid.
		/// </summary>
		public InlineTableRange(Paragraph paragraph, TableCore table) {
			if (table == null)
				Exceptions.ThrowArgumentException("table", table);
			this.Paragraph = paragraph;
			this.table = table;
		}
		/// <summary>
		/// Never joins with the next range, but a null argument still throws instead of returning
		/// false.
		/// </summary>
		public override bool CanJoinWith(TextRangeBase nextRange) {
			if (nextRange == null)
				Exceptions.ThrowArgumentException("nextRange", nextRange);
			return false;
		}
		protected internal override void Measure(BoxInfo boxInfo, IObjectMeasurer measurer) {
			// Measures as a fixed 10 by 10 box, regardless of the table's contents or the
			// measurer.
			boxInfo.Size = new Size(10, 10);
		}
		/// <summary>
		/// Only the plain text is empty. GetText is not overridden and still returns the buffer
		/// slice at this range's position.
		/// </summary>
		protected internal override string GetPlainText(System.Text.StringBuilder growBuffer) {
			return string.Empty;
		}
		protected internal override string GetPlainText(System.Text.StringBuilder growBuffer, int from, int to) {
			return GetPlainText(growBuffer);
		}
		protected internal override void Export(WebControl parent, IHtmlContentExporter exporter) {
			exporter.Export(parent, this);
		}
		protected internal override void Export(RtfBuilder rtfBuilder, IRtfContentExporter exporter) {
			exporter.Export(rtfBuilder, this);
		}
	}
	#endregion

	#region InlineObjectRange
	/// <summary>
	/// Inline non-text object with a positive original size and an index into a per-object info
	/// cache.
	/// </summary>
	public class InlineObjectRange : TextRangeBase {
		#region Fields
		Paragraph paragraph;
		/// <summary>
		/// Defaults to 0 until set. The setter rejects negative indices but not indices past the
		/// end of the cache.
		/// </summary>
		int infoIndex;
		Size originalSize;
		#endregion
		/// <summary>
		/// Paragraph is validated and set before the size, so a null paragraph throws before the
		/// size is checked.
		/// </summary>
		public InlineObjectRange(Paragraph paragraph, Size originalSize) {
			this.Paragraph = paragraph;
			SetOriginalSize(originalSize);
		}
		#region Properties
		public override Paragraph Paragraph {
			get { return paragraph; }
			set {
				if (value == null)
					Exceptions.ThrowArgumentException("Paragraph", value);
				paragraph = value; 
			}
		}
		public override int StyleIndex { get { return 0; } set { } }
		internal int InfoIndex {
			get { return infoIndex; }
			set {
				if (value < 0)
					Exceptions.ThrowArgumentException("InfoIndex", value);
				infoIndex = value;
			}
		}
		public Size OriginalSize { get { return originalSize; } }
		#endregion
		/// <summary>
		/// Both width and height must be at least 1, so 0 by 5 or -1 by 1 is rejected.
		/// </summary>
		protected internal void SetOriginalSize(Size size) {
			if (size.Width <= 0 || size.Height <= 0)
				Exceptions.ThrowArgumentException("OriginalSize", size);
			originalSize = size;
		}
		public override bool CanJoinWith(TextRangeBase nextRange) {
			if (nextRange == null)
				Exceptions.ThrowArgumentException("nextRange", nextRange);
			return false;
		}
		/// <summary>
		/// Reports the stored size directly, without using the measurer.
		/// </summary>
		protected internal override void Measure(BoxInfo boxInfo, IObjectMeasurer measurer) {
			boxInfo.Size = OriginalSize;
		}
		protected internal override string GetPlainText(System.Text.StringBuilder growBuffer) {
			return string.Empty;
		}
		protected internal override string GetPlainText(System.Text.StringBuilder growBuffer, int from, int to) {
			return GetPlainText(growBuffer);
		}
		protected internal override void Export(WebControl parent, IHtmlContentExporter exporter) {
			exporter.Export(parent, this);
		}
		protected internal override void Export(RtfBuilder rtfBuilder, IRtfContentExporter exporter) {
			exporter.Export(rtfBuilder, this);
		}
	}
	#endregion

	#region InlinePictureRange
	/// <summary>
	/// Picture range whose original size comes from the image, and whose scale values live in
	/// InlinePictureInfoCache.
	/// </summary>
	public class InlinePictureRange : InlineObjectRange {
		#region Fields
		System.Drawing.Image image;
		#endregion
		/// <summary>
		/// The base constructor requires a positive size, so 1 by 1 passes its check and is
		/// replaced below once the image size is known.
		/// </summary>
		public InlinePictureRange(Paragraph paragraph, System.Drawing.Image image)
			: base(paragraph, new Size(1, 1)) { 
			if (image == null)
				Exceptions.ThrowArgumentException("image", image);
			this.image = image;
			// Only EMF metafiles are sized through MetafileHelper; every other format is converted
			// from pixels using the image's own resolution. Math.Max clamps each side to at least
			// 1, so a tiny image whose conversion yields 0 still passes SetOriginalSize.
			if (image.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf)) {
				Size size = MetafileHelper.CalcSizeInDocuments((System.Drawing.Imaging.Metafile)image);			
				SetOriginalSize(new Size(Math.Max(1, size.Width), Math.Max(1, size.Height)));
			}
			else {
				int popImageWidth = Units.PixelsToDocuments(image.Width, image.HorizontalResolution);
				int popImageHeight = Units.PixelsToDocuments(image.Height, image.VerticalResolution);
				SetOriginalSize(new Size(Math.Max(1, popImageWidth), Math.Max(1, popImageHeight)));
			}
		}
		#region Properties
		public System.Drawing.Image Image { get { return image; } }
		/// <summary>
		/// Reached through DocumentManager, so the paragraph must be set before the scale
		/// properties are read or written.
		/// </summary>
		InlinePictureInfoCache Cache { get { return DocumentManager.InlinePictureInfoCache; } }
		protected InlinePictureInfo Info { get { return Cache[InfoIndex]; } }
		/// <summary>
		/// Uses the same clone-and-reindex pattern as the formatting setters, but without a range
		/// check and without OnChanging or OnChanged callbacks. Assigning the current value returns
		/// early and keeps the index.
		/// </summary>
		public int ScaleX {
			get { return Info.ScaleX; }
			set {
				if (Info.ScaleX == value)
					return;
				InlinePictureInfo modifier = Info.Clone();
				modifier.ScaleX = value;
				InfoIndex = Cache.GetItemIndex(modifier);
			}
		}
		public int ScaleY {
			get { return Info.ScaleY; }
			set {
				if (Info.ScaleY == value)
					return;
				InlinePictureInfo modifier = Info.Clone();
				modifier.ScaleY = value;
				InfoIndex = Cache.GetItemIndex(modifier);
			}
		}
		#endregion
		protected internal override void Measure(BoxInfo boxInfo, IObjectMeasurer measurer) {
			// Unlike the base object range, the size is left to the measurer, which receives the
			// picture itself.
			boxInfo.Size = measurer.MeasureInlinePicture(this);
		}
		/// <summary>
		/// Overridden so that this has the static type InlinePictureRange here, letting the
		/// exporter pick an overload for pictures instead of the one for InlineObjectRange.
		/// </summary>
		protected internal override void Export(WebControl parent, IHtmlContentExporter exporter) {
			exporter.Export(parent, this);
		}
		protected internal override void Export(RtfBuilder rtfBuilder, IRtfContentExporter exporter) {
			exporter.Export(rtfBuilder, this);
		}
	}
	#endregion
}
