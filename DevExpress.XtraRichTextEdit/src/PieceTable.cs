/*
 * Keeps a document as a piece table. Every inserted character is appended to one growing buffer,
 * and an ordered list of ranges maps log positions onto that buffer. The ranges are grouped into
 * paragraphs, each closed by a ParagraphRange. An insertion either merges into the last inserted
 * range, or splits the range at the insertion point and adds a new range; later paragraphs are
 * then shifted. Formatting runs inside one history transaction: it finds the affected ranges,
 * splits them at the selection edges through undoable history items, modifies them and rejoins
 * neighbours that have become compatible.
 */
#region Using directives
using System;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using DevExpress.XtraRichTextEdit;
using DevExpress.XtraRichTextEdit.Layout;
using DevExpress.XtraRichTextEdit.Export.Rtf;
using DevExpress.XtraRichTextEdit.Utils;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraRichTextEdit.Tables.Native;
#endregion
namespace DevExpress.XtraRichTextEdit {
	#region PieceTable
	public class PieceTable {
		#region Fields
		public const char ParagraphMark = '\r';
		public const char Hyphen = '\u001F';
		public const char TabMark = '\t';
		public const char NonBreakingSpace = (char)160;
		public const char EmSpace = (char)8195;
		public const char EnSpace = (char)8194;
		public const char QmSpace = (char)8197;
		public const char LineBreak = '\u000B';
		public const char ObjectMark = (char)65532;
		TextRangeCollection ranges;
		ParagraphCollection paragraphs;
		/// <summary>
		/// Text is appended here in insertion order, not document order. Ranges read their
		/// characters back out of this buffer, so nothing already appended may be removed or moved.
		/// </summary>
		StringBuilder growBuffer;
		DocumentManager documentManager;
		TextInserter textInserter;
		ParagraphInserter paragraphInserter;
		/// <summary>
		/// Merge state for consecutive insertions. A value of -1 in the index and position fields,
		/// or a null range, means the next insertion cannot extend an earlier range.
		/// </summary>
		TextRange lastInsertedRange;
		TextRangeInsertedHistoryItem lastInsertedHistoryItem;
		int lastInsertedLogPosition = -1;
		int lastInsertedRangeIndex = -1;
		#endregion
		public PieceTable(DocumentManager mgr) {
			documentManager = mgr;
			growBuffer = new StringBuilder();
			ranges = new TextRangeCollection();
			paragraphs = new ParagraphCollection();
			textInserter = new TextInserter(this);
			paragraphInserter = new ParagraphInserter(this);
		}
		#region Properties
		internal TextRangeCollection Ranges { get { return ranges; } }
		public ParagraphCollection Paragraphs { get { return paragraphs; } }
		internal StringBuilder GrowBuffer { get { return growBuffer; } }
		public DocumentManager DocumentManager { get { return documentManager; } }
		internal TextRange LastInsertedRange { get { return lastInsertedRange; } set { lastInsertedRange = value; } }
		internal int LastInsertedRangeIndex { get { return lastInsertedRangeIndex; } set { lastInsertedRangeIndex = value; } }
		internal TextRangeInsertedHistoryItem LastInsertedHistoryItem { get { return lastInsertedHistoryItem; } set { lastInsertedHistoryItem = value; } }
		internal int LastInsertedLogPosition { get { return lastInsertedLogPosition; } set { lastInsertedLogPosition = value; } }
		#endregion
		internal string GetRangeText(int rangeIndex) {
			TextRangeBase range = Ranges[rangeIndex];
			return range.GetText(growBuffer);
		}
		internal string GetRangePlainText(int rangeIndex) {
			TextRangeBase range = Ranges[rangeIndex];
			return range.GetPlainText(growBuffer);
		}
		/// <summary>
		/// Reads from the single range at startPos.RangeIndex. The assertion only checks that both
		/// positions share a paragraph, so the caller must also make sure both lie in the same
		/// range.
		/// </summary>
		internal string GetTextFromSingleRange(FormatterPosition startPos, FormatterPosition endPos) {
			TextRangeBase range = Ranges[startPos.RangeIndex];
			Debug.Assert(ReferenceEquals(startPos.Paragraph, endPos.Paragraph));
			return range.GetText(growBuffer, startPos.Offset, endPos.Offset);
		}
		/// <summary>
		/// Across several ranges, the start range is read from startPos.Offset through its last
		/// character (Length - 1), the middle ranges are read whole, and the end range is read from
		/// 0 to endPos.Offset. For example, start (range 2, offset 3) and end (range 5, offset 1)
		/// read the tail of range 2, all of ranges 3 and 4, and the head of range 5.
		/// </summary>
		internal string GetPlainText(FormatterPosition startPos, FormatterPosition endPos) {
			TextRangeBase startRange = Ranges[startPos.RangeIndex];
			if (startPos.RangeIndex == endPos.RangeIndex)
				return startRange.GetPlainText(growBuffer, startPos.Offset, endPos.Offset);
			StringBuilder result = new StringBuilder();
			result.Append(startRange.GetPlainText(growBuffer, startPos.Offset, startRange.Length - 1));
			for (int i = endPos.RangeIndex, j = startPos.RangeIndex + 1; j < i; j++)
				result.Append(GetRangePlainText(j));
			TextRangeBase endRange = Ranges[endPos.RangeIndex];
			result.Append(endRange.GetPlainText(growBuffer, 0, endPos.Offset));
			return result.ToString();
		}
		/// <summary>
		/// Clears the merge state, so the next insertion creates its own range.
		/// LastInsertedHistoryItem is left as it is.
		/// </summary>
		internal void ResetMerging() {
			lastInsertedLogPosition = -1;
			lastInsertedRange = null;
			lastInsertedRangeIndex = -1;
		}
		#region NEW
		/// <summary>
		/// LogPositionEnd is inclusive: a start of 10 with a length of 5 gives 14. StartPosition is
		/// the first log position of the start range, and EndPosition is the last log position of
		/// the end range.
		/// </summary>
		internal RangeInfo FindRangeInfo(int logPositionStart, int length) {
			RangeInfo rinfo = new RangeInfo();
			rinfo.StartParagraphIndex = documentManager.FindParagraphIndex(logPositionStart);
			int startRangeIndex;
			rinfo.StartPosition = FindRangeStartPosition(Paragraphs[rinfo.StartParagraphIndex], logPositionStart, out startRangeIndex);
			rinfo.StartRangeIndex = startRangeIndex;
			rinfo.LogPositionEnd = logPositionStart + length - 1;
			rinfo.EndParagraphIndex = documentManager.FindParagraphIndex(rinfo.LogPositionEnd);
			int endRangeIndex;
			rinfo.EndPosition = FindRangeEndPosition(Paragraphs[rinfo.EndParagraphIndex], rinfo.LogPositionEnd, out endRangeIndex);
			rinfo.EndRangeIndex = endRangeIndex;
			return rinfo;
		}
		/// <summary>
		/// Walks the paragraph's ranges, adding up their lengths from paragraph.LogPosition, and
		/// returns the start of the range that contains logPosition. With a paragraph at 100 and
		/// range lengths 4, 6 and 1, position 107 falls in 104..109, so this returns 104 and the
		/// second range's index. A position outside the paragraph throws.
		/// </summary>
		internal int FindRangeStartPosition(Paragraph paragraph, int logPosition, out int rangeIndex) {
			int rangeStartPos = paragraph.LogPosition;
			for (int index = paragraph.StartRangeIndex; index <= paragraph.EndRangeIndex; index++) {
				TextRangeBase range = ranges[index];
				int rangeEndPos = rangeStartPos + range.Length;
				if (logPosition >= rangeStartPos && logPosition < rangeEndPos) {
					rangeIndex = index;
					return rangeStartPos;
				}
				rangeStartPos = rangeEndPos;
			}
			Exceptions.ThrowArgumentException("logPosition", logPosition);
			rangeIndex = -1;
			return -1;
		}
		/// <summary>
		/// Works like FindRangeStartPosition but returns the last position of the containing range
		/// (rangeEndPos - 1).
		/// </summary>
		internal int FindRangeEndPosition(Paragraph paragraph, int logPosition, out int rangeIndex) {
			int rangeStartPos = paragraph.LogPosition;
			for (int index = paragraph.StartRangeIndex; index <= paragraph.EndRangeIndex; index++) {
				TextRangeBase range = ranges[index];
				int rangeEndPos = rangeStartPos + range.Length;
				if (logPosition >= rangeStartPos && logPosition < rangeEndPos) {
					rangeIndex = index;
					return rangeEndPos - 1;
				}
				rangeStartPos = rangeEndPos;
			}
			// After the loop, rangeStartPos is the paragraph's end. A position at or past that end
			// throws. A position before the paragraph start falls through and resolves to the
			// paragraph's last range and last position.
			if (logPosition >= rangeStartPos)
				Exceptions.ThrowArgumentException("logPosition", logPosition);
			rangeIndex = paragraph.EndRangeIndex;
			return rangeStartPos - 1;
		}
		#endregion
		/// <summary>
		/// Resets the buffer to a single paragraph mark and builds paragraph 0, whose one range
		/// (index 0) is its ParagraphRange. This gives a paragraph of length 1 that ends in its
		/// mark, the shape the other methods rely on.
		/// </summary>
		internal void InsertFirstParagraph() {
			growBuffer = new StringBuilder();
			growBuffer.Append(ParagraphMark);
			Paragraph paragraph = new Paragraph(documentManager);
			paragraph.EndRangeIndex = 0;
			paragraph.StartRangeIndex = 0;
			paragraph.Length = 1;
			paragraph.LogPosition = 0;
			paragraph.Index = 0;
			this.Paragraphs.Add(paragraph);
			ParagraphRange range = new ParagraphRange(paragraph);
			this.Ranges.Add(range);
		}
		#region Insert
		/// <summary>
		/// Callers append the new characters to growBuffer before calling. On a merge, the last
		/// inserted range absorbs the text, so only lengths and positions shift (range delta 0).
		/// Otherwise the target range is split, if needed, so the insertion lands on a range
		/// boundary.
		/// </summary>
		int InsertObjectCore(ObjectInserter inserter, int paragraphIndex, int logPosition) {
			if (inserter.CanMerge(logPosition)) {
				inserter.Merge(logPosition);
				RecalcParagraphsPositions(paragraphIndex, inserter.TextLength, 0);
				return LastInsertedRangeIndex;
			}
			Paragraph paragraph = Paragraphs[paragraphIndex];
			int rangeStartIndex;
			int rangeStartPosition = FindRangeStartPosition(paragraph, logPosition, out rangeStartIndex);
			int insertionRangeIndex;
			if (logPosition == rangeStartPosition)
				insertionRangeIndex = rangeStartIndex;
			else {
				SplitTextRange(paragraph.Index, rangeStartIndex, logPosition - rangeStartPosition);
				insertionRangeIndex = rangeStartIndex + 1;
			}
			inserter.PerformInsert(paragraph, insertionRangeIndex, logPosition);
			return insertionRangeIndex;
		}
		internal void InsertParagraphCore(InputPosition pos) {
			int insertionRange = InsertParagraphCore(pos.ParagraphIndex, pos.LogPosition);
			ParagraphRange range = (ParagraphRange)Ranges[insertionRange];
			Paragraph paragraph = range.Paragraph;
			// A length of 1 means the paragraph holds only its mark. Its ParagraphRange then gets
			// a new style built from the typing formatting at pos, so the empty paragraph keeps
			// that formatting. Each such insertion adds another entry to Styles.
			if (paragraph.Length <= 1) {
				Style style = new Style(this.DocumentManager);
				style.CharacterStyle.FontBold = pos.CharacterFormattingInfo.FontBold;
				style.CharacterStyle.FontItalic = pos.CharacterFormattingInfo.FontItalic;
				style.CharacterStyle.AllCaps = pos.CharacterFormattingInfo.AllCaps;
				style.CharacterStyle.UnderlineWordsOnly = pos.CharacterFormattingInfo.UnderlineWordsOnly;
				style.CharacterStyle.StrikeoutWordsOnly = pos.CharacterFormattingInfo.StrikeoutWordsOnly;
				style.CharacterStyle.FontName = pos.CharacterFormattingInfo.FontName;
				style.CharacterStyle.FontSize = pos.CharacterFormattingInfo.FontSize;
				style.CharacterStyle.FontUnderlineType = pos.CharacterFormattingInfo.FontUnderlineType;
				style.CharacterStyle.FontStrikeoutType = pos.CharacterFormattingInfo.FontStrikeoutType;
				style.CharacterStyle.ForeColor = pos.CharacterFormattingInfo.ForeColor;
				style.CharacterStyle.BackColor = pos.CharacterFormattingInfo.BackColor;
				style.CharacterStyle.UnderlineColor = pos.CharacterFormattingInfo.UnderlineColor;
				style.CharacterStyle.StrikeoutColor = pos.CharacterFormattingInfo.StrikeoutColor;
				style.CharacterStyle.Script = pos.CharacterFormattingInfo.Script;
				int styleIndex = this.DocumentManager.Styles.Add(style);
				range.StyleIndex = styleIndex;
			}
			// The mark takes one log position and starts a new paragraph, so the caller's position
			// moves past both.
			pos.LogPosition += 1;
			pos.ParagraphIndex += 1;
		}
		internal int InsertParagraphCore(int paragraphIndex, int logPosition) {
			growBuffer.Append(ParagraphMark);
			return InsertObjectCore(paragraphInserter, paragraphIndex, logPosition);
		}
		internal void InsertInlineImageCore(int paragraphIndex, int logPosition, Image image) {
			growBuffer.Append(ObjectMark);
			InlinePictureInserter inserter = new InlinePictureInserter(this, image);
			InsertObjectCore(inserter, paragraphIndex, logPosition);
		}
		internal void InsertInlineTableCore(int paragraphIndex, int logPosition, DevExpress.XtraRichTextEdit.Tables.TableCore table) {
			growBuffer.Append(ObjectMark);
			InlineTableInserter inserter = new InlineTableInserter(this, table);
			InsertObjectCore(inserter, paragraphIndex, logPosition);
		}
		internal int InsertTextCore(int paragraphIndex, int logPosition, string text) {
			growBuffer.Append(text);
			this.textInserter.TextLength = text.Length;
			return InsertObjectCore(textInserter, paragraphIndex, logPosition);
		}
		internal int InsertTextCore(int paragraphIndex, int logPosition, char text) {
			growBuffer.Append(text);
			this.textInserter.TextLength = 1;
			return InsertObjectCore(textInserter, paragraphIndex, logPosition);
		}
		internal void InsertTextCore(InputPosition pos, string text) {
			// A merge into the last range is allowed only when that range's formatting matches
			// pos. Otherwise the merge state is cleared, so the text gets its own range before the
			// formatting is applied to LastInsertedRange.
			if (textInserter.CanMerge(pos.LogPosition)) {
				if (!LastInsertedRange.MatchFormatting(pos.CharacterFormattingInfo))
					ResetMerging();
			}
			InsertTextCore(pos.ParagraphIndex, pos.LogPosition, text);
			LastInsertedRange.ApplyFormatting(pos.CharacterFormattingInfo);
			pos.LogPosition += text.Length;
		}
		internal void AppendText(InputPosition pos, char ch) {
			// Wraps the character in a string so that it goes through the same merge and
			// formatting path as text.
			InsertTextCore(pos, new string(ch, 1));
		}
		internal void AppendImage(InputPosition pos, Image image) {
			InsertInlineImageCore(pos.ParagraphIndex, pos.LogPosition, image);
			// An inline image occupies exactly one ObjectMark character.
			pos.LogPosition += 1;
		}
		#endregion
		/// <summary>
		/// Paragraph from grows by deltaLength and deltaRangeIndex. Every later paragraph moves its
		/// log position and range indices. For example, inserting 5 characters as one new range
		/// into paragraph 2 adds 5 to its Length and 1 to its EndRangeIndex, then adds 5 to each
		/// later LogPosition and shifts later range indices by 1.
		/// </summary>
		internal void RecalcParagraphsPositions(int from, int deltaLength, int deltaRangeIndex) {
			Paragraphs[from].Length += deltaLength;
			Paragraphs[from].EndRangeIndex += deltaRangeIndex;
			int count = Paragraphs.Count;
			for (int i = from + 1; i < count ; ++i) {
				Paragraph paragraph = Paragraphs[i];
				paragraph.LogPosition += deltaLength;
				paragraph.ShiftRangeIndex(deltaRangeIndex);
			}
		}
		/// <summary>
		/// Adds deltaIndex to the Index of paragraph from and of every paragraph after it.
		/// </summary>
		internal void RecalcParagraphsIndexes(int from, int deltaIndex) {
			int count = Paragraphs.Count;
			for (int i = from; i < count; i++)
				Paragraphs[i].Index += deltaIndex;
		}
		#region Format
		internal void ApplyCharacterStyleCore(int logPositionStart, int length, RangePropertyModifier modifier) {
			// The splits, style changes and joins all go into one history transaction.
			using (HistoryTransaction transaction = new HistoryTransaction(documentManager.History)) {
				RangeInfo rinfo = ObtainAffectedRangeInfo(logPositionStart, length);
				// Skips the style change when the located ranges form an empty or inverted span.
				if (rinfo.StartRangeIndex >= 0 && rinfo.EndRangeIndex >= rinfo.StartRangeIndex) {
					ChangeCharacterStyle(rinfo, modifier);
					TryToJoinRanges(rinfo);
				}
			}
		}
		/// <summary>
		/// Every paragraph that the span touches, even in part, gets the modifier as a whole.
		/// </summary>
		internal void ApplyParagraphStyleCore(int logPositionStart, int length, RangePropertyModifier modifier) {
			using (HistoryTransaction transaction = new HistoryTransaction(documentManager.History)) {
				RangeInfo rinfo = FindRangeInfo(logPositionStart, length);
				for (int i = rinfo.StartParagraphIndex; i <= rinfo.EndParagraphIndex; ++i)
					ChangeParagraphStyle(Paragraphs[i], modifier);
			}
		}
		/// <summary>
		/// Only the closing ParagraphRange receives the modifier. The paragraph's other ranges are
		/// passed through ResetCharacterStyle.
		/// </summary>
		void ChangeParagraphStyle(Paragraph paragraph, RangePropertyModifier modifier) {
			modifier.ModifyParagraph(documentManager, (ParagraphRange)Ranges[paragraph.EndRangeIndex], paragraph.EndRangeIndex);
			for (int i = paragraph.StartRangeIndex; i < paragraph.EndRangeIndex; ++i)
				ResetCharacterStyle((TextRange)Ranges[i], i);
		}
		/// <summary>
		/// Splits at the end before the start. A start split inserts a range that shifts every
		/// later index by one; splitting the end first keeps EndRangeIndex valid without
		/// correction.
		/// </summary>
		internal RangeInfo ObtainAffectedRangeInfo(int logPositionStart, int length) {
			RangeInfo rinfo = FindRangeInfo(logPositionStart, length);
			if (rinfo.EndPosition != rinfo.LogPositionEnd)
				SplitTextRange(rinfo.EndParagraphIndex, rinfo.EndRangeIndex, (Ranges[rinfo.EndRangeIndex].Length - (rinfo.EndPosition - rinfo.LogPositionEnd)));
			if (rinfo.StartPosition != logPositionStart) {
				// With StartPosition 10 and a start at 13, the split is at offset 3. The selection
				// now begins in the second half, and every later range, including the end range,
				// moves up by one index.
				SplitTextRange(rinfo.StartParagraphIndex, rinfo.StartRangeIndex, logPositionStart - rinfo.StartPosition);
				rinfo.StartRangeIndex += 1;
				rinfo.EndRangeIndex += 1;
			}
			return rinfo;
		}
		internal void TryToJoinRanges(RangeInfo rinfo) {
			for (int i = rinfo.StartParagraphIndex; i <= rinfo.EndParagraphIndex; ++i)
				TryToJoinRanges(Paragraphs[i], rinfo);
		}
		/// <summary>
		/// Walks downward so that each join, which removes a range, does not shift the indices
		/// still to be visited. The bounds keep within the selection and exclude the paragraph's
		/// closing ParagraphRange. For ranges 5..9 (9 is the mark) and a selection of 6..12, this
		/// gives from 8 and to 6, so the pairs (7,8) and then (6,7) are tried.
		/// </summary>
		void TryToJoinRanges(Paragraph paragraph, RangeInfo rinfo) {
			int from = Math.Min(rinfo.EndRangeIndex, paragraph.EndRangeIndex - 1);
			int to = Math.Max(rinfo.StartRangeIndex, paragraph.StartRangeIndex);
			for (int i = from; i > to; i--) {
				if (Ranges[i - 1].CanJoinWith(Ranges[i]))
					JoinTextRanges(paragraph.Index, i - 1);
			}
		}
		void ChangeCharacterStyle(RangeInfo rinfo, RangePropertyModifier modifier) {
			for (int i = rinfo.StartParagraphIndex; i <= rinfo.EndParagraphIndex; ++i)
				ChangeCharacterStyle(rinfo, Paragraphs[i], modifier);
		}
		void ChangeCharacterStyle(RangeInfo rinfo, Paragraph paragraph, RangePropertyModifier modifier) {
			// Uses the same bounds as TryToJoinRanges, which leave out the ParagraphRange, so only
			// the ranges before the mark are cast to TextRange.
			int from = Math.Min(rinfo.EndRangeIndex, paragraph.EndRangeIndex - 1);
			int to = Math.Max(rinfo.StartRangeIndex, paragraph.StartRangeIndex);
			for (int i = to; i <= from; i++)
				modifier.ModifyTextRange(documentManager, (TextRange)Ranges[i], i);
		}
		void ResetCharacterStyle(TextRange range, int rangeIndex) {
			RangeCharacterStyleModifier modifier = new RangeCharacterStyleModifier(-1);
			modifier.ModifyTextRange(documentManager, range, rangeIndex);
		}
		void JoinTextRanges(int paragraphIndex, int firstRangeIndex) {
			// The item is added to History first, and its Redo then performs the join, so the edit
			// and its later replay run the same code.
			TextRangesJoinedHistoryItem joinHistoryItem = new TextRangesJoinedHistoryItem();
			joinHistoryItem.PieceTableIndex = firstRangeIndex;
			joinHistoryItem.ParagraphIndex = paragraphIndex;
			documentManager.History.Add(joinHistoryItem);
			joinHistoryItem.Redo(documentManager);
		}
		internal void SplitTextRange(int paragraphIndex, int where, int offset) {
			// The offset must lie strictly inside the range, because 0 or Length would leave an
			// empty piece. Callers compare positions before splitting for this reason.
			Debug.Assert(0 < offset && offset < Ranges[where].Length);
			TextRangeSplittedHistoryItem splitHistoryItem = new TextRangeSplittedHistoryItem();
			splitHistoryItem.PieceTableIndex = where;
			splitHistoryItem.SplitOffset = offset;
			splitHistoryItem.ParagraphIndex = paragraphIndex;
			documentManager.History.Add(splitHistoryItem);
			splitHistoryItem.Redo(documentManager);
		}
		public void SetFont(int logPositionStart, int length, Font font) {
			RangeFontModifier modifier = new RangeFontModifier(font);
			ApplyCharacterFormatting(logPositionStart, length, modifier);
		}
		public void SetForeColor(int logPositionStart, int length, Color foreColor) {
			RangeForeColorModifier modifier = new RangeForeColorModifier(foreColor);
			ApplyCharacterFormatting(logPositionStart, length, modifier);
		}
		public void SetBackColor(int logPositionStart, int length, Color backColor) {
			RangeBackColorModifier modifier = new RangeBackColorModifier(backColor);
			ApplyCharacterFormatting(logPositionStart, length, modifier);
		}
		internal void ApplyCharacterFormatting(int logPositionStart, int length, RangePropertyModifier modifier) {
			// Rejects a negative start and a length of zero or less. A length of 0 would make
			// LogPositionEnd fall one position before the start.
			if (logPositionStart < 0)
				Exceptions.ThrowArgumentException("logPositionStart", logPositionStart);
			if (length <= 0)
				Exceptions.ThrowArgumentException("length", length);
			ApplyCharacterStyleCore(logPositionStart, length, modifier);
		}
		public void ApplyCharacterStyle(int logPositionStart, int length, int styleIndex) {
			if (logPositionStart < 0)
				Exceptions.ThrowArgumentException("logPositionStart", logPositionStart);
			if (length <= 0)
				Exceptions.ThrowArgumentException("length", length);
			RangeCharacterStyleModifier modifier = new RangeCharacterStyleModifier(styleIndex);
			ApplyCharacterStyleCore(logPositionStart, length, modifier);
		}
		public void ApplyParagraphStyle(int logPositionStart, int length, int styleIndex) {
			if (logPositionStart < 0)
				Exceptions.ThrowArgumentException("logPositionStart", logPositionStart);
			if (length <= 0)
				Exceptions.ThrowArgumentException("length", length);
			RangeCharacterStyleModifier modifier = new RangeCharacterStyleModifier(styleIndex);
			// The same style modifier is applied either to whole paragraphs or to the selected
			// characters, depending on the span.
			if (ShouldApplyStyleToParagraphs(logPositionStart, length))
				ApplyParagraphStyleCore(logPositionStart, length, modifier);
			else
				ApplyCharacterStyleCore(logPositionStart, length, modifier);
		}
		/// <summary>
		/// Returns true when the span crosses paragraphs, or when it starts at the paragraph's
		/// first text range and ends on the mark or exactly at the end of the range before the
		/// mark. For "abc\r" at 0, (0,3) and (0,4) return true, while (1,2) returns false.
		/// </summary>
		internal bool ShouldApplyStyleToParagraphs(int logPositionStart, int length) {
			RangeInfo info = FindRangeInfo(logPositionStart, length);
			TextRangeBase startRange = Ranges[info.StartRangeIndex];
			TextRangeBase endRange = Ranges[info.EndRangeIndex];
			if (!ReferenceEquals(startRange.Paragraph, endRange.Paragraph))
				return true;
			// A range counts as first in its paragraph when it is range 0 or directly follows
			// another paragraph's ParagraphRange.
			bool startRangeIsFirstTextRangeOfParagraph = info.StartRangeIndex == 0 || (Ranges[info.StartRangeIndex - 1] as ParagraphRange) != null;
			if (startRangeIsFirstTextRangeOfParagraph) {
				if (info.StartPosition == logPositionStart) {
					if (endRange as ParagraphRange != null)
						return true;
					else {
						// The end range is not a ParagraphRange here, and every paragraph ends in
						// one, so EndRangeIndex + 1 is a valid index.
						bool endRangeIsLastTextRangeOfParagraph = info.EndPosition == info.LogPositionEnd &&
							Ranges[info.EndRangeIndex + 1] as ParagraphRange != null;
						if (endRangeIsLastTextRangeOfParagraph)
							return true;
					}
				}
			}
			return false;
		}	   
		#endregion
	}
	#endregion
}
