/*
 * Measures how far rectangles stick out past a fixed reference bounds on each side, then shrinks a
 * rectangle by those margins. Update feeds each measured rectangle through the side setters, which
 * keep only the largest overflow seen so far, while Add and Combine sum the margins of two
 * corrections.
 */
using System.Diagnostics;
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class RectangleCorrection {
		/// <summary>
		/// A null original yields the new correction as is; otherwise the original is changed in
		/// place and returned.
		/// </summary>
		public static RectangleCorrection Combine(RectangleCorrection originalCorrection, RectangleCorrection newCorrection) {
			if(originalCorrection == null)
				return newCorrection;
			originalCorrection.Add(newCorrection);
			return originalCorrection;
		}

		int left = 0, right = 0, top = 0, bottom = 0;
		Rectangle bounds;

		/// <summary>
		/// Setters only ever raise a margin, so overflows smaller than the current value, including
		/// negative ones from rectangles inside the bounds, leave it at its previous value.
		/// </summary>
		public int Left { 
		 	get { return left; }
			set { if (value > left) left = value; }
		}
		public int Right {
			get { return right; }
			set { if (value > right) right = value; }
		}
		public int Top {
			get { return top; }
			set { if(value > top) top = value; }
		}
		public int Bottom {
			get { return bottom; }
			set { if (value > bottom) bottom = value; }
		}
		public bool MustCorrect {
			get { return left > 0 || right > 0 || top > 0 || bottom > 0; }
		}
		public Rectangle Bounds {
			get { return bounds; }
		}

		public RectangleCorrection(Rectangle bounds) {
			this.bounds = bounds;
		}

		/// <summary>
		/// For example, with Left 5 and Right 3, X 0 and Width 100 become X 5 and Width 92.
		/// </summary>
		public Rectangle Correct(Rectangle rect) {
			rect.X += Left;
			rect.Width -= Left + Right;
			rect.Y += Top;
			rect.Height -= Top + Bottom;
			return rect;
		}
		public void Add(RectangleCorrection correction) {
			Debug.Assert(correction != null, "correcttion can't be null");
			left += correction.left;
			right += correction.right;
			top += correction.top;
			bottom += correction.bottom;
		}
		/// <summary>
		/// With bounds.Left 10 and b.Left 4, Left becomes 6; a zero-width or zero-height rectangle
		/// leaves that axis untouched.
		/// </summary>
		public void Update(Rectangle b) {
			if(b.Width > 0) {
				Left = bounds.Left - b.Left;
				Right = b.Right - bounds.Right;
			}
			if(b.Height > 0) {
				Top = bounds.Top - b.Top;
				Bottom = b.Bottom - bounds.Bottom;
			}
		}
		public void Update(Rectangle[] bArray) {
			foreach(Rectangle b in bArray)
				Update(b);
		}
	}
}
