/*
 * Declares the eight border sides and one accessor per side that links a BorderStyle to that
 * side's formatting. Create maps a side to its subclass, and each subclass only overrides which
 * side it stands for. Each accessor reads the side's formatting from the style. Its parent
 * accessor is the same side in the border style of the owning style's parent. Change hooks are
 * forwarded to the style so the style can batch notifications.
 */
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	/// <summary>
	/// Declaration order fixes the values 0 to 7, which BorderStyle and BordersFormatting use as
	/// array indexes.
	/// </summary>
	public enum BorderSide { Left, Right, Top, Bottom, Vertical, Horizontal, DiagonalUp, DiagonalDown }
	internal class BorderSides {
		/// <summary>
		/// Must equal the number of BorderSide values; per-side arrays are sized by it and filled
		/// by casting each index back to a side.
		/// </summary>
		public const int Count = 8;
		/// <summary>
		/// The private constructor keeps this class a holder for the constant only.
		/// </summary>
		private BorderSides() {
		}
	}
	#region BorderSideFormattingStyleAccessor
	public abstract class BorderSideFormattingStyleAccessor : BorderSideCoreFormattingAccessor {
		/// <summary>
		/// The style whose formatting and owner this accessor reads; set once in the constructor.
		/// </summary>
		BorderStyle style;
		protected internal abstract BorderSide BorderSide { get; }
		/// <summary>
		/// Each of the eight sides maps to its subclass; any other value, such as (BorderSide)8,
		/// falls to the default branch and ThrowInternalException.
		/// </summary>
		public static BorderSideFormattingStyleAccessor Create(BorderStyle style, BorderSide borderSide) {
			switch (borderSide) {
				case BorderSide.Left: return new BorderSideFormattingStyleLeftAccessor(style);
				case BorderSide.Right: return new BorderSideFormattingStyleRightAccessor(style);
				case BorderSide.Top: return new BorderSideFormattingStyleTopAccessor(style);
				case BorderSide.Bottom: return new BorderSideFormattingStyleBottomAccessor(style);
				case BorderSide.Vertical: return new BorderSideFormattingStyleVerticalAccessor(style);
				case BorderSide.Horizontal: return new BorderSideFormattingStyleHorizontalAccessor(style);
				case BorderSide.DiagonalUp: return new BorderSideFormattingStyleDiagonalUpAccessor(style);
				case BorderSide.DiagonalDown: return new BorderSideFormattingStyleDiagonalDownAccessor(style);
				default:
					Exceptions.ThrowInternalException();
					return null;
			}
		}
		protected BorderSideFormattingStyleAccessor(BorderStyle style) {
			if (style == null)
				Exceptions.ThrowArgumentException("style", style);
			this.style = style;
		}
		#region BorderFormatting
		/// <summary>
		/// Looked up in the style on every read, so it follows whatever formatting object the style
		/// holds for this side.
		/// </summary>
		protected override BorderSideFormatting BorderSideFormatting { get { return style.Formatting[BorderSide]; } }
		#endregion
		#region ParentAccessor
		/// <summary>
		/// Resolves to the accessor for the same side in the border style of the owning style's
		/// parent, walking that chain anew on each read.
		/// </summary>
		protected override BorderSideCoreFormattingAccessor ParentAccessor {
			get { return style.Owner.ParentStyle.BorderStyle[BorderSide]; }
		}
		#endregion
		#region OnChanging
		/// <summary>
		/// Forwarded to the style so it can hold back notifications while an update is open.
		/// </summary>
		protected override void OnChanging() {
			style.OnBorderSideChanging();
		}
		#endregion
		#region OnChanged
		protected override void OnChanged() {
			style.OnBorderSideChanged();
		}
		#endregion
	}
	#endregion
	#region BorderSideFormattingStyleLeftAccessor
	/// <summary>
	/// Each subclass only fixes its side; the style and all behavior come from the base class.
	/// </summary>
	public class BorderSideFormattingStyleLeftAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleLeftAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Left; } }
	}
	#endregion
	#region BorderSideFormattingStyleRightAccessor
	public class BorderSideFormattingStyleRightAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleRightAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Right; } }
	}
	#endregion
	#region BorderSideFormattingStyleTopAccessor
	public class BorderSideFormattingStyleTopAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleTopAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Top; } }
	}
	#endregion
	#region BorderSideFormattingStyleBottomAccessor
	public class BorderSideFormattingStyleBottomAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleBottomAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Bottom; } }
	}
	#endregion
	#region BorderSideFormattingStyleVerticalAccessor
	public class BorderSideFormattingStyleVerticalAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleVerticalAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Vertical; } }
	}
	#endregion
	#region BorderSideFormattingStyleHorizontalAccessor
	public class BorderSideFormattingStyleHorizontalAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleHorizontalAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.Horizontal; } }
	}
	#endregion
	#region BorderSideFormattingStyleDiagonalUpAccessor
	public class BorderSideFormattingStyleDiagonalUpAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleDiagonalUpAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.DiagonalUp; } }
	}
	#endregion
	#region BorderSideFormattingStyleDiagonalDownAccessor
	/// <summary>
	/// Last of the eight subclasses, one per BorderSide value, matching the factory's cases.
	/// </summary>
	public class BorderSideFormattingStyleDiagonalDownAccessor : BorderSideFormattingStyleAccessor {
		public BorderSideFormattingStyleDiagonalDownAccessor(BorderStyle style)
			: base(style) {
		}
		protected internal override BorderSide BorderSide { get { return BorderSide.DiagonalDown; } }
	}
	#endregion
}
