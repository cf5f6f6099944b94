/*
 * Places a pie slice's series label and its connector line. Calculate drives the work: the
 * subclass supplies the anchor point on the slice (CalcSeriesLabelPoint) and the connector
 * direction (CalcLineAngle). Calculate then sets connector visibility and its start, middle and
 * finish points, and finally the label bounds from TextSize according to the label position. It
 * returns false without setting bounds when the slice value is zero, the bounds are invalid, or
 * the anchor or angle cannot be computed.
 */
using System;
using System.Drawing;
using DevExpress.XtraCharts.Native;
using DevExpress.Data;
namespace DevExpress.XtraCharts.Native {
	public abstract class PieSeriesLabelViewDataBase : ConnectorSeriesLabelViewData {
		public PieSeriesLabelViewDataBase() : base() { }
		public abstract PointF CalcSeriesLabelPoint(PieSeriesLabel label, RectangleF bounds, Pie pie, DrawOptions drawOptions, int visiblePointCount);
		public abstract double CalcLineAngle(Pie pie, RectangleF bounds, PointF labelPoint);
		public bool Calculate(PieSeriesLabel label, Pie pie, RectangleF bounds, DrawOptions drawOptions, double normValue, int visiblePointCount) {
			if (normValue == 0 || !GraphicUtils.CheckRectangle(bounds))
				return false;

			PointF labelPoint = CalcSeriesLabelPoint(label, bounds, pie, drawOptions, visiblePointCount);
			// PointF.Empty is how CalcSeriesLabelPoint reports that its adjusted slice rectangle
			// was invalid.
			if (labelPoint == PointF.Empty)
				return false;
			if (label.Position == PieSeriesLabelPosition.Inside) {
				SetConnectorVisible(false);
				// Inside labels draw no connector, and the anchor is treated as the label's
				// centre.
				labelPoint = SimpleSeriesLabel.CalcBorderLeftTopPointForCenterDrawing(labelPoint, TextSize);
			}
			else {
				SetConnectorVisible(label.LineVisible);
				double angle = CalcLineAngle(pie, bounds, labelPoint);
				if (double.IsNaN(angle))
					return false;
				SetAngle(angle);
				SetStartPoint(labelPoint);
				// Angle is in radians and screen Y grows downward, so the sine term is subtracted:
				// at angle π/2 with LineLength 10 the point moves 10 pixels straight up.
				labelPoint.X += (float)(Math.Cos(Angle) * label.LineLength);
				labelPoint.Y -= (float)(Math.Sin(Angle) * label.LineLength);
				if (label.Position == PieSeriesLabelPosition.Outside) {
					SetFinishPoint(labelPoint);
					labelPoint = ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing(labelPoint, TextSize, Angle, label.Border.ActualThickness);
				}
				else {
					// For any position other than Inside or Outside the connector is broken: its
					// first segment ends here, then the label moves horizontally to a column
					// LineLength beyond the right or left edge of the bounds, chosen by the
					// angle's quadrant.
					SetMiddlePoint(labelPoint);
					int qLeft, qRight;
					ConnectorSeriesLabel.CalcAngleQuadrant(Angle, out qLeft, out qRight);
					if (qLeft >= 0)
						labelPoint.X = bounds.Right + label.LineLength;
					else if (qLeft < 0)
						labelPoint.X = bounds.Left - label.LineLength;
					SetFinishPoint(labelPoint);
					labelPoint = ConnectorSeriesLabel.CalcBorderLeftTopPointForBrokenLine(labelPoint, TextSize, Angle, label.Border.ActualThickness);
				}
			}
			SetBounds(new RectangleF(labelPoint, TextSize));
			return true;
		}
	}
	public class PieSeriesLabelViewData : PieSeriesLabelViewDataBase {
		#region Serialization
		public PieSeriesLabelViewData() : base() {
		}
		#endregion
		/// <summary>
		/// The anchor is the point on the ellipse at the slice's middle angle; the ellipse comes
		/// from bounds adjusted by half the border thickness, which is 1 when the options are not
		/// PieDrawOptions.
		/// </summary>
		public override PointF CalcSeriesLabelPoint(PieSeriesLabel label, RectangleF bounds, Pie pie, DrawOptions drawOptions, int visiblePointCount) {
			PieDrawOptions pieDrawOptions = drawOptions as PieDrawOptions;
			int thickness = pieDrawOptions == null ? 1 : pieDrawOptions.Border.ActualThickness;
			RectangleF innerBounds = GraphicUtils.InflateRect(bounds, thickness / 2f, thickness / 2f);
			if (!GraphicUtils.CheckRectangle(innerBounds))
				return PointF.Empty;
			Ellipse ellipse = new Ellipse(innerBounds);
			// Sweeping from StartAngle to HalfAngle puts FinishPoint at the slice's middle angle.
			Pie internalPie = Pie.FromSweepAngle(pie.StartAngle, pie.HalfAngle - pie.StartAngle, ellipse);
			PointF labelPoint = internalPie.FinishPoint;
			if (label.Position == PieSeriesLabelPosition.Inside) {
				double x = internalPie.CenterPoint.X;
				double y = internalPie.CenterPoint.Y;
				// With one visible point the slice is the whole pie, so the inside label sits at
				// its centre; otherwise it goes halfway from the centre to the mid-edge point.
				if (visiblePointCount > 1) {
					x += ((internalPie.FinishPoint.X - internalPie.CenterPoint.X) / 2);
					y -= ((internalPie.CenterPoint.Y - internalPie.FinishPoint.Y) / 2);
				}
				labelPoint = new PointF((float)x, (float)y);
			}
			return labelPoint;
		}
		public override double CalcLineAngle(Pie pie, RectangleF bounds, PointF labelPoint) {
			// The connector leaves the slice along its middle angle.
			return pie.HalfAngle;
		}
	}
}
