/*
 * Holds RTF markup tokens as shared read-only strings: group braces, paragraph and character
 * control words, and tab, underline, colour and picture keywords. In RTF, most of these control
 * words take a numeric argument written directly after the name, so each string is a prefix rather
 * than a full command.
 */
namespace DevExpress.XtraRichTextEdit.RtfExport.Native {
	#region RtfExportSR
	class RtfExportSR {
		/// <summary>
		/// Braces open and close an RTF group. Formatting set inside a group ends when the group
		/// closes.
		/// </summary>
		public static readonly string OpenGroup = "{";
		public static readonly string CloseGroup = "}";
		/// <summary>
		/// \pard resets paragraph formatting to its defaults and \plain does the same for character
		/// formatting, so nothing carries over from the previous paragraph or run.
		/// </summary>
		public static readonly string ResetParagraphProperties = "\\pard";
		public static readonly string ResetCharacterFormatting = "\\plain";
		public static readonly string EndOfParagraph = "\\par";
		public static readonly string LeftAlignment = "\\ql";
		public static readonly string RightAlignment = "\\qr";
		public static readonly string CenterAlignment = "\\qc";
		public static readonly string JustifyAlignment = "\\qj";
		/// <summary>
		/// Indents and spacing are given in twips, a twentieth of a point. For example, \fi-360
		/// gives a first-line hanging indent of a quarter inch.
		/// </summary>
		public static readonly string FirstLineIndentInTwips = "\\fi";
		public static readonly string LeftIndentInTwips = "\\li";
		public static readonly string LeftIndentInTwips_Lin = "\\lin";
		public static readonly string RightIndentInTwips = "\\ri";
		public static readonly string RightIndentInTwips_Rin = "\\rin";
		public static readonly string AutomaticHyphenation = "\\hyphauto";
		/// <summary>
		/// With \slmult1, the \sl value is a multiple of single spacing in 240ths, so
		/// \sl360\slmult1 means one and a half lines.
		/// </summary>
		public static readonly string RtfLineSpacingValue = "\\sl";
		public static readonly string RtfLineSpacingMultiple = "\\slmult";
		public static readonly string SpaceBefore = "\\sb";
		public static readonly string SpaceAfter = "\\sa";
		/// <summary>
		/// Tab kind and leader words apply to the tab stop whose position a following \tx gives in
		/// twips.
		/// </summary>
		public static readonly string CenteredTab = "\\tqc";
		public static readonly string DecimalTab = "\\tqdec";
		public static readonly string FlushRightTab = "\\tqr";
		public static readonly string TabLeaderDots = "\\tldot";
		public static readonly string TabLeaderEqualSign = "\\tleq";
		public static readonly string TabLeaderHyphens = "\\tlhyph";
		public static readonly string TabLeaderMiddleDots = "\\tlmdot";
		public static readonly string TabLeaderThickLine = "\\tlth";
		public static readonly string TabLeaderUnderline = "\\tlul";
		public static readonly string TabPosition = "\\tx";
		public static readonly string AllCapitals = "\\caps";
		public static readonly string FontBold = "\\b";
		public static readonly string FontItalic = "\\i";
		public static readonly string FontStrikeout = "\\strike";
		public static readonly string FontDoubleStrikeout = "\\striked1";
		public static readonly string FontUnderline = "\\ul";
		public static readonly string FontUnderlineDotted = "\\uld";
		public static readonly string FontUnderlineDashed = "\\uldash";
		public static readonly string FontUnderlineDashDotted = "\\uldashd";
		public static readonly string FontUnderlineDashDotDotted = "\\uldashdd";
		public static readonly string FontUnderlineDouble = "\\uldb";
		public static readonly string FontUnderlineHeavyWave = "\\ulhwave";
		public static readonly string FontUnderlineLongDashed = "\\ulldash";
		public static readonly string FontUnderlineThickSingle = "\\ulth";
		public static readonly string FontUnderlineThickDotted = "\\ulthd";
		public static readonly string FontUnderlineThickDashed = "\\ulthdash";
		public static readonly string FontUnderlineThickDashDotted = "\\ulthdashd";
		public static readonly string FontUnderlineThickDashDotDotted = "\\ulthdashdd";
		public static readonly string FontUnderlineThickLongDashed = "\\ulthldash";
		public static readonly string FontUnderlineDoubleWave = "\\ululdbwave";
		public static readonly string FontUnderlineWave = "\\ulwave";
		public static readonly string FontUnderlineWordsOnly = "\\ulw";
		public static readonly string FontNumber = "\\f";
		/// <summary>
		/// \f indexes the font table and \fs gives the size in half-points, so \fs24 is 12 points.
		/// </summary>
		public static readonly string FontSize = "\\fs";
		public static readonly string RangeBackgroundColor = "\\chcbpat";
		public static readonly string RangeForegroundColor = "\\cf";
		public static readonly string RangeUnderlineColor = "\\ulc";
		public static readonly string Picture = "\\pict";
		public static readonly string PictureWidth = "\\picw";
		public static readonly string PictureHeight = "\\pich";
		/// <summary>
		/// Goal sizes are the displayed size in twips, and the scale words are percentages.
		/// </summary>
		public static readonly string PictureDesiredWidth = "\\picwgoal";
		public static readonly string PictureDesiredHeight = "\\pichgoal";
		public static readonly string PictureScaleX = "\\picscalex";
		public static readonly string PictureScaleY = "\\picscaley";
		/// <summary>
		/// \* marks the shape-picture destination as one a reader may skip if it does not know it.
		/// \nonshppict holds a fallback copy for such readers.
		/// </summary>
		public static readonly string ShapePicture = "\\*\\shppict";
		public static readonly string NonShapePicture = "\\nonshppict";
		public static readonly string Space = " ";
		public static readonly string CLRF = "\r\n";	
	}
	#endregion
}
