/*
 * Adapts a GDI+ Graphics to INativeGraphics: each command executes directly against the wrapped
 * Graphics, and text measurement forwards to Graphics.MeasureString using the font's GDI+ font.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts.Native {
	public class GdiPlusGraphics : INativeGraphics, IDisposable {
		Graphics gr;

		/// <summary>
		/// Always reports Highest; assigned values are discarded.
		/// </summary>
		public GraphicsQuality GraphicsQuality {
			get { return GraphicsQuality.Highest; }
			set { }
		}

		public GdiPlusGraphics(Graphics gr) {
			this.gr = gr;
		}
		public void Execute(GraphicsCommand command) {
			command.Execute(gr);
		}
		/// <summary>
		/// The matrix and rotation methods leave their arrays unchanged.
		/// </summary>
		public void CalculateTransformationMatrix(GraphicsCommand command, double[] matrix) {}
		public void CalculateMatrices(GraphicsCommand command, double[] matrix, double[] projection) {}
		public void PerformRotation(double[] matrix, double dx, double dy) {}
		public void PerformRotationStandard(double[] matrix, double dx, double dy) {}

		public SizeF MeasureString(string str, NativeFont font) {
			return gr.MeasureString(str, font.GdiPlusFont);
		}
		public SizeF MeasureString(string str, NativeFont font, int width) {
			return gr.MeasureString(str, font.GdiPlusFont, width);
		}
		public SizeF MeasureString(string str, NativeFont font, StringAlignment alignment, StringAlignment lineAlignment) {
			using(StringFormat format = new StringFormat()) {
				format.Alignment = alignment;
				format.LineAlignment = lineAlignment;
				// Width int.MaxValue lets the text lay out without wrapping, so only the
				// alignments shape the measured size.
				return gr.MeasureString(str, font.GdiPlusFont, int.MaxValue, format);
			}
		}
		/// <summary>
		/// The wrapped Graphics is not disposed here; whoever supplied it keeps that duty.
		/// </summary>
		public void Dispose() {}
	}
}
