/*
 * Lays out axis tickmarks as rectangles, one for each major grid value and one for each minor grid
 * value. Calculate first sets the extent to the longer of the major length and the visible minor
 * length. It then builds both rectangle arrays from the offset stored by the base class, and
 * UpdateOffset advances the shared offset by that extent. The arrays feed diagram bounds
 * correction, so Calculate must run before CalculateDiagramBoundsCorrection is called or
 * MajorRects and MinorRects are read.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Collections.Generic;

	public class TickmarksViewData : AxisItemViewData {
		static void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection, ZPlaneRectangle[] rects) {
			foreach (ZPlaneRectangle rect in rects)
				rectCorrection.Update(rect);
		}

		int extent;
		ZPlaneRectangle[] majorRects;
		ZPlaneRectangle[] minorRects;

		Axis Axis { get { return (Axis)Container.Axis; } }
		Tickmarks Tickmarks { get { return Axis.Tickmarks; } }
		AxisGridData GridData { get { return Container.GridData; } }
		/// <summary>
		/// A hidden minor tickmark adds no length, so MaxLength then equals the major length.
		/// </summary>
		int MinorLength { get { return Tickmarks.MinorVisible ? Tickmarks.MinorLength : 0; } }
		int MaxLength { get { return Math.Max(Tickmarks.Length, MinorLength); } }
		public ZPlaneRectangle[] MajorRects { get { return majorRects; } }
		public ZPlaneRectangle[] MinorRects { get { return minorRects; } }

		void CalculateExtent() {
			this.extent = MaxLength;
		}
		/// <summary>
		/// The inner side points opposite to the offset direction. Cross-axis tickmarks reach that
		/// far by their full length on top of the axis inner extent.
		/// </summary>
		int CalculateInnerLength(int length) {
			int innerExtent = AxisHelper.CalculateAxisInnerExtent(Axis);
			if (Tickmarks.CrossAxis)
				innerExtent += length;
			return ApplyOffsetSignInverted(innerExtent);
		}
		int CalculateOuterLength(int length) {
			int outerExtent = AxisHelper.CalculateAxisOuterExtent(Axis) + length;
			return ApplyOffsetSign(outerExtent);
		}
		ZPlaneRectangle[] CalculateRects(INativeGraphics gr, IAxisMapping axisMapping, List<double> values, int length, int thickness) {
			ZPlaneRectangle[] rects = new ZPlaneRectangle[values.Count];
			int innerLength = CalculateInnerLength(length);
			int outerLength = CalculateOuterLength(length);
			int halfFirst, halfSecond;
			// Splits the thickness into two halves placed along the axis around each value. The
			// Tickmarks subclass decides which half becomes negative.
			ThicknessUtils.SplitToHalfs(ThicknessUtils.GetActualThickness(thickness, Axis), out halfFirst, out halfSecond);
			Tickmarks.ApplySignToHalfs(ref halfFirst, ref halfSecond);
			int signedStartOffset = ApplyOffsetSign(BaseOffset);
			for (int i = 0; i < values.Count; i++) {
				// p1 is the outer corner and p2 the inner one, and both are measured from the
				// signed base offset.
				DiagramPoint p1 = MappingHelper.GetScreenPoint(axisMapping, values[i], halfFirst, signedStartOffset + outerLength);
				DiagramPoint p2 = MappingHelper.GetScreenPoint(axisMapping, values[i], halfSecond, signedStartOffset + innerLength);
				rects[i] = ZPlaneRectangle.MakeRectangle(p1, p2);
			}
			return rects;
		}
		void CalculateMajorRects(INativeGraphics gr, IAxisMapping axisMapping) {
			this.majorRects = CalculateRects(gr, axisMapping, GridData.Values, Tickmarks.Length, Tickmarks.Thickness);
		}
		void CalculateMinorRects(INativeGraphics gr, IAxisMapping axisMapping) {
			if (Tickmarks.MinorVisible)
				this.minorRects = CalculateRects(gr, axisMapping, GridData.MinorValues, Tickmarks.MinorLength, Tickmarks.MinorThickness);
			else {
				// An empty array rather than null lets the foreach in bounds correction run with
				// nothing to do.
				this.minorRects = new ZPlaneRectangle[0];
			}
		}
		void CalculateRects(INativeGraphics gr, IAxisMapping axisMapping) {
			CalculateMajorRects(gr, axisMapping);
			CalculateMinorRects(gr, axisMapping);
		}

		protected override void Calculate(INativeGraphics gr, IAxisMapping axisMapping) {
			CalculateExtent();
			CalculateRects(gr, axisMapping);
		}
		protected override void UpdateOffset(ref int offset) {
			offset += extent;
		}

		public override void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			CalculateDiagramBoundsCorrection(rectCorrection, majorRects);
			CalculateDiagramBoundsCorrection(rectCorrection, minorRects);
		}
		public override int CalculateStartOffsetCorrection() {
			return Tickmarks.CrossAxis ? MaxLength : 0;
		}
	}
}
