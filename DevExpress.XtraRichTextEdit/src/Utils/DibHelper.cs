/*
 * Turns raw bitmap data read from RTF into GDI+ images by prefixing the bytes with the 14-byte
 * bitmap file header, plus the info header and palette where needed, then loading the result with
 * Image.FromStream.
 */
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
namespace DevExpress.XtraRichTextEdit.Utils {
	#region DibHelper
	public sealed class DibHelper {
		DibHelper() {
		}

		static MemoryStream CreateBmpFileStreamForDib(MemoryStream dibStream, int dibHeight, int bytesInLine) {
			MemoryStream bmpStream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(bmpStream);
			try {
				int dibSize = (int)dibStream.Length;
				// The 14 added bytes are the file header size. For a 1064-byte DIB with 100 rows
				// of 10 bytes, the first value is 1078 and the second is 78.
				int offsetToBits = 14 + dibSize;
				int bitsSize = dibHeight * bytesInLine;
				// The DIB's own header and palette precede its pixel rows, so the pixel rows start
				// 14 bytes past them in the new stream.
				int offsetToHeader = dibSize - bitsSize + 14;
				BitmapFileHelper.WriteBITMAPFILEHEADER(writer, offsetToBits, offsetToHeader);
				dibStream.WriteTo(bmpStream);
			} finally {
				writer.Close();
			}
			// GetBuffer still returns the written bytes after the writer has closed bmpStream.
			return new MemoryStream(bmpStream.GetBuffer());
		}
		public static Image CreateDib(MemoryStream stream, int width, int height, int bytesInLine) {
			MemoryStream bmpStream = CreateBmpFileStreamForDib(stream, height, bytesInLine);
			Image image = Image.FromStream(bmpStream);
			Debug.Assert(image.Width == width);
			Debug.Assert(image.Height == height);
			return image;
		}
	}
	#endregion
	#region BitmapHelper
	public sealed class BitmapHelper {
		BitmapHelper() {
		}
		/// <summary>
		/// Handles bare pixel data with no header, so the info header and the palette for the bit
		/// depth are written here.
		/// </summary>
		public static Image CreateBitmap(MemoryStream stream, int width, int height, int colorPlanesCount, int bitsPerPixel, int bytesInLine) {
			MemoryStream bmpStream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(bmpStream);
			try {
				Color[] palette = PaletteHelper.GetPalette(bitsPerPixel);
				// 54 is the 14-byte file header plus the 40-byte info header. With a 256-entry
				// palette, 1024 palette bytes put the pixels at offset 1078.
				int paletteHeaderSize = 54;
				int paletteSize = palette.Length * 4;
				int dataOffset = paletteHeaderSize + paletteSize;
				int fileSize = dataOffset + (int)stream.Length;
				int offsetToBits = dataOffset;
				BitmapFileHelper.WriteBITMAPFILEHEADER(writer, fileSize, offsetToBits);
				BitmapFileHelper.WriteBITMAPINFOHEADER(writer, width, height, colorPlanesCount, bitsPerPixel, bytesInLine, palette);
				BitmapFileHelper.WritePalette(writer, palette);
				stream.WriteTo(bmpStream);
			} finally {
				writer.Close();
			}
			bmpStream = new MemoryStream(bmpStream.GetBuffer());
			return Image.FromStream(bmpStream);
		}
	}
	#endregion
}
