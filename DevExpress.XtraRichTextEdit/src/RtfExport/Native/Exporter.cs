/*
 * Turns a document's piece table into an RTF string and writes inline pictures as RTF picture
 * groups. RtfExporter.Export clears its RtfBuilder and opens one group. For each paragraph it
 * writes reset commands and the paragraph properties that differ from the defaults, then the
 * paragraph's ranges, then an end-of-paragraph command. Each range calls back into one of the
 * IRtfContentExporter.Export overloads, so the range's own type picks the handler: text ranges get
 * a group holding their character formatting and their escaped text, and pictures go to
 * RtfPictureExporter. Fonts and colors are written as indices obtained from RtfExportHelper.
 * MetafileCreator builds GDI+ metafiles against the screen device context, and the bitmap picture
 * exporters encode an image with a codec and write its bytes as hex.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using DevExpress.XtraPrinting.Export.Rtf;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraRichTextEdit.Forms;
using DevExpress.XtraRichTextEdit.Model;
using DevExpress.XtraRichTextEdit.Store;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraRichTextEdit.RtfExport.Native
{
	#region RtfExporter
	public class RtfExporter : IRtfContentExporter {
		#region Static data
		/// <summary>
		/// A paragraph or font property equal to one of these defaults is skipped, relying on the
		/// reset commands that StartNewParagraph writes before each paragraph.
		/// </summary>
		static readonly ParagraphAlignment DefaultParagraphAlignment = ParagraphAlignment.Left;
		static readonly int DefaultParagraphFirstLineIndent = 0;
		static readonly int DefaultParagraphLeftIndent = 0;
		static readonly int DefaultParagraphRightIndent = 0;
		static readonly bool DefaultSuppressHyphenation = true;
		/// <summary>
		/// Second argument of WriteRtfLineSpacing: 0 for at-least and exactly, where the first
		/// value is an absolute twip amount (negative meaning exactly), and 1 for multiple, where
		/// the first value counts 240ths of a single line.
		/// </summary>
		static readonly int AtLeastLineSpacingMultiple = 0;
		static readonly int ExactlyLineSpacingMultiple = 0;
		static readonly int MultipleLineSpacing = 1;
		/// <summary>
		/// In multiple mode single spacing is 240, so double is 2 × 240 = 480 and one-and-a-half is
		/// 1.5 × 240 = 360.
		/// </summary>
		static readonly int DoubleIntervalRtfLineSpacingValue = 480;
		static readonly int SesquialteralIntervalRtfLineSpacingValue  = 360;
		static readonly int SingleIntervalRtfLineSpacingValue = 240;
		static readonly int DefaultParagraphSpacingBefore = 0;
		static readonly int DefaultParagraphSpacingAfter = 0;
		/// <summary>
		/// RTF font sizes are in half points, so 24 is a 12-point font; WriteFontSize compares
		/// against this after doubling.
		/// </summary>
		static readonly int DefaultRtfFontSize = 24;
		static readonly Hashtable specialMarks;
		static readonly Hashtable imageEncodersInfo;
		static readonly Hashtable supportedRtfImageFormat;
		static readonly Hashtable defaultUnderlineTypes;
		#endregion
		static RtfExporter() {
			// Replacement text written by WriteText in place of these characters. Em, en and
			// four-per-em spaces become plain spaces, and U+001F is dropped. Vertical tab becomes
			// a line break, no-break space becomes RTF's \~ and tab becomes a tab control word.
			// The trailing space after a control word ends it, so following letters are not read
			// as part of the word.
			specialMarks = new Hashtable();
			specialMarks['\u2003'] = " ";
			specialMarks['\u2002'] = " ";
			specialMarks['\u001F'] = string.Empty;
			specialMarks['\u000B'] = "\\line ";
			specialMarks['\u00A0'] = "\\~";
			specialMarks['\u2005'] = " ";
			specialMarks['\t'] = "\\tab ";
			// Keyed by each installed GDI+ encoder's FormatID Guid; an encoder sharing a FormatID
			// with an earlier one replaces it.
			imageEncodersInfo = new Hashtable();
			ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
			for (int i = 0, count = imageEncoders.Length; i < count; i++) {
				ImageCodecInfo codecInfo = imageEncoders[i];
				Guid key = codecInfo.FormatID;
				imageEncodersInfo[key] = codecInfo;
			}
			// Maps GDI+ image formats to RTF picture-type keywords.
			supportedRtfImageFormat = new Hashtable();
			supportedRtfImageFormat[ImageFormat.Emf] = "\\emfblip";
			supportedRtfImageFormat[ImageFormat.Png] = "\\pngblip";
			supportedRtfImageFormat[ImageFormat.Jpeg] = "jpegblip";
			supportedRtfImageFormat[ImageFormat.Wmf] = "\\wmfblip";
			// None maps to an empty string. WriteFontUnderline returns before looking None up, and
			// any type whose entry is missing or empty falls back to the single-underline command.
			defaultUnderlineTypes = new Hashtable();
			defaultUnderlineTypes[UnderlineType.None] = "";
			defaultUnderlineTypes[UnderlineType.Single] = RtfExportSR.FontUnderline;
			defaultUnderlineTypes[UnderlineType.Dotted] = RtfExportSR.FontUnderlineDotted;
			defaultUnderlineTypes[UnderlineType.Dashed] = RtfExportSR.FontUnderlineDashed;
			defaultUnderlineTypes[UnderlineType.DashDotted] = RtfExportSR.FontUnderlineDashDotted;
			defaultUnderlineTypes[UnderlineType.DashDotDotted] = RtfExportSR.FontUnderlineDashDotDotted;
			defaultUnderlineTypes[UnderlineType.Double] = RtfExportSR.FontUnderlineDouble;
			defaultUnderlineTypes[UnderlineType.HeavyWave] = RtfExportSR.FontUnderlineHeavyWave;
			defaultUnderlineTypes[UnderlineType.LongDashed] = RtfExportSR.FontUnderlineLongDashed;
			defaultUnderlineTypes[UnderlineType.ThickSingle] = RtfExportSR.FontUnderlineThickSingle;
			defaultUnderlineTypes[UnderlineType.ThickDotted] = RtfExportSR.FontUnderlineThickDotted;
			defaultUnderlineTypes[UnderlineType.ThickDashed] = RtfExportSR.FontUnderlineThickDashed;
			defaultUnderlineTypes[UnderlineType.ThickDashDotted] = RtfExportSR.FontUnderlineThickDashDotted;
			defaultUnderlineTypes[UnderlineType.ThickDashDotDotted] = RtfExportSR.FontUnderlineThickDashDotDotted;
			defaultUnderlineTypes[UnderlineType.ThickLongDashed] = RtfExportSR.FontUnderlineThickLongDashed;
			defaultUnderlineTypes[UnderlineType.DoubleWave] = RtfExportSR.FontUnderlineDoubleWave;
			defaultUnderlineTypes[UnderlineType.Wave] = RtfExportSR.FontUnderlineWave;
		}
		#region Fields
		/// <summary>
		/// pieceTable is taken from the document manager at construction. rtfBuilder is reused by
		/// every Export call and cleared at the start of each one.
		/// </summary>
		PieceTable pieceTable;
		RtfExportHelper rtfExportHelper;
		RtfBuilder rtfBuilder;
		#endregion
		/// <summary>
		/// Both arguments are checked for null and passed to Exceptions.ThrowArgumentException
		/// before use. The builder comes from the virtual CreateRtfBuilder, so a subclass override
		/// runs during base construction, before the subclass's own fields are set.
		/// </summary>
		public RtfExporter(DocumentManager documentManager, RtfExportHelper rtfExportHelper) {
			if (documentManager == null)
				Exceptions.ThrowArgumentException("documentManager", documentManager);
			if (rtfExportHelper == null)
				Exceptions.ThrowArgumentException("rtfExportHelper", rtfExportHelper);
			this.pieceTable = documentManager.PieceTable;
			this.rtfExportHelper = rtfExportHelper;
			this.rtfBuilder = CreateRtfBuilder();
		}
		#region Properties
		PieceTable PieceTable { get { return pieceTable; } }
		protected RtfBuilder RtfBuilder { get { return rtfBuilder; } }
		#endregion
		/// <summary>
		/// Override to supply a different builder; it is called once, from the constructor.
		/// </summary>
		protected virtual RtfBuilder CreateRtfBuilder() {
			return new RtfBuilder();
		}
		/// <summary>
		/// Clearing first keeps a second call from appending to the previous output. The whole body
		/// is wrapped in a single group, and the accumulated content is returned as a string.
		/// </summary>
		public string Export() {
			rtfBuilder.Clear();
			rtfBuilder.OpenGroup();
			this.ExportParagraphs(pieceTable.Paragraphs);
			rtfBuilder.CloseGroup();
			return rtfBuilder.RtfContent.ToString();
		}
		#region Paragraph
		/// <summary>
		/// The count is read once before the loop, and paragraphs are exported in collection order.
		/// </summary>
		void ExportParagraphs(ParagraphCollection paragraphs) {
			for (int i = paragraphs.Count, j = 0; j < i; j++)
				this.ExportParagraph(paragraphs[j]);
		}
		TextRangeBase GetRange(int rangeIndex) {
			return this.PieceTable.Ranges[rangeIndex];
		}
		/// <summary>
		/// Looks up the range's font through its FontCacheIndex in the document manager's font
		/// cache.
		/// </summary>
		FontInfo GetFontInfo(int rangeIndex) {
			return this.PieceTable.DocumentManager.FontCache[this.GetRange(rangeIndex).FontCacheIndex];
		}
		/// <summary>
		/// A paragraph owns the ranges from StartRangeIndex up to, but not including,
		/// EndRangeIndex. When that span is empty (for example 5 to 5), the paragraph's character
		/// style is written instead, so the paragraph mark still gets a font and size.
		/// </summary>
		void ExportParagraph(Paragraph paragraph) {
			this.StartNewParagraph(paragraph);
			if (paragraph.StartRangeIndex < paragraph.EndRangeIndex)
				this.ExportRanges(paragraph.StartRangeIndex, paragraph.EndRangeIndex);
			else
				this.ExportParagraphCharacterStyle(paragraph.CharacterStyle);
			rtfBuilder.WriteCommand(RtfExportSR.EndOfParagraph);
		}
		/// <summary>
		/// Font name and size come first, then flags. Any strikeout other than Single is written as
		/// double. UnderlineWordsOnly takes precedence, so the underline type is ignored while it
		/// is set.
		/// </summary>
		void ExportParagraphCharacterStyle(CharacterStyle style) {
			this.WriteFontName(style.FontName);
			this.WriteFontSize(style.FontSize);
			if (style.FontBold)
				this.RtfBuilder.WriteCommand(RtfExportSR.FontBold);
			if (style.FontItalic)
				this.RtfBuilder.WriteCommand(RtfExportSR.FontItalic);
			if (style.FontStrikeoutType != StrikeoutType.None)
				this.RtfBuilder.WriteCommand(style.FontStrikeoutType == StrikeoutType.Single ? RtfExportSR.FontStrikeout : RtfExportSR.FontDoubleStrikeout);
			if (style.UnderlineWordsOnly) {
				this.RtfBuilder.WriteCommand(RtfExportSR.FontUnderlineWordsOnly);
			} else {
				if (style.FontUnderlineType != UnderlineType.None)
					this.WriteFontUnderline(style.FontUnderlineType);
			}
		}
		#endregion
		#region Paragraph properties
		/// <summary>
		/// Both resets come first so no paragraph or character formatting carries over from the
		/// previous paragraph; the properties written afterwards are only the ones that differ from
		/// those reset defaults.
		/// </summary>
		internal void StartNewParagraph(Paragraph paragraph) {
			rtfBuilder.WriteCommand(RtfExportSR.ResetParagraphProperties);
			rtfBuilder.WriteCommand(RtfExportSR.ResetCharacterFormatting);
			this.ExportParagraphProperties(paragraph);
		}
		/// <summary>
		/// Alignment, indents, hyphenation, line spacing, spacing before and after, then tab stops.
		/// Subclasses can override this to write a different set.
		/// </summary>
		protected virtual void ExportParagraphProperties(Paragraph paragraph) {
			this.WriteParagraphAlignment(paragraph.Alignment);
			this.WriteParagraphDefaultTabSize(paragraph.DefaultTabSize);
			this.WriteParagraphIndents(paragraph);
			this.WriteParagraphSuppressHyphenation(paragraph.SuppressHyphenation);
			this.WriteParagraphLineSpacing(paragraph.LineSpacingType, paragraph.LineSpacing);
			this.WriteParagraphSpacingBefore(paragraph.SpacingBefore);
			this.WriteParagraphSpacingAfter(paragraph.SpacingAfter);
			this.WriteParagraphTabs(paragraph.GetTabs());
		}
		/// <summary>
		/// Looks the type up in defaultUnderlineTypes and falls back to single underline for any
		/// type without a nonempty entry.
		/// </summary>
		void WriteFontUnderline(UnderlineType underlineType) {
			if (underlineType == UnderlineType.None)
				return;
			string command = (string)defaultUnderlineTypes[underlineType];
			if (command == null || command.Length == 0)
				command = (string)defaultUnderlineTypes[UnderlineType.Single];
			this.RtfBuilder.WriteCommand(command);
		}
		/// <summary>
		/// Left is the default and writes nothing. Values outside the listed cases also write
		/// nothing.
		/// </summary>
		void WriteParagraphAlignment(ParagraphAlignment alignment) {
			if (alignment == DefaultParagraphAlignment)
				return;
			switch (alignment) {
				case ParagraphAlignment.Left:
					this.RtfBuilder.WriteCommand(RtfExportSR.LeftAlignment);
					break;
				case ParagraphAlignment.Center:
					this.RtfBuilder.WriteCommand(RtfExportSR.CenterAlignment);
					break;
				case ParagraphAlignment.Justify:
					this.RtfBuilder.WriteCommand(RtfExportSR.JustifyAlignment);
					break;
				case ParagraphAlignment.Right:
					this.RtfBuilder.WriteCommand(RtfExportSR.RightAlignment);
					break;
			}
		}
		void WriteParagraphDefaultTabSize(int paragraphDefaultTabSize) {
		}
		/// <summary>
		/// With type Indented, the first line gets +first and the left indent stays as is. With any
		/// other type, the first line gets -first and the left indent grows by first. Example: left
		/// 720 and first 360 twips, not Indented, give first-line -360 and left 1080. The body then
		/// sits at 1080 and the first line at 720. Left and right values are each written under
		/// both of their command names with the same value.
		/// </summary>
		void WriteParagraphIndents(Paragraph paragraph) {
			int firstLineIndent = this.CalcRtfFirstLineIndent(paragraph.FirstLineIndentType, paragraph.FirstLineIndent);
			if (firstLineIndent != DefaultParagraphFirstLineIndent)
				rtfBuilder.WriteCommand(RtfExportSR.FirstLineIndentInTwips, firstLineIndent);
			int leftIndent = this.CalcRtfLeftIndent(paragraph.FirstLineIndentType, paragraph.FirstLineIndent, paragraph.LeftIndent);
			if (leftIndent != DefaultParagraphLeftIndent) {
				rtfBuilder.WriteCommand(RtfExportSR.LeftIndentInTwips, leftIndent);
				rtfBuilder.WriteCommand(RtfExportSR.LeftIndentInTwips_Lin, leftIndent);
			}
			int rightIndent = this.CalcRtfRightIndent(paragraph.RightIndent);
			if (rightIndent != DefaultParagraphRightIndent) {
				rtfBuilder.WriteCommand(RtfExportSR.RightIndentInTwips, rightIndent);
				rtfBuilder.WriteCommand(RtfExportSR.RightIndentInTwips_Rin, rightIndent);
			}
		}
		/// <summary>
		/// Hyphenation is suppressed when the paragraph asks for it or the document does not
		/// hyphenate. Since suppressed equals the default and returns early, the command is written
		/// only when hyphenation is active, and then with value 1.
		/// </summary>
		void WriteParagraphSuppressHyphenation(bool paragraphSuppressHyphenation) {
			bool suppressHyphenation = paragraphSuppressHyphenation || !pieceTable.DocumentManager.HyphenateDocument;
			if (suppressHyphenation == DefaultSuppressHyphenation)
				return;
			rtfBuilder.WriteCommand(RtfExportSR.AutomaticHyphenation, suppressHyphenation ? 0 : 1);
		}
		/// <summary>
		/// AtLeast and Exactly truncate the document value to int, then convert it to twips;
		/// Exactly is negated. Multiple scales 240 by the factor, for example 1.25 × 240 = 300.
		/// Types not listed here write nothing.
		/// </summary>
		void WriteParagraphLineSpacing(ParagraphLineSpacing paragraphLineSpacingType, float paragraphLineSpacing) {
			switch (paragraphLineSpacingType) {
				case ParagraphLineSpacing.AtLeast:
					this.WriteRtfLineSpacing((int)Units.DocumentsToTwips((int)paragraphLineSpacing), AtLeastLineSpacingMultiple);
					break;
				case ParagraphLineSpacing.Exactly:
					this.WriteRtfLineSpacing(-(int)Units.DocumentsToTwips((int)paragraphLineSpacing), ExactlyLineSpacingMultiple);
					break;
				case ParagraphLineSpacing.Double:
					this.WriteRtfLineSpacing(DoubleIntervalRtfLineSpacingValue, MultipleLineSpacing);
					break;
				case ParagraphLineSpacing.Sesquialteral:
					this.WriteRtfLineSpacing(SesquialteralIntervalRtfLineSpacingValue, MultipleLineSpacing);
					break;
				case ParagraphLineSpacing.Multiple:
					this.WriteRtfLineSpacing((int)(paragraphLineSpacing * SingleIntervalRtfLineSpacingValue), MultipleLineSpacing);
					break;
				default: break;
			}
		}
		/// <summary>
		/// Writes the value command followed by the multiple flag, always as a pair.
		/// </summary>
		void WriteRtfLineSpacing(int rtfLineSpacingValue, int rtfLineSpacingMultiple) {
			this.RtfBuilder.WriteCommand(RtfExportSR.RtfLineSpacingValue, rtfLineSpacingValue);
			this.RtfBuilder.WriteCommand(RtfExportSR.RtfLineSpacingMultiple, rtfLineSpacingMultiple);
		}
		/// <summary>
		/// Zero spacing is skipped; any other value is converted from document units to twips.
		/// </summary>
		void WriteParagraphSpacingBefore(int spacingBefore) {
			if (spacingBefore == DefaultParagraphSpacingBefore)
				return;
			this.RtfBuilder.WriteCommand(RtfExportSR.SpaceBefore, (int)Units.DocumentsToTwips(spacingBefore));
		}
		void WriteParagraphSpacingAfter(int spacingAfter) {
			if (spacingAfter == DefaultParagraphSpacingAfter)
				return;
			this.RtfBuilder.WriteCommand(RtfExportSR.SpaceAfter, (int)Units.DocumentsToTwips(spacingAfter));
		}
		/// <summary>
		/// Tab stops are written in collection order, one after another.
		/// </summary>
		void WriteParagraphTabs(TabFormattingInfo tabFormattingInfo) {
			for (int i = tabFormattingInfo.Count, j = 0; j < i; j++)
				this.WriteParagraphTab(tabFormattingInfo[j]);
		}
		/// <summary>
		/// The kind and leader commands must precede the position command, because in RTF they
		/// modify the tab stop that the position defines. A left tab with no leader writes only its
		/// position.
		/// </summary>
		void WriteParagraphTab(TabInfo tabInfo) {
			this.WriteTabKind(tabInfo.Alignment);
			this.WriteTabLeader(tabInfo.Leader);
			this.WriteTabPosition(tabInfo.Position);
		}
		void WriteTabKind(TabAlignmentType alignmentType) {
			switch (alignmentType) {
				case TabAlignmentType.Center:
					this.RtfBuilder.WriteCommand(RtfExportSR.CenteredTab);
					break;
				case TabAlignmentType.Decimal:
					this.RtfBuilder.WriteCommand(RtfExportSR.DecimalTab);
					break;
				case TabAlignmentType.Right:
					this.RtfBuilder.WriteCommand(RtfExportSR.FlushRightTab);
					break;
				case TabAlignmentType.Left:
					break;
			}
		}
		void WriteTabLeader(TabLeaderType leaderType) {
			switch (leaderType) {
				case TabLeaderType.Dots:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderDots);
					break;
				case TabLeaderType.EqualSign:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderEqualSign);
					break;
				case TabLeaderType.Hyphens:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderHyphens);
					break;
				case TabLeaderType.MiddleDots:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderMiddleDots);
					break;
				case TabLeaderType.ThickLine:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderThickLine);
					break;
				case TabLeaderType.Underline:
					this.RtfBuilder.WriteCommand(RtfExportSR.TabLeaderUnderline);
					break;
				case TabLeaderType.None:
					break;
			}
		}
		void WriteTabPosition(int position) {
			this.RtfBuilder.WriteCommand(RtfExportSR.TabPosition, (int)Units.DocumentsToTwips(position));
		}
		/// <summary>
		/// Converts to twips and negates unless the type is Indented; see WriteParagraphIndents for
		/// a worked case.
		/// </summary>
		int CalcRtfFirstLineIndent(ParagraphFirstLineIndent firstLineIndentType, int firstLineIndent) {
			int docFirstLineIndent = (int)Units.DocumentsToTwips(firstLineIndent);
			return firstLineIndentType == ParagraphFirstLineIndent.Indented ? docFirstLineIndent : -docFirstLineIndent;
		}
		/// <summary>
		/// For a type other than Indented, the left indent includes the first-line amount, so the
		/// first line, moved back by the negative first-line indent, starts at the original left
		/// indent.
		/// </summary>
		int CalcRtfLeftIndent(ParagraphFirstLineIndent firstLineIndentType, int firstLineIndent, int leftIndent) {
			int docLeftIndent = (int)Units.DocumentsToTwips(leftIndent);
			int docFirstLineIndent = (int)Units.DocumentsToTwips(firstLineIndent);
			return firstLineIndentType == ParagraphFirstLineIndent.Indented ? docLeftIndent : docLeftIndent + docFirstLineIndent;
		}
		int CalcRtfRightIndent(int rightIndent) {
			return (int)Units.DocumentsToTwips(rightIndent);
		}
		#endregion
		#region Range
		/// <summary>
		/// Exports the ranges from startRangeIndex up to, but not including, endRangeIndex. Each
		/// range calls back into the IRtfContentExporter overload for its own type.
		/// </summary>
		void ExportRanges(int startRangeIndex, int endRangeIndex) {
			TextRangeCollection ranges = this.PieceTable.Ranges;
			for (int i = startRangeIndex; i < endRangeIndex; i++)
				this.ExportRange(ranges[i]);
		}
		void ExportRange(TextRangeBase range) {
			range.Export(rtfBuilder, this);
		}
		void ExportCore(TextRangeBase range, string text, Color foreColor, Color backColor) {
		}
		/// <summary>
		/// Each text range is written in its own group, so its character formatting ends with it
		/// and does not leak into the next range. The foreground color is always written, with
		/// Empty or Transparent treated as black. Background and underline colors are written only
		/// when set to something other than Empty or Transparent. Text is taken through the piece
		/// table's GrowBuffer and then escaped by WriteText.
		/// </summary>
		void IRtfContentExporter.Export(RtfBuilder rtfBuilder, TextRange range) {
			this.RtfBuilder.OpenGroup();
			if (range.AllCaps)
				this.RtfBuilder.WriteCommand(RtfExportSR.AllCapitals);
			if (range.FontBold)
				this.RtfBuilder.WriteCommand(RtfExportSR.FontBold);
			if (range.FontItalic)
				this.RtfBuilder.WriteCommand(RtfExportSR.FontItalic);
			if (range.FontStrikeoutType != StrikeoutType.None)
				this.RtfBuilder.WriteCommand(range.FontStrikeoutType == StrikeoutType.Single ? RtfExportSR.FontStrikeout : RtfExportSR.FontDoubleStrikeout);
			if (range.UnderlineWordsOnly) {
				this.RtfBuilder.WriteCommand(RtfExportSR.FontUnderlineWordsOnly);
			} else {
				if (range.FontUnderlineType != UnderlineType.None)
					this.WriteFontUnderline(range.FontUnderlineType);
			}
			this.WriteFontName(range.FontName);
			this.WriteFontSize(range.FontSize);
			Color foreColor = range.ForeColor;
			if (foreColor == Color.Empty || foreColor == Color.Transparent)
				foreColor = Color.Black;
			this.WriteForegroundColor(foreColor);
			Color backColor = range.BackColor;
			if (backColor != Color.Empty && backColor != Color.Transparent)
				this.WriteBackgroundColor(range.BackColor);
			Color underlineColor = range.UnderlineColor;
			if (underlineColor != Color.Empty && underlineColor != Color.Transparent)
				this.WriteUnderlineColor(underlineColor);
			string text = range.GetPlainText(pieceTable.GrowBuffer);
			this.WriteText(text);
			this.RtfBuilder.CloseGroup();
		}
		/// <summary>
		/// A font whose index equals the helper's default index writes nothing.
		/// </summary>
		void WriteFontName(string fontName) {
			int fontNameIndex = this.rtfExportHelper.GetFontNameIndex(fontName);
			if (fontNameIndex == this.rtfExportHelper.DefaultFontIndex)
				return;
			this.RtfBuilder.WriteCommand(RtfExportSR.FontNumber, fontNameIndex);
		}
		/// <summary>
		/// Sizes are doubled into half points: 12 gives 24 and is skipped as the default, while 10
		/// gives 20 and is written.
		/// </summary>
		void WriteFontSize(int fontSize) {
			int rtfFontSize = fontSize * 2;
			if (rtfFontSize == DefaultRtfFontSize)
				return;
			this.RtfBuilder.WriteCommand(RtfExportSR.FontSize, rtfFontSize);
		}
		/// <summary>
		/// The color is passed through PSNativeMethods.BlendColor, and the resulting index from
		/// rtfExportHelper is written.
		/// </summary>
		void WriteBackgroundColor(Color backColor) {
			if (backColor != Color.Empty)
				backColor = PSNativeMethods.BlendColor(backColor);
			int colorIndex = this.rtfExportHelper.GetColorIndex(backColor);
			this.RtfBuilder.WriteCommand(RtfExportSR.RangeBackgroundColor, colorIndex);
		}
		/// <summary>
		/// Empty becomes black before blending and the index lookup.
		/// </summary>
		void WriteForegroundColor(Color foreColor) {
			if (foreColor == Color.Empty)
				foreColor = Color.Black;
			foreColor = PSNativeMethods.BlendColor(foreColor);
			int colorIndex = this.rtfExportHelper.GetColorIndex(foreColor);
			this.RtfBuilder.WriteCommand(RtfExportSR.RangeForegroundColor, colorIndex);
		}
		/// <summary>
		/// Empty becomes black, as for the foreground color, before blending and the index lookup.
		/// </summary>
		void WriteUnderlineColor(Color underlineColor) {
			if (underlineColor == Color.Empty)
				underlineColor = Color.Black;
			underlineColor = PSNativeMethods.BlendColor(underlineColor);
			int colorIndex = this.rtfExportHelper.GetColorIndex(underlineColor);
			this.RtfBuilder.WriteCommand(RtfExportSR.RangeUnderlineColor, colorIndex);
		}
		/// <summary>
		/// Characters with an entry in specialMarks are written directly as their RTF replacement;
		/// all others go through WriteChar. For example, "a\tb" gives WriteChar('a'), the tab
		/// control word, then WriteChar('b').
		/// </summary>
		void WriteText(string text) {
			for (int i = text.Length, j = 0; j < i; j++) {
				char c = text[j];
				object mark = specialMarks[c];
				if (mark == null)
					this.rtfBuilder.WriteChar(c);
				else
					this.rtfBuilder.WriteTextDirect((string)mark);
			}
		}
		void IRtfContentExporter.Export(RtfBuilder rtfBuilder, InlineTableRange range) {
		}
		void IRtfContentExporter.Export(RtfBuilder rtfBuilder, InlineObjectRange range) {
		}
		/// <summary>
		/// Picture ranges are handed to RtfPictureExporter.Export together with the builder.
		/// </summary>
		void IRtfContentExporter.Export(RtfBuilder rtfBuilder, InlinePictureRange range) {
			RtfPictureExporter.Export(rtfBuilder, range);
		}
		/// <summary>
		/// Creates a WMF picture exporter for this range and runs it once.
		/// </summary>
		void WriteWmfPicture(RtfBuilder rtfBuidler, InlinePictureRange range) {
			RtfWmfPictureExporter exporter = new RtfWmfPictureExporter(rtfBuidler, range);
			exporter.Export();
		}
		void IRtfContentExporter.Export(RtfBuilder rtfBuilder, ParagraphRange range) {
		}
		#endregion
	}
	#endregion
	#region MetafileCreator
	/// <summary>
	/// Each overload takes the screen's device context from Graphics.FromHwnd(IntPtr.Zero) and uses
	/// it as the reference DC for a new Metafile. It releases the HDC before returning, and the
	/// using block disposes the Graphics. The returned metafile belongs to the caller.
	/// </summary>
	public class MetafileCreator {
		public static Metafile CreateInstance(RectangleF frameRect, MetafileFrameUnit frameUnit) {
			using(Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero)) {
				IntPtr hdc = screenGraphics.GetHdc();
				Metafile metafile = new Metafile(hdc, frameRect, frameUnit);
				screenGraphics.ReleaseHdc(hdc);
				return metafile;
			}
		}
		/// <summary>
		/// The frame runs from (0,0) to width × height in frameUnit, and recording goes into the
		/// given stream.
		/// </summary>
		public static Metafile CreateInstance(Stream stream, int width, int height, MetafileFrameUnit frameUnit) {
			using(Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero)) {
				IntPtr hdc = screenGraphics.GetHdc();
				Metafile metafile = new Metafile(stream, hdc, new Rectangle(0, 0, width, height),frameUnit);
				screenGraphics.ReleaseHdc(hdc);
				return metafile;
			}
		}
		/// <summary>
		/// Records into the stream using the given EMF type.
		/// </summary>
		public static Metafile CreateInstance(Stream stream, EmfType type) {
			using(Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero)) {
				IntPtr hdc = screenGraphics.GetHdc();
				Metafile metafile = new Metafile(stream, hdc, type);
				screenGraphics.ReleaseHdc(hdc);
				return metafile;
			}
		}
		/// <summary>
		/// Records into the stream with the default frame and EMF type.
		/// </summary>
		public static Metafile CreateInstance(Stream stream) {
			using(Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero)) {
				IntPtr hdc = screenGraphics.GetHdc();
				Metafile metafile = new Metafile(stream, hdc);
				screenGraphics.ReleaseHdc(hdc);
				return metafile;
			}
		}
	}
	#endregion	
	#region RtfBitmapPictureExporter
	/// <summary>
	/// Export opens a group and writes the picture header. It then encodes Image with the codec for
	/// the subclass's ImageFormat into a memory stream and writes the bytes as hex. The finally
	/// block closes the group even if encoding throws, so the braces stay balanced. Sizes come from
	/// the range's OriginalSize: hundredths of a millimetre for the picture size, twips for the
	/// desired size, and ScaleX and ScaleY for the scale.
	/// </summary>
	public abstract class RtfBitmapPictureExporter : RtfPictureExporter {
		protected RtfBitmapPictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range)
			: base(rtfBuilder, range) {
		}
		protected abstract ImageFormat ImageFormat { get; }
		protected internal override void Export() {
			this.RtfBuilder.OpenGroup();
			this.WritePictureHeader();
			MemoryStream imageStreamData = new MemoryStream();
			try {
				ImageCodecInfo codecInfo = RtfPictureExporter.GetImageCodecInfo(ImageFormat);
				Image.Save(imageStreamData, codecInfo, null);
				this.RtfBuilder.WriteByteArrayAsHex(imageStreamData.ToArray());
			} finally {
				imageStreamData.Close();
				imageStreamData.Dispose();
				this.RtfBuilder.CloseGroup();
			}
		}
		protected override Size GetPictureSize() {
			int width = Units.DocumentsToHundredthsOfMillimeter(Range.OriginalSize.Width);
			int height = Units.DocumentsToHundredthsOfMillimeter(Range.OriginalSize.Height);
			return new Size(width, height);
		}
		protected override Size GetDesiredPictureSize() {
			int width = (int)Units.DocumentsToTwips(Range.OriginalSize.Width);
			int height = (int)Units.DocumentsToTwips(Range.OriginalSize.Height);
			return new Size(width, height);
		}
		protected override Size GetPictureScale() {
			return new Size(Range.ScaleX, Range.ScaleY);
		}
	}
	#endregion
	#region RtfPngPictureExporter
	/// <summary>
	/// Supplies the PNG keyword and format to the shared bitmap export path.
	/// </summary>
	public class RtfPngPictureExporter : RtfBitmapPictureExporter {
		protected internal RtfPngPictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range)
			: base(rtfBuilder, range) {
		}
		protected override string RtfPictureType { get { return "\\pngblip"; } }
		protected override ImageFormat ImageFormat { get { return ImageFormat.Png; } }
	}
	#endregion
	#region RtfJpegPictureExporter
	/// <summary>
	/// Supplies the JPEG keyword and format to the shared bitmap export path.
	/// </summary>
	public class RtfJpegPictureExporter : RtfBitmapPictureExporter {
		protected internal RtfJpegPictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range)
			: base(rtfBuilder, range) {
		}
		protected override string RtfPictureType { get { return "\\jpegblip"; } }
		protected override ImageFormat ImageFormat { get { return ImageFormat.Jpeg; } }
	}
	#endregion
}
