/*
 * Computes the rectangle an axis line occupies along the full axis. From the signed start offset,
 * it reaches one side by the hit-testing inner extent and the other side by the hit-testing outer
 * extent. Later items are offset only by the plain outer extent, and the plain inner extent is
 * reported as the start offset correction.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	
	public class AxisViewData : AxisItemViewData {
		int extent;
		ZPlaneRectangle rect;
		
		Axis Axis { get { return (Axis)Container.Axis; } }

		public ZPlaneRectangle Rect { get { return rect; } }
		
		protected override void Calculate(INativeGraphics gr, IAxisMapping axisMapping) {
			extent = AxisHelper.CalculateAxisOuterExtent(Axis);
			int innerExtent = AxisHelper.CalculateAxisInnerExtentWithHitTesting(Axis);
			int outerExtent = AxisHelper.CalculateAxisOuterExtentWithHitTesting(Axis);
			int offset = ApplyOffsetSign(StartOffset);
			int from = offset + ApplyOffsetSignInverted(innerExtent);
			int to = offset + ApplyOffsetSign(outerExtent);
			DiagramPoint fromDP = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, 0, from);
			DiagramPoint toDP = MappingHelper.GetScreenPoint(axisMapping, Double.PositiveInfinity, 0, to);
			rect = ZPlaneRectangle.MakeRectangle(fromDP, toDP);
		}
		protected override void UpdateOffset(ref int offset) {
			offset += extent;
		}
		public override void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			rectCorrection.Update((System.Drawing.Rectangle)rect);
		}
		public override int CalculateStartOffsetCorrection() {
			return AxisHelper.CalculateAxisInnerExtent(Axis);
		}
	}
}
