/*
 * Splits legend items into lines that fit the maximum legend size: columns measured by height for
 * vertical directions, rows measured by width for horizontal ones. Each subclass constructor fills
 * TransferItems at once through CalculateTransfers, which asks GetNextLine for one line after
 * another while sharing an advancing index. GetItem reverses the order for bottom-to-top and
 * right-to-left, so those lines start from the last item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public abstract class LegendItemTransferAlgorithm {
		#region CreateInstance
		/// <summary>
		/// EquallySpacedItems only matters for horizontal directions, where it chooses fixed-count
		/// rows with aligned columns over greedy wrapping.
		/// </summary>
		public static LegendItemTransferAlgorithm CreateInstance(Legend legend, LegendItemViewData[] itemsData, Size maxLegendSize) {
			switch (legend.Direction) {
				case LegendDirection.TopToBottom:
				case LegendDirection.BottomToTop:
					return new VerticalLegendItemTransferAlgorithm(legend, itemsData, maxLegendSize);
				case LegendDirection.LeftToRight:
				case LegendDirection.RightToLeft:
					if (legend.EquallySpacedItems)
						return new HorizontalTransferAlgorithmWithVerticalAllignment(legend, itemsData, maxLegendSize);
					else
						return new HorizontalLegendItemTransferAlgorithm(legend, itemsData, maxLegendSize);
				default:
					throw new DefaultSwitchException();
			}
		}
		#endregion
		
		protected IList<LegendItemViewData[]> itemsList = new List<LegendItemViewData[]>();
		protected Legend legend;
		protected LegendItemViewData[] itemData;
		protected Size maxSize;
		
		public IList<LegendItemViewData[]> TransferItems { get { return itemsList; } }

		public LegendItemTransferAlgorithm(Legend legend, LegendItemViewData[] itemData, Size maxSize) {
			this.legend = legend;
			this.itemData = itemData;
			this.maxSize = maxSize;
		}
		
		protected abstract int GetCharacteristicLength(Size size);

		/// <summary>
		/// Adds items while the running length stays strictly below the limit, but always keeps the
		/// line's first item, so an oversized item gets a line of its own. On overflow, index stays
		/// on the item that did not fit, so the next line begins with it; otherwise index ends one
		/// past the last item. Example: limit 100 and lengths 40, 40, 40 give [40, 40] and then
		/// [40].
		/// </summary>
		public virtual LegendItemViewData[] GetNextLine(LegendItemViewData[] data, ref int index) {
			int startIndex = index;
			int length = 0;
			List<LegendItemViewData> list = new List<LegendItemViewData>();
			for (int i = index; i < data.Length; i++) {
				length += GetCharacteristicLength(GetItem(data, i).ActualSize);
				index = i;
				if (length < GetCharacteristicLength(maxSize) || i == startIndex)
					list.Add(GetItem(data, i));
				else 
					return list.ToArray();
			}
			index++;
			return list.ToArray();
		}
		
		protected void CalculateTransfers() {
			int index = 0;
			while (index < itemData.Length)  {
				itemsList.Add(GetNextLine(itemData, ref index));
			}
		}
		
		protected LegendItemViewData GetItem(LegendItemViewData[] data, int index) {
			switch (legend.Direction) {
				case LegendDirection.TopToBottom:
				case LegendDirection.LeftToRight:
					return data[index];
				case LegendDirection.BottomToTop:
				case LegendDirection.RightToLeft:
					return data[data.Length - index - 1];
				default:
					throw new DefaultSwitchException();
			}
		}
	}

	public sealed class VerticalLegendItemTransferAlgorithm : LegendItemTransferAlgorithm {
		public VerticalLegendItemTransferAlgorithm(Legend legend, LegendItemViewData[] itemData, Size maxSize) :
			base(legend, itemData, maxSize) {
			CalculateTransfers();
		}
		protected override int GetCharacteristicLength(Size size) {
			return size.Height;
		}
	}
	public sealed class HorizontalLegendItemTransferAlgorithm : LegendItemTransferAlgorithm {
		public HorizontalLegendItemTransferAlgorithm(Legend legend, LegendItemViewData[] itemData, Size maxSize) :
			base(legend, itemData, maxSize) {
			CalculateTransfers();
		}
		protected override int GetCharacteristicLength(Size size) {
			return size.Width;
		}
	}
	/// <summary>
	/// Puts exactly dimension items on each line in layout order and ignores their sizes, leaving
	/// the remainder for the last line: 7 items at dimension 3 give lines of 3, 3 and 1.
	/// </summary>
	public sealed class HorizontalReferenceDimensionTransferAlgorithm : LegendItemTransferAlgorithm {
		int dimension;
		public HorizontalReferenceDimensionTransferAlgorithm(Legend legend, LegendItemViewData[] itemData, Size maxSize, int dimension) :
			base(legend, itemData, maxSize) {
			this.dimension = dimension;
			CalculateTransfers();
		}
		public override LegendItemViewData[] GetNextLine(LegendItemViewData[] data, ref int index) {
			int itemsCount = (data.Length - index > dimension) ? dimension : data.Length - index;
			LegendItemViewData[] list = new LegendItemViewData[itemsCount];
			for (int i = 0; i < itemsCount; i++) {
				list[i] = GetItem(data, index);
				index++;
			}
			return list;
		}
		protected override int GetCharacteristicLength(Size size) {
			return size.Width;
		}
	}
	public sealed class HorizontalTransferAlgorithmWithVerticalAllignment : LegendItemTransferAlgorithm {
		public HorizontalTransferAlgorithmWithVerticalAllignment(Legend legend, LegendItemViewData[] itemData, Size maxSize) :
			base(legend, itemData, maxSize) {
			CalculateTransfers();
		}
		protected override int GetCharacteristicLength(Size size) {
			return size.Width;
		}
		/// <summary>
		/// Hides the base method, so this class's constructor runs a binary search instead of
		/// greedy wrapping. adr is the largest items-per-row count known to fit, and
		/// regularDimension is the smallest count known not to fit; the first test puts all items
		/// in one row. Example: five items 30 wide with limit 100: 5 per row need 150 and fail, 3
		/// need 90 and fit, 4 need 120 and fail, giving rows of 3 and 2.
		/// </summary>
		new void CalculateTransfers() {
			int adr = 1;
			int regularDimension = itemData.Length;
			int actualDimension = regularDimension;
			LegendItemTransferAlgorithm algorithm = null;
			// With exactly two items the search loop never runs, so greedy width wrapping decides
			// the layout instead of one item per row.
			if (regularDimension - adr == 1)
				algorithm = new HorizontalLegendItemTransferAlgorithm(legend, itemData, maxSize);
			else
				algorithm = new HorizontalReferenceDimensionTransferAlgorithm(legend, itemData, maxSize, adr);
			while (regularDimension - adr > 1) {
				HorizontalReferenceDimensionTransferAlgorithm temp = new HorizontalReferenceDimensionTransferAlgorithm(legend, itemData, maxSize, actualDimension);
				if (IsLegendFitInLimits(temp.TransferItems, actualDimension)) {
					algorithm = temp;
					adr = actualDimension;
				}
				else
					regularDimension = actualDimension;
				actualDimension = adr + (regularDimension - adr) / 2;
			}
			itemsList = algorithm.TransferItems;
		}
		bool IsDifferentLengths() {
			if (itemData.Length == 0)
				return false;
			else {
				int length = GetCharacteristicLength(itemData[0].ActualSize);
				for (int i = 0; i < itemData.Length; i++)
					if (length != GetCharacteristicLength(itemData[i].ActualSize))
						return true;
				return false;
			}
		}
		/// <summary>
		/// Sums the widest item of each column across all lines; a total that exactly matches the
		/// limit still fits.
		/// </summary>
		bool IsLegendFitInLimits(IList<LegendItemViewData[]> list, int dimension) {
			int[] widths = new int[dimension];
			foreach (LegendItemViewData[] items in list) {
				for (int j = 0; j < items.Length; j++) {
					widths[j] = Math.Max(widths[j], GetCharacteristicLength(items[j].ActualSize));
				}
			}
			int sum = 0;
			foreach (int sizes in widths)
				sum += sizes;
			return !(sum > GetCharacteristicLength(maxSize));
		}
	}
}
