/*
 * Gathers the view data items of one axis with its grid data, text data and offset direction, and
 * lays them out in registration order. Calculate fixes the start offset first. Then, for each
 * item, it adds that item's BeforeSpacing to the shared offset and lets the item calculate and
 * advance it. Bounds corrections are forwarded to every item.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Collections;

	public class AxisViewDataContainer {
		/// <summary>
		/// Gap in pixels added before an axis that is not placed close to the diagram.
		/// </summary>
		const int SecondaryAxisIndent = 8;

		AxisBase axis;
		AxisGridData gridData;
		AxisTextData textData;
		bool positiveOffsetSign;
		bool closelyToDiagram;
		bool scrollBarVisible;
		int startOffset;
		ArrayList itemList = new ArrayList();

		public int Count { get { return itemList.Count; } }
		public AxisItemViewData this[int index] { get { return (AxisItemViewData)itemList[index]; } }
		public AxisBase Axis { get { return axis; } }
		public AxisGridData GridData { get { return gridData; } }
		public AxisTextData TextData { get { return textData; } }
		public bool PositiveOffsetSign { get { return positiveOffsetSign; } }
		public int StartOffset { get { return startOffset; } }

		public AxisViewDataContainer(AxisBase axis, 
			AxisGridData gridData, AxisTextData textData, 
			bool positiveOffsetSign, 
			bool closelyToDiagram, bool scrollBarVisible) 
		{
			this.axis = axis;
			this.gridData = gridData;
			this.textData = textData;
			this.positiveOffsetSign = positiveOffsetSign;
			this.closelyToDiagram = closelyToDiagram;
			this.scrollBarVisible = scrollBarVisible;
		}
		void CalculateStartOffset(ref int offset) {
			// An axis close to the diagram shifts only when its scroll bar is visible, by its
			// inner extent minus one; an inner extent of 2 shifts it by 1. Otherwise, when items
			// exist, it shifts by the indent plus the items' summed corrections.
			if(closelyToDiagram) {
				if(scrollBarVisible)
					offset = offset + (AxisHelper.CalculateAxisInnerExtent((Axis)axis) - 1);
			} else if(Count > 0) {
				offset += SecondaryAxisIndent + CalculateStartOffsetCorrection();
			}
			startOffset = offset;
		}
		int CalculateStartOffsetCorrection() {
			int result = 0;
			for(int i = 0; i < Count; i++)
				result += this[i].CalculateStartOffsetCorrection();
			return result;
		}
		public void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			for(int i = 0; i < Count; i++)
				this[i].CalculateDiagramBoundsCorrection(rectCorrection);
		}
		public void Calculate(INativeGraphics gr, IAxisMapping axisMapping, ref int offset) {
			CalculateStartOffset(ref offset);
			for(int i = 0; i < Count; i++) {
				offset += this[i].BeforeSpacing;
				this[i].Calculate(ref offset, gr, axisMapping);
			}
		}
		public void RegisterItemViewData(AxisItemViewData itemData) {
			if(itemData != null) {
				itemList.Add(itemData);
				itemData.InitializeContainer(this);
			}
		}
		public AxisItemViewData FindItemViewDataByType(Type itemViewDataType) {
			// Only an exact type match is returned, not a subclass of the requested type. A type
			// that does not derive from AxisItemViewData yields null.
			if(itemViewDataType.IsSubclassOf(typeof(AxisItemViewData))) {
				for(int i = 0; i < Count; i++)
					if(this[i].GetType().Equals(itemViewDataType)) return this[i];
			}
			return null;
		}
	}
}
