/*
 * Positions labels for 3D pie slices. The slice's direction is taken toward its half angle on a
 * slightly shrunk ellipse. That offset is then projected through a 3D domain at both zero depth
 * and full depth, keeping whichever projection has the smaller Z. The line angle is measured from
 * the center of the bounds to the label point.
 */
namespace DevExpress.XtraCharts.Native {
	using System.Drawing;

	public class Pie3DSeriesLabelViewData : PieSeriesLabelViewDataBase {
		SimpleDiagram3D diagram;
		public Pie3DSeriesLabelViewData(SimpleDiagram3D diagram) : base() {
			this.diagram = diagram;
		}

		public override PointF CalcSeriesLabelPoint(PieSeriesLabel label, RectangleF bounds, 
			Pie pie, DrawOptions drawOptions, int visiblePointCount) {
			ISimpleDiagram3DSeriesView view = label.SeriesBase.View as ISimpleDiagram3DSeriesView;
			// Views that don't expose a depth fall back to 20 percent.
			int depthPercent = (view != null) ? view.GetDepthPercent() : 20;
			SimpleDiagram3DDomain domain = new SimpleDiagram3DDomain(diagram, Rectangle.Round(bounds), depthPercent);
			// The offset is negative and equals 1% of the width, used for both axes. For example,
			// a width of 200 gives -200/2*0.02 = -2.
			float widthOffset = -bounds.Width / 2 * 0.02f;
			RectangleF pieBounds = GraphicUtils.InflateRect(bounds, widthOffset, widthOffset);
			// A degenerate rectangle yields PointF.Empty instead of a label position.
			if (!GraphicUtils.CheckRectangle(pieBounds))
				return PointF.Empty;

			Ellipse ellipse = new Ellipse(pieBounds);
			// The sweep runs from the start angle to the half angle, so FinishPoint lies at
			// pie.HalfAngle. The offset's Y is center minus finish, the reverse of its X.
			Pie pie3d = Pie.FromSweepAngle(pie.StartAngle, pie.HalfAngle - pie.StartAngle, ellipse);
			PointF labelPointOffset = new PointF(pie3d.FinishPoint.X - pie3d.CenterPoint.X, pie3d.CenterPoint.Y - pie3d.FinishPoint.Y);

			// With several visible points, inside labels sit halfway along the offset. With a
			// single point the offset becomes zero, which places the label at the center.
			if (label.Position == PieSeriesLabelPosition.Inside) {
				if (visiblePointCount > 1) {
					labelPointOffset.X /= 2;
					labelPointOffset.Y /= 2;
				}
				else {
					labelPointOffset.X = 0;
					labelPointOffset.Y = 0;
				}
			}
			DiagramPoint point = domain.Project(new DiagramPoint(labelPointOffset.X, labelPointOffset.Y));
			DiagramPoint depthPoint = domain.Project(new DiagramPoint(labelPointOffset.X, labelPointOffset.Y, domain.Depth));
			return (PointF)((depthPoint.Z < point.Z) ? depthPoint : point);
		}
		
		/// <summary>
		/// Y is taken as center minus label point, so a label above the center gives a positive
		/// angle. For example, a label directly right of the center gives 0.
		/// </summary>
		public override double CalcLineAngle(Pie pie, RectangleF bounds, PointF labelPoint) {
			return System.Math.Atan2(bounds.Top + bounds.Height / 2.0 - labelPoint.Y, (double)labelPoint.X - bounds.Left - bounds.Width / 2.0);
		}
	}
}
