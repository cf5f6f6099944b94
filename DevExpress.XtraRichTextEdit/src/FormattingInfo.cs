/*
 * Holds the character and paragraph formatting state used while reading RTF. The character
 * settings cover font, colors and effects, and some setters throw on out-of-range values. The RTF
 * character subclass adds a code page and swaps in a matching CharacterDecoder whenever the code
 * page changes. The RTF paragraph class keeps the raw line-spacing numbers and converts them into
 * a spacing kind and an amount. Each class copies itself through a Clone that builds a new
 * instance and fills it with CopyFrom.
 */
using System;
using System.Drawing;
using System.Text;
using DevExpress.XtraRichTextEdit.Utils;
#region Standalone
namespace DevExpress.XtraRichTextEdit {
	#region CharacterFormattingInfo
	public class CharacterFormattingInfo {
		#region Fields
		string fontName;
		int fontSize;
		bool fontBold;
		bool fontItalic;
		int fontStrikeoutType;
		int fontUnderlineType;
		bool allCaps;
		bool underlineWordsOnly;
		bool strikeoutWordsOnly;
		CharacterFormattingScript script;
		Color foreColor;
		Color backColor;
		Color underlineColor;
		Color strikeoutColor;
		#endregion
		/// <summary>
		/// fontSize stays 0 here even though the FontSize setter only accepts positive values; the
		/// unset color fields use Color.Empty, while BackColor starts as Color.Transparent.
		/// </summary>
		public CharacterFormattingInfo() {
			fontName = string.Empty;
			foreColor = Color.Empty;
			backColor = Color.Transparent;
			underlineColor = Color.Empty;
			strikeoutColor = Color.Empty;
		}
		#region Properties
		public string FontName { get { return fontName; } set { fontName = value; } }
		public int FontSize { get { return fontSize; } set { if (value <= 0) Exceptions.ThrowArgumentException("FontSize", value); fontSize = value; } }
		public bool FontBold { get { return fontBold; } set { fontBold = value; } }
		public bool FontItalic { get { return fontItalic; } set { fontItalic = value; } }
		public int FontStrikeoutType { get { return fontStrikeoutType; } set { if (value < 0) Exceptions.ThrowArgumentException("FontStrikeoutType", value); fontStrikeoutType = value; } }
		public int FontUnderlineType { get { return fontUnderlineType; } set { if (value < 0) Exceptions.ThrowArgumentException("FontUnderlineType", value); fontUnderlineType = value; } }
		public bool AllCaps { get { return allCaps; }  set { allCaps = value; } }
		public bool UnderlineWordsOnly { get { return underlineWordsOnly; } set { underlineWordsOnly = value; } }
		public bool StrikeoutWordsOnly { get { return strikeoutWordsOnly; } set { strikeoutWordsOnly = value; } }
		public Color ForeColor { get { return foreColor; } set { foreColor = value; } }
		public Color BackColor { get { return backColor; } set { backColor = value; } }
		public Color UnderlineColor { get { return underlineColor; } set { underlineColor = value; } }
		public Color StrikeoutColor { get { return strikeoutColor; } set { strikeoutColor = value; } }
		public CharacterFormattingScript Script { get { return script; } set { script = value; } }
		#endregion
		public CharacterFormattingInfo Clone() {
			CharacterFormattingInfo result = new CharacterFormattingInfo();
			result.CopyFrom(this);
			return result;
		}
		/// <summary>
		/// Compares every formatting property; font names are compared ignoring case, so "Arial"
		/// matches "arial".
		/// </summary>
		public override bool Equals(object obj) {
			CharacterFormattingInfo another = (CharacterFormattingInfo)obj;
			return FontSize == another.FontSize && FontBold == another.FontBold &&
				FontItalic == another.FontItalic && FontStrikeoutType == another.FontStrikeoutType &&
				FontUnderlineType == another.FontUnderlineType && AllCaps == another.AllCaps &&
				ForeColor == another.ForeColor && BackColor == another.BackColor &&
				UnderlineColor == another.UnderlineColor && StrikeoutColor == another.StrikeoutColor &&
				StrikeoutWordsOnly == another.StrikeoutWordsOnly && UnderlineWordsOnly == another.UnderlineWordsOnly &&
				Script == another.Script && string.Compare(FontName, another.FontName, true) == 0;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public void CopyFrom(CharacterFormattingInfo info) {
			this.FontName = info.FontName;
			// Writes the field directly rather than going through the FontSize setter, so a source
			// whose size is still 0 can be copied without throwing.
			this.fontSize = info.fontSize;
			this.FontBold = info.FontBold;
			this.FontItalic = info.FontItalic;
			this.FontStrikeoutType = info.FontStrikeoutType;
			this.FontUnderlineType = info.FontUnderlineType;
			this.AllCaps = info.AllCaps;
			this.ForeColor = info.ForeColor;
			this.BackColor = info.BackColor;
			this.UnderlineColor = info.UnderlineColor;
			this.StrikeoutColor = info.StrikeoutColor;
			this.UnderlineWordsOnly = info.UnderlineWordsOnly;
			this.StrikeoutWordsOnly = info.StrikeoutWordsOnly;
			this.Script = info.Script;
		}
	}
	#endregion
	#region RtfCharacterFormattingInfo
	public class RtfCharacterFormattingInfo : CharacterFormattingInfo {
		CharacterDecoder decoder;
		int codePage;
		/// <summary>
		/// Starts at 1; a negative value makes the setter report an invalid RTF file.
		/// </summary>
		int unicodeCharacterByteCount = 1;
		public RtfCharacterFormattingInfo() {
			// codePage starts at 0, so this assignment normally passes the setter's equality check
			// and creates the first decoder.
			this.CodePage = Encoding.Default.CodePage;
		}
		public int UnicodeCharacterByteCount { get { return unicodeCharacterByteCount; } set { if (value < 0) RtfImporter.ThrowInvalidRtfFile(); unicodeCharacterByteCount = value; } }
		protected internal CharacterDecoder Decoder { get { return decoder; } }
		public int CodePage {
			get { return codePage; }
			set {
				// Setting the same code page again keeps the current decoder and any byte it
				// holds. Any real change replaces the decoder and discards a pending lead byte.
				if (codePage == value)
					return;
				codePage = value;
				this.decoder = ChooseDecoder();
			}
		}
		/// <summary>
		/// Code pages 936 and 950 get the pair-buffering decoder; every other code page is decoded
		/// one byte at a time.
		/// </summary>
		protected internal CharacterDecoder ChooseDecoder() {
			switch (CodePage) {
				case 936 :
				case 950 : return new ChineseCharacterDecoder(CodePage);
				default : return new CodePageCharacterDecoder(CodePage);
			}
		}
		public RtfCharacterFormattingInfo Clone() {
			RtfCharacterFormattingInfo result = new RtfCharacterFormattingInfo();
			result.CopyFrom(this);
			return result;
		}
		public void CopyFrom(RtfCharacterFormattingInfo info) {
			base.CopyFrom(info);
			this.unicodeCharacterByteCount = info.unicodeCharacterByteCount;
			// Assigning through the CodePage setter gives the copy a decoder of its own and never
			// shares the source's decoder instance.
			this.CodePage = info.CodePage;
		}
	}
	#endregion
	#region RtfParagraphFormattingInfo
	public class RtfParagraphFormattingInfo : ParagraphFormattingInfo {
		TabFormattingInfo tabs = new TabFormattingInfo();
		TabAlignmentType tabAlignment = TabAlignmentType.Left;
		TabLeaderType tabLeader = TabLeaderType.None;
		/// <summary>
		/// Raw RTF numbers. rtfLineSpacingMultiplier starts at 1 and selects how
		/// CalcLineSpacingType and CalcLineSpacing read rtfLineSpacingType.
		/// </summary>
		int rtfLineSpacingType;
		int rtfLineSpacingMultiplier = 1;
		public TabAlignmentType TabAlignment { get { return tabAlignment; } set { tabAlignment = value; } }
		public TabLeaderType TabLeader { get { return tabLeader; } set { tabLeader = value; } }
		public int RtfLineSpacingType { get { return rtfLineSpacingType; } set { rtfLineSpacingType = value; } }
		public int RtfLineSpacingMultiplier { get { return rtfLineSpacingMultiplier; } set { rtfLineSpacingMultiplier = value; } }
		public TabFormattingInfo Tabs { get { return tabs; } }
		public RtfParagraphFormattingInfo Clone() {
			RtfParagraphFormattingInfo result = new RtfParagraphFormattingInfo();
			result.CopyFrom(this);
			return result;
		}
		public void CopyFrom(RtfParagraphFormattingInfo info) {
			base.CopyFrom(info);
			// The tabs are cloned so that changing tabs on the copy leaves the source untouched.
			this.tabs = info.Tabs.Clone();
			this.tabAlignment = info.TabAlignment;
			this.tabLeader = info.TabLeader;
			this.rtfLineSpacingType = info.rtfLineSpacingType;
			this.rtfLineSpacingMultiplier = info.rtfLineSpacingMultiplier;
		}
		/// <summary>
		/// With a multiplier of 0, the type value is an absolute distance: positive gives AtLeast,
		/// negative gives Exactly and 0 gives Single. With a positive multiplier, 240, 360 and 480
		/// map to Single, Sesquialteral and Double, and any other positive value, for example 300,
		/// gives Multiple. A negative multiplier always gives Single.
		/// </summary>
		public ParagraphLineSpacing CalcLineSpacingType() {
			if (rtfLineSpacingMultiplier < 0) 
				return ParagraphLineSpacing.Single;
			else if (rtfLineSpacingMultiplier == 0) { 
				if (rtfLineSpacingType == 0) 
					return ParagraphLineSpacing.Single;
				else if (rtfLineSpacingType > 0) 
					return ParagraphLineSpacing.AtLeast;
				else
					return ParagraphLineSpacing.Exactly;
			} 
			else { 
				switch (rtfLineSpacingType) {
					case 240: return ParagraphLineSpacing.Single;
					case 360: return ParagraphLineSpacing.Sesquialteral;
					case 480: return ParagraphLineSpacing.Double;
				}
				if (rtfLineSpacingType > 0) 
					return ParagraphLineSpacing.Multiple;
				else
					return ParagraphLineSpacing.Single;
			} 
		}
		/// <summary>
		/// With a multiplier of 0, the amount is the absolute twip value converted to document
		/// units, so -300 and 300 give the same result. With a positive multiplier, the amount is a
		/// ratio of 240: 360 gives 1.5 and 300 gives 1.25. A negative multiplier, or a negative
		/// type value with a positive multiplier, gives 0.
		/// </summary>
		public float CalcLineSpacing() {
			if (rtfLineSpacingMultiplier < 0) 
				return 0;
			else if (rtfLineSpacingMultiplier == 0) 
				return Units.TwipsToDocuments(Math.Abs(rtfLineSpacingType));
			else { 
				if (rtfLineSpacingType < 0) 
					return 0;
				else
					return (float)rtfLineSpacingType / 240;
			} 
		}
	}
	#endregion
	#region RtfInputPosition
	public class RtfInputPosition : InputPosition {
		public RtfInputPosition(DocumentManager documentManager, RtfCharacterFormattingInfo rtfCharacterFormattingInfo)
			: base(documentManager, rtfCharacterFormattingInfo) {
		}
		/// <summary>
		/// Hides the base property so callers get the RTF subclass; the getter casts whatever the
		/// base holds, which the constructor set to an RtfCharacterFormattingInfo.
		/// </summary>
		new public RtfCharacterFormattingInfo CharacterFormattingInfo { get { return (RtfCharacterFormattingInfo)base.CharacterFormattingInfo; } set { base.CharacterFormattingInfo = value; } }
	}
	#endregion
}
#endregion
