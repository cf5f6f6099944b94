/*
 * Builds the screen-space view data for the labels of a 3D axis. The axis, its label settings and
 * the prepared label texts all come from the shared container. Each text item's anchor point is
 * computed on the axis, projected to the screen, and turned by the label into an item view data
 * that is added to Items. Primary labels come first with no shift. Staggered labels follow, offset
 * by the extent measured for the primary row so the two rows do not overlap.
 */
using System.Collections.Generic;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Drawing.Gauges;
namespace DevExpress.XtraCharts.Native {
	public class Axis3DLabelViewData {
		Axis3DViewDataContainer container;
		/// <summary>
		/// Read through the container on every access, so these always reflect the container's
		/// current axis and text data.
		/// </summary>
		AxisTextData TextData { get { return container.TextData; } }
		Axis3D Axis { get { return container.Axis; } }
		AxisLabel3D Label { get { return this.Axis.Label; } }
		public List<AxisLabelItemViewData> Items { get { return items; } }
		List<AxisLabelItemViewData> items = new List<AxisLabelItemViewData>();
		public Axis3DLabelViewData(Axis3DViewDataContainer container) {
			this.container = container;
		}
		/// <summary>
		/// Measures the primary row from both the primary and the staggered strings; the result is
		/// used as the staggered row's offset.
		/// </summary>
		int CalculatePrimaryExtent(INativeGraphics gr) {
			return Label.CalculatePrimaryExtent(gr, TextData.PrimaryStrings, TextData.StaggeredStrings);
		}
		void CalculateItemsViewData(INativeGraphics gr, IXYDiagramMapping diagramMapping, NearTextPosition position, AxisTextItem[] textItems, int extent) {
			// The shift is negated: an extent of 12 places items at shift -12, while the primary
			// row passes 0 and stays on the axis line.
			int shift = -extent;
			foreach (AxisTextItem axisLabelItem in textItems) {
				DiagramPoint pt = Axis.GetLabelPoint(diagramMapping, axisLabelItem.Value, shift);
				DiagramPoint screen = diagramMapping.Projector.Project(pt);
				AxisLabelItemViewData ivd = Label.CalculateLabelItemViewData(gr, axisLabelItem, screen, position);
				items.Add(ivd);
			}
		}
		void CalculatePrimaryItemsViewData(INativeGraphics gr, IXYDiagramMapping diagramMapping, NearTextPosition position) {
			CalculateItemsViewData(gr, diagramMapping, position, TextData.PrimaryItems, 0);
		}
		void CalculateStaggeredItemsViewData(INativeGraphics gr, IXYDiagramMapping diagramMapping, NearTextPosition position) {
			int scale = CalculatePrimaryExtent(gr);
			CalculateItemsViewData(gr, diagramMapping, position, TextData.StaggeredItems, scale);
		}
		/// <summary>
		/// Primary items are added before staggered ones, so Items holds the primary row first.
		/// </summary>
		void CalculateItemsViewData(INativeGraphics gr, IXYDiagramMapping diagramMapping, NearTextPosition position) {
			CalculatePrimaryItemsViewData(gr, diagramMapping, position);
			CalculateStaggeredItemsViewData(gr, diagramMapping, position);
		}
		public void Calculate(INativeGraphics gr, IXYDiagramMapping diagramMapping) {
			CalculatePrimaryExtent(gr);
			CalculateItemsViewData(gr, diagramMapping, Axis.GetNearTextPosition(diagramMapping));
		}
	}
}
