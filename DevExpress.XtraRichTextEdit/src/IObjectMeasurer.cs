/*
 * Measures text into a box info for a given font, and returns the size of an inline picture.
 */
using System.Drawing;
namespace DevExpress.XtraRichTextEdit {
	public interface IObjectMeasurer {
		#region Methods
		void MeasureText(BoxInfo boxInfo, string text, FontInfo fontInfo);
		Size MeasureInlinePicture(InlinePictureRange pic);
		#endregion
	}
}
