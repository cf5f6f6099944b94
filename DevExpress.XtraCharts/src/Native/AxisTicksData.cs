/*
 * Collects the grid positions and label texts of an axis and splits the labels for drawing.
 * AxisGridData sorts values into three de-duplicated lists: values inside the visible range, all
 * finite totals, and values inside the full range. It also derives minor tick positions between
 * neighbouring totals. AxisTextData turns a grid data's visible values into label items, sorts
 * them by value, and CalculateLayout then divides them between a primary row and a staggered row
 * by alternating index. When the diagram scrolls, the label strings come from the full-range
 * values rather than only the visible ones.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

namespace DevExpress.XtraCharts.Native {
	public class AxisTextItem : IComparable {
		double value;
		string text;

		public double Value { get { return value; } }
		public string Text { get { return text; } }

		public AxisTextItem(double value, string text) {
			this.value = value;
			this.text = text;
		}
		/// <summary>
		/// Orders by Value only, through MathUtils.CompareDoubles. Items with equal values compare
		/// equal whatever their text, and List.Sort does not keep their original order.
		/// </summary>
		public int CompareTo(object obj) {
		    AxisTextItem ai = (AxisTextItem)obj;
		    return MathUtils.CompareDoubles(value, ai.Value);
		}
	}

	public class AxisTextData {
		AxisBase axis;
		/// <summary>
		/// items holds only values inside the axis range. strings holds texts for the full range
		/// and is rebuilt from invisible values in scrolling mode, so the two lists can differ in
		/// length and are not index-aligned.
		/// </summary>
		List<AxisTextItem> items = new List<AxisTextItem>();
		AxisTextItem[] primaryItems;
		AxisTextItem[] staggeredItems;
		List<string> strings = new List<string>();
		string[] primaryStrings;
		string[] staggeredStrings;
		/// <summary>
		/// Flipped by Add(AxisGridData) and forced on by ReverseStaggered. CalculateLayout uses it
		/// to swap which alternating items go to the primary row.
		/// </summary>
		bool staggeredReverse;
		
		bool EnableScrolling {
			get {
				XYDiagram diagram = axis.Diagram as XYDiagram;
				return (diagram != null) && diagram.EnableScrolling;
			}
		}
		AxisTextItem this[int index] {
			get {
				return items[index];
			}
		}

		public int Count {
			get { return items.Count; }
		}
		public AxisTextItem[] PrimaryItems {
			get { return primaryItems; }
		}
		public AxisTextItem[] StaggeredItems {
			get { return staggeredItems; }
		}
		public string[] PrimaryStrings {
			get { return primaryStrings; }
		}
		public string[] StaggeredStrings {
			get { return staggeredStrings; }
		}
		public AxisTextData(AxisBase axis) {
			this.axis = axis;
		}

		/// <summary>
		/// With staggeredXoring false the primary row takes indices 0, 2, 4…; with it true it takes
		/// 1, 3, 5…. Example: Count 5 and false give primCount 2 + 1 = 3, with items 0, 2, 4; true
		/// gives 2, with items 1 and 3.
		/// </summary>
		void CalculatePrimaryItems(bool staggeredXoring) {
			int primCount = Count / 2;
			int n;
			if(staggeredXoring)
				n = 1;
			else {
				primCount += Count % 2;
				n = 0;
			}
			
			primaryItems = new AxisTextItem[primCount];
			if (EnableScrolling) {
				for(int i = 0, j = n; i < primCount; i++, j += 2)
					primaryItems[i] = this[j];
				
				// In scrolling mode the strings are split independently of the items and of
				// staggeredXoring: even indices always go to the primary row, so 5 strings give 0,
				// 2, 4.
				primCount = strings.Count / 2 + strings.Count % 2;

				primaryStrings = new string[primCount];
				for(int i = 0, j = 0; i < primCount; i++, j += 2)
					primaryStrings[i] = strings[j];
			}  else {
				primaryStrings = new string[primCount];
				for(int i = 0, j = n; i < primCount; i++, j += 2) {
					primaryItems[i] = this[j];
					primaryStrings[i] = this[j].Text;
				}
			}
		}
		/// <summary>
		/// Mirrors CalculatePrimaryItems. The staggered row takes the alternating indices the
		/// primary row did not, so for Count 5 it gets 1, 3 when staggeredXoring is false and 0, 2,
		/// 4 when it is true.
		/// </summary>
		void CalculateStaggeredItems(bool staggeredXoring) {
			int stagCount = Count / 2;
			int n;
			if(staggeredXoring) {
				stagCount += Count % 2;
				n = 0;
			}
			else
				n = 1;
			staggeredItems = new AxisTextItem[stagCount];

			if (EnableScrolling) {
				for(int i = 0, j = n; i < stagCount; i++, j += 2)
					staggeredItems[i] = this[j];
				
				// Takes odd string indices only, matching the fixed even split of the primary
				// strings: 5 strings give 1 and 3.
				stagCount = strings.Count / 2;

				staggeredStrings = new string[stagCount];
				for(int i = 0, j = 1; i < stagCount; i++, j += 2)
					staggeredStrings[i] = strings[j];
			}  else {
				staggeredStrings = new string[stagCount];
				for(int i = 0, j = n; i < stagCount; i++, j += 2) {
					staggeredItems[i] = this[j];
					staggeredStrings[i] = this[j].Text;
				}
			}
		}


		public void ReverseStaggered() {
			staggeredReverse = true;
		}
		/// <summary>
		/// The two checks are independent. A value outside the range but inside the full range adds
		/// text without an item, and a value outside both is dropped.
		/// </summary>
		public void Add(double value, string text) {
			if(axis.ValueWithinRange(value))
				items.Add(new AxisTextItem(value, text));
			if(axis.ValueWithinFullRange(value))
				strings.Add(text);
		}
		public void Add(AxisGridData gridData) {
			// Flips rather than sets the reverse flag when the grid's first visible value differs
			// from its first total value, so two such calls cancel out.
			if(gridData.Values.Count > 0 && gridData.Values[0] != gridData.TotalValues[0])
				staggeredReverse = !staggeredReverse;
			
			double value;
			foreach(double val in gridData.Values) {
				value = (double)val;
				Add(value, axis.ActualLabel.ConstructText(value));
			}

			// Discards the strings just added by Add(value, text) and rebuilds them from every
			// full-range value.
			if(EnableScrolling) {
				strings.Clear();
				foreach(double val in gridData.InvisibleValues) {
					value = (double)val;
					strings.Add(axis.ActualLabel.ConstructText(value));
				}
			}
		}
		public void Sort() {
			items.Sort();
		}

		/// <summary>
		/// Must run after the Add calls and Sort, since the four public arrays stay null until it
		/// runs. If the axis does not support staggered reverse, the caller's staggeredXoring is
		/// ignored and even indices always go to the primary row.
		/// </summary>
		public void CalculateLayout(bool staggeredXoring) {
			if(axis.ActualLabel.Staggered) {
				if(axis.SupportStaggeredReverse) {
					if(staggeredReverse)
						staggeredXoring = !staggeredXoring;
				}
				else
					staggeredXoring = false;
				CalculatePrimaryItems(staggeredXoring);
				CalculateStaggeredItems(staggeredXoring);
			}
			else {
				primaryItems = items.ToArray(); 
				staggeredItems = new AxisTextItem[0];
				if (EnableScrolling) {
					primaryStrings = strings.ToArray();
					staggeredStrings = new string[0];
				} else {
					primaryStrings = new string[primaryItems.Length];
					for(int i = 0; i < primaryItems.Length; i++)
						primaryStrings[i] = primaryItems[i].Text;
					staggeredStrings = new string[0];
				}
			}
		}
	}

	public class AxisGridData {
		AxisBase axis;
		List<double> values = new List<double>();
		List<double> totalValues = new List<double>();
		List<double> invisibleValues = new List<double>();
		List<double> minorValues = new List<double>();
		bool interlacedInverse = false;
		bool staggeredInverse = false;

		/// <summary>
		/// De-duplicates by a linear scan with CompareDoubles, so values it treats as equal are
		/// kept once and the first one added stays. Each add costs time proportional to the list
		/// length.
		/// </summary>
		static void AddUniqueValueToList(double value, List<double> list) {
			for(int i = 0; i < list.Count; i++)
				if(MathUtils.CompareDoubles(value, list[i]) == 0)
					return;
			list.Add(value);
		}
		static bool CanAddValue(double value) {
			return !double.IsPositiveInfinity(value) && !double.IsNegativeInfinity(value) && !double.IsNaN(value);
		}

	    #region Properties
		public List<double> Values { get { return values; } }
		public List<double> TotalValues { get { return totalValues; } }
		public List<double> MinorValues { get { return minorValues; } }
		public List<double> InvisibleValues { get { return invisibleValues; } }
		public bool InterlacedInverse { get { return interlacedInverse; } }
		public bool StaggeredInverse { get { return staggeredInverse; } }
		#endregion
		
		public AxisGridData(AxisBase axis) {
			this.axis = axis;
		}

		/// <summary>
		/// Splits one interval between neighbouring totals into MinorCount + 1 equal steps and
		/// keeps the inner points that lie inside the axis range. Example: 0 to 10 with MinorCount
		/// 4 gives a step of 2 and the points 2, 4, 6, 8.
		/// </summary>
		double[] CalculateMinorValuesByRange(double minVal, double maxVal) {
			Debug.Assert(MathUtils.CompareDoubles(minVal, maxVal) == -1, "minVal must be less than maxVal");
			double interval = (maxVal - minVal) / (axis.MinorCount + 1);
			ArrayList list = new ArrayList(axis.MinorCount - 1);
			for(int i = 1; i <= axis.MinorCount; i++) {
				double val = minVal + interval*i;
				if(axis.ValueWithinRange(val))
					list.Add(val);
			}
			return (double[])list.ToArray(typeof(double));
		}
		/// <summary>
		/// Needs the totals in ascending order, as FinishCustomData leaves them, because each pair
		/// must satisfy the minVal &lt; maxVal assertion.
		/// </summary>
		public void CalculateMinorValues() {
			minorValues.Clear();
			for(int i = 0; i < TotalValues.Count - 1; i++)
				minorValues.AddRange(CalculateMinorValuesByRange(totalValues[i], totalValues[i + 1]));
		}
		public void AddInvisbleValue(double value) {
			AddUniqueValueToList(value, invisibleValues);
		}
		/// <summary>
		/// Skips the finiteness and range checks of AddValue, so the value lands in all three
		/// lists.
		/// </summary>
		public void AddValueNonCheck(double value) {
			AddUniqueValueToList(value, totalValues);
			AddUniqueValueToList(value, values);
			AddUniqueValueToList(value, invisibleValues);
		}
		public void AddValue(double value) {
			if(CanAddValue(value)) {
				AddUniqueValueToList(value, totalValues);
				if(axis.ValueWithinRange(value))
					AddUniqueValueToList(value, values);
				if(axis.ValueWithinFullRange(value))
					AddUniqueValueToList(value, invisibleValues);
			}
		}
		public void FinishCustomData() {
			// Sorting has to come first, because the parity loop below walks invisibleValues from
			// the smallest value.
			values.Sort(MathUtils.CompareDoubles);
			totalValues.Sort(MathUtils.CompareDoubles);
			invisibleValues.Sort(MathUtils.CompareDoubles);
			if(values.Count == 0)
				return;
			double minVal = values[0];
			// Toggles the staggered flag once for each full-range value before the first visible
			// one and stops at an exact match. Example: invisible values 1, 2, 3, 4 with visible
			// values 3, 4 toggle twice and leave the flag unchanged, while visible values 2, 3, 4
			// toggle it once.
			foreach(double val in invisibleValues) {
				double v = (double)val;
				if(v == minVal)
					break;
				InvertStaggered();
			}
		}
		/// <summary>
		/// minorValues is not reversed. CalculateMinorValues expects ascending totals, so it
		/// belongs before this call.
		/// </summary>
		public void Reverse() {
			values.Reverse();
			totalValues.Reverse();
			invisibleValues.Reverse();
		}
		public void InvertInterlaced() {
			interlacedInverse = !interlacedInverse;
		}
		public void InvertStaggered() {
			staggeredInverse = !staggeredInverse;
		}
	}
}
