/*
 * Defines the underline styles a text run can carry and a repository that looks them up by numeric
 * id. Each style places its line inside a rectangle through CalcLineBounds, sets the pen's
 * vertical position through CalcLinePenVerticalOffset, and draws by handing itself to an
 * ICharacterLinePainter. The repository starts with one instance for each id from 1 to 16 and
 * keeps ids unique. When asked internally for an unknown id, it falls back to its first entry.
 */
using System;
using System.Drawing;
using System.Collections;
using DevExpress.XtraRichTextEdit.Export.Rtf;
using DevExpress.XtraRichTextEdit.Layout;
using DevExpress.XtraRichTextEdit.Layout.Export;
using DevExpress.XtraRichTextEdit.Utils;
namespace DevExpress.XtraRichTextEdit {
	#region CharacterLine
	public abstract class CharacterLine {
		#region public properties
		public abstract int Id { get; }
		#endregion
		public abstract Rectangle CalcLineBounds(Rectangle r, int thickness);
		public abstract void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color);
		/// <summary>
		/// By default the pen runs through the middle of the line bounds; a height of 3 gives an
		/// offset of 1.5.
		/// </summary>
		public virtual float CalcLinePenVerticalOffset(RectangleF lineBounds) { return lineBounds.Height / 2.0f; }
	}
	/// <summary>
	/// Holds each item at most once: Add returns the existing index, and Insert does nothing for an
	/// item already present. Matching goes through List.IndexOf, and since no line type here
	/// overrides Equals, a match means the same instance.
	/// </summary>
	public class CharacterLineCollection : CollectionBase {
		#region Indexer
		public CharacterLine this[int index] { get { return (CharacterLine)List[index]; } }
		#endregion
		public void CopyTo(CharacterLine[] array, int index) {
			((ICollection)this).CopyTo(array, index);
		}
		public int Add(CharacterLine item) {
			int index = IndexOf(item);
			return (index >= 0) ? index : List.Add(item);
		}
		public int IndexOf(CharacterLine item) {
			return List.IndexOf(item);
		}
		public bool Contains(CharacterLine item) {
			return List.Contains(item);
		}
		/// <summary>
		/// Removing an item that is absent does nothing.
		/// </summary>
		public void Remove(CharacterLine item) {
			int index = IndexOf(item);
			if (index >= 0)
				List.RemoveAt(index);
		}
		public void Insert(int index, CharacterLine item) {
			if (!Contains(item))
				List.Insert(index, item);
		}
	}
	#endregion
	#region Underline
	/// <summary>
	/// Adds nothing to CharacterLine; it marks the lines that the repository accepts.
	/// </summary>
	public abstract class Underline : CharacterLine {
	}
	#region UnderlineRepository
	public class UnderlineRepository {
		CharacterLineCollection underlineCollection = new CharacterLineCollection();
		public UnderlineRepository() {
			// Single is registered first, so it sits at index 0 and serves as the fallback of
			// GetUnderlineByIdInternal until it is unregistered.
			RegisterUnderline(new UnderlineSingle());
			RegisterUnderline(new UnderlineDotted());
			RegisterUnderline(new UnderlineDashed());
			RegisterUnderline(new UnderlineDashDotted());
			RegisterUnderline(new UnderlineDashDotDotted());
			RegisterUnderline(new UnderlineDouble());
			RegisterUnderline(new UnderlineHeavyWave());
			RegisterUnderline(new UnderlineLongDashed());
			RegisterUnderline(new UnderlineThickSingle());
			RegisterUnderline(new UnderlineThickDotted());
			RegisterUnderline(new UnderlineThickDashed());
			RegisterUnderline(new UnderlineThickDashDotted());
			RegisterUnderline(new UnderlineThickDashDotDotted());
			RegisterUnderline(new UnderlineThickLongDashed());
			RegisterUnderline(new UnderlineDoubleWave());
			RegisterUnderline(new UnderlineWave());
		}
		public CharacterLineCollection Items { get { return underlineCollection; } }
		/// <summary>
		/// Uniqueness is by Id, not by instance: a second underline with an existing Id is refused
		/// with false, and the first one stays. A null argument goes to
		/// Exceptions.ThrowArgumentException.
		/// </summary>
		public bool RegisterUnderline(Underline underline) {
			if (underline == null)
				Exceptions.ThrowArgumentException("underline", underline);
			Underline u = GetUnderlineById(underline.Id);
			if (u != null)
				return false;
			underlineCollection.Add(underline);
			return true;
		}
		/// <summary>
		/// Removes whichever registered underline has the same Id, which need not be the instance
		/// passed in.
		/// </summary>
		public bool UnregisterUnderline(Underline underline) {
			if (underline == null)
				Exceptions.ThrowArgumentException("underline", underline);
			return UnregisterUnderline(underline.Id);
		}
		public bool UnregisterUnderline(int underlineId) {
			// Ids of zero or below, such as DefaultUnderlineId.None, return false without a
			// search, even if a line with such an id was registered.
			if (underlineId <= 0)
				return false;
			Underline u = GetUnderlineById(underlineId);
			if (u == null)
				return false;
			underlineCollection.Remove(u);
			return true;
		}
		internal Underline GetUnderlineByIdInternal(int underlineId) {
			Underline u = GetUnderlineById(underlineId);
			// Unknown ids map to the entry at index 0 instead of null; for example, id 0 gives
			// that entry. If the repository is empty, the indexer throws.
			return (u != null) ? u : (Underline)underlineCollection[0];
		}
		/// <summary>
		/// A linear scan that returns the first entry with the id, or null when none has it.
		/// </summary>
		public Underline GetUnderlineById(int underlineId) {
			int count = underlineCollection.Count;
			for (int i = 0; i < count; i++) {
				if (underlineCollection[i].Id == underlineId)
					return (Underline)underlineCollection[i];
			}
			return null;
		}
	}
	#endregion
	#region DefaultUnderlineId
	/// <summary>
	/// Ids used by the built-in underlines; None (0) has no underline class.
	/// </summary>
	public class DefaultUnderlineId {
		public const int None = 0;
		public const int Single = 1;
		public const int Dotted = 2;
		public const int Dashed = 3;
		public const int DashDotted = 4;
		public const int DashDotDotted = 5;
		public const int Double = 6;
		public const int HeavyWave = 7;
		public const int LongDashed = 8;
		public const int ThickSingle = 9;
		public const int ThickDotted = 10;
		public const int ThickDashed = 11;
		public const int ThickDashDotted = 12;
		public const int ThickDashDotDotted = 13;
		public const int ThickLongDashed = 14;
		public const int DoubleWave = 15;
		public const int Wave = 16;
	}
	#endregion
	#region UnderlineThinSize
	public abstract class UnderlineThinSize : Underline {
		/// <summary>
		/// A strip of the given thickness along the bottom: r = (0, 10, 50, 20) with thickness 2
		/// gives (0, 28, 50, 2).
		/// </summary>
		public override Rectangle CalcLineBounds(Rectangle r, int thickness) {
			return new Rectangle(r.X, r.Bottom - thickness, r.Width, thickness);
		}
	}
	#endregion
	#region UnderlineThickSize
	public abstract class UnderlineThickSize : Underline {
		/// <summary>
		/// Keeps the top and the width and shortens the height by half the thickness, rounded down:
		/// height 20 with thickness 3 gives 19.
		/// </summary>
		public override Rectangle CalcLineBounds(Rectangle r, int thickness) {
			return new Rectangle(r.X, r.Y, r.Width, r.Height - (thickness / 2));
		}	
	}
	#endregion
	#region UnderlineFullSize
	public abstract class UnderlineFullSize : Underline {
		/// <summary>
		/// Returns the whole rectangle and ignores the thickness.
		/// </summary>
		public override Rectangle CalcLineBounds(Rectangle r, int thickness) {
			return r;
		}
	}
	#endregion
	#region UnderlineSingle
	public class UnderlineSingle : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.Single; } }
		/// <summary>
		/// Passing this with its concrete static type lets overload resolution pick the
		/// DrawUnderline overload that is most specific to the class. Every style below makes the
		/// same call with its own type.
		/// </summary>
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDotted
	public class UnderlineDotted : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.Dotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDashed 
	public class UnderlineDashed : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.Dashed; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDashDotted 
	public class UnderlineDashDotted : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.DashDotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDashDotDotted 
	public class UnderlineDashDotDotted : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.DashDotDotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDouble 
	public class UnderlineDouble : UnderlineFullSize {
		public override int Id { get { return DefaultUnderlineId.Double; } }
		/// <summary>
		/// The pen runs along the top edge of the bounds rather than the middle; HeavyWave,
		/// DoubleWave and Wave do the same.
		/// </summary>
		public override float CalcLinePenVerticalOffset(RectangleF lineBounds) { return 0.0f; }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineHeavyWave  
	public class UnderlineHeavyWave : UnderlineFullSize {
		public override int Id { get { return DefaultUnderlineId.HeavyWave; } }
		public override float CalcLinePenVerticalOffset(RectangleF lineBounds) { return 0.0f; }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineLongDashed   
	public class UnderlineLongDashed : UnderlineThinSize {
		public override int Id { get { return DefaultUnderlineId.LongDashed; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickSingle   
	/// <summary>
	/// Thick styles draw within the nearly full rectangle from UnderlineThickSize, not a bottom
	/// strip sized by thickness.
	/// </summary>
	public class UnderlineThickSingle : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickSingle; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickDotted   
	public class UnderlineThickDotted : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickDotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickDashed   
	public class UnderlineThickDashed : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickDashed; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickDashDotted   
	public class UnderlineThickDashDotted : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickDashDotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickDashDotDotted   
	public class UnderlineThickDashDotDotted : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickDashDotDotted; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineThickLongDashed   
	public class UnderlineThickLongDashed : UnderlineThickSize {
		public override int Id { get { return DefaultUnderlineId.ThickLongDashed; } }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineDoubleWave   
	public class UnderlineDoubleWave : UnderlineFullSize {
		public override int Id { get { return DefaultUnderlineId.DoubleWave; } }
		public override float CalcLinePenVerticalOffset(RectangleF lineBounds) { return 0.0f; }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#region UnderlineWave   
	/// <summary>
	/// Id 16 is the last one registered, so the repository's ids run from 1 to 16 in registration
	/// order.
	/// </summary>
	public class UnderlineWave : UnderlineFullSize {
		public override int Id { get { return DefaultUnderlineId.Wave; } }
		public override float CalcLinePenVerticalOffset(RectangleF lineBounds) { return 0.0f; }
		public override void Draw(ICharacterLinePainter painter, RectangleF bounds, Color color) {
			painter.DrawUnderline(this, bounds, color);
		}
	}
	#endregion
	#endregion
}
