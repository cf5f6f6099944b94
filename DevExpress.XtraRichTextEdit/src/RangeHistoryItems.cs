/*
 * Records and replays edits to a piece table's list of text ranges: inserting table, picture and
 * text ranges, splitting and joining text ranges, and changing character or paragraph formatting.
 * Each item stores the PieceTableIndex of the range it touches, and most also store a
 * ParagraphIndex. Redo applies the change to mgr.PieceTable.Ranges and Undo reverses it, and every
 * Undo and Redo here returns at once when the manager is null. Structural items follow the list
 * change with ResetMerging and RecalcParagraphsPositions, and Undo passes the negated arguments of
 * its Redo. The generic property items capture the range's old formatting indexes inside Redo, so
 * Undo depends on a Redo having run first.
 */
namespace DevExpress.XtraRichTextEdit {
	using System;
	using System.Drawing;
	using System.Diagnostics;
	using DevExpress.XtraRichTextEdit.Tables;
	#region InlineTableRangeInsertedHistoryItem
	/// <summary>
	/// Undoable insertion of a range that holds a TableCore; Table must be set before Redo, because
	/// Redo builds the new range from it.
	/// </summary>
	public class InlineTableRangeInsertedHistoryItem : TextRangeInsertedBaseHistoryItem {
		TableCore table;
		public override HistoryOperation Operation { get { return HistoryOperation.InsertInlineTableRange; } }
		public TableCore Table { get { return table; } set { table = value; } }
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Removes whatever range currently sits at PieceTableIndex, so the list must be in the
			// state Redo left it in.
			mgr.PieceTable.Ranges.RemoveAt(PieceTableIndex);
			mgr.PieceTable.ResetMerging();
			// Mirrors the (1, 1) that Redo passes.
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, -1, -1);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			// The paragraph is taken from the range that currently sits at PieceTableIndex, which
			// becomes the range right after the new one once Insert runs, so the inserted range
			// joins that range's paragraph.
			InlineTableRange range = new InlineTableRange(ranges[PieceTableIndex].Paragraph, Table);
			// Restores the text position that was recorded for the range, instead of deriving one
			// from its neighbours.
			range.StartIndex = StartIndex;
			ranges.Insert(PieceTableIndex, range);
			mgr.PieceTable.ResetMerging();
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, 1, 1);
		}
	}
	#endregion
	#region InlinePictureRangeInsertedHistoryItem
	public class InlinePictureRangeInsertedHistoryItem : TextRangeInsertedBaseHistoryItem {
		Image image;
		public override HistoryOperation Operation { get { return HistoryOperation.InsertInlinePictureRange; } }
		public Image Image { get { return image; } set { image = value; } }
		/// <summary>
		/// The item owns the Image and releases it only on an explicit dispose. The field is nulled
		/// so that a second Dispose call skips it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				if (disposing) {
					if (image != null) {
						image.Dispose();
						image = null;
					}
				}
			} finally {
				// Runs in finally so that the base cleanup still happens if Image.Dispose throws.
				base.Dispose(disposing);
			}
		}
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			mgr.PieceTable.Ranges.RemoveAt(PieceTableIndex);
			mgr.PieceTable.ResetMerging();
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, -1, -1);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			// The new range receives the item's own Image instance, the same object that Dispose
			// later releases.
			InlinePictureRange range = new InlinePictureRange(ranges[PieceTableIndex].Paragraph, this.image);
			range.StartIndex = StartIndex;
			ranges.Insert(PieceTableIndex, range);
			mgr.PieceTable.ResetMerging();
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, 1, 1);
		}
	}
	#endregion
	#region TextRangeInsertedHistoryItem
	public class TextRangeInsertedHistoryItem : TextRangeInsertedBaseHistoryItem {
		#region Fields
		/// <summary>
		/// Stays -1 until the creator sets it; Redo expects a positive length.
		/// </summary>
		int newLength = -1;
		#endregion
		public override HistoryOperation Operation { get { return HistoryOperation.InsertText; } }
		public int NewLength { get { return newLength; } set { newLength = value; } }
		/// <summary>
		/// Records the inserted range, this item and its index on the piece table. The cast
		/// requires the range to be a TextRange.
		/// </summary>
		void AfterInsertRange(DocumentManager mgr, TextRangeBase range, int rangeIndex) {
			mgr.PieceTable.LastInsertedRange = (TextRange)range;
			mgr.PieceTable.LastInsertedHistoryItem = this;
			mgr.PieceTable.LastInsertedRangeIndex = rangeIndex;
		}
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			mgr.PieceTable.Ranges.RemoveAt(PieceTableIndex);
			mgr.PieceTable.ResetMerging();
			// Passes -NewLength, where Redo passes +NewLength, and one range fewer.
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, -NewLength, -1);
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			// Debug.Assert is checked only in debug builds, so a release build goes on to build
			// the range with whatever NewLength holds.
			Debug.Assert(NewLength > 0);
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			// Unlike the inline items, the paragraph comes from Paragraphs[ParagraphIndex] rather
			// than from a neighbouring range.
			Paragraph paragraph = mgr.PieceTable.Paragraphs[ParagraphIndex];
			TextRange range = new TextRange(paragraph, StartIndex, NewLength);
			// Runs before Insert, so the indexes in ApplyFormattingToNewRange still refer to the
			// list without the new range.
			ApplyFormattingToNewRange(ranges, range);
			ranges.Insert(PieceTableIndex, range);
			mgr.PieceTable.RecalcParagraphsPositions(ParagraphIndex, NewLength, 1);
			// Called last, so the recorded index is the position the range actually holds after
			// Insert.
			AfterInsertRange(mgr, range, PieceTableIndex);
		}
		/// <summary>
		/// Copies formatting from the range that will precede the new one. A paragraph range there
		/// is skipped in favour of the range that will follow. Example: PieceTableIndex 5 with a
		/// TextRange at 4 inherits from 4; with a ParagraphRange at 4, prevIndex becomes 5, the
		/// range that will follow the new one. PieceTableIndex 0 starts from index 0 itself.
		/// Nothing is inherited when the chosen index is past the end or the range there is not a
		/// TextRange.
		/// </summary>
		void ApplyFormattingToNewRange(TextRangeCollection ranges, TextRange range) {
			int prevIndex = PieceTableIndex - 1;
			if (prevIndex < 0)
				prevIndex = 0;
			if (ranges[prevIndex] is ParagraphRange)
				prevIndex++;
			if (prevIndex < ranges.Count) {
				TextRange prevRange = ranges[prevIndex] as TextRange;
				if (prevRange != null)
					range.InheritStyleAndFormattingFrom(prevRange);
			}
		}
	}
	#endregion
	#region TextRangeSplittedHistoryItem
	/// <summary>
	/// Splits one text range at SplitOffset characters into two adjacent ranges; SplitOffset is -1
	/// until the creator sets it.
	/// </summary>
	public class TextRangeSplittedHistoryItem : TextRangeBaseHistoryItem {
		#region Fields
		int splitOffset = -1;
		#endregion
		public override HistoryOperation Operation { get { return HistoryOperation.SplitTextRange; } }
		public int SplitOffset { get { return splitOffset; } set { splitOffset = value; } }
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			PieceTable pieceTable = mgr.PieceTable;
			TextRangeCollection ranges = pieceTable.Ranges;
			TextRangeBase range = ranges[PieceTableIndex];
			TextRangeBase splittedRange = ranges[PieceTableIndex + 1];
			// Folds the second half back into the first. Example: halves of length 3 and 5 become
			// one range of length 8, and the second half is removed.
			range.Length += splittedRange.Length;
			ranges.RemoveAt(PieceTableIndex + 1);
			pieceTable.RecalcParagraphsPositions(ParagraphIndex, 0, -1);
			pieceTable.ResetMerging();
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			PieceTable pieceTable = mgr.PieceTable;
			TextRangeCollection ranges = pieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			TextRange newRange = new TextRange(range.Paragraph, range.StartIndex + this.SplitOffset, range.Length - this.SplitOffset);
			newRange.InheritStyleAndFormattingFrom(range);
			ranges.Insert(PieceTableIndex + 1, newRange);
			range.Length = this.SplitOffset;
			// The total text length is unchanged, so the second argument is 0; the third follows
			// the one extra range.
			pieceTable.RecalcParagraphsPositions(ParagraphIndex, 0, 1);
			pieceTable.ResetMerging();
		}
	}
	#endregion
	#region TextRangesJoinedHistoryItem
	/// <summary>
	/// Joins the text range at PieceTableIndex with the range after it. Undo splits them again at
	/// the length that Redo recorded.
	/// </summary>
	public class TextRangesJoinedHistoryItem : TextRangeBaseHistoryItem {
		#region Fields
		/// <summary>
		/// Written only by Redo, so Undo needs a prior Redo to know where to cut.
		/// </summary>
		int splitOffset = -1;
		#endregion
		public override HistoryOperation Operation { get { return HistoryOperation.JoinTextRanges; } }
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			PieceTable pieceTable = mgr.PieceTable;
			TextRangeCollection ranges = pieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			// The second range is rebuilt as starting right after the first in the text and with
			// the first range's style and formatting. Example: lengths 4 and 6 joined into 10
			// split back into 4 and a range at StartIndex + 4 with length 6.
			TextRange newRange = new TextRange(range.Paragraph, range.StartIndex + this.splitOffset, range.Length - this.splitOffset);
			newRange.InheritStyleAndFormattingFrom(range);
			ranges.Insert(PieceTableIndex + 1, newRange);
			range.Length = this.splitOffset;
			pieceTable.RecalcParagraphsPositions(ParagraphIndex, 0, 1);
			pieceTable.ResetMerging();
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			PieceTable pieceTable = mgr.PieceTable;
			TextRangeCollection ranges = pieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			TextRange removedRange = (TextRange)ranges[PieceTableIndex + 1];
			// Taken before Length grows, because afterwards the first range's own length is no
			// longer known.
			this.splitOffset = range.Length;
			ranges.RemoveAt(PieceTableIndex + 1);
			range.Length += removedRange.Length;
			pieceTable.RecalcParagraphsPositions(ParagraphIndex, 0, -1);
			pieceTable.ResetMerging();
		}
	}
	#endregion
	#region TextRangeChangePropertyHistoryItem
	/// <summary>
	/// Base for items that change one character property of a single text range. Redo saves the
	/// range's formatting indexes and then sets the new value, and Undo writes the saved indexes
	/// back.
	/// </summary>
	public abstract class TextRangeChangePropertyHistoryItem : TextRangeBaseHistoryItem {
		#region Fields
		int oldFormattingOptionsIndex = -1;
		int oldFormattingInfoIndex = -1;
		#endregion
		/// <summary>
		/// Implemented by each subclass to set its one property on the range; only this class's
		/// Redo calls it.
		/// </summary>
		protected abstract void AssignNewPropertyValue(TextRange range);
		public int OldFormattingOptionsIndex { get { return oldFormattingOptionsIndex; } set { oldFormattingOptionsIndex = value; } }
		public int OldFormattingInfoIndex { get { return oldFormattingInfoIndex; } set { oldFormattingInfoIndex = value; } }
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			// Restoring both indexes returns the range to its former formatting, whatever property
			// AssignNewPropertyValue changed.
			range.FormattingInfoIndex = OldFormattingInfoIndex;
			range.FormattingOptionsIndex = OldFormattingOptionsIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			// Must come before AssignNewPropertyValue, otherwise Undo would restore the new
			// formatting instead of the old.
			OldFormattingInfoIndex = range.FormattingInfoIndex;
			OldFormattingOptionsIndex = range.FormattingOptionsIndex;
			AssignNewPropertyValue(range);
		}
	}
	#endregion
	#region TextRangeChangeCharacterStyleHistoryItem
	/// <summary>
	/// Switches a text range to another character style and zeroes both of its formatting indexes.
	/// </summary>
	public class TextRangeChangeCharacterStyleHistoryItem : TextRangeChangePropertyHistoryItem {
		int oldStyleIndex = -1;
		int newStyleIndex = -1;
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeCharacterStyle; } }
		public int OldStyleIndex { get { return oldStyleIndex; } set { oldStyleIndex = value; } }
		public int NewStyleIndex { get { return newStyleIndex; } set { newStyleIndex = value; } }
		/// <summary>
		/// This Redo does not capture OldFormattingOptionsIndex or OldFormattingInfoIndex, so the
		/// creator must fill them and OldStyleIndex before Undo runs.
		/// </summary>
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			range.StyleIndex = OldStyleIndex;
			range.FormattingOptionsIndex = OldFormattingOptionsIndex;
			range.FormattingInfoIndex = OldFormattingInfoIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			TextRange range = (TextRange)ranges[PieceTableIndex];
			range.StyleIndex = NewStyleIndex;
			range.FormattingOptionsIndex = 0;
			range.FormattingInfoIndex = 0;
		}
		/// <summary>
		/// Left empty because the overridden Redo never calls it.
		/// </summary>
		protected override void AssignNewPropertyValue(TextRange range) {
		}
	}
	#endregion
	#region TextRangeChangeBooleanPropertyHistoryItem (abstract class)
	/// <summary>
	/// The Boolean, integer and colour bases only add a typed NewValue; each subclass's
	/// AssignNewPropertyValue writes it to its property.
	/// </summary>
	public abstract class TextRangeChangeBooleanPropertyHistoryItem : TextRangeChangePropertyHistoryItem {
		bool newValue;
		public bool NewValue { get { return newValue; } set { newValue = value; } }
	}
	#endregion
	#region TextRangeChangeIntegerPropertyHistoryItem (abstract class)
	public abstract class TextRangeChangeIntegerPropertyHistoryItem : TextRangeChangePropertyHistoryItem {
		int newValue;
		public int NewValue { get { return newValue; } set { newValue = value; } }
	}
	#endregion
	#region TextRangeChangeColorPropertyHistoryItem (abstract class)
	public abstract class TextRangeChangeColorPropertyHistoryItem : TextRangeChangePropertyHistoryItem {
		Color newValue;
		public Color NewValue { get { return newValue; } set { newValue = value; } }
	}
	#endregion
	#region TextRangeChangeFontNameHistoryItem
	/// <summary>
	/// Derives straight from the property base and keeps its own string NewValue, since there is no
	/// string base class.
	/// </summary>
	public class TextRangeChangeFontNameHistoryItem : TextRangeChangePropertyHistoryItem {
		string newValue;
		public string NewValue { get { return newValue; } set { newValue = value; } }
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontName; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontName = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeFontSizeHistoryItem
	public class TextRangeChangeFontSizeHistoryItem : TextRangeChangePropertyHistoryItem {
		int newValue;
		public int NewValue { get { return newValue; } set { newValue = value; } }
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontSize; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontSize = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeFontBoldHistoryItem
	public class TextRangeChangeFontBoldHistoryItem : TextRangeChangeBooleanPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontBold; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontBold = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeFontItalicHistoryItem
	public class TextRangeChangeFontItalicHistoryItem : TextRangeChangeBooleanPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontItalic; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontItalic = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeAllCapsHistoryItem
	public class TextRangeChangeAllCapsHistoryItem : TextRangeChangeBooleanPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeAllCaps; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.AllCaps = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeUnderlineWordsOnlyHistoryItem
	public class TextRangeChangeUnderlineWordsOnlyHistoryItem : TextRangeChangeBooleanPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeUnderlineWordsOnly; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.UnderlineWordsOnly = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeStrikeoutWordsOnlyHistoryItem
	public class TextRangeChangeStrikeoutWordsOnlyHistoryItem : TextRangeChangeBooleanPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeStrikeoutWordsOnly; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.StrikeoutWordsOnly = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeFontUnderlineTypeHistoryItem
	public class TextRangeChangeFontUnderlineTypeHistoryItem : TextRangeChangeIntegerPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontUnderlineType; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontUnderlineType = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeFontStrikeoutTypeHistoryItem
	public class TextRangeChangeFontStrikeoutTypeHistoryItem : TextRangeChangeIntegerPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeFontStrikeoutType; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.FontStrikeoutType = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeBackColorHistoryItem
	public class TextRangeChangeBackColorHistoryItem : TextRangeChangeColorPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeBackColor; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.BackColor = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeForeColorHistoryItem
	public class TextRangeChangeForeColorHistoryItem : TextRangeChangeColorPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeForeColor; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.ForeColor = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeStrikeoutColorHistoryItem
	public class TextRangeChangeStrikeoutColorHistoryItem : TextRangeChangeColorPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeStrikeoutColor; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.StrikeoutColor = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeUnderlineColorHistoryItem
	public class TextRangeChangeUnderlineColorHistoryItem : TextRangeChangeColorPropertyHistoryItem {
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeUnderlineColor; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.UnderlineColor = NewValue;
		}
	}
	#endregion
	#region TextRangeChangeScriptHistoryItem
	/// <summary>
	/// Script is the value that Redo assigns; the old value returns through the saved formatting
	/// indexes.
	/// </summary>
	public class TextRangeChangeScriptHistoryItem : TextRangeChangePropertyHistoryItem {
		CharacterFormattingScript script;
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeTextRangeScript; } }
		public CharacterFormattingScript Script { get { return script; } set { script = value; } }
		protected override void AssignNewPropertyValue(TextRange range) {
			range.Script = Script;
		}
	}
	#endregion
	#region ChangeParagraphStyleHistoryItem
	/// <summary>
	/// Changes only the StyleIndex of a paragraph range. The cast throws InvalidCastException if
	/// the range at PieceTableIndex is not a ParagraphRange.
	/// </summary>
	public class ChangeParagraphStyleHistoryItem : TextRangeBaseHistoryItem {
		int oldStyleIndex = -1;
		int newStyleIndex = -1;
		public override HistoryOperation Operation { get { return HistoryOperation.ChangeParagraphStyle; } }
		public int OldStyleIndex { get { return oldStyleIndex; } set { oldStyleIndex = value; } }
		public int NewStyleIndex { get { return newStyleIndex; } set { newStyleIndex = value; } }
		public override void Undo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			ParagraphRange range = (ParagraphRange)ranges[PieceTableIndex];
			range.StyleIndex = OldStyleIndex;
		}
		public override void Redo(DocumentManager mgr) {
			if (mgr == null)
				return;
			TextRangeCollection ranges = mgr.PieceTable.Ranges;
			ParagraphRange range = (ParagraphRange)ranges[PieceTableIndex];
			range.StyleIndex = NewStyleIndex;
		}
	}
	#endregion
}
