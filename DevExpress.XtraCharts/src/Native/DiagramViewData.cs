/*
 * Abstract diagram layout data: bounds are fixed by the constructor, and subclasses supply the
 * rectangle the legend is mapped against.
 */
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public abstract class DiagramViewData {
		Rectangle bounds;

		public Rectangle Bounds { get { return bounds; } }
		public abstract Rectangle MappingBoundsForLegend { get; }

		public DiagramViewData(Rectangle bounds) { this.bounds = bounds; }
	}
}
