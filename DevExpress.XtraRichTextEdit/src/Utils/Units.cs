/*
 * Converts between document units (300 per inch) and twips, pixels, points and hundredths of a
 * millimeter. Integer math truncates, and multiplying first can overflow for large values.
 */
namespace DevExpress.XtraRichTextEdit.Utils {
	public sealed class Units {
		Units() {
		}
		public static int TwipsToDocuments(int twips) {
			// 1440 twips, one inch, gives 300.
			return twips * 5 / 24;
		}
		public static int DocumentsToTwips(int documents) {
			return documents * 24 / 5;
		}
		public static int PixelsToDocuments(int val, float dpi) {
			// A zero dpi returns 0 instead of dividing by zero.
			if (dpi == 0)
				return 0;
			return (int)((300 * val) / dpi);
		}
		public static int DocumentsToPixels(int val, float dpi) {
			return (int)((dpi * val) / 300f);
		}
		public static int DocumentsToPoints(int val) {
			// 300 document units give 72 points.
			return val * 6 / 25;
		}
		public static int DocumentsToPointsF(float val) {
			return (int)(val * 6 / 25);
		}
		public static int DocumentsToHundredthsOfMillimeter(int val) {
			// 300 document units give 2540 hundredths of a millimeter.
			return val * 127 / 15;
		}
		public static int HundredthsOfMillimeterToDocuments(int val) {
			return val * 15 / 127;
		}
	}
}
