/*
 * Lays out one pie series inside Bounds and turns it into graphics commands. The arrays of pies,
 * point view data and normalized values are all indexed together, one slot per point. For each pie
 * it emits a hit-testing region followed by the pie's drawing command, and it fills in or drops
 * each point's label view data. When the series has negative values, it can add a warning text in
 * place of a proper chart, plus an empty outline when every pie is negative. Shadows are not drawn
 * for this layout.
 */
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraCharts.Drawing.Series;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraCharts.Drawing.Series.NativeUtils;
namespace DevExpress.XtraCharts.Native {
	public class PieSeriesLayout : SimpleDiagramSeriesLayout {
		Pie[] pies;
		int negativeValuesCount;
		float exclamationFontEmSize;
		Color exclamationTextColor;
		Pie[] Pies { get { return pies; } }
		int NegativeValuesCount { get { return negativeValuesCount; } }
		bool NegativeValuesPresent { get { return NegativeValuesCount > 0; } }
		float ExclamationFontEmSize { get { return exclamationFontEmSize; } }
		public PieSeriesLayout(SimpleDiagramSeriesViewData seriesViewData, RectangleF bounds, Pie[] pies, int negativeValuesCount, float exclamationFontEmSize, Color exclamationTextColor)
			: base(seriesViewData, bounds) {
			this.pies = pies;
			this.negativeValuesCount = negativeValuesCount;
			this.exclamationFontEmSize = exclamationFontEmSize;
			this.exclamationTextColor = exclamationTextColor;
		}
		/// <summary>
		/// Index i reaches the point view data and normValues in step with pies. A label that is
		/// missing, of another type, or whose Calculate returns false is replaced by null. If the
		/// view's label is not a PieSeriesLabel, nothing is changed.
		/// </summary>
		public void CalculateSeriesLabelsViewData(PieSeriesViewBase view, double[] normValues) {
			PieSeriesLabel label = view.Label as PieSeriesLabel;
			if (label == null) return;
			int visiblePointCount = CalcVisiblePointCount(normValues);
			for (int i = 0; i < pies.Length; i++) {
				PieSeriesLabelViewDataBase labelViewData = this.SeriesViewData.SeriesPointsViewData[i].LabelViewData as PieSeriesLabelViewDataBase;
				if (labelViewData == null || !labelViewData.Calculate(label, pies[i], Bounds, this.SeriesViewData.SeriesPointsViewData[i].DrawOptions, normValues[i], visiblePointCount))
					this.SeriesViewData.SeriesPointsViewData[i].LabelViewData = null;
			}
		}
		#region ISeriesLayout implementation
		public override GraphicsCommand CreateGraphicsCommand() {
			PieSeriesViewBase view = this.SeriesViewData.View as PieSeriesViewBase;
			if (view == null) return null;
			GraphicsCommand gCommand = new ContainerGraphicsCommand();
			// Each pie's hit-testing command is added just before its drawing command, so the
			// container alternates hit region and pie.
			for (int i = 0; i < Pies.Length; i++) {
				GraphicsCommand hitTestingGCommand = new HitTestingGraphicsCommand(view.HitTestController, view.Series, CalcHitRegion(Pies[i]), Pies[i].Point);
				DrawOptions drawOptions = this.SeriesViewData.SeriesPointsViewData[i].DrawOptions;
				PieDrawOptions pieDrawOptions = drawOptions as PieDrawOptions;
				// Draw options other than PieDrawOptions give a border thickness of 0.
				int thickness = pieDrawOptions != null ? pieDrawOptions.Border.ActualThickness : 0;
				GraphicsCommand pieGCommand = view.CreatePieGraphicsCommand(Pies[i], drawOptions, thickness, NegativeValuesPresent, false);
				gCommand.AddChildCommand(hitTestingGCommand);
				gCommand.AddChildCommand(pieGCommand);
			}
			return gCommand;
		}
		#endregion
		#region IShadow implementation
		public override GraphicsCommand CreateShadowGraphicsCommand() {
			return null;
		}
		#endregion
		/// <summary>
		/// Counts only strictly positive values: {0.5, 0, 0.5} gives 2.
		/// </summary>
		int CalcVisiblePointCount(double[] pointValues) {
			int visiblePointCount = 0;
			foreach (double value in pointValues)
				if (value > 0d)
					visiblePointCount++;
			return visiblePointCount;
		}
		/// <summary>
		/// The region is the pie wedge of the ellipse that fills Bounds, running from the start
		/// angle over the sweep. Uniting it into an empty region leaves exactly that wedge.
		/// </summary>
		Region CalcHitRegion(Pie pie) {
			Region resultRegion = GraphicUtils.GetEmptyRegion();
			using (GraphicsPath path = new GraphicsPath()) {
				path.AddPie(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, pie.StartAngleInDegrees, pie.SweepAngleInDegrees);
				resultRegion.Union(path);
			}
			return resultRegion;
		}
		public override GraphicsCommand CreateExclamationGraphicsCommand() {
			if (!NegativeValuesPresent)
				return null;
			// The font is wrapped in a DisposeGraphicsCommand that is the root of the returned
			// command, which ties the font's lifetime to that command.
			NativeFontDisposable nFont = new NativeFontDisposable(new Font(PieSeriesViewBase.ExclamationFontFamily, ExclamationFontEmSize));
			GraphicsCommand gCommand = new DisposeGraphicsCommand(nFont);
			float axisX, axisY;
			PointF center;
			// When every pie is negative, a black outline of the whole ellipse is drawn. For
			// Bounds (10, 20, 100, 60), the axes are 50 and 30 and the center is (60, 50).
			if (NegativeValuesCount == Pies.Length) {
				axisX = Bounds.Width / 2f;
				axisY = Bounds.Height / 2f;
				center = new PointF(Bounds.Left + axisX, Bounds.Top + axisY);
				gCommand.AddChildCommand(new BoundedEllipseGraphicsCommand(center, axisX, axisY, Color.Black, 1));
			}
			gCommand.AddChildCommand(new BoundedTextGraphicsCommand(ChartLocalizer.GetString(ChartStringId.PieIncorrectValuesText), nFont, exclamationTextColor, false, Bounds, PieSeriesViewBase.ExclamationAlignment, PieSeriesViewBase.ExclamationLineAlignment));
			return gCommand;
		}
	}
}
