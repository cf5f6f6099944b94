/*
 * Shared Tahoma fonts at 8, 12 and 18 points, created once when the class is initialized. The
 * private constructor blocks instances.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public sealed class DefaultFonts {
		private DefaultFonts() {
		}
		public static readonly Font Tahoma8 = new Font("Tahoma", 8);
		public static readonly Font Tahoma18 = new Font("Tahoma", 18);

		public static readonly Font Tahoma12 = new Font("Tahoma", 12);
	}
}
