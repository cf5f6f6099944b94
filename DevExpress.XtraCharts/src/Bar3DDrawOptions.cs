/*
 * Carries a 3D bar view's fill style alongside the inherited colors for custom drawing. The view
 * constructor stores a Clone of the view's actual fill style. Cloning creates a blank instance
 * through CreateInstance, and DeepClone then gives it a Clone of the source's fill style instead
 * of the same reference.
 */
using System.ComponentModel;

namespace DevExpress.XtraCharts {
	public class Bar3DDrawOptions : DrawOptions {
		private RectangleFillStyle3D fillStyle;

		[Description("Gets the fill style settings of the Bar 3D Series View when implementing custom draw in the chart control.")]
		public RectangleFillStyle3D FillStyle { get { return fillStyle; } }

		internal Bar3DDrawOptions(Bar3DSeriesView view) : base(view) {
			this.fillStyle = (RectangleFillStyle3D)view.ActualFillStyle.Clone();
		}
		protected Bar3DDrawOptions() {
		}
		protected override DrawOptions CreateInstance() {
			return new Bar3DDrawOptions();
		}
		protected override void DeepClone(object obj) {
			base.DeepClone(obj);
			Bar3DDrawOptions options = obj as Bar3DDrawOptions;
			if (options != null) {
				this.fillStyle = (RectangleFillStyle3D)options.fillStyle.Clone();
			}
		}
	}
}
