/*
 * Packs the per-property "use" switches of character formatting into one Mask bit field, and each
 * bool property reads or writes a single bit. CharacterStyle reads these flags to choose between
 * its own FormattingInfo value (bit set) and its parent style's value (bit clear). Two instances
 * are equal exactly when their masks match, which lets the options cache reuse an existing entry.
 */
namespace DevExpress.XtraRichTextEdit {
	#region CharacterFormattingOptions
	public class CharacterFormattingOptions {
		public enum Mask {
			UseNone = 0,
			UseFontName = 0x1,
			UseFontSize = 0x2,
			UseFontBold = 0x4,
			UseFontItalic = 0x8,
			UseFontStrikeoutType = 0x10,
			UseFontUnderlineType = 0x20,
			UseAllCaps = 0x40,
			UseForeColor = 0x80,
			UseBackColor = 0x100,
			UseUnderlineColor = 0x200,
			UseStrikeoutColor = 0x400,
			UseUnderlineWordsOnly = 0x800,
			UseStrikeoutWordsOnly = 0x1000,
			UseScript = 0x2000,
			/// <summary>
			/// UseAll sets all 31 low bits, including bits that have no named flag. It is therefore
			/// equal only to other UseAll masks and not to the OR of the named flags, which is
			/// 0x3FFF.
			/// </summary>
			UseAll = 0x7FFFFFFF,
		}
		/// <summary>
		/// A new instance starts with every flag reading false.
		/// </summary>
		Mask val = Mask.UseNone;
		#region Properties
		internal Mask Value { get { return val; } set { val = value; } }
		public bool UseFontName { get { return GetVal(Mask.UseFontName); } set { SetVal(Mask.UseFontName, value); } }
		public bool UseFontSize { get { return GetVal(Mask.UseFontSize); } set { SetVal(Mask.UseFontSize, value); } }
		public bool UseFontBold { get { return GetVal(Mask.UseFontBold); } set { SetVal(Mask.UseFontBold, value); } }
		public bool UseFontItalic { get { return GetVal(Mask.UseFontItalic); } set { SetVal(Mask.UseFontItalic, value); } }
		public bool UseFontStrikeoutType { get { return GetVal(Mask.UseFontStrikeoutType); } set { SetVal(Mask.UseFontStrikeoutType, value); } }
		public bool UseFontUnderlineType { get { return GetVal(Mask.UseFontUnderlineType); } set { SetVal(Mask.UseFontUnderlineType, value); } }
		public bool UseAllCaps { get { return GetVal(Mask.UseAllCaps); } set { SetVal(Mask.UseAllCaps, value); } }
		public bool UseStrikeoutWordsOnly { get { return GetVal(Mask.UseStrikeoutWordsOnly); } set { SetVal(Mask.UseStrikeoutWordsOnly, value); } }
		public bool UseUnderlineWordsOnly { get { return GetVal(Mask.UseUnderlineWordsOnly); } set { SetVal(Mask.UseUnderlineWordsOnly, value); } }
		public bool UseForeColor { get { return GetVal(Mask.UseForeColor); } set { SetVal(Mask.UseForeColor, value); } }
		public bool UseBackColor { get { return GetVal(Mask.UseBackColor); } set { SetVal(Mask.UseBackColor, value); } }
		public bool UseUnderlineColor { get { return GetVal(Mask.UseUnderlineColor); } set { SetVal(Mask.UseUnderlineColor, value); } }
		public bool UseStrikeoutColor { get { return GetVal(Mask.UseStrikeoutColor); } set { SetVal(Mask.UseStrikeoutColor, value); } }
		public bool UseScript { get { return GetVal(Mask.UseScript); } set { SetVal(Mask.UseScript, value); } }
		#endregion
		/// <summary>
		/// Sets or clears only the bits in mask. For example, val 0x81 with SetVal(UseForeColor,
		/// false) becomes 0x01.
		/// </summary>
		void SetVal(Mask mask, bool bitVal) {
			if (bitVal) val |= mask;
			else val &= ~mask;
		}
		/// <summary>
		/// Returns true when any bit of mask is set in val; each property passes a single-bit mask.
		/// </summary>
		bool GetVal(Mask mask) {
			return !((val & mask) == 0);
		}
		public CharacterFormattingOptions() {
		}
		internal CharacterFormattingOptions(Mask val) {
			this.val = val;
		}
		/// <summary>
		/// Returns a separate instance with the same mask, so later SetVal calls on one do not
		/// change the other.
		/// </summary>
		public CharacterFormattingOptions Clone() {
			return new CharacterFormattingOptions(val);
		}
		public override bool Equals(object obj) {
			CharacterFormattingOptions obj2 = (CharacterFormattingOptions)obj;
			return obj2.Value == Value;
		}
		/// <summary>
		/// The hash is the mask value itself, which matches Equals comparing masks.
		/// </summary>
		public override int GetHashCode() {
			return (int)Value;
		}
	}
	#endregion
}
