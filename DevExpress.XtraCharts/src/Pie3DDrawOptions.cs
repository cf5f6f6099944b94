/*
 * Custom-draw options for a 3D pie view that carry a clone of the view's actual fill style.
 * Editing the options therefore works on that copy. DeepClone clones the fill style again, so
 * copies of the options don't share one instance.
 */
using System.ComponentModel;

namespace DevExpress.XtraCharts {
	using DevExpress.XtraCharts.Native;

	public class Pie3DDrawOptions : PieDrawOptionsBase {
		private PolygonFillStyle3D fillStyle;
		
		[Description("Gets the fill style settings of the Pie 3D Series View when implementing custom drawing in the chart control.")]
		public PolygonFillStyle3D FillStyle { get { return fillStyle; } }

		internal Pie3DDrawOptions(Pie3DSeriesView view) : base(view) {
			this.fillStyle = (PolygonFillStyle3D)view.ActualFillStyle.Clone();
		}
		/// <summary>
		/// Used by CreateInstance. fillStyle stays null here until DeepClone copies it from the
		/// source options.
		/// </summary>
		protected Pie3DDrawOptions() { }

		protected override DrawOptions CreateInstance() {
			return new Pie3DDrawOptions();
		}
		protected override void DeepClone(object obj) {
			base.DeepClone(obj);

			Pie3DDrawOptions options = obj as Pie3DDrawOptions;
			if (options != null)
				fillStyle = (PolygonFillStyle3D)options.fillStyle.Clone();
		}
	}
}
