/*
 * Base for the color settings handed to custom-draw code for a series or a series point. The view
 * constructor reads the view's actual color and a second palette color chosen by the series'
 * position among the owner's actual series. Clone builds a blank subclass instance through
 * CreateInstance and lets DeepClone pull the field values from the original, and subclasses extend
 * DeepClone for their own state.
 */
using System;
using System.Drawing;
using DevExpress.XtraCharts.Native;
using System.ComponentModel;
using System.Collections;

namespace DevExpress.XtraCharts {
	public abstract class DrawOptions : ICloneable {
		private Color color2 = Color.Empty;
		private Color color;

		protected abstract DrawOptions CreateInstance();
		
		internal Color Color2 { 
			get { return color2; } 
			set { color2 = value; }
		}

		protected DrawOptions() {
		}
		protected DrawOptions(SeriesViewBase view) {
			this.color = view.ActualColor;
			// IndexOf runs on an ArrayList copy of ActualSeries, so each construction scans the
			// series list. A series that is not in that list gives index -1.
			this.color2 = view.Series.Owner.Palette.GetColor2(new ArrayList((ICollection)view.Series.Owner.ActualSeries).IndexOf(view.Series));
		}

		[Description("Gets or sets the series view or series view point color when implementing custom drawing in the chart control.")]
		public Color Color { get { return color; } set { color = value; } }

		public object Clone() {
			DrawOptions result = CreateInstance();
			// DeepClone runs on the new instance with the original as its argument, so the copy
			// reads its values from this.
			result.DeepClone(this);
			return result;
		}
		protected virtual void DeepClone(object obj) {
			DrawOptions options = obj as DrawOptions;
			if (options != null) {
				this.Color = options.Color;
				this.Color2 = options.Color2;
			}
		}
		/// <summary>
		/// With color-each on, the point's own color replaces the series color and Color2 is chosen
		/// by point index rather than series index. Otherwise the series colors stay.
		/// </summary>
		protected internal virtual void InitializeSeriesPointDrawOptions(SeriesViewBase view, int seriesPointIndex) {
			if (view.ActualColorEach) {
				this.Color = view.GetPointColor(seriesPointIndex);
				this.Color2 = view.Series.Owner.Palette.GetColor2(seriesPointIndex);
			}
		}
	}
}
