/*
 * Immutable bundle that describes one chart scroll request: its event type, orientation, relative
 * position and integer range, all set once in the constructor.
 */
namespace DevExpress.XtraCharts.Native {
	using System;

	public class ChartScrollParameters {
		ChartScrollEventType type;	
		ChartScrollOrientation orientation;
		double relativePosition;
		int range;

		public ChartScrollEventType Type { get { return type; } }
		public ChartScrollOrientation Orientation { get { return orientation; } }
		public double RelativePosition { get { return relativePosition; } }
		public int Range { get { return range; } }

		public ChartScrollParameters(ChartScrollEventType type, ChartScrollOrientation orientation, double relativePosition, int range) {
			this.type = type;
			this.orientation = orientation;
			this.relativePosition = relativePosition;
			this.range = range;
		}
		/// <summary>
		/// For scroll events that need no position, sets RelativePosition to 0.0 and Range to 0.
		/// </summary>
		public ChartScrollParameters(ChartScrollEventType type, ChartScrollOrientation orientation)
			: this(type, orientation, 0.0, 0) {
		}
	}
}
