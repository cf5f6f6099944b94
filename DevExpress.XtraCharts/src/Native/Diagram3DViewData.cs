/*
 * Abstract base that adds nothing of its own and only passes the bounds rectangle on to
 * DiagramViewData.
 */
using DevExpress.XtraCharts;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
	public abstract class Diagram3DViewData : DiagramViewData {
		public Diagram3DViewData(Rectangle bounds) : base(bounds) {
		}
	}
}
