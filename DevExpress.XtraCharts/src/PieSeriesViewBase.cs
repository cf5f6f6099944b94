/*
 * Computes the layout of a pie series inside its diagram area. CalculateLayout shrinks the given
 * bounds in stages (border thickness, a fixed 3-pixel field, room for outside labels, then
 * SizeAsPercentage and the height-to-width ratio). It then builds one Pie per point, placing
 * slices end to end from the rotation angle with area ratios taken from the normalized values.
 * When negative values exist, it sizes an exclamation message to the bounds. Everything is passed
 * to a PieSeriesLayout, which then computes the label view data; an invalid intermediate rectangle
 * or an ArithmeticException gives a null layout instead.
 */
using System;
using System.Drawing;
using DevExpress.XtraCharts.Localization;
using System.ComponentModel;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	public abstract class PieSeriesViewBase : SimpleDiagramSeriesViewBase {
		internal static readonly FontFamily ExclamationFontFamily = FontFamily.GenericSansSerif;
		internal static readonly StringAlignment ExclamationAlignment = StringAlignment.Center;
		internal static readonly StringAlignment ExclamationLineAlignment = StringAlignment.Center;

		/// <summary>
		/// Uses the chart title text colour of the current appearance, or black when no appearance
		/// is found.
		/// </summary>
		Color ExclamationTextColor {
			get {
				RootAppearance appearance = CommonUtils.GetActualAppearance(this);
				return appearance != null ? appearance.ChartTitleAppearance.TextColor : Color.Black;
			}
		}
		/// <summary>
		/// Percentage of the available space the pie occupies, kept within 0 to 100 by the setter.
		/// </summary>
		private double size = 100;

		protected internal override bool SelectedByBorder { get { return true; } }
		protected internal override bool ActualColorEach { get { return true; } }
		/// <summary>
		/// Pie height as a percentage of its width; 100 gives equal width and height.
		/// </summary>
		protected virtual double ActualHeightToWidthRatio { get { return 100; } }
		protected virtual int ActualRotation { get { return 0; } }
		protected virtual int ActualBorderThickness { get { return 0; } }

		[RefreshProperties(RefreshProperties.All), System.ComponentModel.DefaultValue(100.0)]
		public double SizeAsPercentage {
			get { return this.size; }
			set {
				// Validation runs before Changing, so an out-of-range value throws without raising
				// any change notification.
				ValidatePercentValue(value);
				Changing();
				size = value;
				Changed();
			}
		}

		public PieSeriesViewBase() {}

		protected void ValidatePercentValue(double val) {
			if (val < 0 || val > 100)
				throw new ArgumentException(ChartLocalizer.GetString(ChartStringId.MsgIncorrectPercentValue));
		}
		/// <summary>
		/// Uses the largest of the view's own thickness and every point's draw-options thickness;
		/// the cast requires every point's DrawOptions to derive from PieDrawOptionsBase.
		/// </summary>
		Rectangle CorrectBoundsByBorderThickness(Rectangle bounds, SimpleDiagramSeriesViewData viewData) {
			int thickness = ActualBorderThickness;
			foreach (SeriesPointViewData seriesPointViewData in viewData.SeriesPointsViewData) {
				PieDrawOptionsBase drawOptions = (PieDrawOptionsBase)seriesPointViewData.DrawOptions;
				thickness = Math.Max(thickness, drawOptions.ActualBorderThickness);
			}
			// Integer division: a thickness of 5 passes -2 here.
			return GraphicUtils.InflateRect(bounds, -thickness / 2, -thickness / 2);
		}
		Rectangle CorrectBoundsByFieldThickness(Rectangle bounds) {
			const int thickness = 3;
			return GraphicUtils.InflateRect(bounds, -thickness, -thickness);
		}
		/// <summary>
		/// Only visible, non-Inside labels need room: the bounds shrink by the widest and the
		/// tallest label box, and the width also loses ColumnIndent for TwoColumns.
		/// </summary>
		RectangleF CorrectBoundsByLabelSize(RectangleF bounds, SeriesPointViewData[] viewData) {
			PieSeriesLabel label = Series.Label as PieSeriesLabel;
			if (label == null || label.Position == PieSeriesLabelPosition.Inside || !label.Visible)
				return bounds;
			SizeF maxSize = SizeF.Empty;
			foreach (SeriesPointViewData pointViewData in viewData) {
				SeriesLabelViewData labelViewData = pointViewData.LabelViewData;
				if (labelViewData == null)
					continue;
				SizeF size = label.CalcMaxBoundSize(labelViewData);
				if (MathUtils.CompareDoubles(size.Width, maxSize.Width) > 0)
					maxSize.Width = size.Width;
				if (MathUtils.CompareDoubles(size.Height, maxSize.Height) > 0)
					maxSize.Height = size.Height;
			}
			if (label.Position == PieSeriesLabelPosition.TwoColumns)
				maxSize.Width += label.ColumnIndent;
			return GraphicUtils.InflateRect(bounds, -maxSize.Width, -maxSize.Height);
		}
		RectangleF CorrectBoundsBySizeAndRatio(RectangleF bounds) {
			double correctedHeight, correctedWidth;
			// Example with ratio 100: bounds 200×100 give 100/200*100 = 50, which is below 100, so
			// the height governs; at SizeAsPercentage 100 the result is 100×100, and the rectangle
			// is inflated by -50 horizontally and 0 vertically.
			if (bounds.Height / bounds.Width * 100 >= ActualHeightToWidthRatio) {
				correctedWidth = SizeAsPercentage * bounds.Width / 100;
				correctedHeight = ActualHeightToWidthRatio * correctedWidth / 100;
			}
			else {
				correctedHeight = SizeAsPercentage * bounds.Height / 100;
				correctedWidth = correctedHeight / ActualHeightToWidthRatio * 100;
			}
			return GraphicUtils.InflateRect(bounds, -(float)((bounds.Width - correctedWidth) / 2), -(float)((bounds.Height - correctedHeight) / 2));
		}
		/// <summary>
		/// Each stage is checked, and a degenerate rectangle is returned as is so that
		/// CalculateLayout's own check rejects it.
		/// </summary>
		RectangleF CorrectBounds(Rectangle bounds, SimpleDiagramSeriesViewData viewData) {
			if (!GraphicUtils.CheckRectangle(bounds))
				return bounds;
			bounds = CorrectBoundsByBorderThickness(bounds, viewData);
			if (!GraphicUtils.CheckRectangle(bounds))
				return bounds;
			bounds = CorrectBoundsByFieldThickness(bounds);
			if (!GraphicUtils.CheckRectangle(bounds))
				return bounds;
			RectangleF BoundsByLabelSize = CorrectBoundsByLabelSize(bounds, viewData.SeriesPointsViewData);
			return GraphicUtils.CheckRectangle(BoundsByLabelSize) ? CorrectBoundsBySizeAndRatio(BoundsByLabelSize) : BoundsByLabelSize;
		}
		Pie[] CalculatePies(RectangleF bounds, out double[] normValues) {
			SeriesPointCollection points = Series.ActualPoints;

			Ellipse ellipse = new Ellipse(bounds);
			NormalizedValuesCalculator normCalculator = new NormalizedValuesCalculator(points);

			// Rotation in degrees becomes a normalized radian angle, then the matching angle on
			// this ellipse.
			double startAngle = MathUtils.NormalizeRadian(MathUtils.Degree2Radian(ActualRotation));
			startAngle = ellipse.CalcEllipseAngleFromCircleAngle(startAngle);

			Pie[] pies = new Pie[points.Count];
			normValues = new double[points.Count];
			for (int i = 0; i < points.Count; i++) {
				normValues[i] = normCalculator.CaclulateNormalizedValue(points[i]);
				// startAngle is passed by ref, so each slice begins where the previous one
				// finished.
				pies[i] = CalculatePie(normValues[i], ellipse, points[i], ref startAngle);
			}
			return pies;
		}
		Pie CalculatePie(double normValue, Ellipse ellipse, SeriesPoint point, ref double startAngle) {
			Pie pie = Pie.FromAreaRatio(startAngle, normValue, ellipse, point);
			startAngle = pie.FinishAngle;
			return pie;
		}
		Pie CreatePieForLegend(Rectangle bounds) {
			try {
				Ellipse ellipse = new Ellipse(bounds);
				// The legend marker is a quarter pie from angle 0; bounds that raise
				// ArithmeticException give no marker.
				return Pie.FromSweepAngle(0, Math.PI / 2, ellipse);
			}
			catch (ArithmeticException) {
				return null;
			}
		}
		/// <summary>
		/// Example: a 10×10 marker at X=0 becomes X=-7, Y+1, 16×16.
		/// </summary>
		protected override Rectangle CorrectLegendMarkerBounds(Rectangle bounds) {
			bounds.X -= bounds.Width;
			bounds.Width += bounds.Width;
			bounds.Height += bounds.Height;
			bounds.Width -= 4;
			bounds.Height -= 4;
			bounds.X += 3;
			bounds.Y += 1;
			return bounds;
		}
		protected override GraphicsCommand CreateLegendMarkerGraphicsCommandInternal(Rectangle bounds, DrawOptions seriesPointDrawOptions, DrawOptions seriesDrawOptions) {
			Pie pie = CreatePieForLegend(bounds);
			return pie != null ? CreatePieLegendMarkerGraphicsCommand(pie, seriesPointDrawOptions) : null;
		}
		protected abstract GraphicsCommand CreatePieLegendMarkerGraphicsCommand(Pie pie, DrawOptions seriesPointDrawOptions);
		protected internal abstract GraphicsCommand CreatePieGraphicsCommand(Pie pie, DrawOptions drawOptions, int thickness, bool negativeValuesPresents, bool nativeDrawing);
		protected internal override SimpleDiagramSeriesLayout CalculateLayout(INativeGraphics gr, Rectangle bounds, SimpleDiagramSeriesViewData viewData) {
			if (viewData == null)
				return null;
			// The negative count decides below whether an exclamation text is sized.
			int negativeValuesCount = Series.CalcNegativeValuesCount();
			RectangleF innerBounds = CorrectBounds(bounds, viewData);
			if (!GraphicUtils.CheckRectangle(innerBounds))
				return null;
			Pie[] pies;
			double[] normValues;
			try {
				pies = CalculatePies(innerBounds, out normValues);

			}
			catch (ArithmeticException) {
				return null;
			}
			// Stays 0 when there are no negative values.
			float exclamationFontEmSize = 0;
			if (negativeValuesCount > 0) {
				string exclamationText = ChartLocalizer.GetString(ChartStringId.PieIncorrectValuesText);
				exclamationFontEmSize = GraphicUtils.CalcFontEmSize(gr, innerBounds, exclamationText, ExclamationFontFamily, ExclamationAlignment, ExclamationLineAlignment);
			}
			PieSeriesLayout layout = new PieSeriesLayout(viewData, innerBounds, pies, negativeValuesCount, exclamationFontEmSize, ExclamationTextColor);
			layout.CalculateSeriesLabelsViewData(this, normValues);
			return layout;
		}
		protected internal override PointOptions CreatePointOptions() {
			return new PiePointOptions();
		}
		/// <summary>
		/// Recomputes over all actual points on each call, using the same calculator as
		/// CalculatePies.
		/// </summary>
		internal double CalcNormValue(SeriesPoint point) {
			NormalizedValuesCalculator normCalculator = new NormalizedValuesCalculator(Series.ActualPoints);
			return normCalculator.CaclulateNormalizedValue(point);
		}
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			PieSeriesViewBase pieSeriesView = obj as PieSeriesViewBase;
			if (pieSeriesView == null)
				return;
			size = pieSeriesView.size;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			if (!base.Equals(obj))
				return false;
			// The cast relies on base.Equals having returned true for this object.
			PieSeriesViewBase view = (PieSeriesViewBase)obj;
			return size == view.size;
		}
	}
	/// <summary>
	/// Base for pie draw options, reporting a border thickness of 0 unless overridden, as
	/// PieDrawOptions does.
	/// </summary>
	public abstract class PieDrawOptionsBase : DrawOptions {
		protected internal virtual int ActualBorderThickness { get { return 0; } }

		internal PieDrawOptionsBase(PieSeriesViewBase view)
			: base(view) {
		}
		protected PieDrawOptionsBase() { }
		protected override void DeepClone(object obj) {
			base.DeepClone(obj);
		}
	}
}
