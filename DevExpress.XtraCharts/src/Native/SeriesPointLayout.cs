/*
 * Base for a series point's layout, whose hit region is empty unless a subclass overrides
 * CalculateHitRegion.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts;

namespace DevExpress.XtraCharts.Native {
	public abstract class SeriesPointLayout {
		public virtual Region CalculateHitRegion() {
			return GraphicUtils.GetEmptyRegion();
		}
	}
}
