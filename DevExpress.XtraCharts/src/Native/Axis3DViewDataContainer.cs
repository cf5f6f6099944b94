/*
 * Bundles an axis with its grid and text data, and creates label view data only when the axis
 * label is visible at construction. Calculate forwards to that label data and does nothing when
 * there is none.
 */
namespace DevExpress.XtraCharts.Native {
	public class Axis3DViewDataContainer {
		readonly Axis3D axis;
		readonly AxisGridData gridData;
		readonly AxisTextData textData;
		readonly Axis3DLabelViewData labelViewData;
		public Axis3D Axis { get { return axis; } }
		public AxisGridData GridData { get { return gridData; } }
		public AxisTextData TextData { get { return textData; } }
		public Axis3DLabelViewData LabelViewData { get { return labelViewData; } }
		public Axis3DViewDataContainer(Axis3D axis, AxisGridData gridData, AxisTextData textData) {
			this.axis = axis;
			this.gridData = gridData;
			this.textData = textData;
			// Visibility is read once here, so a later change to axis.Label.Visible does not add
			// or drop the label data.
			labelViewData = axis.Label.Visible ? new Axis3DLabelViewData(this) : null;
		}
		public void Calculate(INativeGraphics gr, IXYDiagramMapping diagramMapping) {
			if (labelViewData != null)
				labelViewData.Calculate(gr, diagramMapping);
		}
	}
}
