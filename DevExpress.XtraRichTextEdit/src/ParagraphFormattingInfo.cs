/*
 * Holds a paragraph's formatting values, plus a cache that stores each distinct set once. Setters
 * reject negative spacing, line spacing and first-line indent. Equals ignores the line spacing
 * value for the fixed-ratio spacing types, and the indent value when the first-line indent type is
 * None, so such settings share one cache index. The cache stores clones, so later changes to a
 * caller's object leave cached entries as they were.
 */
#region Using Directives

using System;
using DevExpress.XtraRichTextEdit.Utils;
#endregion

namespace DevExpress.XtraRichTextEdit {
	#region ParagraphFormattingInfo
	public class ParagraphFormattingInfo {
		/// <summary>
		/// Defaults are left alignment, single line spacing, no first-line indent, and zero for the
		/// numeric values.
		/// </summary>
		ParagraphAlignment alignment = ParagraphAlignment.Left; 
		int leftIndent; 
		int rightIndent; 
		int spacingBefore; 
		int spacingAfter; 
		ParagraphLineSpacing lineSpacingType = ParagraphLineSpacing.Single;
		float lineSpacing; 
		ParagraphFirstLineIndent firstLineIndentType = ParagraphFirstLineIndent.None;
		int firstLineIndent; 
		bool suppressHyphenation;
		public ParagraphFormattingInfo() {
		}
		#region Properties
		public ParagraphAlignment Alignment {
			get { return alignment; }
			set { alignment = value; }
		}
		public int LeftIndent {
			get { return leftIndent; }
			set { leftIndent = value; }
		}
		public int RightIndent {
			get { return rightIndent; }
			set { rightIndent = value; }
		}
		public int SpacingBefore {
			get { return spacingBefore; }
			set {
				if (value < 0) 
					Exceptions.ThrowArgumentException("SpacingBefore", value);
				spacingBefore = value; 
			}
		}
		public int SpacingAfter {
			get { return spacingAfter; }
			set {
				if (value < 0) 
					Exceptions.ThrowArgumentException("SpacingAfter", value);
				spacingAfter = value;
			}
		}
		public ParagraphLineSpacing LineSpacingType {
			get { return lineSpacingType; }
			set { lineSpacingType = value; }
		}
		public float LineSpacing {
			get { return lineSpacing; }
			set {
				if (value < 0)
					Exceptions.ThrowArgumentException("LineSpacing", value);
				lineSpacing = value; 
			}
		}
		public ParagraphFirstLineIndent FirstLineIndentType {
			get { return firstLineIndentType; }
			set { firstLineIndentType = value; }
		}
		public int FirstLineIndent {
			get { return firstLineIndent; }
			set {
				if (value < 0)
					Exceptions.ThrowArgumentException("FirstLineIndent", value);
				firstLineIndent = value;
			}
		}
		public bool SuppressHyphenation {
			get { return suppressHyphenation; }
			set { suppressHyphenation = value; }
		}
		#endregion
		public ParagraphFormattingInfo Clone() {
			ParagraphFormattingInfo result = new ParagraphFormattingInfo();
			result.CopyFrom(this);
			return result;
		}
		/// <summary>
		/// Copies through the property setters, so the non-negative checks run again; val must not
		/// be null.
		/// </summary>
		public void CopyFrom(ParagraphFormattingInfo val) {
			Alignment = val.Alignment;
			LeftIndent = val.LeftIndent;
			RightIndent = val.RightIndent;
			SpacingBefore = val.SpacingBefore;
			SpacingAfter = val.SpacingAfter;
			LineSpacingType = val.LineSpacingType;
			LineSpacing = val.LineSpacing;
			FirstLineIndentType = val.FirstLineIndentType;
			FirstLineIndent = val.FirstLineIndent;
			SuppressHyphenation = val.SuppressHyphenation;
		}
		/// <summary>
		/// obj must be a non-null ParagraphFormattingInfo. For example, two Double-spaced infos
		/// with LineSpacing 0 and 3 are equal, since Double skips the value.
		/// </summary>
		public override bool Equals(object obj) {
			ParagraphFormattingInfo obj2 = (ParagraphFormattingInfo)obj;
			return
				Alignment == obj2.Alignment &&
				LeftIndent == obj2.LeftIndent &&
				RightIndent == obj2.RightIndent &&
				SpacingAfter == obj2.SpacingAfter &&
				SpacingBefore == obj2.SpacingBefore &&
				LineSpacingType == obj2.LineSpacingType &&
				FirstLineIndentType == obj2.FirstLineIndentType &&
				(SkipCompareLineSpacing() || LineSpacing == obj2.LineSpacing) &&
				(SkipCompareFirstLineIndent() || FirstLineIndent == obj2.FirstLineIndent) &&
				SuppressHyphenation == obj2.SuppressHyphenation;
		}
		bool SkipCompareLineSpacing() {
			// The fixed ratios do not use the line spacing value, so it is ignored for them.
			return LineSpacingType == ParagraphLineSpacing.Single || LineSpacingType == ParagraphLineSpacing.Double || LineSpacingType == ParagraphLineSpacing.Sesquialteral;
		}
		/// <summary>
		/// With no first-line indent the indent amount has no effect, so it is ignored in
		/// comparison.
		/// </summary>
		bool SkipCompareFirstLineIndent() {
			return FirstLineIndentType == ParagraphFirstLineIndent.None;
		}
		public override int GetHashCode() {
			// Built from the fields Equals always compares, so equal settings give equal hashes.
			return (int)Alignment ^ ((int)LineSpacingType << 4) ^ ((int)FirstLineIndentType << 8) ^ (SuppressHyphenation ? 1 << 12 : 0) ^
				LeftIndent ^ (RightIndent << 16) ^ (SpacingBefore << 8) ^ (SpacingAfter << 24);
		}
	}
	#endregion
	#region ParagraphFormattingInfoCache
	public class ParagraphFormattingInfoCache : UniqueItemsCache {
		internal const int RootParagraphFormattingOptionIndex = 1;
		public ParagraphFormattingInfoCache() {
		}
		protected override object CreateDefaultItem() {
			ParagraphFormattingInfo info = new ParagraphFormattingInfo();
			return info;
		}
		/// <summary>
		/// Returns the cached object itself, so changing it changes the cache entry.
		/// </summary>
		public ParagraphFormattingInfo this[int index] { get { return (ParagraphFormattingInfo)Items[index]; } }
		/// <summary>
		/// Items that are not a ParagraphFormattingInfo are not stored and yield -1.
		/// </summary>
		protected override int AddItemCore(object item) {
			ParagraphFormattingInfo info = item as ParagraphFormattingInfo;
			return (info != null) ? Items.Add(info.Clone()) : -1;
		}
		public int Add(ParagraphFormattingInfo item) {
			// IndexOf relies on Equals, so equal settings reuse the existing index; new items are
			// stored as a copy, like in AddItemCore.
			int index = Items.IndexOf(item);
			return (index >= 0) ? index : Items.Add(item.Clone());
		}
	}
	#endregion
}
