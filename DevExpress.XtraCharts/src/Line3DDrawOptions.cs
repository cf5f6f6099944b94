/*
 * Holds the marker-line settings (style, color, visibility) of a 3D line series view as draw
 * options. The internal constructor reads them from a Line3DSeriesView, while CreateInstance and
 * DeepClone rebuild them from another Line3DDrawOptions instance.
 */
using System.Drawing;

namespace DevExpress.XtraCharts {
	public class Line3DDrawOptions : DrawOptions {
		private LineStyle markerLineStyle;
		private Color markerLineColor;
		private bool markerLineVisible;

		public LineStyle MarkerLineStyle { 
			get { return markerLineStyle; }
		}
		public Color MarkerLineColor {
			get { return markerLineColor; }
			set { markerLineColor = value; }
		}
		public bool MarkerLineVisible { 
			get { return markerLineVisible; }
			set { markerLineVisible = value; }
		}

		internal Line3DDrawOptions(Line3DSeriesView view) : base(view) {
			// Stores the object returned by Clone rather than the view's own LineStyle instance.
			this.markerLineStyle = (LineStyle)view.MarkerLineStyle.Clone();
			this.markerLineColor = view.MarkerLineColor;
			this.markerLineVisible = view.MarkerLineVisible;
		}

		/// <summary>
		/// Used only by CreateInstance; the fields stay at their defaults until DeepClone fills
		/// them.
		/// </summary>
		protected Line3DDrawOptions() {
		}

		protected override DrawOptions CreateInstance() { 
			return new Line3DDrawOptions();
		}

		protected override void DeepClone(object obj) {
			// Base fields are copied first; if obj is not a Line3DDrawOptions, only they are
			// copied and the marker-line fields keep their current values.
			base.DeepClone(obj);

			Line3DDrawOptions drawOptions = obj as Line3DDrawOptions;
			if(drawOptions == null)
				return;

			this.markerLineStyle = (LineStyle)drawOptions.markerLineStyle.Clone();
			this.markerLineColor = drawOptions.markerLineColor;
			this.markerLineVisible = drawOptions.markerLineVisible;
		}
	}
}
