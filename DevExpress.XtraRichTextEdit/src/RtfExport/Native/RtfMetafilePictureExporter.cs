/*
 * Base for the RTF metafile exporters. Export opens a group, writes the header and then the
 * subclass's picture data, and closes the group, so header and data stay inside one group. Sizes
 * come from the range's original size, once in hundredths of a millimetre and once in twips.
 */
using System;
using System.Drawing;
using DevExpress.XtraRichTextEdit.Utils;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DevExpress.XtraRichTextEdit.RtfExport.Native {
	public abstract class RtfMetafilePictureExporter : RtfPictureExporter {
		protected RtfMetafilePictureExporter(RtfBuilder rtfBuilder, InlinePictureRange range)
			: base(rtfBuilder, range) {
		}
		#region Public methods
		protected internal override void Export() {
			this.RtfBuilder.OpenGroup();
			WritePictureHeader();
			WritePicture();
			this.RtfBuilder.CloseGroup();
		}
		#endregion
		#region Protected methods
		/// <summary>
		/// Natural picture size from OriginalSize, converted from document units to hundredths of a
		/// millimetre.
		/// </summary>
		protected override Size GetPictureSize() {
			int width = Units.DocumentsToHundredthsOfMillimeter(Range.OriginalSize.Width);
			int height = Units.DocumentsToHundredthsOfMillimeter(Range.OriginalSize.Height);
			return new Size(width, height);
		}
		protected override Size GetDesiredPictureSize() {
			// The same original size, converted to twips.
			int width = Units.DocumentsToTwips(Range.OriginalSize.Width);
			int height = Units.DocumentsToTwips(Range.OriginalSize.Height);
			return new Size(width, height);
		}
		protected override Size GetPictureScale() {
			return new Size(Range.ScaleX, Range.ScaleY);
		}
		/// <summary>
		/// Subclasses write only the picture bytes. Export supplies the surrounding group and
		/// header.
		/// </summary>
		protected abstract void WritePicture();
		#endregion
	} 
}
