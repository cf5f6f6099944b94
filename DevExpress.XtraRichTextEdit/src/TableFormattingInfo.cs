/*
 * Defines values that describe one side of a table cell border, plus caches that store each
 * distinct value once and hand out its index. BorderSideFormattingInfo carries the line style,
 * width and color. BorderSideFormattingOptions is a bit mask that says which of those three
 * properties a border uses. Both types compare by value, and each cache's Add either returns the
 * index of an equal stored entry or appends a clone of the caller's object. The options cache also
 * appends a root entry with every bit set, after its base items.
 */
#region Using Directives

using System;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;

#endregion

namespace DevExpress.XtraRichTextEdit {
	#region BorderSideFormattingInfo
	public class BorderSideFormattingInfo {
		#region Fields
		BorderLineStyle lineStyle;
		int lineWidth;
		Color color;
		#endregion
		/// <summary>
		/// The defaults are no line style, width 1 (the smallest width the LineWidth setter
		/// accepts) and Color.Empty.
		/// </summary>
		public BorderSideFormattingInfo() {
			this.lineStyle = BorderLineStyle.None;
			this.lineWidth = 1;
			this.color = Color.Empty;
		}
		#region Properties
		public BorderLineStyle LineStyle { get { return lineStyle; } set { lineStyle = value; } }
		public int LineWidth { get { return lineWidth; } set { 
			// Zero and negative widths are rejected. Because CopyFrom assigns through this setter,
			// copying also checks the width.
			if (value <= 0)
				Exceptions.ThrowArgumentException("LineWidth", value);
			lineWidth = value;
		} }
		public Color Color { get { return color; } set { color = value; } }
		#endregion

		public BorderSideFormattingInfo Clone() {
			BorderSideFormattingInfo result = new BorderSideFormattingInfo();
			result.CopyFrom(this);
			return result;
		}
		/// <summary>
		/// Two infos are equal when their width, style and color all match. The argument is cast
		/// directly, so an object of another type throws InvalidCastException and null throws
		/// NullReferenceException.
		/// </summary>
		public override bool Equals(object obj) {
			BorderSideFormattingInfo ft = (BorderSideFormattingInfo)obj;
			return
				this.LineWidth == ft.LineWidth &&
				this.LineStyle == ft.LineStyle &&
				this.Color == ft.Color;
		}
		/// <summary>
		/// The hash code is built from the same values that Equals compares, so equal values
		/// produce equal hashes.
		/// </summary>
		public override int GetHashCode() {
 			// Example: for width 2 and a style whose value is 3, 3 << 8 is 768 and 2 ^ 768 is 770,
 			// which is then XORed with the color's hash. The shift by 8 moves the style away from
 			// the low bits where small widths sit.
 			return LineWidth ^ ((int)LineStyle << 8) ^ Color.GetHashCode();
		}
		public void CopyFrom(BorderSideFormattingInfo info) {
			LineWidth = info.LineWidth;
			LineStyle = info.LineStyle;
			Color = info.Color;
		}
	}
	#endregion
	#region BorderSideFormattingInfoCache
	public class BorderSideFormattingInfoCache : UniqueItemsCache {
		public BorderSideFormattingInfoCache() {
		}
		/// <summary>
		/// The cache's default entry is a new info with the constructor defaults.
		/// </summary>
		protected override object CreateDefaultItem() {
			BorderSideFormattingInfo result = new BorderSideFormattingInfo();
			return result;
		}
		public new BorderSideFormattingInfo this[int index] { get { return (BorderSideFormattingInfo)Items[index]; } }
		/// <summary>
		/// Items that are not BorderSideFormattingInfo are refused with -1. Accepted items are
		/// stored as clones, and unlike Add, this path does not look for an equal entry first.
		/// </summary>
		protected override int AddItemCore(object item) {
			BorderSideFormattingInfo info = item as BorderSideFormattingInfo;
			if (info == null)
				return -1;
			return Items.Add(info.Clone());
		}
		public int Add(BorderSideFormattingInfo item) {
			int index = Items.IndexOf(item);
			// A clone is stored, so later edits to the caller's object don't change the cached
			// entry. IndexOf matches by Equals, which means by value.
			return (index >= 0) ? index : Items.Add(item.Clone());
		}
	}
	#endregion
	#region BorderSideFormattingOptions
	public class BorderSideFormattingOptions {
		/// <summary>
		/// Flags that say which border properties apply. UseAll is 0x7FFFFFFF, which is every bit
		/// except the sign bit, so GetVal reports true for each of the three flags.
		/// </summary>
		public enum Mask {
			UseNone = 0x00,
			UseLineStyle = 0x01,
			UseLineWidth = 0x02,
			UseColor = 0x04,
			UseAll = 0x7FFFFFFF
		}
		public BorderSideFormattingOptions() {
		}
		internal BorderSideFormattingOptions(Mask val) {
			this.val = val;
		}
		Mask val = Mask.UseNone;
		#region Properties
		internal Mask Value { get { return val; } set { val = value; } }
		public bool UseLineStyle { get { return GetVal(Mask.UseLineStyle); } set { SetVal(Mask.UseLineStyle, value); } }
		public bool UseLineWidth { get { return GetVal(Mask.UseLineWidth); } set { SetVal(Mask.UseLineWidth, value); } }
		public bool UseColor { get { return GetVal(Mask.UseColor); } set { SetVal(Mask.UseColor, value); } }
		#endregion

		/// <summary>
		/// Example: starting from UseLineStyle (0x01), SetVal(UseColor, true) gives 0x05, and
		/// SetVal(UseLineStyle, false) then gives 0x04.
		/// </summary>
		void SetVal(Mask mask, bool bitVal) {
			if (bitVal) val |= mask;
			else val &= ~mask;
		}
		bool GetVal(Mask mask) {
			return (val & mask) != 0;
		}

		public BorderSideFormattingOptions Clone() {
			return new BorderSideFormattingOptions(val);
		}
		/// <summary>
		/// Equals and GetHashCode both use only the mask, so two options objects with the same
		/// flags count as the same cache entry.
		/// </summary>
		public override bool Equals(object obj) {
			BorderSideFormattingOptions options = (BorderSideFormattingOptions)obj;
			return options.Value == Value;
		}
		public override int GetHashCode() {
 			return (int)Value;
		}
	}
	#endregion
	#region BorderSideFormattingOptionsCache
	public class BorderSideFormattingOptionsCache : UniqueItemsCache {
		/// <summary>
		/// The expected slot of the root entry that InitItems appends after base.InitItems. The
		/// value 1 holds only if the base leaves exactly one item in front of it.
		/// </summary>
		internal const int RootBorderSideFormattingOptionIndex = 1;

		#region Properties
		public new BorderSideFormattingOptions this[int index] { get { return (BorderSideFormattingOptions)Items[index]; } }
		#endregion

		/// <summary>
		/// The root entry is added during initialization, after the base items. Because Add matches
		/// by mask, adding an options object whose mask is UseAll returns the index of a stored
		/// UseAll entry, such as the root, instead of storing a copy.
		/// </summary>
		protected override void InitItems() {
			base.InitItems();
			AddRootStyleOptions();
		}
		protected override object CreateDefaultItem() {
			return new BorderSideFormattingOptions();
		}
		void AddRootStyleOptions() {
			Items.Add(new BorderSideFormattingOptions(BorderSideFormattingOptions.Mask.UseAll));
		}
		protected override int AddItemCore(object item) {
			BorderSideFormattingOptions options = item as BorderSideFormattingOptions;
			if (options == null)
				return -1;
			return Items.Add(options.Clone());
		}
		/// <summary>
		/// This deduplicates by mask value. The stored object is a clone of the caller's instance.
		/// </summary>
		public int Add(BorderSideFormattingOptions item) {
			int index = Items.IndexOf(item);
			return (index >= 0) ? index : Items.Add(item.Clone());
		}
	}
	#endregion
}
