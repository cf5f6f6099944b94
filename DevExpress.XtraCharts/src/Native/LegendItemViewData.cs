/*
 * Measures a legend item from its text and optional marker, then places its marker and text
 * relative to a line origin. LegendItemViewData.Calculate must run before Size, TextSize or
 * ActualSize mean anything. LegendItemLocation depends on an indent whose Regrid has already been
 * set.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class LegendItemViewData {
		Legend legend;
		ILegendItem item;
		string text;
		Size size;
		Size textSize;

		public ILegendItem Item { get { return item; } }
		public string Text { get { return text; } }
		public Size Size { get { return size; } }
		/// <summary>
		/// Recomputed from the legend's spacing on every read: two horizontal spacings and one
		/// vertical spacing are added around the measured size.
		/// </summary>
		public Size ActualSize { get { return new Size(size.Width + 2 * legend.SpacingHorizontal, size.Height + legend.SpacingVertical); } }
		public Size TextSize { get { return textSize; } }

		public LegendItemViewData(Legend legend, ILegendItem item) {
			this.legend = legend;
			this.item = item;
		}
		/// <summary>
		/// The marker sits beside the text, so the width grows by the marker width plus one spacing
		/// and the height takes the taller of the two. Example: text 50x12, marker 10x16 and
		/// spacing 4 give 64x16.
		/// </summary>
		public void Calculate(INativeGraphics gr) {
			text = item.Text;
			textSize = GraphicUtils.MeasureText(gr, new NativeFont(legend.Font), text);
			size = textSize;
			if (legend.MarkerVisible) {
				Size markerSize = legend.MarkerSize;
				size.Width += markerSize.Width + legend.SpacingHorizontal;
				if (markerSize.Height > size.Height)
					size.Height = markerSize.Height;
			}
		}
	}

	public class LegendItemLocation {
		Point location = Point.Empty;
		Point textLocation = Point.Empty;
		Rectangle markerBounds = Rectangle.Empty;
		Legend legend;
		LegendItemIndent indent;
	
		public Point Location {
			get { return location; }
			set { location = value; }
		}
		public Point TextLocation {
			get { return textLocation; }
			set { textLocation = value; }
		}
		public Rectangle MarkerBounds {
			get { return markerBounds; }
			set { markerBounds = value; }
		}
		public LegendItemIndent Indent { get { return indent; } }
		
		public LegendItemLocation(Legend legend, LegendItemIndent indent) {
			this.legend = legend;
			this.indent = indent;
		}
		/// <summary>
		/// Centres the shorter of marker and text vertically against the taller, halving each
		/// height separately with integer division. Example: a marker 16 high and text 12 high put
		/// the text 8 - 6 = 2 pixels down, with the marker at the top.
		/// </summary>
		public void Calculate(LegendItemViewData itemViewData, Point baseLocation) {
			location = baseLocation;
			location.Offset(indent.Regrid);
			int markerShiftX, markerShiftY;
			if (legend.MarkerVisible) {
				markerShiftX = legend.MarkerSize.Width + legend.SpacingHorizontal;
				int locationX = 0;
				int locationY;
				if (itemViewData.TextSize.Height < legend.MarkerSize.Height) {
					markerShiftY = legend.MarkerSize.Height / 2 - itemViewData.TextSize.Height / 2;
					locationY = 0;
				}
				else {
					markerShiftY = 0;
					locationY = itemViewData.TextSize.Height / 2 - legend.MarkerSize.Height / 2;
				}
				Point markerLocation = new Point(locationX, locationY);
				markerLocation.Offset(location.X, location.Y);
				markerBounds = new Rectangle(markerLocation, legend.MarkerSize);
			}
			else {
				markerShiftX = 0;
				markerShiftY = 0;
			}
			textLocation = new Point(markerShiftX, markerShiftY);
			textLocation.Offset(location.X, location.Y);
		}
	}
}
