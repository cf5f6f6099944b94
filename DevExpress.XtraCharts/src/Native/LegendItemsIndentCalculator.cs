/*
 * Turns lines of measured legend items into per-item indents: left and right padding plus a Regrid
 * offset from the legend's origin. The vertical calculator treats each line as a column, stacking
 * items downward and advancing x by the column's first item. The horizontal one treats each line
 * as a row, advancing x by each item and y by the row's first item. The aligned variant pads every
 * item on the right to its column's widest width so that rows line up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraCharts.Native {
	public class LegendItemIndent {
		int left;
		int right;
		Point regrid;

		public LegendItemIndent(int left, int right) {
			this.left = left;
			this.right = right;
		}

		public int Left { get { return left; } }
		public int Right { get { return right; } }
		public Point Regrid { get { return regrid; } set { regrid = value; } }
	}

	public class VerticalLayoutLegendItemsIndentCalculator : LegendItemsIndentCalculator {
		public VerticalLayoutLegendItemsIndentCalculator(IList<LegendItemViewData[]> itemData) :
			base(itemData) {
		}
		public override int GetCharacteristicLength(Size size) {
			return size.Width;
		}
		public override int GetNonCharacteristicLength(Size size) {
			return size.Height;
		}
		protected override void CalculateRegrid(IList<LegendItemIndent[]> indents) {
			int lastX = 0;
			int lastY = 0;
			for (int i = 0; i < indents.Count; i++) {
				LegendItemIndent[] currentData = indents[i];
				lastY = 0;
				for (int d = 0; d < currentData.Length; d++) {
					LegendItemIndent indent = currentData[d];
					indent.Regrid = new Point(lastX, lastY);
					lastY += itemData[i][d].ActualSize.Height;
				}
				// Column width comes from the first item and its indent alone; the other items in
				// the column are not compared.
				lastX += itemData[i][0].ActualSize.Width + currentData[0].Left + currentData[0].Right;
			}
		}
	}

	public class HorizontalLayoutLegendItemsIndentCalculator : LegendItemsIndentCalculator {
		public HorizontalLayoutLegendItemsIndentCalculator(IList<LegendItemViewData[]> itemData) :
			base(itemData) {
		}
		public override int GetCharacteristicLength(Size size) {
			return size.Height;
		}
		public override int GetNonCharacteristicLength(Size size) {
			return size.Width;
		}
		protected override void CalculateRegrid(IList<LegendItemIndent[]> indents) {
			int lastX = 0;
			int lastY = 0;
			for (int l = 0; l < indents.Count; l++) {
				LegendItemIndent[] currentData = indents[l];
				lastX = 0;
				for (int d = 0; d < currentData.Length; d++) {
					LegendItemIndent indent = currentData[d];
					indent.Regrid = new Point(lastX, lastY);
					lastX += itemData[l][d].ActualSize.Width + indent.Left + indent.Right;
				}
				lastY += itemData[l][0].ActualSize.Height;
			}
		}
	}

	public class HorizontalLayoutWithVerticalAlignningIndentCalculator : HorizontalLayoutLegendItemsIndentCalculator {
		/// <summary>
		/// The column count comes from the first line, so later lines must be no longer than it; no
		/// lines or an empty first line return an empty array.
		/// </summary>
		public static int[] CalculateWidths(IList<LegendItemViewData[]> itemData) {
			if (itemData.Count == 0) return new int[0];
			else if (itemData[0].Length == 0) return new int[0];
			else {
				int[] widths = new int[itemData[0].Length];
				foreach (LegendItemViewData[] items in itemData) {
					for (int j = 0; j < items.Length; j++) {
						widths[j] = Math.Max(widths[j], items[j].ActualSize.Width);
					}
				}
				return widths;
			}
		}
		public HorizontalLayoutWithVerticalAlignningIndentCalculator(IList<LegendItemViewData[]> itemData) :
			base(itemData) {
		}

		protected override void Calculate(IList<LegendItemIndent[]> indentData) {
			int[] maxWidths = CalculateWidths(itemData);
			for (int i = 0; i < indentData.Count; i++) {
				LegendItemIndent[] currentIndents = indentData[i];
				for (int j = 0; j < currentIndents.Length; j++) {
					// The right indent fills the gap to the column maximum: an item 30 wide in a
					// column whose widest is 50 gets 20, so the next item starts 50 further on.
					currentIndents[j] = new LegendItemIndent(0, maxWidths[j] - GetNonCharacteristicLength(itemData[i][j].ActualSize));
				}
			}
			CalculateRegrid(indentData);
		}
	}
}
