/*
 * Diagram view data for simple diagrams, whose legend maps against the diagram's full bounds.
 */
using System.Drawing;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
	public class SimpleDiagramViewData : DiagramViewData {
		public override Rectangle MappingBoundsForLegend {
			get { return Bounds; }
		}

		public SimpleDiagramViewData(Rectangle bounds) : base(bounds) {}
	}
}
