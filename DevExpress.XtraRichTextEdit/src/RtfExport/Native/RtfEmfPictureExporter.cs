/*
 * Writes an inline picture's enhanced metafile into RTF as hex bytes. It takes a native handle
 * from a clone, reads the bits with a size query followed by a copy, and frees the handle and the
 * clone in all cases.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;

namespace DevExpress.XtraRichTextEdit.RtfExport.Native {
	public class RtfEmfPictureExporter : RtfMetafilePictureExporter {
		#region Public Constructors
		protected internal RtfEmfPictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range) : base(rtfBuilder, range) {
		}
		#endregion
		protected override string RtfPictureType { get { return "\\emfblip"; } }
		protected override void WritePicture() {
			// Works on a clone because GDI+ leaves a Metafile unusable once its handle has been
			// taken, and the range's image must stay usable.
			Metafile metafileClone = (Metafile)Image.Clone();
			IntPtr emfPtr = IntPtr.Zero;
			try {
				emfPtr = metafileClone.GetHenhmetafile();
				// The call without a buffer gets the byte count, which sizes the array that the
				// second call fills.
				uint emfDataSize = SafeNativeMethods.GetEnhMetaFileBits(emfPtr, 0, null);
				byte[] emfData = new byte[emfDataSize];
				SafeNativeMethods.GetEnhMetaFileBits(emfPtr, emfDataSize, emfData);
				this.RtfBuilder.WriteByteArrayAsHex(emfData);
			}
			finally {
				if (emfPtr != IntPtr.Zero)
					SafeNativeMethods.DeleteEnhMetaFile(emfPtr);
				metafileClone.Dispose();
			}
		}
	}
}
