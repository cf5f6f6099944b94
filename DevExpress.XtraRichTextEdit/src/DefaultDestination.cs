/*
 * Turns the body text of an RTF stream into document content during import. Two static tables map
 * RTF control symbols and control words to handler methods, and the base destination reaches them
 * through the ControlCharHT and KeywordHT overrides. Handlers append text or paragraphs to the
 * piece table at the importer's current position, or set character formatting on that position,
 * paragraph formatting on the current destination, or document-wide values in the importer's
 * document properties. Some handlers replace the importer's destination with a nested one for
 * groups such as info, stylesheet, picture and shape. When a nested picture group finishes,
 * NestedGroupFinished inserts its image, and ordinary characters go to the piece table through
 * ProcessChar.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraRichTextEdit.Import;
namespace DevExpress.XtraRichTextEdit {
	public class DefaultDestination : DestinationBase {
		#region CreateControlCharTable
		/// <summary>
		/// Built once when the type is initialized and shared by every instance. Keys are boxed
		/// char values, so a lookup must pass a char; a one-character string key would not match.
		/// </summary>
		internal static Hashtable controlCharHT = CreateControlCharTable();

		static Hashtable CreateControlCharTable() {
			Hashtable result = new Hashtable();
			// CR and LF both act as a paragraph break, matching the RTF rule that a backslash
			// followed by a line end means the same as \par.
			result['\r'] = new TranslateControlCharHandler(OnParChar);
			result['\n'] = new TranslateControlCharHandler(OnParChar);
			// Backslash and both braces are RTF delimiters, so when escaped they are emitted as
			// literal text.
			result['\\'] = new TranslateControlCharHandler(OnEscapedChar);
			result['{'] = new TranslateControlCharHandler(OnEscapedChar);
			result['}'] = new TranslateControlCharHandler(OnEscapedChar);
			result['~'] = new TranslateControlCharHandler(OnNonBreakingSpaceChar);
			result['_'] = new TranslateControlCharHandler(OnNonBreakingHyphenChar);
			return result;
		}

		/// <summary>
		/// FlushDecoder runs before the paragraph is inserted. Every control-symbol handler here
		/// uses the same flush-then-emit order.
		/// </summary>
		static void OnParChar(RtfImporter importer, char ch) {
			importer.FlushDecoder();
			InsertParagraph(importer);
		}
		static void OnEscapedChar(RtfImporter importer, char ch) {
			importer.FlushDecoder();
			// The escaped character is appended straight to the piece table. Unlike the ~ and _
			// handlers, it does not go through ParseCharWithoutDecoding.
			importer.DocumentManager.PieceTable.AppendText(importer.Position, ch);
		}

		static void OnNonBreakingSpaceChar(RtfImporter importer, char ch) {
			importer.FlushDecoder();
			// The incoming '~' is ignored, and a no-break space U+00A0 is produced in its place.
			importer.ParseCharWithoutDecoding('\u00A0');
		}
		static void OnNonBreakingHyphenChar(RtfImporter importer, char ch) {
			importer.FlushDecoder();
			// The non-breaking hyphen is emitted as an ordinary hyphen-minus, so it is not kept as
			// a distinct character.
			importer.ParseCharWithoutDecoding('-');
		}
		#endregion

		#region CreateKeywordTable
		/// <summary>
		/// Keys are control-word names without the backslash and are matched case-sensitively as
		/// strings. Several words share one handler: cb, highlight and chcbpat; qd and qj; li and
		/// lin; ri and rin.
		/// </summary>
		internal static Hashtable keywordHT = CreateKeywordTable();

		static Hashtable CreateKeywordTable() {
			Hashtable result = new Hashtable();
			// Registered with an empty handler, so the header word maps to no action.
			result["rtf"] = new TranslateKeywordHandler(OnRtfKeyword);
			result["deff"] = new TranslateKeywordHandler(OnDeffKeyword);
			result["b"] = new TranslateKeywordHandler(OnBoldKeyword);
			result["i"] = new TranslateKeywordHandler(OnItalicKeyword);
			result["ul"] = new TranslateKeywordHandler(OnUnderlineSingleKeyword);
			result["uld"] = new TranslateKeywordHandler(OnUnderlineDottedKeyword);
			result["uldash"] = new TranslateKeywordHandler(OnUnderlineDashedKeyword);
			result["uldashd"] = new TranslateKeywordHandler(OnUnderlineDashDottedKeyword);
			result["uldashdd"] = new TranslateKeywordHandler(OnUnderlineDashDotDottedKeyword);
			result["uldb"] = new TranslateKeywordHandler(OnUnderlineDoubleKeyword);
			result["ulhwave"] = new TranslateKeywordHandler(OnUnderlineHeavyWaveKeyword);
			result["ulldash"] = new TranslateKeywordHandler(OnUnderlineLongDashedKeyword);
			result["ulth"] = new TranslateKeywordHandler(OnUnderlineThickSingleKeyword);
			result["ulthd"] = new TranslateKeywordHandler(OnUnderlineThickDottedKeyword);
			result["ulthdash"] = new TranslateKeywordHandler(OnUnderlineThickDashedKeyword);
			result["ulthdashd"] = new TranslateKeywordHandler(OnUnderlineThickDashDottedKeyword);
			result["ulthdashdd"] = new TranslateKeywordHandler(OnUnderlineThickDashDotDottedKeyword);
			result["ulthldash"] = new TranslateKeywordHandler(OnUnderlineThickLongDashedKeyword);
			result["ululdbwave"] = new TranslateKeywordHandler(OnUnderlineDoubleWaveKeyword);
			result["ulwave"] = new TranslateKeywordHandler(OnUnderlineWaveKeyword);
			result["ulw"] = new TranslateKeywordHandler(OnUnderlineWordsOnlyKeyword);
			result["ulnone"] = new TranslateKeywordHandler(OnUnderlineNoneKeyword);
			result["ulc"] = new TranslateKeywordHandler(OnUnderlineColorKeyword);
			result["strike"] = new TranslateKeywordHandler(OnStrikeoutKeyword);
			result["striked"] = new TranslateKeywordHandler(OnDoubleStrikeoutKeyword);
			result["sub"] = new TranslateKeywordHandler(OnSubscriptKeyword);
			result["super"] = new TranslateKeywordHandler(OnSuperscriptKeyword);
			result["caps"] = new TranslateKeywordHandler(OnCapsKeyword);
			result["fs"] = new TranslateKeywordHandler(OnFontSizeKeyword);
			result["f"] = new TranslateKeywordHandler(OnFontNameKeyword);
			result["cf"] = new TranslateKeywordHandler(OnForeColorKeyword);
			result["cb"] = new TranslateKeywordHandler(OnBackColorKeyword);
			result["highlight"] = new TranslateKeywordHandler(OnBackColorKeyword);
			result["chcbpat"] = new TranslateKeywordHandler(OnBackColorKeyword);
			result["plain"] = new TranslateKeywordHandler(OnPlainKeyword);
			result["par"] = new TranslateKeywordHandler(OnParKeyword);
			result["ql"] = new TranslateKeywordHandler(OnAlignLeftKeyword);
			result["qc"] = new TranslateKeywordHandler(OnAlignCenterKeyword);
			result["qr"] = new TranslateKeywordHandler(OnAlignRightKeyword);
			result["qd"] = new TranslateKeywordHandler(OnAlignJustifyKeyword);
			result["qj"] = new TranslateKeywordHandler(OnAlignJustifyKeyword);
			result["li"] = new TranslateKeywordHandler(OnLeftIndentKeyword);
			result["lin"] = new TranslateKeywordHandler(OnLeftIndentKeyword);
			result["ri"] = new TranslateKeywordHandler(OnRightIndentKeyword);
			result["fi"] = new TranslateKeywordHandler(OnFirstLineIndentKeyword);
			result["rin"] = new TranslateKeywordHandler(OnRightIndentKeyword);
			result["sb"] = new TranslateKeywordHandler(OnSpacingBeforeKeyword);
			result["sa"] = new TranslateKeywordHandler(OnSpacingAfterKeyword);
			result["sbauto"] = new TranslateKeywordHandler(OnAutoSpacingBeforeKeyword);
			result["saauto"] = new TranslateKeywordHandler(OnAutoSpacingAfterKeyword);
			result["sl"] = new TranslateKeywordHandler(OnLineSpacingTypeKeyword);
			result["slmult"] = new TranslateKeywordHandler(OnLineSpacingMultiplierKeyword);
			result["hyphpar"] = new TranslateKeywordHandler(OnHyphenateParagraphKeyword);
			result["pard"] = new TranslateKeywordHandler(OnResetParagraphPropertiesKeyword);
			result["info"] = new TranslateKeywordHandler(OnInfoKeyword);
			result["stylesheet"] = new TranslateKeywordHandler(OnStyleSheetKeyword);
			result["pict"] = new TranslateKeywordHandler(OnPictureKeyword);
			result["shp"] = new TranslateKeywordHandler(OnShapeKeyword);
			result["uc"] = new TranslateKeywordHandler(OnUnicodeCountKeyword);
			result["u"] = new TranslateKeywordHandler(OnUnicodeKeyword);
			result["tab"] = new TranslateKeywordHandler(OnTabKeyword);
			result["emdash"] = new TranslateKeywordHandler(OnEmDashKeyword);
			result["endash"] = new TranslateKeywordHandler(OnEnDashKeyword);
			result["lquote"] = new TranslateKeywordHandler(OnLeftSingleQuoteKeyword);
			result["rquote"] = new TranslateKeywordHandler(OnRightSingleQuoteKeyword);
			result["ldblquote"] = new TranslateKeywordHandler(OnLeftDoubleQuoteKeyword);
			result["rdblquote"] = new TranslateKeywordHandler(OnRightDoubleQuoteKeyword);
			result["bullet"] = new TranslateKeywordHandler(OnBulletKeyword);
			result["emspace"] = new TranslateKeywordHandler(OnEmSpaceKeyword);
			result["enspace"] = new TranslateKeywordHandler(OnEnSpaceKeyword);
			result["qmspace"] = new TranslateKeywordHandler(OnQmSpaceKeyword);
			result["tqr"] = new TranslateKeywordHandler(OnTabRightKeyword);
			result["tqc"] = new TranslateKeywordHandler(OnTabCenterKeyword);
			result["tqdec"] = new TranslateKeywordHandler(OnTabDecimalKeyword);
			result["tldot"] = new TranslateKeywordHandler(OnTabLeaderDotsKeyword);
			result["tlmdot"] = new TranslateKeywordHandler(OnTabLeaderMiddleDotsKeyword);
			result["tlhyph"] = new TranslateKeywordHandler(OnTabLeaderHyphensKeyword);
			result["tlul"] = new TranslateKeywordHandler(OnTabLeaderUnderlineKeyword);
			result["tlth"] = new TranslateKeywordHandler(OnTabLeaderThickLineKeyword);
			result["tleq"] = new TranslateKeywordHandler(OnTabLeaderEqualSignKeyword);
			result["tx"] = new TranslateKeywordHandler(OnTabPositionKeyword);
			result["tb"] = new TranslateKeywordHandler(OnBarTabKeyword);
			result["deftab"] = new TranslateKeywordHandler(OnDefaultTabKeyword);
			result["shppict"] = new TranslateKeywordHandler(OnShapePictureKeyword);
			result["nonshppict"] = new TranslateKeywordHandler(OnNonShapePictureKeyword);
			result["line"] = new TranslateKeywordHandler(OnLineBreakKeyword);
			return result;
		}

		static void OnRtfKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
		}
		static void OnDeffKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Stores the number even when the word has no parameter. A later \f without a
			// parameter falls back to this value.
			importer.DocumentProperties.DefaultFontNumber = parameterValue;
		}
		static void OnInfoKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Replaces the current destination, so the words that follow are looked up in
			// InfoDestination's tables instead of these.
			importer.Destination = new InfoDestination(importer);
		}
		static void OnStyleSheetKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination = new StyleSheetDestination(importer);
		}
		static void OnPictureKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination = new PictureDestination(importer);
		}
		/// <summary>
		/// Receives the destination of a nested group when that group ends. Only a
		/// PictureDestination produces output here; any other nested destination, such as info,
		/// stylesheet, shape or skip, is ignored.
		/// </summary>
		public override void NestedGroupFinished(DestinationBase nestedDestination) {
			PictureDestination picture = nestedDestination as PictureDestination;
			if (picture != null)
				InsertImage(Importer, picture.GetImageInfo());
		}
		/// <summary>
		/// Appends the image, then reads the range at Count - 2, expecting AppendImage to leave the
		/// picture range second to last. If that range is not an InlinePictureRange, the cast
		/// throws InvalidCastException. The scale and original size are copied onto that range.
		/// </summary>
		internal static void InsertImage(RtfImporter importer, RtfImageInfo imageInfo) {
			PieceTable pt = importer.DocumentManager.PieceTable;
			pt.AppendImage(importer.Position, imageInfo.Image);
			TextRangeCollection ranges = pt.Ranges;
			InlinePictureRange range = (InlinePictureRange)ranges[ranges.Count - 2];
			// Scales are clamped to at least 1: a ScaleX of 0 or -5 becomes 1, while 150 stays
			// 150.
			range.ScaleX = Math.Max(1, imageInfo.ScaleX);
			range.ScaleY = Math.Max(1, imageInfo.ScaleY);
			range.SetOriginalSize(imageInfo.SizeInDocuments);
		}
		static void OnParKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			InsertParagraph(importer);
		}
		static void OnBoldKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Toggle rule shared by most character switches: \b and \b1 enable, \b0 disables, and
			// any other nonzero value, such as \b2, also enables.
			bool enableBold = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontBold = enableBold;
		}
		static void OnItalicKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableItalic = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontItalic = enableItalic;
		}
		#region Underline Keywords
		static void OnUnderlineKeywordCore(RtfImporter importer, int parameterValue, bool hasParameter, int id) {
			bool enableUnderline = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontUnderlineType = enableUnderline ? id : 0;
		}
		static void OnUnderlineSingleKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 1);
		}
		static void OnUnderlineDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 2);
		}
		static void OnUnderlineDashedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 3);
		}
		static void OnUnderlineDashDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 4);
		}
		static void OnUnderlineDashDotDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 5);
		}
		static void OnUnderlineDoubleKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 6);
		}
		static void OnUnderlineHeavyWaveKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 7);
		}
		static void OnUnderlineLongDashedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 8);
		}
		static void OnUnderlineThickSingleKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 9);
		}
		static void OnUnderlineThickDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 10);
		}
		static void OnUnderlineThickDashedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 11);
		}
		static void OnUnderlineThickDashDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 12);
		}
		static void OnUnderlineThickDashDotDottedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 13);
		}
		static void OnUnderlineThickLongDashedKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 14);
		}
		static void OnUnderlineDoubleWaveKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 15);
		}
		static void OnUnderlineWaveKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			OnUnderlineKeywordCore(importer, parameterValue, hasParameter, 16);
		}
		static void OnUnderlineNoneKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Ignores any parameter and always clears the underline type.
			importer.Position.CharacterFormattingInfo.FontUnderlineType = 0;
		}
		static void OnUnderlineWordsOnlyKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableUnderline = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontUnderlineType = enableUnderline ? 1 : 0;
			importer.Position.CharacterFormattingInfo.UnderlineWordsOnly = enableUnderline;
		}
		static void OnUnderlineColorKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Without a parameter, color index 0 of the document's color table is used.
			if (!hasParameter)
				parameterValue = 0;
			DocumentProperties rtfProperties = importer.DocumentProperties;
			Color color = rtfProperties.Colors.GetRtfColorById(parameterValue);
			importer.Position.CharacterFormattingInfo.UnderlineColor = color;
		}
		#endregion
		#region Strikeout Keywords
		/// <summary>
		/// Single and double strikeout share FontStrikeoutType: 1 for single, 2 for double. A
		/// \strike0 therefore also clears a double strikeout set earlier.
		/// </summary>
		static void OnStrikeoutKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableStrikeout = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontStrikeoutType = enableStrikeout ? 1 : 0;
		}
		static void OnDoubleStrikeoutKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableStrikeout = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.FontStrikeoutType = enableStrikeout ? 2 : 0;
		}
		#endregion
		#region Script Keywords
		/// <summary>
		/// Subscript and superscript share the Script field. \sub0 resets it to None even if
		/// superscript was the active setting.
		/// </summary>
		static void OnSubscriptKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableScript = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.Script = enableScript ? CharacterFormattingScript.Subscript : CharacterFormattingScript.None;
		}
		static void OnSuperscriptKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableScript = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.Script = enableScript ? CharacterFormattingScript.Superscript : CharacterFormattingScript.None;
		}
		#endregion
		static void OnCapsKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			bool enableCaps = hasParameter ? (parameterValue != 0) : true;
			importer.Position.CharacterFormattingInfo.AllCaps = enableCaps;
		}
		static void OnFontSizeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// RTF font sizes are in half-points, and the default of 24 yields 12. The integer
			// division drops odd halves, so \fs23 gives 11.
			if (!hasParameter)
				parameterValue = 24;
			importer.Position.CharacterFormattingInfo.FontSize = parameterValue / 2;
		}
		static void OnFontNameKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// A bare \f uses the default font number stored by \deff.
			if (!hasParameter)
				parameterValue = importer.DocumentProperties.DefaultFontNumber;
			DocumentProperties rtfProperties = importer.DocumentProperties;
			importer.SetFont(rtfProperties.Fonts.GetRtfFontInfoById(parameterValue));
		}
		/// <summary>
		/// Without a parameter, color index 0 is used, as for underline color.
		/// </summary>
		static void OnForeColorKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			if (!hasParameter)
				parameterValue = 0;
			DocumentProperties rtfProperties = importer.DocumentProperties;
			Color color = rtfProperties.Colors.GetRtfColorById(parameterValue);
			importer.Position.CharacterFormattingInfo.ForeColor = color;
		}
		/// <summary>
		/// Used by cb, highlight and chcbpat. If the lookup yields Color.Empty, Transparent is
		/// stored instead, so the background is explicitly clear rather than empty.
		/// </summary>
		static void OnBackColorKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			if (!hasParameter)
				parameterValue = 0;
			DocumentProperties rtfProperties = importer.DocumentProperties;
			Color color = rtfProperties.Colors.GetRtfColorById(parameterValue);
			if(color == Color.Empty)
				color = Color.Transparent; 
			importer.Position.CharacterFormattingInfo.BackColor = color;
		}
		/// <summary>
		/// Copies each listed property from the cache's default character formatting onto the
		/// position's formatting, one field at a time. Any new character property must be added
		/// here or \plain will not reset it.
		/// </summary>
		static void OnPlainKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			CharacterFormattingInfo defaultCharFormatting = (CharacterFormattingInfo)importer.DocumentManager.CharacterFormattingInfoCache.DefaultItem;
			RtfCharacterFormattingInfo rtfCharacterInfo = importer.Position.CharacterFormattingInfo;
			rtfCharacterInfo.FontName = defaultCharFormatting.FontName;
			rtfCharacterInfo.FontSize = defaultCharFormatting.FontSize;
			rtfCharacterInfo.FontBold = defaultCharFormatting.FontBold;
			rtfCharacterInfo.FontItalic = defaultCharFormatting.FontItalic;
			rtfCharacterInfo.FontStrikeoutType = defaultCharFormatting.FontStrikeoutType;
			rtfCharacterInfo.FontUnderlineType = defaultCharFormatting.FontUnderlineType;
			rtfCharacterInfo.AllCaps = defaultCharFormatting.AllCaps;
			rtfCharacterInfo.UnderlineWordsOnly = defaultCharFormatting.UnderlineWordsOnly;
			rtfCharacterInfo.StrikeoutWordsOnly = defaultCharFormatting.StrikeoutWordsOnly;
			rtfCharacterInfo.ForeColor = defaultCharFormatting.ForeColor;
			rtfCharacterInfo.BackColor = defaultCharFormatting.BackColor;
			rtfCharacterInfo.StrikeoutColor = defaultCharFormatting.StrikeoutColor;
			rtfCharacterInfo.UnderlineColor = defaultCharFormatting.UnderlineColor;
			rtfCharacterInfo.Script = defaultCharFormatting.Script;
			// After the copy, the default code page is also restored.
			importer.SetCodePage(importer.DocumentProperties.DefaultCodePage);
		}
		/// <summary>
		/// Paragraph formatting is applied before the paragraph is inserted. \par, the CR/LF
		/// control symbols and any external caller use this same order.
		/// </summary>
		internal static void InsertParagraph(RtfImporter importer) {
			importer.ApplyParagraphFormatting();
			importer.DocumentManager.PieceTable.InsertParagraphCore(importer.Position);
		}
		#region Paragraph Keywords
		#region Alignment Keywords
		static void OnAlignLeftKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Alignment keywords write to the current destination's paragraph formatting, not to
			// the position's character formatting.
			importer.Destination.ParagraphFormattingInfo.Alignment = ParagraphAlignment.Left;
		}
		static void OnAlignCenterKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.Alignment = ParagraphAlignment.Center;
		}
		static void OnAlignRightKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.Alignment = ParagraphAlignment.Right;
		}
		static void OnAlignJustifyKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.Alignment = ParagraphAlignment.Justify;
		}
		#endregion
		static void OnLeftIndentKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Indents and spacings arrive in twips and are converted to document units before they
			// are stored.
			importer.Destination.ParagraphFormattingInfo.LeftIndent = Utils.Units.TwipsToDocuments(parameterValue);
		}
		static void OnRightIndentKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.RightIndent = Utils.Units.TwipsToDocuments(parameterValue);
		}
		/// <summary>
		/// The sign of the converted value picks the indent type. For example, \fi360 gives
		/// Indented with the converted 360, and \fi-360 gives Hanging with the negated converted
		/// value, so the stored amount is never negative. A zero result gives None with 0. The test
		/// runs after conversion, so a twip value that converts to 0 also gives None.
		/// </summary>
		static void OnFirstLineIndentKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			ParagraphFormattingInfo pInfo = importer.Destination.ParagraphFormattingInfo;
			int indent = Utils.Units.TwipsToDocuments(parameterValue);
			if (indent > 0) {
				pInfo.FirstLineIndentType = ParagraphFirstLineIndent.Indented;
				pInfo.FirstLineIndent = indent;
			}
			else if (indent < 0) {
				pInfo.FirstLineIndentType = ParagraphFirstLineIndent.Hanging;
				pInfo.FirstLineIndent = -indent;
			}
			else {
				pInfo.FirstLineIndentType = ParagraphFirstLineIndent.None;
				pInfo.FirstLineIndent = 0;
			}
		}
		static void OnSpacingBeforeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.SpacingBefore = Utils.Units.TwipsToDocuments(parameterValue);
		}
		static void OnSpacingAfterKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.SpacingAfter = Utils.Units.TwipsToDocuments(parameterValue);
		}
		static void OnAutoSpacingBeforeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Only a nonzero parameter zeroes the spacing; \sbauto0 leaves the existing
			// SpacingBefore as it was.
			if (parameterValue != 0)
				importer.Destination.ParagraphFormattingInfo.SpacingBefore = 0;
		}
		static void OnAutoSpacingAfterKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Same rule as \sbauto, applied to spacing after.
			if (parameterValue != 0)
				importer.Destination.ParagraphFormattingInfo.SpacingAfter = 0;
		}
		static void OnLineSpacingTypeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Stored raw, without unit conversion. Together with \slmult, this value is
			// interpreted by whatever reads RtfLineSpacingType later.
			importer.Destination.ParagraphFormattingInfo.RtfLineSpacingType = parameterValue;
		}
		static void OnLineSpacingMultiplierKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.RtfLineSpacingMultiplier = parameterValue;
		}
		static void OnHyphenateParagraphKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Only an explicit \hyphpar0 suppresses hyphenation; \hyphpar and \hyphpar1 both allow
			// it.
			if (hasParameter && parameterValue == 0)
				importer.Destination.ParagraphFormattingInfo.SuppressHyphenation = true;
			else
				importer.Destination.ParagraphFormattingInfo.SuppressHyphenation = false;
		}
		internal static void OnResetParagraphPropertiesKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Discards all pending paragraph settings at once, including alignment, indents,
			// spacing and the tab list, by installing a fresh info object. The method is internal
			// so code outside this class can trigger the same reset.
			importer.Destination.ParagraphFormattingInfo = new RtfParagraphFormattingInfo();
		}
		#region Unicode Keywords
		static void OnUnicodeCountKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.CharacterFormattingInfo.UnicodeCharacterByteCount = parameterValue;
		}
		static void OnUnicodeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			char ch = (char)(parameterValue & 0xFFFF);
			importer.ParseUnicodeChar(ch);
		}
		#endregion
		#region Tab Keywords
		static void OnTabKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// A tab is emitted as a literal '\t' character without decoding.
			importer.ParseCharWithoutDecoding('\t');
		}
		static void OnEmDashKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u2014');
		}
		static void OnEnDashKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u2013');
		}
		static void OnBulletKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u2022');
		}
		static void OnLeftSingleQuoteKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u2018');
		}
		static void OnRightSingleQuoteKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u2019');
		}
		static void OnLeftDoubleQuoteKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u201C');
		}
		static void OnRightDoubleQuoteKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding('\u201D');
		}
		static void OnEmSpaceKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// \emspace, \enspace and \qmspace all emit an ordinary space, so their different
			// widths are not kept.
			importer.ParseCharWithoutDecoding(' ');
		}
		static void OnEnSpaceKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding(' ');
		}
		static void OnQmSpaceKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.ParseCharWithoutDecoding(' ');
		}
		static void OnTabRightKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Tab kind and leader words only set pending values; they take effect when the
			// following \tx creates a tab.
			importer.Destination.ParagraphFormattingInfo.TabAlignment = TabAlignmentType.Right;
		}
		static void OnTabCenterKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabAlignment = TabAlignmentType.Center;
		}
		static void OnTabDecimalKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabAlignment = TabAlignmentType.Decimal;
		}
		static void OnTabLeaderDotsKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.Dots;
		}
		static void OnTabLeaderMiddleDotsKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.MiddleDots;
		}
		static void OnTabLeaderHyphensKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.Hyphens;
		}
		static void OnTabLeaderUnderlineKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.Underline;
		}
		static void OnTabLeaderThickLineKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.ThickLine;
		}
		static void OnTabLeaderEqualSignKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			importer.Destination.ParagraphFormattingInfo.TabLeader = TabLeaderType.EqualSign;
		}
		static void OnTabPositionKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Builds a tab from the pending alignment and leader at the converted position, then
			// resets both to Left and None. Each tab's modifiers must therefore come before its
			// own \tx. For example, \tqr\tldot\tx720 gives a right-aligned tab with dots at 720
			// twips, and a following \tx1440 gives a plain left tab. A \tx without a parameter
			// adds nothing but still clears the pending values.
			RtfParagraphFormattingInfo pInfo = importer.Destination.ParagraphFormattingInfo;
			if (hasParameter) {
				TabInfo tabInfo = new TabInfo(Utils.Units.TwipsToDocuments(parameterValue), pInfo.TabAlignment, pInfo.TabLeader);
				pInfo.Tabs.Add(tabInfo);
			}
			pInfo.TabAlignment = TabAlignmentType.Left;
			pInfo.TabLeader = TabLeaderType.None;
		}
		static void OnBarTabKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// No tab is added for a bar tab; only the pending alignment and leader are cleared, so
			// they do not leak into the next \tx.
			RtfParagraphFormattingInfo pInfo = importer.Destination.ParagraphFormattingInfo;
			pInfo.TabAlignment = TabAlignmentType.Left;
			pInfo.TabLeader = TabLeaderType.None;
		}
		static void OnDefaultTabKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// The default tab width is converted from twips and stored document-wide, not on the
			// paragraph.
			importer.DocumentProperties.DefaultTabWidth = Utils.Units.TwipsToDocuments(parameterValue);
		}
		#endregion
		#endregion
		#region Picture Keywords
		/// <summary>
		/// Empty on purpose: the group's content stays with this destination, so an inner \pict
		/// still reaches OnPictureKeyword.
		/// </summary>
		static void OnShapePictureKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
		}

		static void OnNonShapePictureKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Switching destinations keeps the group's content out of this destination's tables,
			// so the alternate picture RTF places in \nonshppict is not inserted.
			importer.Destination = new SkipDestination(importer);
		}
		static void OnShapeKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// Shape groups are handed to their own destination.
			importer.Destination = new ShapeDestination(importer);
		}
		#endregion
		#region Line Keywords
		static void OnLineBreakKeyword(RtfImporter importer, int parameterValue, bool hasParameter) {
			// \line emits U+000B, a line break inside the paragraph, unlike \par, which starts a
			// new paragraph.
			importer.ParseCharWithoutDecoding('\u000B');
		}
		#endregion
		#endregion

		/// <summary>
		/// Cached once per instance for ProcessChar, while the static handlers look the piece table
		/// up through the importer on each call.
		/// </summary>
		PieceTable pieceTable;

		public DefaultDestination(RtfImporter importer)
			: base(importer) {
			this.pieceTable = importer.DocumentManager.PieceTable;
		}
		/// <summary>
		/// Every instance returns the same static tables, so editing a table changes behavior for
		/// all DefaultDestination objects.
		/// </summary>
		protected override Hashtable ControlCharHT {
			get {
				return controlCharHT;
			}
		}
		protected override Hashtable KeywordHT {
			get {
				return keywordHT;
			}
		}
		public override void ProcessChar(char ch) {
			// Plain text is appended at the importer's position using the current character
			// formatting, with no FlushDecoder call first.
			this.pieceTable.AppendText(Importer.Position, ch);
		}
		protected override DestinationBase CreateClone() {
			// The clone is a fresh instance bound to the same importer, which also caches the
			// piece table again.
			return new DefaultDestination(Importer);
		}
	}
}
