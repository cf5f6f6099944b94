/*
 * Clipping command whose combine mode is always Exclude. It is built from a Z-plane rectangle or a
 * region, and either is passed straight to the base constructor.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using DevExpress.XtraCharts.GLGraphics;
namespace DevExpress.XtraCharts.Native {
	public class ExcludeClippingGraphicsCommand : ClippingGraphicsCommand {
		protected override CombineMode ActualCombineMode {
			get { return CombineMode.Exclude; }
		}
		public ExcludeClippingGraphicsCommand(ZPlaneRectangle clipRectangle)
			: base (clipRectangle) {
		}
		public ExcludeClippingGraphicsCommand(Region clipRegion)
			: base(clipRegion) {
		}
	}
}
