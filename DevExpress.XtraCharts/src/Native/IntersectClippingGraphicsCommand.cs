/*
 * Clipping command whose combine mode is always Intersect. It is built from a plane rectangle or a
 * region, and either is passed straight to the base constructor.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using DevExpress.XtraCharts.GLGraphics;
namespace DevExpress.XtraCharts.Native {
	public class IntersectClippingGraphicsCommand : ClippingGraphicsCommand {
		protected override CombineMode ActualCombineMode {
			get { return CombineMode.Intersect; }
		}
		public IntersectClippingGraphicsCommand(PlaneRectangle clipRectangle)
			: base(clipRectangle) {
		}
		public IntersectClippingGraphicsCommand(Region clipRegion)
			: base(clipRegion) {
		}
	}
}
