/*
 * Holds a finished legend layout: the lines of item data plus the outer and total sizes, all set
 * once by the constructor and exposed read-only.
 */
using System.Drawing;
using System.Collections.Generic;

namespace DevExpress.XtraCharts.Native {
	public class LegendViewData {
		IList<LegendItemViewData[]> itemsData;
		Size outerSize;
		Size totalSize;
		
		public IList<LegendItemViewData[]> ItemsData { get { return itemsData; } }
		public Size OuterSize { get { return outerSize; } }
		public Size TotalSize { get { return totalSize; } }
		
		public LegendViewData(IList<LegendItemViewData[]> itemsData, Size outerSize, Size totalSize) {
			this.itemsData = itemsData;
			this.outerSize = outerSize;
			this.totalSize = totalSize;
		}
	}
}
