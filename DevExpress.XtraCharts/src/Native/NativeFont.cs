/*
 * Wraps a GDI+ Font for the native graphics layer. The base class only marks itself disposed and
 * leaves the font alive, while NativeFontDisposable disposes the font it holds and clears the
 * reference, so a second Dispose skips the font.
 */
using System;
using System.Drawing;
using DevExpress.XtraCharts.GLGraphics;

namespace DevExpress.XtraCharts.Native {
	public class NativeFont : IDisposable {
		private Font gdiPlusFont;

		public Font GdiPlusFont { get { return gdiPlusFont; } }
		internal bool IsDisposed { get { return isDisposed; } }

		bool isDisposed = false;

		public NativeFont(Font gdiPlusFont) {
			this.gdiPlusFont = gdiPlusFont;
		}
		public virtual void Dispose() {
			isDisposed = true;
		}
		protected internal void SetGdiPlusFont(Font gdiPlusFont) {
			this.gdiPlusFont = gdiPlusFont;
		}
	}
	public class NativeFontDisposable : NativeFont {
		public NativeFontDisposable(Font gdiPlusFont) : base(gdiPlusFont) {}
		public NativeFontDisposable(FontFamily family, float emSize) : base(null) {
			SetGdiPlusFont(new Font(family, emSize));
		}
		public override void Dispose() {
			if(GdiPlusFont != null) {
				GdiPlusFont.Dispose();
				SetGdiPlusFont(null);
			}
			base.Dispose();
		}
	}
}
