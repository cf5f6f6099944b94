/*
 * Gives each table cell one border accessor per side. The static Create method maps a BorderSide
 * to a subclass whose only job is to report that side. The shared base reads the side's
 * BorderSideFormatting from the cell's own Borders.Formatting. For values whose Use flag is clear,
 * it takes the row's accessor for the same side through the cell, so cell borders fall back to row
 * borders. Both lookups run on every property access, so an accessor always follows the cell's
 * current formatting and row.
 */
namespace DevExpress.XtraRichTextEdit.Tables {
	using DevExpress.XtraRichTextEdit.Utils;
	public abstract class BorderSideFormattingTableCellCoreAccessor : BorderSideCoreFormattingAccessor {
		TableCellCore cell;
		/// <summary>
		/// Every value TableCellCoreBorders passes, (BorderSide)0 through 7, must match one of
		/// these cases; any other value raises an internal exception while the cell's borders are
		/// being built.
		/// </summary>
		public static BorderSideFormattingTableCellCoreAccessor Create(TableCellCore cell, BorderSide borderSide) {
			switch (borderSide) {
				case BorderSide.Left:
					return new BorderSideFormattingTableCellCoreLeftAccessor(cell);
				case BorderSide.Right:
					return new BorderSideFormattingTableCellCoreRightAccessor(cell);
				case BorderSide.Top:
					return new BorderSideFormattingTableCellCoreTopAccessor(cell);
				case BorderSide.Bottom:
					return new BorderSideFormattingTableCellCoreBottomAccessor(cell);
				case BorderSide.Vertical:
					return new BorderSideFormattingTableCellCoreVerticalAccessor(cell);
				case BorderSide.Horizontal:
					return new BorderSideFormattingTableCellCoreHorizontalAccessor(cell);
				case BorderSide.DiagonalUp:
					return new BorderSideFormattingTableCellCoreDiagonalUpAccessor(cell);
				case BorderSide.DiagonalDown:
					return new BorderSideFormattingTableCellCoreDiagonalDownAccessor(cell);
				default:
					Exceptions.ThrowInternalException();
					return null;
			}
		}
		protected BorderSideFormattingTableCellCoreAccessor(TableCellCore cell) {
			this.cell = cell;
		}
		#region Abstracts
		/// <summary>
		/// Each concrete subclass returns a fixed side. This value selects both the cell's
		/// formatting entry and the row accessor to fall back to.
		/// </summary>
		protected internal abstract BorderSide BorderSide { get; }
		#endregion
		/// <summary>
		/// Indexes the cell's BordersFormatting by side on each read, so this depends on the cell's
		/// Borders already existing; TableCellCore creates them in its constructor.
		/// </summary>
		protected override BorderSideFormatting BorderSideFormatting { get { return cell.Borders.Formatting[BorderSide]; } }
		/// <summary>
		/// Used only when the matching Use flag is clear. The call goes through the cell to its
		/// Row, so the cell must belong to a row at that point.
		/// </summary>
		protected override BorderSideCoreFormattingAccessor ParentAccessor { get { return cell.GetParentBorderAccessor(BorderSide); } }
	}
	/// <summary>
	/// The seven sibling classes below differ from this one only in the side they return.
	/// </summary>
	public class BorderSideFormattingTableCellCoreLeftAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreLeftAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Left; } }
	}
	public class BorderSideFormattingTableCellCoreRightAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreRightAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Right; } }
	}
	public class BorderSideFormattingTableCellCoreTopAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreTopAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Top; } }
	}
	public class BorderSideFormattingTableCellCoreBottomAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreBottomAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Bottom; } }
	}
	public class BorderSideFormattingTableCellCoreVerticalAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreVerticalAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Vertical; } }
	}
	public class BorderSideFormattingTableCellCoreHorizontalAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreHorizontalAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.Horizontal; } }
	}
	public class BorderSideFormattingTableCellCoreDiagonalUpAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreDiagonalUpAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.DiagonalUp; } }
	}
	public class BorderSideFormattingTableCellCoreDiagonalDownAccessor : BorderSideFormattingTableCellCoreAccessor {
		public BorderSideFormattingTableCellCoreDiagonalDownAccessor(TableCellCore cell)
			: base(cell) {
		}
		protected internal override BorderSide BorderSide { get { return DevExpress.XtraRichTextEdit.BorderSide.DiagonalDown; } }
	}
}
