/*
 * Keeps paragraph formatting as two indexes into shared caches, and lays out paragraph text into
 * rows through a set of formatter states. ParagraphFormattingOptions is a bit mask of flags that
 * say which properties a formatting object sets itself. ParagraphFormatting holds one index into
 * the document manager's info cache and one into its options cache. Each setter clones the current
 * entry, changes it and stores the cache index of the result. ParagraphStyle falls back to its
 * parent style for any property whose flag is clear, and groups change notifications between
 * BeginUpdate and EndUpdate. FormatterStateBase reads characters from the paragraph iterator into
 * boxes, measures each box and hands it to the rows controller.
 */
#region Using Directives

using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichTextEdit.Utils;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System;
#endregion
namespace DevExpress.XtraRichTextEdit {
    #region ParagraphFormattingOptions
    public class ParagraphFormattingOptions {
		#region {ParagraphFormattingOptions}
		/// <summary>
		/// Starts with no flags set, so a new instance claims none of the properties as its own.
		/// </summary>
		internal Mask val = Mask.UseNone;
		public ParagraphFormattingOptions() {
		}
		internal ParagraphFormattingOptions(Mask val) {
			this.val = val;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Exposes the raw mask so the cache, Clone and Equals can compare and copy all flags in
		/// one value.
		/// </summary>
		internal Mask Value { get { return val; } set { val = value; } }
		public bool UseAlignment { get { return GetVal(Mask.UseAlignment); } set { SetVal(Mask.UseAlignment, value); } }
		public bool UseLeftIndent { get { return GetVal(Mask.UseLeftIndent); } set { SetVal(Mask.UseLeftIndent, value); } }
		public bool UseRightIndent { get { return GetVal(Mask.UseRightIndent); } set { SetVal(Mask.UseRightIndent, value); } }
		public bool UseSpacingBefore { get { return GetVal(Mask.UseSpacingBefore); } set { SetVal(Mask.UseSpacingBefore, value); } }
		public bool UseSpacingAfter { get { return GetVal(Mask.UseSpacingAfter); } set { SetVal(Mask.UseSpacingAfter, value); } }
		public bool UseLineSpacing { get { return GetVal(Mask.UseLineSpacing); } set { SetVal(Mask.UseLineSpacing, value); } }
		public bool UseFirstLineIndent { get { return GetVal(Mask.UseFirstLineIndent); } set { SetVal(Mask.UseFirstLineIndent, value); } }
		public bool UseSuppressHyphenation { get { return GetVal(Mask.UseSuppressHyphenation); } set { SetVal(Mask.UseSuppressHyphenation, value); } }
		#endregion
		/// <summary>
		/// Sets or clears only the given bits and leaves the other flags as they are; for example,
		/// mask 0x0003 with UseLeftIndent cleared becomes 0x0001.
		/// </summary>
		void SetVal(Mask mask, bool bitVal) { if (bitVal) val |= mask; else val &= ~mask; }
		/// <summary>
		/// True when any bit of the mask is set; each property passes a single-bit mask, so this
		/// tests one flag.
		/// </summary>
		bool GetVal(Mask mask) { return (val & mask) != 0; }
		/// <summary>
		/// The copy shares no state with this instance, so later flag changes on either one do not
		/// affect the other.
		/// </summary>
		public ParagraphFormattingOptions Clone() {
			return new ParagraphFormattingOptions(val);
		}
		/// <summary>
		/// Two instances are equal when their masks match, whatever their identity; the caches'
		/// IndexOf lookups find entries through this.
		/// </summary>
		public override bool Equals(object obj) {
			ParagraphFormattingOptions other = (ParagraphFormattingOptions)obj;
			return other.Value == Value;
		}
		/// <summary>
		/// Uses the mask itself as the hash, which is consistent with Equals because equal masks
		/// give equal hashes.
		/// </summary>
		public override int GetHashCode() {
			return (int)Value;
		}
		#region Mask enum
		/// <summary>
		/// Each flag has its own bit, so flags combine with bitwise OR; UseAll sets every bit below
		/// the sign bit and therefore covers every flag listed here.
		/// </summary>
		public enum Mask {
			UseNone                    = 0x0000, 
			UseAlignment               = 0x0001, 
			UseLeftIndent              = 0x0002, 
			UseRightIndent             = 0x0004, 
			UseSpacingBefore           = 0x0008, 
			UseSpacingAfter            = 0x0010, 
			UseLineSpacing             = 0x0020,
			UseFirstLineIndent         = 0x0040,
			UseSuppressHyphenation     = 0x0080,
			UseAll                     = 0x7FFFFFFF
		}
		#endregion
	}
	#endregion
	#region ParagraphFormattingOptionsCache
	/// <summary>
	/// Stores each distinct options mask once and gives it an index, which ParagraphFormatting
	/// keeps in place of an options object.
	/// </summary>
	public class ParagraphFormattingOptionsCache : UniqueItemsCache {
		/// <summary>
		/// Named index of the all-flags root entry; the entry is actually at 1 only if base
		/// initialization has added exactly one item before it.
		/// </summary>
		internal const int RootParagraphFormattingOptionIndex = 1;
		public ParagraphFormattingOptionsCache() {
		}
		public ParagraphFormattingOptions this[int index] { get { return (ParagraphFormattingOptions)Items[index]; } }
		/// <summary>
		/// The root entry is added after base initialization, so its position depends on how many
		/// items the base adds first.
		/// </summary>
		protected override void InitItems() {
			base.InitItems();
			AddRootStyleOptions();
		}
		protected override object CreateDefaultItem() {
			return new ParagraphFormattingOptions();
		}
		void AddRootStyleOptions() {
			// The root entry has UseAll set, so a formatting object that points to it treats every
			// property as its own.
			Items.Add(new ParagraphFormattingOptions(ParagraphFormattingOptions.Mask.UseAll));
		}
		/// <summary>
		/// Stores a clone rather than the caller's instance; a value that is not
		/// ParagraphFormattingOptions is not stored and gives -1.
		/// </summary>
		protected override int AddItemCore(object item) {
			ParagraphFormattingOptions paragraphProperties = item as ParagraphFormattingOptions;
			if (paragraphProperties != null)
				return Items.Add(paragraphProperties.Clone());
			else
				return -1;
		}
		/// <summary>
		/// Returns the index of an equal entry if there is one. Otherwise a copy of the given
		/// instance is stored.
		/// </summary>
		public int Add(ParagraphFormattingOptions item) {
			// IndexOf compares masks through Equals, so two different instances with mask 0x0003
			// both resolve to the same existing index.
			int index = Items.IndexOf(item);
			if (index >= 0)
				return index;
			else
				return Items.Add(item.Clone());
		}
	}
	#endregion
	#region ParagraphFormatting
	/// <summary>
	/// Holds only two cache indexes, so paragraphs with the same formatting share cache entries;
	/// setters never change a cached entry in place and always move to a new index.
	/// </summary>
	public abstract class ParagraphFormatting {
		#region Fields
		/// <summary>
		/// Index into DocumentManager.ParagraphFormattingInfoCache; it is resolved again on every
		/// access through FormattingInfo.
		/// </summary>
		int formattingInfoIndex;
		/// <summary>
		/// Index into DocumentManager.ParagraphFormattingOptionsCache; the matching flag is set
		/// whenever a setter stores a value.
		/// </summary>
		int formattingOptionsIndex;
		#endregion
		protected internal abstract DocumentManager DocumentManager { get; }
		#region Properties
		internal int FormattingInfoIndex { get { return formattingInfoIndex; } set { formattingInfoIndex = value; } }
		internal int FormattingOptionsIndex { get { return formattingOptionsIndex; } set { formattingOptionsIndex = value; } }
		ParagraphFormattingInfoCache ParagraphFormattingInfoCache { get { return DocumentManager.ParagraphFormattingInfoCache; } }
		internal ParagraphFormattingInfo FormattingInfo { get { return ParagraphFormattingInfoCache[formattingInfoIndex]; } }
		ParagraphFormattingOptionsCache OptionsCache { get { return DocumentManager.ParagraphFormattingOptionsCache; } }
		/// <summary>
		/// Virtual, so a subclass can supply options from somewhere other than the cache.
		/// </summary>
		protected internal virtual ParagraphFormattingOptions FormattingOptions { get { return OptionsCache[formattingOptionsIndex]; } }
		#endregion
		#region Alignment
		/// <summary>
		/// The base getter reads the stored value whatever the flag says; ParagraphStyle overrides
		/// these getters to consult the flag.
		/// </summary>
		protected virtual ParagraphAlignment GetAlignment() {
			return FormattingInfo.Alignment;
		}
		/// <summary>
		/// Skips the update only when the stored value already equals val and the flag is already
		/// set. A clear flag forces the update even for an equal value, so the value becomes the
		/// object's own. Changing is raised before the indexes move and Changed after.
		/// </summary>
		protected void SetAlignmentCore(ParagraphAlignment val) {
			if (FormattingInfo.Alignment != val || !FormattingOptions.UseAlignment) {
				OnChanging();
				SetAlignment(val);
				OnChanged();
			}
		}
		/// <summary>
		/// The clone matters because the cached entry may be shared by other paragraphs; editing it
		/// in place would change their formatting too.
		/// </summary>
		protected virtual void SetAlignment(ParagraphAlignment val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.Alignment = val;
			// The info index must be updated before FormattingOptions is read again below, because
			// both indexes are re-resolved through the caches on each access.
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseAlignment = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region LeftIndent
		protected virtual int GetLeftIndent() {
			return FormattingInfo.LeftIndent;
		}
		/// <summary>
		/// Same pattern as SetAlignmentCore: nothing happens for an equal stored value that is
		/// already flagged.
		/// </summary>
		protected void SetLeftIndentCore(int val) {
			if (FormattingInfo.LeftIndent != val || !FormattingOptions.UseLeftIndent) {
				OnChanging();
				SetLeftIndent(val);
				OnChanged();
			}
		}
		protected virtual void SetLeftIndent(int val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.LeftIndent = val;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseLeftIndent = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region RightIndent
		protected virtual int GetRightIndent() {
			return FormattingInfo.RightIndent;
		}
		/// <summary>
		/// Same guard and notification order as the other setters, applied to the right indent.
		/// </summary>
		protected void SetRightIndentCore(int val) {
			if (FormattingInfo.RightIndent != val || !FormattingOptions.UseRightIndent) {
				OnChanging();
				SetRightIndent(val);
				OnChanged();
			}
		}
		protected virtual void SetRightIndent(int val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.RightIndent = val;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseRightIndent = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region SpacingBefore
		protected virtual int GetSpacingBefore() {
			return FormattingInfo.SpacingBefore;
		}
		/// <summary>
		/// Negative spacing is rejected before any notification, so a failed call leaves both
		/// indexes and listeners untouched; zero is accepted.
		/// </summary>
		protected void SetSpacingBeforeCore(int val) {
			if (val < 0)
				Exceptions.ThrowArgumentException("SpacingBefore", val);
			if (FormattingInfo.SpacingBefore != val || !FormattingOptions.UseSpacingBefore) {
				OnChanging();
				SetSpacingBefore(val);
				OnChanged();
			}
		}
		protected virtual void SetSpacingBefore(int val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.SpacingBefore = val;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseSpacingBefore = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region SpacingAfter
		protected virtual int GetSpacingAfter() {
			return FormattingInfo.SpacingAfter;
		}
		/// <summary>
		/// Same validation as SpacingBefore: negative values throw and zero is allowed.
		/// </summary>
		protected void SetSpacingAfterCore(int val) {
			if (val < 0)
				Exceptions.ThrowArgumentException("SpacingAfter", val);
			if (FormattingInfo.SpacingAfter != val || !FormattingOptions.UseSpacingAfter) {
				OnChanging();
				SetSpacingAfter(val);
				OnChanged();
			}
		}
		protected virtual void SetSpacingAfter(int val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.SpacingAfter = val;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseSpacingAfter = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region LineSpacingType
		protected virtual ParagraphLineSpacing GetLineSpacingType() {
			return FormattingInfo.LineSpacingType;
		}
		/// <summary>
		/// The type shares the UseLineSpacing flag with the LineSpacing value, so setting either
		/// one marks both as the object's own.
		/// </summary>
		protected void SetLineSpacingTypeCore(ParagraphLineSpacing val) {
			if (FormattingInfo.LineSpacingType != val || !FormattingOptions.UseLineSpacing) {
				OnChanging();
				SetLineSpacingType(val);
				OnChanged();
			}
		}
		/// <summary>
		/// Changing the type resets the numeric spacing to 0, because an amount kept from the
		/// previous type would no longer match the new one.
		/// </summary>
		protected virtual void SetLineSpacingType(ParagraphLineSpacing val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.LineSpacingType = val;
			newInfo.LineSpacing = 0;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseLineSpacing = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region LineSpacing
		protected virtual float GetLineSpacing() {
			return FormattingInfo.LineSpacing;
		}
		/// <summary>
		/// Zero is accepted, and so is any non-negative value regardless of the current line
		/// spacing type.
		/// </summary>
		protected void SetLineSpacingCore(float val) {
			if (val < 0.0f)
				Exceptions.ThrowArgumentException("LineSpacing", val);
			if (FormattingInfo.LineSpacing != val || !FormattingOptions.UseLineSpacing) {
				OnChanging();
				SetLineSpacing(val);
				OnChanged();
			}
		}
		/// <summary>
		/// Also stores the effective type from GetLineSpacingType. In a ParagraphStyle with a clear
		/// flag, that is the parent's type, so the one shared flag does not make an inherited type
		/// look like an own value. For example, with the parent's type T and the flag clear,
		/// setting 2 stores T with 2 and sets the flag.
		/// </summary>
		protected virtual void SetLineSpacing(float val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.LineSpacing = val;
			newInfo.LineSpacingType = GetLineSpacingType();
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseLineSpacing = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region FirstLineIndentType
		protected virtual ParagraphFirstLineIndent GetFirstLineIndentType() {
			return FormattingInfo.FirstLineIndentType;
		}
		/// <summary>
		/// Indent type and indent amount share the UseFirstLineIndent flag, just as line spacing
		/// type and value do.
		/// </summary>
		protected void SetFirstLineIndentTypeCore(ParagraphFirstLineIndent val) {
			if (FormattingInfo.FirstLineIndentType != val || !FormattingOptions.UseFirstLineIndent) {
				OnChanging();
				SetFirstLineIndentType(val);
				OnChanged();
			}
		}
		/// <summary>
		/// Resetting FirstLineIndent to 0 keeps an amount from the old type from being applied
		/// under the new one.
		/// </summary>
		protected virtual void SetFirstLineIndentType(ParagraphFirstLineIndent val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.FirstLineIndentType = val;
			newInfo.FirstLineIndent = 0;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseFirstLineIndent = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region FirstLineIndent
		protected virtual int GetFirstLineIndent() {
			return FormattingInfo.FirstLineIndent;
		}
		/// <summary>
		/// Negative indents throw, so the amount is never negative.
		/// </summary>
		protected void SetFirstLineIndentCore(int val) {
			if (val < 0)
				Exceptions.ThrowArgumentException("FirstLineIndent", val);
			if (FormattingInfo.FirstLineIndent != val || !FormattingOptions.UseFirstLineIndent) {
				OnChanging();
				SetFirstLineIndent(val);
				OnChanged();
			}
		}
		/// <summary>
		/// Copies the effective indent type into the info for the same reason SetLineSpacing copies
		/// the spacing type, since both share one options flag.
		/// </summary>
		protected virtual void SetFirstLineIndent(int val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.FirstLineIndent = val;
			newInfo.FirstLineIndentType = GetFirstLineIndentType();
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseFirstLineIndent = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		#region SuppressHyphenation
		protected virtual bool GetSuppressHyphenation() {
			return FormattingInfo.SuppressHyphenation;
		}
		/// <summary>
		/// Same guard as the other setters, applied to the hyphenation flag.
		/// </summary>
		protected void SetSuppressHyphenationCore(bool val) {
			if (FormattingInfo.SuppressHyphenation != val || !FormattingOptions.UseSuppressHyphenation) {
				OnChanging();
				SetSuppressHyphenation(val);
				OnChanged();
			}
		}
		protected virtual void SetSuppressHyphenation(bool val) {
			ParagraphFormattingInfo newInfo = FormattingInfo.Clone();
			newInfo.SuppressHyphenation = val;
			this.formattingInfoIndex = ParagraphFormattingInfoCache.GetItemIndex(newInfo);
			ParagraphFormattingOptions newOptions = FormattingOptions.Clone();
			newOptions.UseSuppressHyphenation = true;
			this.formattingOptionsIndex = OptionsCache.GetItemIndex(newOptions);
		}
		#endregion
		/// <summary>
		/// Hooks called around every effective change; they do nothing here, and ParagraphStyle
		/// overrides them to raise events.
		/// </summary>
		protected virtual void OnChanging() {
		}
		protected virtual void OnChanged() {
		}
	}
	#endregion
	#region ParagraphStyle
	/// <summary>
	/// A style whose getters return its own value when the matching flag is set and otherwise ask
	/// the parent style, repeating up the chain until a style with the flag set is found.
	/// </summary>
	public class ParagraphStyle : ParagraphFormatting {
		#region Fields
		StyleBase owner;
		EventHandler onChanging;
		EventHandler onChanged;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; a value above zero means notifications are being
		/// grouped.
		/// </summary>
		int suspendCount;
		/// <summary>
		/// Records whether any change happened during the current update batch, so EndUpdate knows
		/// whether to raise Changed.
		/// </summary>
		bool changed;
		#endregion
		/// <summary>
		/// The owner supplies both the document manager and the parent style, so a null owner is
		/// rejected at construction.
		/// </summary>
		public ParagraphStyle(StyleBase owner) {
			if (owner == null)
				Exceptions.ThrowArgumentException("owner", owner);
			this.owner = owner;
		}
		#region Properties
		protected internal override DocumentManager DocumentManager { get { return owner.DocumentManager; } }
		/// <summary>
		/// Resolved on each call through the owner, so a change to the owner's parent is seen at
		/// once.
		/// </summary>
		ParagraphStyle ParentStyle { get { return owner.ParentStyle.ParagraphStyle; } }
		public ParagraphAlignment Alignment {
			get {
				return GetAlignment();
			}
			set {
				SetAlignmentCore(value);
			}
		}
		public int LeftIndent {
			get {
				return GetLeftIndent();
			}
			set {
				SetLeftIndentCore(value);
			}
		}
		public int RightIndent {
			get {
				return GetRightIndent();
			}
			set {
				SetRightIndentCore(value);
			}
		}
		public int SpacingAfter {
			get {
				return GetSpacingAfter();
			}
			set {
				SetSpacingAfterCore(value);
			}
		}
		public int SpacingBefore {
			get {
				return GetSpacingBefore();
			}
			set {
				SetSpacingBeforeCore(value);
			}
		}
		public ParagraphLineSpacing LineSpacingType {
			get {
				return GetLineSpacingType();
			}
			set {
				SetLineSpacingTypeCore(value);
			}
		}
		public float LineSpacing {
			get {
				return GetLineSpacing();
			}
			set {
				SetLineSpacingCore(value);
			}
		}
		public ParagraphFirstLineIndent FirstLineIndentType {
			get {
				return GetFirstLineIndentType();
			}
			set {
				SetFirstLineIndentTypeCore(value);
			}
		}
		public int FirstLineIndent {
			get {
				return GetFirstLineIndent();
			}
			set {
				SetFirstLineIndentCore(value);
			}
		}
		public bool SuppressHyphenation {
			get {
				return GetSuppressHyphenation();
			}
			set {
				SetSuppressHyphenationCore(value);
			}
		}
		#endregion
		protected override ParagraphAlignment GetAlignment() {
			// Each override uses its flag to choose between the stored value and the parent's
			// public property, which may in turn defer to its own parent.
			return FormattingOptions.UseAlignment ? FormattingInfo.Alignment : ParentStyle.Alignment;
		}
		protected override int GetLeftIndent() {
			return FormattingOptions.UseLeftIndent ? FormattingInfo.LeftIndent : ParentStyle.LeftIndent;
		}
		protected override int GetRightIndent() {
			return FormattingOptions.UseRightIndent ? FormattingInfo.RightIndent : ParentStyle.RightIndent;
		}
		protected override int GetSpacingAfter() {
			return FormattingOptions.UseSpacingAfter ? FormattingInfo.SpacingAfter : ParentStyle.SpacingAfter;
		}
		protected override int GetSpacingBefore() {
			return FormattingOptions.UseSpacingBefore ? FormattingInfo.SpacingBefore : ParentStyle.SpacingBefore;
		}
		protected override ParagraphLineSpacing GetLineSpacingType() {
			// LineSpacingType and LineSpacing both test UseLineSpacing, so they are always
			// inherited or stored together.
			return FormattingOptions.UseLineSpacing ? FormattingInfo.LineSpacingType : ParentStyle.LineSpacingType;
		}
		protected override float GetLineSpacing() {
			return FormattingOptions.UseLineSpacing ? FormattingInfo.LineSpacing : ParentStyle.LineSpacing;
		}
		protected override ParagraphFirstLineIndent GetFirstLineIndentType() {
			// FirstLineIndentType and FirstLineIndent share one flag, so the pair is always taken
			// from the same style.
			return FormattingOptions.UseFirstLineIndent ? FormattingInfo.FirstLineIndentType : ParentStyle.FirstLineIndentType;
		}
		protected override int GetFirstLineIndent() {
			return FormattingOptions.UseFirstLineIndent ? FormattingInfo.FirstLineIndent : ParentStyle.FirstLineIndent;
		}
		protected override bool GetSuppressHyphenation() {
			return FormattingOptions.UseSuppressHyphenation ? FormattingInfo.SuppressHyphenation : ParentStyle.SuppressHyphenation;
		}
		#region Change events
		public event EventHandler Changing { add { onChanging += value; } remove { onChanging -= value; } }
		public event EventHandler Changed { add { onChanged += value; } remove { onChanged -= value; } }
		/// <summary>
		/// While locked, Changing is raised only for the first change in a batch, so listeners hear
		/// once before the first change rather than once per property.
		/// </summary>
		protected override void OnChanging() {
			if (IsUpdateLocked) {
				if (!changed) {
					changed = true;
					RaiseOnChanging();
				}
				return;
			}
			RaiseOnChanging();
		}
		void RaiseOnChanging() {
			if (onChanging != null)
				onChanging(this, EventArgs.Empty);
		}
		/// <summary>
		/// While locked, Changed is held back; EndUpdate raises it once at the end if anything
		/// changed.
		/// </summary>
		protected override void OnChanged() {
			if (IsUpdateLocked) return;
			if (onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		#endregion
		#region Update Locking
		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		/// <summary>
		/// Resets the changed marker only at the outermost call, so nested batches add to one
		/// result.
		/// </summary>
		public void BeginUpdate() {
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
		}
		/// <summary>
		/// Does nothing when not locked, so an unmatched EndUpdate cannot make the count negative.
		/// For example, BeginUpdate, then setting Alignment and LeftIndent, then EndUpdate gives
		/// one Changing and one Changed event.
		/// </summary>
		public void EndUpdate() {
			if (IsUpdateLocked) {
				suspendCount--;
				if (!IsUpdateLocked && changed)
					OnChanged();
			}
		}
		#endregion
	}
	#endregion
	#region FormatterPositionCollection
	/// <summary>
	/// A typed list of FormatterPosition values whose Add refuses duplicates; Insert does not check
	/// for them.
	/// </summary>
	public class FormatterPositionCollection : System.Collections.CollectionBase {
		public new FormatterPosition this[int index] {
			get { return (FormatterPosition)List[index]; }
		}
		public void CopyTo(FormatterPosition[] array, int index) {
			((System.Collections.ICollection)(this)).CopyTo((Array)array, index);
		}
		/// <summary>
		/// Returns the existing index for an item that is already present instead of adding it a
		/// second time.
		/// </summary>
		public int Add(FormatterPosition item) {
			int index = IndexOf(item);
			if (index >= 0)
				return index;
			else
				return List.Add(item);
		}
		public int IndexOf(FormatterPosition item) {
			return List.IndexOf(item);
		}
		public bool Contains(FormatterPosition item) {
			return List.Contains(item);
		}
		/// <summary>
		/// Removes only the first match and does nothing when the item is absent.
		/// </summary>
		public void Remove(FormatterPosition item) {
			int index = IndexOf(item);
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, FormatterPosition item) {
			List.Insert(index, item);
		}
	}
	#endregion
	#region BoxInfo
	/// <summary>
	/// Carries a span's iterator result and measured size between ContinueFormat, the measuring
	/// calls and the rows controller.
	/// </summary>
	public class BoxInfo : FormatterRangeInfo {
		ParagraphIteratorResult iteratorResult;
		System.Drawing.Size size;
		#region Properties
		public ParagraphIteratorResult IteratorResult {
			get { return iteratorResult; }
			set { iteratorResult = value; }
		}
		public System.Drawing.Size Size {
			get { return size; }
			set { size = value; }
		}
		#endregion
	}
	#endregion
	#region FormatterStateBase (abstract class)
	/// <summary>
	/// Base of the formatter states: ContinueFormat collects one box, AppendBox measures it and
	/// asks the subclass whether it fits, and the matching callback handles the outcome, which may
	/// change the formatter's state.
	/// </summary>
	public abstract class FormatterStateBase {
		#region Fields
		ParagraphFormatter formatter;
		#endregion
		#region Properties
		public abstract FormatterState Type { get; }
		#endregion
		#region Abstract Methods
		protected abstract bool IsTerminatorChar(char ch);
		protected abstract void AddSuccess(BoxInfo boxInfo);
		protected abstract void HorizontalOverfull(BoxInfo boxInfo);
		protected abstract void ColumnOverfull(BoxInfo boxInfo);
		protected abstract AddBoxResult CanAddBox(BoxInfo boxInfo);
		#endregion
		#region FormatStateBase constructor
		protected FormatterStateBase(ParagraphFormatter formatter) {
			if (formatter == null)
				Exceptions.ThrowArgumentException("formatter", formatter);
			this.formatter = formatter;
		}
		#endregion
		public virtual ParagraphIterator Iterator { get { return formatter.Iterator; } }
		public Row CurrentRow { get { return formatter.CurrentRow; } }
		protected ParagraphFormatter Formatter { get { return formatter; } }
		protected RowsController RowsController { get { return formatter.RowsController; } }
		/// <summary>
		/// Advances until the iterator stops succeeding or reaches a character the state treats as
		/// a terminator, then appends the box that ends just before the current position. The
		/// paragraph is finished only when the iterator is at its end and there is no syllable
		/// iterator or it too is at its end.
		/// </summary>
		public virtual void ContinueFormat() {
			ParagraphIterator iterator = this.Iterator;
			BoxInfo boxInfo = new BoxInfo();
			boxInfo.StartPos = iterator.GetCurrentPosition();
			for (; ; ) {
				boxInfo.IteratorResult = iterator.Next();
				if (boxInfo.IteratorResult != ParagraphIteratorResult.Success) {
					boxInfo.EndPos = iterator.GetPreviousPosition();
					AppendBox(boxInfo);
					if (iterator.IsEnd) {
						if (formatter.SyllableIterator == null || formatter.SyllableIterator.IsEnd)
							FinishParagraph();
					}
					return;
				}
				if (IsTerminatorChar(iterator.CurrentChar)) {
					boxInfo.EndPos = iterator.GetPreviousPosition();
					AppendBox(boxInfo);
					return;
				}
			}
		}
		/// <summary>
		/// The paragraph mark is measured, sized, added as the last box of the row, and then the
		/// row is ended.
		/// </summary>
		protected virtual void FinishParagraph() {
			BoxInfo boxInfo = CreateParagraphMarkBoxInfo();
			ApplyParagraphMarkSize(boxInfo);
			FinalizeParagraph(boxInfo);
		}
		/// <summary>
		/// Ends the current row with a line-break box and returns the formatter to the RowEmpty
		/// state.
		/// </summary>
		protected internal virtual void FinishLine(BoxInfo boxInfo) {
			FinalizeLine(boxInfo);
		}
		/// <summary>
		/// By default the same as CanAddBox; a subclass can override it to leave out the hyphen
		/// width.
		/// </summary>
		protected virtual AddBoxResult CanAddBoxWithoutHyphen(BoxInfo boxInfo) {
			return CanAddBox(boxInfo);
		}
		protected virtual void ApplyParagraphMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height != 0);
		}
		protected internal virtual void ApplyLineBreakMarkSize(BoxInfo boxInfo) {
			Debug.Assert(CurrentRow.Height != 0);
		}
		/// <summary>
		/// The mark box is added before EndRow so that it belongs to the row being closed; the
		/// state then becomes Final.
		/// </summary>
		protected void FinalizeParagraph(BoxInfo boxInfo) {
			RowsController.AddBox(ParagraphFormatter.paragraphBox, boxInfo);
			RowsController.EndRow(formatter);
			ChangeState(FormatterState.Final);
		}
		/// <summary>
		/// The same as FinalizeParagraph but with a line-break box, and the state becomes RowEmpty
		/// so formatting continues on a new row.
		/// </summary>
		protected void FinalizeLine(BoxInfo boxInfo) {
			RowsController.AddBox(ParagraphFormatter.lineBreakBox, boxInfo);
			RowsController.EndRow(formatter);
			ChangeState(FormatterState.RowEmpty);
		}
		/// <summary>
		/// A zero-length box at the current position; only the mark itself is measured.
		/// </summary>
		protected BoxInfo CreateParagraphMarkBoxInfo() {
			BoxInfo boxInfo = new BoxInfo();
			boxInfo.StartPos = Iterator.GetCurrentPosition();
			boxInfo.EndPos = boxInfo.StartPos;
			Formatter.MeasureParagraphMark(boxInfo);
			return boxInfo;
		}
		protected BoxInfo CreateLineBreakBoxInfo() {
			BoxInfo boxInfo = new BoxInfo();
			boxInfo.StartPos = Iterator.GetCurrentPosition();
			boxInfo.EndPos = boxInfo.StartPos;
			Formatter.MeasureLineBreakMark(boxInfo);
			return boxInfo;
		}
		protected virtual void MeasureBoxContent(BoxInfo boxInfo) {
			formatter.MeasureText(boxInfo);
		}
		AddBoxResult ObtainAddBoxResult(BoxInfo boxInfo) {
			if (this.Iterator.CurrentChar == '\u001F')
				return CanAddBox(boxInfo);
			else
				return CanAddBoxWithoutHyphen(boxInfo);
		}
		/// <summary>
		/// The box must be measured before the fit check, because the check reads boxInfo.Size.
		/// </summary>
		protected virtual void AppendBox(BoxInfo boxInfo) {
			MeasureBoxContent(boxInfo);
			AddBoxResult result = ObtainAddBoxResult(boxInfo);
			DispatchAddBoxResult(boxInfo, result);
		}
		/// <summary>
		/// A float-object result or any unknown result asserts and throws an internal exception, so
		/// only the three handled outcomes let formatting continue.
		/// </summary>
		void DispatchAddBoxResult(BoxInfo boxInfo, AddBoxResult result) {
			switch (result) {
				case AddBoxResult.Success:
					AddSuccess(boxInfo);
					break;
				case AddBoxResult.HorizontalIntersect:
					HorizontalOverfull(boxInfo);
					break;
				case AddBoxResult.LeaveColumn:
					ColumnOverfull(boxInfo);
					break;
				case AddBoxResult.IntersectWithFloatObject:
					Debug.Assert(false, "float object not implemented", "float object not implemented");
					Exceptions.ThrowInternalException();
					break;
				default:
					Debug.Assert(false);
					Exceptions.ThrowInternalException();
					break;
			}
		}
		protected void ChangeState(FormatterState stateType) {
			Formatter.ChangeState(stateType);
		}
		/// <summary>
		/// Looks up the piece-table range at the box start: an inline picture adds a picture box
		/// and sets the row height from the picture, and any other range adds a text box and uses
		/// the measured box.
		/// </summary>
		protected void AddTextBox(BoxInfo boxInfo) {
			TextRangeBase range = Formatter.DocumentManager.PieceTable.Ranges[boxInfo.StartPos.RangeIndex];
			InlinePictureRange inlinePictureRange = range as InlinePictureRange;
			if (inlinePictureRange != null) {
				RowsController.AddBox(ParagraphFormatter.inlinePictureBox, boxInfo);
				RowsController.UpdateCurrentRowHeightFromPicture(inlinePictureRange, Formatter);
			}
			else {
				RowsController.AddBox(ParagraphFormatter.textBox, boxInfo);
				RowsController.UpdateCurrentRowHeight(boxInfo);
			}
		}
		/// <summary>
		/// The column check comes first, so a box that fails both checks gives LeaveColumn, not
		/// HorizontalIntersect.
		/// </summary>
		protected AddBoxResult CanAddBoxCore(BoxInfo boxInfo) {
			if (!RowsController.CanFitCurrentRowToColumn(boxInfo))
				return AddBoxResult.LeaveColumn;
			else if (!RowsController.CanFitBoxToCurrentRow(boxInfo.Size))
				return AddBoxResult.HorizontalIntersect;
			else
				return AddBoxResult.Success;
		}
		/// <summary>
		/// Only the width grows; for example, a box 40 wide with a hyphen 5 wide is tested as 45
		/// wide with the same height.
		/// </summary>
		System.Drawing.Size CalcBoxSizeWithHyphen(BoxInfo boxInfo) {
			int width = Formatter.MeasureHyphen(boxInfo.EndPos, null).Width;
			System.Drawing.Size result = boxInfo.Size;
			result.Width += width;
			return result;
		}
		/// <summary>
		/// Same order as CanAddBoxCore, but the width test includes the hyphen at the box end.
		/// </summary>
		protected AddBoxResult CanAddBoxWithHyphenCore(BoxInfo boxInfo) {
			if (!RowsController.CanFitCurrentRowToColumn(boxInfo))
				return AddBoxResult.LeaveColumn;
			else {
				System.Drawing.Size newBoxSize = CalcBoxSizeWithHyphen(boxInfo);
				if (!RowsController.CanFitBoxToCurrentRow(newBoxSize))
					return AddBoxResult.HorizontalIntersect;
				else
					return AddBoxResult.Success;
			}
		}
		bool IsCurrentRowEmpty() {
			return RowsController.CurrentRow.Boxes.Count <= 0;
		}
		/// <summary>
		/// Tries to shorten the box until it fits. On success, iteration resumes one character past
		/// startOfRejectedPart. On failure the iterator goes back to the box start. If the row is
		/// still empty, one character is skipped so formatting still moves forward; otherwise the
		/// caller has to deal with the overflow.
		/// </summary>
		protected SplitBoxResult SplitBox(BoxInfo boxInfo) {
			FormatterPosition lastFittingBoxEndPosition = boxInfo.StartPos;
			FormatterPosition startOfRejectedPart = boxInfo.EndPos;
			Debug.Assert(lastFittingBoxEndPosition.RangeIndex == startOfRejectedPart.RangeIndex);
			AdjustEndPositionResult resultAdjustement = AdjustEndPositionToFit(boxInfo);
			if (resultAdjustement == AdjustEndPositionResult.Success) {
				Iterator.SetPosition(startOfRejectedPart.RangeIndex, startOfRejectedPart.Offset + 1);
				return SplitBoxResult.Success;
			}
			else {
				ParagraphIterator iterator = Iterator;
				iterator.SetPosition(lastFittingBoxEndPosition);
				if (IsCurrentRowEmpty()) {
					iterator.Next();
					return SplitBoxResult.SuccessSuppressedHorizontalOverfull;
				}
				else
					return SplitBoxResult.FailedHorizontalOverfull;
			}
		}
		enum AdjustEndPositionResult { Success, Failure }
		/// <summary>
		/// Moves the end offset back one step at a time and remeasures each time. For example, with
		/// start 10 and end 15, offsets 15 through 11 are tried, and an end offset equal to the
		/// start is never tried.
		/// </summary>
		AdjustEndPositionResult AdjustEndPositionToFit(BoxInfo boxInfo) {
			FormatterPosition endPosition = boxInfo.EndPos;
			for (int startOffset = boxInfo.StartPos.Offset; endPosition.Offset > startOffset; endPosition.Offset--) {
				Formatter.MeasureText(boxInfo);
				AddBoxResult resultAdd = CanAddBoxWithoutHyphen(boxInfo);
				if (resultAdd == AddBoxResult.Success)
					return AdjustEndPositionResult.Success;
			}
			return AdjustEndPositionResult.Failure;
		}
		protected enum SplitBoxResult { Success, SuccessSuppressedHorizontalOverfull, FailedHorizontalOverfull }
		/// <summary>
		/// Requires a row with no positive height and at least one box, and copies the last box's
		/// bounds height into the row.
		/// </summary>
		protected void SetCurrentRowHeightToLastBoxHeight() {
			Row currentRow = CurrentRow;
			Debug.Assert(currentRow.Height <= 0);
			int boxCount = currentRow.Boxes.Count;
			Debug.Assert(boxCount > 0);
			currentRow.Height = currentRow.Boxes[boxCount - 1].Bounds.Height;
		}
		protected void EndRow() {
			Formatter.RowsController.EndRow(Formatter);
		}
		/// <summary>
		/// True when the iterator succeeded, or when it stopped on a terminator that is not at the
		/// end of the paragraph; in those cases the caller changes the state itself rather than
		/// relying on FinishParagraph.
		/// </summary>
		protected bool ShouldChangeStateManually(ParagraphIteratorResult iteratorResult, char currentCharacter) {
			return (iteratorResult == ParagraphIteratorResult.Success) || (!Iterator.IsEnd && IsTerminatorChar(currentCharacter));
		}
	}
	#endregion
	#region FormatterStartEndState (abstract class)
	/// <summary>
	/// A state that appends nothing: AppendBox is empty, so the fit callbacks are never reached
	/// through it, and they assert if called.
	/// </summary>
	public abstract class FormatterStartEndState : FormatterStateBase {
		protected FormatterStartEndState(ParagraphFormatter formatter) : base(formatter) { }
		public override FormatterState Type { get { return FormatterState.Final; } }
		protected override void AddSuccess(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected override void HorizontalOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected override void ColumnOverfull(BoxInfo boxInfo) {
			Debug.Assert(false);
		}
		protected override bool IsTerminatorChar(char ch) {
			return false;
		}
		protected override void AppendBox(BoxInfo boxInfo) {
		}
		/// <summary>
		/// Reports that every box fits, so no caller handling overflow in this state is ever
		/// needed.
		/// </summary>
		protected override AddBoxResult CanAddBox(BoxInfo boxInfo) {
			return AddBoxResult.Success;
		}
	}
	#endregion
}
