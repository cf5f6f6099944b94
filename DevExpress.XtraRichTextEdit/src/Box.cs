/*
 * Represents laid-out document fragments. Each box covers a start and end position in the piece
 * table and carries pixel bounds. Text and font are looked up through the range that the start
 * position points to. Each concrete box reports whether it is visible, can produce a new empty
 * instance of its own type, and hands itself to the matching method of an IBoxExporter. Baseline
 * metrics come from the start range's font, except that inline pictures sit entirely above the
 * baseline.
 */
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit {
	#region FormatterRangeInfo
	public class FormatterRangeInfo {
		FormatterPosition startPos;
		FormatterPosition endPos;
		public FormatterPosition StartPos {
			get { return startPos; }
			set { startPos = value; }
		}
		public FormatterPosition EndPos {
			get { return endPos; }
			set { endPos = value; }
		}
		/// <summary>
		/// Passes both positions to the piece table. HyphenBox overrides this and ignores them.
		/// </summary>
		public virtual string GetText(PieceTable table) {
			return table.GetTextFromSingleRange(startPos, endPos);
		}
		/// <summary>
		/// Only startPos.RangeIndex picks the range and endPos is never consulted, so startPos must
		/// be assigned before this or font lookups are called.
		/// </summary>
		protected internal TextRangeBase GetRange(DocumentManager documentManager) {
			return documentManager.PieceTable.Ranges[startPos.RangeIndex];
		}
		/// <summary>
		/// Maps the range's FontCacheIndex into the document manager's font cache.
		/// </summary>
		public virtual FontInfo GetFontInfo(DocumentManager documentManager) {
			return documentManager.FontCache[GetRange(documentManager).FontCacheIndex];
		}
	}
	#endregion
	#region Box
	public abstract class Box : FormatterRangeInfo {
		Rectangle bounds;
		public abstract bool IsVisible { get; }
		/// <summary>
		/// Returns a fresh box of the same concrete type. Positions and bounds are not carried
		/// over.
		/// </summary>
		public abstract Box CreateBox();
		/// <summary>
		/// Double dispatch: each subclass calls the exporter method for its own kind of box.
		/// </summary>
		public abstract void ExportTo(IBoxExporter exporter);
		public Rectangle Bounds { 
			get { return bounds; } 
			set { bounds = value; } 
		}
		/// <summary>
		/// Both metrics come from the start range's font. InlinePictureBox overrides them.
		/// </summary>
		public virtual int CalcDescent(DocumentManager documentManager) {
			FontInfo fontInfo = GetFontInfo(documentManager);
			return fontInfo.Descent;
		}
		public virtual int CalcAscentAndFree(DocumentManager documentManager) {
			FontInfo fontInfo = GetFontInfo(documentManager);
			return fontInfo.AscentAndFree;
		}
	}
	#endregion
	#region TextBox
	public class TextBox : Box {
		public override Box CreateBox() { return new TextBox(); }
		public override bool IsVisible { get { return true; } }
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportTextBox(this);
		}
	}
	#endregion
	#region SpaceBox
	public class SpaceBox : Box {
		#region Fields
		int minWidth;
		#endregion
		public int MinWidth { get { return minWidth; } set { minWidth = value; } }
		public override bool IsVisible { get { return false; } }
		public override Box CreateBox() { return new SpaceBox(); }
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportSpaceBox(this);
		}
	}
	#endregion
	#region TabSpaceBox
	public class TabSpaceBox : Box {
		TabInfo tabInfo;
		public TabInfo TabInfo { get { return tabInfo; } set { tabInfo = value; } }
		public override bool IsVisible { get { return false; } }
		public override Box CreateBox() { return new TabSpaceBox(); }
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportTabSpaceBox(this);
		}
	}
	#endregion
	#region ParagraphMarkBox
	public class ParagraphMarkBox : Box {
		public override  bool IsVisible { get { return false; } }
		public override Box CreateBox() { return new ParagraphMarkBox(); }
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportParagraphMarkBox(this);
		}
	}
	#endregion
	#region LineBreakBox
	public class LineBreakBox : Box {
		public override Box CreateBox() { return new LineBreakBox(); }
		public override bool IsVisible { get { return false; } }
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportLineBreakBox(this);
		}
	}
	#endregion
	#region HyphenBox
	public class HyphenBox : TextBox {
		/// <summary>
		/// A one-character string holding a single hyphen.
		/// </summary>
		public  static readonly string HyphenString = new string('-', 1);
		public override Box CreateBox() { return new HyphenBox(); }
		/// <summary>
		/// Always returns the hyphen, whatever text the positions cover.
		/// </summary>
		public override string GetText(PieceTable table) {
			return HyphenString;
		}
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportHyphenBox(this);
		}
	}
	#endregion
	#region InlinePictureBox
	public class InlinePictureBox : Box {
		public override Box CreateBox() { return new InlinePictureBox(); }
		public override bool IsVisible { get { return true; } }
		/// <summary>
		/// A picture has no part below the baseline. For example, a box 40 pixels tall gives
		/// descent 0 and ascent 40, so Bounds must be set before these are called.
		/// </summary>
		public override int CalcDescent(DocumentManager documentManager) { return 0; }
		/// <summary>
		/// Hides rather than overrides the base GetRange, so a call made through a Box reference
		/// gets the untyped range. The cast throws if the range is not an InlinePictureRange.
		/// </summary>
		public InlinePictureRange GetRange(DocumentManager documentManager) {
			return (InlinePictureRange)(object)base.GetRange(documentManager);
		}
		public override int CalcAscentAndFree(DocumentManager documentManager) {
			return Bounds.Height;
		}
		public Image GetImage(DocumentManager documentManager) {
			return GetRange(documentManager).Image;
		}
		public override void ExportTo(IBoxExporter exporter) {
			exporter.ExportInlinePictureBox(this);
		}
	}
	#endregion
}
