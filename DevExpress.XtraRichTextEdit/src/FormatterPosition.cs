using System.Diagnostics;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region ColumnsController
	public class ColumnsController {
		public virtual Column GetNextColumn(Column column) {
			return null;
		}
	}
	#endregion
	public class FormatterPosition {
		int rangeIndex;
		int offset;
		public int Offset { get { return offset; } set { offset = value; } }
		public virtual int RangeIndex { get { return rangeIndex; } set { rangeIndex = value; } }
		public bool AreEqual(FormatterPosition pos) {
			return pos.Offset == Offset && pos.RangeIndex == RangeIndex;
		}
	}
	public class ParagraphIterator : FormatterPosition {
		PieceTable table;
        Paragraph paragraph;
        int maxOffset;
		int rangeStartIndex;
		int endRangeIndex;
		public ParagraphIterator(Paragraph paragraph, PieceTable table) {
			if (paragraph == null)
				Exceptions.ThrowArgumentException("paragraph", paragraph);
			if (table == null)
				Exceptions.ThrowArgumentException("table", table);
			this.paragraph = paragraph;
			this.table = table;
			endRangeIndex = paragraph.EndRangeIndex;
			SetRangeIndex(paragraph.StartRangeIndex);
		}
        public override int RangeIndex { 
			get { return base.RangeIndex; } 
			set {
				if (RangeIndex == value)
					return;
				SetRangeIndex(value);
			} 
		}
		void SetRangeIndex(int rangeIndex) {
			base.RangeIndex = rangeIndex;
			TextRangeBase range = table.Ranges[RangeIndex];
			maxOffset = range.Length - 1;
			rangeStartIndex = range.StartIndex;
		}
		public void SetPosition(FormatterPosition pos) {
			if (pos == null)
				Exceptions.ThrowArgumentException("pos", pos);
			SetPosition(pos.RangeIndex, pos.Offset);
		}
		public virtual void SetPosition(int rangeIndex, int offset) {
			RangeIndex = rangeIndex;
			Offset = offset;
		}
		public virtual bool IsEnd { get { return RangeIndex >= endRangeIndex; } }
		public virtual char CurrentChar {
			get {
#if DEBUG
				if (Offset > maxOffset)
					Debug.Assert(Offset <= maxOffset);
#endif
				return table.GrowBuffer[rangeStartIndex + Offset];
			}
		}
		internal PieceTable PieceTable { get { return table; } }
		internal Paragraph Paragraph { get { return paragraph; } }
		public virtual ParagraphIteratorResult Next() {
			if (Offset < maxOffset) {
				Offset++;
				return ParagraphIteratorResult.Success;
			}
			else if (RangeIndex < paragraph.EndRangeIndex) {
				RangeIndex++;
				Offset = 0;
				return IsEnd ? ParagraphIteratorResult.EndParagraph : ParagraphIteratorResult.Success;
			}
			else
				return ParagraphIteratorResult.Finished;
		}
		public FormatterPosition GetCurrentPosition() {
			FormatterPosition result = new FormatterPosition();
			result.RangeIndex = RangeIndex;
			result.Offset = Offset;
			return result;
		}
		public FormatterPosition GetPreviousPosition() { 
			FormatterPosition result = new FormatterPosition();
			if(Offset == 0) {
				result.RangeIndex = RangeIndex - 1;
				result.Offset = table.Ranges[result.RangeIndex].Length - 1;
			} 
			else {
				result.RangeIndex = RangeIndex;
				result.Offset = Offset - 1;
			}
			return result;
		}
	}
}
