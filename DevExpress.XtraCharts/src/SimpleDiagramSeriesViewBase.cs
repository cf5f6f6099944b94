/*
 * Base for series views on a simple diagram, which reject date-time values and leave layout to
 * subclasses.
 */
using System.Drawing;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	public abstract class SimpleDiagramSeriesViewBase : SeriesViewBase {
		protected SimpleDiagramSeriesViewBase() : base() { }
		protected internal override bool DateTimeValuesSupported { get { return false; } }
		protected internal abstract SimpleDiagramSeriesLayout CalculateLayout(
			INativeGraphics gr, Rectangle bounds, SimpleDiagramSeriesViewData viewData);
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
		}
		protected internal SeriesLabelViewData CalculateSeriesLabelViewData(INativeGraphics gr, Rectangle bounds, SeriesPoint seriesPoint) {
			SeriesLabelViewData label = CreateSeriesLabelViewData();
			// Returns the label only when one was created and Calculate succeeded; otherwise null.
			return label != null && label.Calculate(gr, bounds, Series, seriesPoint) ? label : null;
		}
		/// <summary>
		/// Always returns null; points on a simple diagram are drawn through the series layout
		/// instead.
		/// </summary>
		protected internal override GraphicsCommand CreateGraphicsCommand(SeriesPointViewData data) {
			return null;
		}
	}
}
