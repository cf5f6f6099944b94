/*
 * Measures and builds metafiles. Each static call creates a short-lived helper that enumerates
 * metafile records on a Graphics drawn onto a shared bitmap, and disposes it before returning.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace DevExpress.XtraRichTextEdit.Utils {
	#region MetafileHelper
	public class MetafileHelper : IDisposable {
		/// <summary>
		/// Shared by every instance. It only provides a drawing surface to enumerate on, and each
		/// instance makes its own Graphics from it.
		/// </summary>
		static Image fakeGraphicsImage = new Bitmap(100, 100);
		Graphics gr;
		Size sizeInPixels = Size.Empty;
		bool disposed;

		MetafileHelper() {
			gr = Graphics.FromImage(fakeGraphicsImage);
		}

		#region IDisposable Members
		void Dispose(bool disposing) {
			if (!this.disposed) {
				if (disposing) {
					if (gr != null) {
						gr.Dispose();
						gr = null;
					}
				}
			}
			// The flag is set even when called from the finalizer, so a later Dispose does
			// nothing.
			disposed = true;
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		~MetafileHelper() {
			Dispose(false);
		}
		#endregion

		public static Size CalcSizeInPixels(Metafile mf) {
			using (MetafileHelper gmh = new MetafileHelper()) {
				gmh.MeasureSize(mf);
				// This applies when the metafile has no SetWindowExtEx record, so its own Size is
				// used instead.
				if (gmh.sizeInPixels == Size.Empty)
					gmh.sizeInPixels = mf.Size;
				return gmh.sizeInPixels;
			}
		}
		public static Size CalcSizeInDocuments(Metafile mf) {
			using (MetafileHelper gmh = new MetafileHelper()) {
				gmh.MeasureSize(mf);
				if (gmh.sizeInPixels == Size.Empty)
					gmh.sizeInPixels = mf.Size;

				Size sz = gmh.sizeInPixels;
				// The pixel size is taken at a fixed 96 dpi. For example, 96 pixels become 300
				// document units.
				int w = Units.PixelsToDocuments(sz.Width, 96);
				int h = Units.PixelsToDocuments(sz.Height, 96);
				return new Size(w, h);
			}
		}
		public static void EnumerateMetafile(Metafile mf, 
			Graphics.EnumerateMetafileProc enumProc) {
			using (MetafileHelper gmh = new MetafileHelper()) {
				gmh.EnumerateMetafileCore(mf, enumProc);
			}
		}
		void MeasureSize(Metafile mf) {
			Graphics.EnumerateMetafileProc enumProc = new Graphics.EnumerateMetafileProc(EnumerateMetafileCallback);
			gr.EnumerateMetafile(mf, Point.Empty, enumProc);
		}
		void EnumerateMetafileCore(Metafile mf, Graphics.EnumerateMetafileProc enumProc) {
			gr.EnumerateMetafile(mf, Point.Empty, enumProc);
		}
		bool EnumerateMetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize,
			IntPtr data, PlayRecordCallback callbackData) {
			// If there are several window extent records, the last one enumerated sets the size.
			if (recordType == EmfPlusRecordType.EmfSetWindowExtEx) {
				Debug.Assert(8 == dataSize);
				int[] sizeArray = new int[2];
				// The record data is read as two ints, width then height.
				Marshal.Copy(data, sizeArray, 0, 2);
				sizeInPixels = new Size(sizeArray[0], sizeArray[1]);
			}
			// Returning true keeps the enumeration going through every record.
			return true;
		}
		public static Metafile CreateMetafile(MemoryStream stream, MapMode mapMode, int pictureWidth, int pictureHeight) {
			SafeNativeMethods.METAFILEPICT metaFilePict = new SafeNativeMethods.METAFILEPICT(mapMode, pictureWidth, pictureHeight);
			byte[] bytes = stream.GetBuffer();
			// The bytes are tried first as a Windows metafile, using the map mode and picture
			// size, and then as an enhanced metafile. An invalid RTF error is raised only if both
			// attempts fail.
			IntPtr wmfBuffer = SafeNativeMethods.SetWinMetaFileBits((uint)stream.Length, bytes, IntPtr.Zero, ref metaFilePict);
			if (wmfBuffer == IntPtr.Zero) {
				wmfBuffer = SafeNativeMethods.SetEnhMetaFileBits((uint)stream.Length, bytes);
				if (wmfBuffer == IntPtr.Zero)
					RtfImporter.ThrowInvalidRtfFile();
			}
			// The true argument makes the Metafile responsible for deleting the native handle.
			return new Metafile(wmfBuffer, true);
		}
	}
	#endregion
}
