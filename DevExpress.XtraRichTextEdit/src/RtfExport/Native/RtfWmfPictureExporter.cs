/*
 * Writes an inline picture into RTF as hex bytes in WMF form. The image is drawn onto a new
 * pixel-sized metafile backed by a memory stream. The enhanced metafile handle is then converted
 * to WMF bits with a size query followed by a copy, and the handle, the metafile and the stream
 * are released afterwards.
 */
using System;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraRichTextEdit.RtfExport.Native {
	public class RtfWmfPictureExporter : RtfMetafilePictureExporter {
		protected internal RtfWmfPictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range)
			: base(rtfBuilder, range) {
		}
		protected override string RtfPictureType { get { return "\\wmetafile8"; } }
		protected override void WritePicture() {
			RtfBuilder.WriteByteArrayAsHex(GetWmfImageArray(Image));
		}
		private static byte[] GetWmfImageArray(Image image) {
			MemoryStream stream = null;
			Metafile metafile = null;
			IntPtr ptrEmf = IntPtr.Zero;
			try {
				stream = new MemoryStream();
				// The canvas is one pixel wider and taller than the image, which is drawn at its
				// own size from the origin.
				metafile = MetafileCreator.CreateInstance(stream, image.Width + 1, image.Height + 1, MetafileFrameUnit.Pixel);
				using (Graphics g = Graphics.FromImage(metafile)) {
					g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
				}
				// Taking the handle comes after the Graphics is disposed, which finishes the
				// drawing.
				ptrEmf = metafile.GetHenhmetafile();
				// A call with no buffer returns the WMF byte count. The second call fills an array
				// of that size, using anisotropic mapping both times.
				uint wmfsize = SafeNativeMethods.GdipEmfToWmfBits(ptrEmf, 0, null, SafeNativeMethods.MM_ANISOTROPIC, SafeNativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
				byte[] wmfbits = new byte[wmfsize];
				SafeNativeMethods.GdipEmfToWmfBits(ptrEmf, wmfsize, wmfbits, SafeNativeMethods.MM_ANISOTROPIC, SafeNativeMethods.EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
				return wmfbits;
			}
			finally {
				SafeNativeMethods.DeleteEnhMetaFile(ptrEmf);
				metafile.Dispose();
				stream.Close();
			}
		}
	}
}
