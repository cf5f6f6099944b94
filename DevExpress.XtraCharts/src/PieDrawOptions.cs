/*
 * Holds per-point drawing settings for a pie view: a border and a polygon fill style, both taken
 * from the view through Clone when the options are created. DeepClone clones them again from
 * another PieDrawOptions, into the empty instance supplied by CreateInstance, when the options
 * themselves are copied.
 */
using DevExpress.XtraCharts.Native;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DevExpress.XtraCharts {
	public class PieDrawOptions : PieDrawOptionsBase {
		CustomBorder border;
		PolygonFillStyle fillStyle;

		[Description("Gets the pie series view's border settings when implementing custom drawing in the chart control.")]
		public CustomBorder Border { get { return border; } }
		[Description("Gets the pie series view's fill style settings when implementing custom drawing in the chart control.")]
		public PolygonFillStyle FillStyle { get { return fillStyle; } }

		/// <summary>
		/// PieSeriesViewBase reads this through PieDrawOptionsBase when shrinking the pie bounds,
		/// so that the thickest point border still fits.
		/// </summary>
		protected internal override int ActualBorderThickness { get { return Border.ActualThickness; } }

		internal PieDrawOptions(PieSeriesView view) : base(view) {
			border = (CustomBorder)view.Border.Clone();
			fillStyle = (PolygonFillStyle)view.ActualFillStyle.Clone();
		}
		protected PieDrawOptions(): base() { }
		protected override DrawOptions CreateInstance() {
			return new PieDrawOptions();
		}
		protected override void DeepClone(object obj) {
			base.DeepClone(obj);
			PieDrawOptions drawOptions = obj as PieDrawOptions;
			if (drawOptions != null) {
				border = (CustomBorder)drawOptions.border.Clone();
				fillStyle = (PolygonFillStyle)drawOptions.fillStyle.Clone();
			}
		}
	}
}
