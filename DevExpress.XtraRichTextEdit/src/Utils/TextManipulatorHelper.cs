/*
 * Reads and replaces a piece table's whole content as plain text split on CRLF. GetText reads
 * everything from the first range up to the last one and drops the final two characters.
 * SetTextLines clears the paragraphs and ranges, starts a new first paragraph, and writes the
 * lines with a paragraph break between each pair. Edits run with the history cleared and switched,
 * and normal history is restored in a finally block even if an edit throws.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit.Utils {
	#region TextManipulatorHelper
	public sealed class TextManipulatorHelper {
		TextManipulatorHelper() {
		}
		static FormatterPosition CreateFormatterPosition(int rangeIndex, int offset) {
			FormatterPosition result = new FormatterPosition();
			result.RangeIndex = rangeIndex;
			result.Offset = offset;
			return result;
		}
		public static string[] GetTextLines(PieceTable table) {
			// The text is split on CRLF only, so a lone CR or LF stays inside a line.
			return Regex.Split(GetText(table), "\r\n");
		}
		public static string GetText(PieceTable table) {
			FormatterPosition startPosition = TextManipulatorHelper.CreateFormatterPosition(0, 0);
			FormatterPosition endPosition = TextManipulatorHelper.CreateFormatterPosition(table.Ranges.Count - 1, 0);
			string text = table.GetPlainText(startPosition, endPosition);
			// Text shorter than two characters gives an empty string. Otherwise the last two
			// characters are removed.
			if (text.Length < 2)
				return string.Empty;
			else
				return text.Substring(0, text.Length-2);
		}
		public static void SetText(PieceTable table, string text) {
			string[] lines = Regex.Split(text, "\r\n");
			SetTextLines(table, lines);
		}
		public static void SetTextForeColor(PieceTable table, Color foreColor) {
			table.DocumentManager.History.Clear();
			table.DocumentManager.SwitchToEmptyHistory();
			try {
				TextRangeCollection ranges = table.Ranges;
				int count = ranges.Count;
				for (int i = 0; i < count; i++) {
					// Ranges that are not TextRange are skipped.
					TextRange range = ranges[i] as TextRange;
					if (range != null)
						range.ForeColor = foreColor;
				}
			} finally {
				table.DocumentManager.SwitchToNormalHistory();
			}
		}
		public static void SetTextLines(PieceTable table, string[] lines) {
			table.DocumentManager.History.Clear();
			table.DocumentManager.SwitchToEmptyHistory();
			try {
				SetTextLinesCore(table, lines);
			} finally {
				table.DocumentManager.SwitchToNormalHistory();
			}
		}
		static void SetTextLinesCore(PieceTable table, string[] lines) {
			int length = lines.Length;
			table.Paragraphs.Clear();
			table.Ranges.Clear();
			table.InsertFirstParagraph();
			table.ResetMerging();
			int lastIndex = length - 1;
			// Regex.Split always returns at least one element, so this early return only happens
			// when SetTextLines is given an empty array. In that case only the first paragraph
			// remains.
			if (lastIndex < 0)
				return;
			InputPosition position = new InputPosition(table.DocumentManager, table.Ranges[0].FormattingInfo);
			// A paragraph is inserted after every line except the last, so ["a","b"] becomes a,
			// then a break, then b.
			for (int i = 0; i < lastIndex; i++) {
				InsertTextLine(table, position, lines[i]);
				table.InsertParagraphCore(position);
			}
			InsertTextLine(table, position, lines[lastIndex]);
		}
		static void InsertTextLine(PieceTable table, InputPosition pos, string text) {
			// Null or empty lines insert no text, but they still get their paragraph break.
			if (text != null && text.Length > 0)
				table.InsertTextCore(pos, text);
		}
	}
	#endregion
}
