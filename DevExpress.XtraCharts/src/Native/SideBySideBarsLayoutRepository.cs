/*
 * Lays out bars from several series drawn side by side at one argument value, giving each series a
 * share of the bar width and a horizontal offset from the argument. SideBySideBarsLayoutHashtable
 * keeps one layout per argument and creates it on first lookup. SideBySideBarsLayoutRepository
 * keeps one such table per series view key, and CalcArgumentHash registers a series' view with the
 * layout of each of its points' arguments. Widths and offsets are computed on first request and
 * then cached, so every series should be registered before any result is read, or the cached
 * values reflect a smaller count.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace DevExpress.XtraCharts.Native {
	public class SideBySideBarsLayout {
		/// <summary>
		/// Registration order is slot order: a lower index gets a more negative offset.
		/// </summary>
		ArrayList layoutDataList = new ArrayList();

		public int Count { 
			get { return layoutDataList.Count; }
		}

		SideBySideBarLayoutData GetLayoutData(int index) {
			return (SideBySideBarLayoutData)layoutDataList[index];
		}

		double GetBarWidth(int index) {
			return GetLayoutData(index).BarWidth;
		}

		double GetDisplayWidth(int index) {
			return GetLayoutData(index).GetDisplayWidth();
		}
		double GetDisplayOffset(int index){
			return GetLayoutData(index).GetDisplayOffset();
		}
		int GetFixedOffset(int index) {
			return GetLayoutData(index).GetFixedOffset();
		}

		/// <summary>
		/// Reference search; returns -1 for null or for a view that was never registered.
		/// </summary>
		int GetViewIndex(BarSeriesView view) {
			if (view != null)
				for (int i = 0; i < layoutDataList.Count; i++)
					if (object.ReferenceEquals(view, ((SideBySideBarLayoutData)layoutDataList[i]).View))
						return i;
			return -1;
		}

		public class SideBySideBarLayoutData {
			SideBySideBarsLayout layout;
			BarSeriesView view;
			double barDistance;
			int barDistanceFixed;

			int Count {
				get { return layout.Count; }
			}

			int Index {
				get { return layout.GetIndex(this); }
			}

			public BarSeriesView View {
				get { return view; }
			}

			public double BarWidth {
				get { return view.BarWidth; }
			}

			/// <summary>
			/// NaN and int.MaxValue mark values not computed yet; they are never reset when more
			/// views are added later.
			/// </summary>
			double displayWidth = double.NaN;
			double displayOffset = double.NaN;
			int fixedOffset = int.MaxValue;

			public SideBySideBarLayoutData(SideBySideBarsLayout layout, BarSeriesView view, double barDistance, int barDistanceFixed) {
				this.layout = layout;
				this.view = view;
				this.barDistance = barDistance;
				this.barDistanceFixed = barDistanceFixed;
			}

			/// <summary>
			/// Splits a bar width among the bars in the group, e.g. 0.6 with 3 bars gives 0.2.
			/// </summary>
			double CalcActualWidth(double width) {
				return width / Count;
			}

			/// <summary>
			/// With an even count the gap between slots Count/2-1 and Count/2 sits on the argument.
			/// For 2 bars of width 0.6 and distance 0.1, each actual width is 0.3, so slot 0 gets
			/// -0.05-0.15 = -0.2 and slot 1 gets +0.2.
			/// </summary>
			double CalcOffsetForEvenLength() {
				int index = Index;
				int centralSectionStart = Count / 2;
				double halfDistance = barDistance / 2;

				double result = 0.0;
				if (index < centralSectionStart) { 
					result -= halfDistance;
					for (int i = index + 1; i < centralSectionStart; i++)
						result -= CalcActualWidth(layout.GetBarWidth(i)) + barDistance;
					result -= CalcActualWidth(BarWidth) / 2.0;
				} else {
					result += halfDistance;
					for (int i = centralSectionStart; i < index; i++)
						result += CalcActualWidth(layout.GetBarWidth(i)) + barDistance;
					result += CalcActualWidth(BarWidth) / 2.0;
				}

				return result;
			}

			/// <summary>
			/// With an odd count the middle slot is centered on the argument and keeps offset 0.
			/// For 3 bars of width 0.6 and distance 0.1, halfWidth is 0.1, so slot 0 gets
			/// -(0.1+0.1)-0.1 = -0.3 and slot 2 gets +0.3.
			/// </summary>
			double CalcOffsetForOddLength() {
				int index = Index;
				int center = (int)Math.Floor(Count / 2.0);
				double halfWidth = CalcActualWidth(layout.GetBarWidth(center)) / 2.0;

				double result = 0.0;
				if (index < center) {
					result -= halfWidth + barDistance;
					for (int i = index + 1; i < center; i++)
						result -= CalcActualWidth(layout.GetBarWidth(i)) + barDistance;
					result -= CalcActualWidth(BarWidth) / 2.0;
				}	else if (index > center) {
					result += halfWidth + barDistance;
					for (int i = center + 1; i < index; i++)
						result += CalcActualWidth(layout.GetBarWidth(i)) + barDistance;
					result += CalcActualWidth(BarWidth) / 2.0;
				}

				return result;
			}

			double CalcOffset() {
				return Count % 2 == 0 ? CalcOffsetForEvenLength() : CalcOffsetForOddLength();
			}

			/// <summary>
			/// Integer division makes this uneven: with 2 bars and barDistanceFixed 3, slot 0 gets
			/// 3-1-3 = -1 and slot 1 gets 3-1 = 2.
			/// </summary>
			int CalcFixedOffsetForEvenLength() {
				int index = Index;
				int centralSectionStart = Count / 2;
				if (index < centralSectionStart) 
					return barDistanceFixed - barDistanceFixed / 2 + (index - centralSectionStart) * barDistanceFixed;
				return (index - centralSectionStart + 1) * barDistanceFixed - barDistanceFixed / 2;
			}
			/// <summary>
			/// With 3 bars and barDistanceFixed 3, slots get -3, 0 and 3.
			/// </summary>
			int CalcFixedOffsetForOddLength() {
				int index = Index;
				int center = (int)Math.Floor(Count / 2.0);
				return (index - center) * barDistanceFixed;
			}
			int CalcFixedOffset() {
				return Count % 2 == 0 ? CalcFixedOffsetForEvenLength() : CalcFixedOffsetForOddLength();
			}

			/// <summary>
			/// Returns the actual bar width according to the bar chart series layout.
			/// </summary> 
			public double GetDisplayWidth() {
				if (double.IsNaN(displayWidth))
					displayWidth = BarWidth / Count;
				return displayWidth;
			}

			/// <summary>
			/// Returns the actual bar offset corresponding to the bar chart series layout.
			/// </summary>
			public double GetDisplayOffset() {
				if (double.IsNaN(displayOffset))
					displayOffset = CalcOffset();
				return displayOffset;
			}

			/// <summary>
			/// Returns the bar offset corresponding to the bar chart series layout.
			/// </summary>
			public int GetFixedOffset() {
				if (fixedOffset == int.MaxValue)
					fixedOffset = CalcFixedOffset();
				return fixedOffset;
			}
		}

		/// <summary>
		/// Null and already registered views are skipped, so a series with many points at one
		/// argument is added only once.
		/// </summary>
		public void Update(BarSeriesView view, double barDistance, int barDistanceFixed) {
			if (view == null || GetViewIndex(view) != -1)
				return; 
			layoutDataList.Add(new SideBySideBarLayoutData(this, view, barDistance, barDistanceFixed));
		}

		public int GetIndex(SideBySideBarLayoutData layoutData) {
			return layoutDataList.IndexOf(layoutData);
		}

		/// <summary>
		/// The assert works only in debug builds; otherwise an unregistered view gives index -1 and
		/// the list lookup throws ArgumentOutOfRangeException.
		/// </summary>
		public double GetDisplayWidth(BarSeriesView view) {
			int index = GetViewIndex(view);
			Debug.Assert(index != -1, "index can't be -1");
			return GetDisplayWidth(index);
		}

		public double GetDisplayOffset(BarSeriesView view) {
			int index = GetViewIndex(view);
			Debug.Assert(index != -1, "index can't be -1");
			return GetDisplayOffset(index);
		}

		public int GetFixedOffset(BarSeriesView view) {
			int index = GetViewIndex(view);
			Debug.Assert(index != -1, "index can't be -1");
			return GetFixedOffset(index);
		}
	}

	public class SideBySideBarsLayoutHashtable {
		Hashtable hash = new Hashtable();

		/// <summary>
		/// The lookup never returns null, because a missing argument gets a new empty layout. The
		/// boxed double keys must be exactly equal to share a layout.
		/// </summary>
		public SideBySideBarsLayout this[double argument] {
			get { 
				if (!hash.Contains(argument)) {
					SideBySideBarsLayout layout = new SideBySideBarsLayout();
					hash.Add(argument, layout);
					return layout;
				}
				return (SideBySideBarsLayout)hash[argument];
			}
		}

		/// <summary>
		/// Resets internal hashtable.
		/// </summary>
		public void Clear() {
			hash.Clear();
		}
	}

	public class SideBySideBarsLayoutRepository {
		/// <summary>
		/// A non-bar view turns into null through the as cast, and Update then ignores it.
		/// </summary>
		static void CalcArgumentHash(Series series, double barDistance, int barDistanceFixed, SideBySideBarsLayoutHashtable layoutHash) {
			if (layoutHash == null)
				return;
			double argument;
			foreach (SeriesPoint p in series.ActualPoints) {
				argument = series.PointScale.GetPointArgument(p);
				layoutHash[argument].Update(series.View as BarSeriesView, barDistance, barDistanceFixed);
			}
		}

		/// <summary>
		/// Fetches the table stored under this key, or creates and registers a new one.
		/// </summary>
		static SideBySideBarsLayoutHashtable GetHashtable(SeriesViewLayoutKey key) {
			SideBySideBarsLayoutHashtable hashtable = LayoutRepository.GetHashedObject(key) as SideBySideBarsLayoutHashtable;
			if (hashtable != null)
				return hashtable;
			hashtable = new SideBySideBarsLayoutHashtable();
			LayoutRepository.RegisterHashedObject(key, hashtable);
			return hashtable;
		}

		/// <summary>
		/// Returns a hashtable corresponding to the series.
		/// </summary>
		public static SideBySideBarsLayoutHashtable GetHashtable(Series series) {
			SeriesViewLayoutKey key = LayoutRepository.CreateKey(series);
			return GetHashtable(key);
		}

		public static void ClearHashtable(Series series) {
			SeriesViewLayoutKey key = LayoutRepository.CreateKey(series);
			// Clears an existing table without creating one when none is registered.
			SideBySideBarsLayoutHashtable argumentHash = LayoutRepository.GetHashedObject(key) as SideBySideBarsLayoutHashtable;
			if (argumentHash != null)
				argumentHash.Clear();
		}

		public static void CalcArgumentHash(Series series, double barDistance, int barDistanceFixed) {
			// The stored fixed distance is one more than the value passed, e.g. 2 becomes 3.
			CalcArgumentHash(series, barDistance, barDistanceFixed + 1, GetHashtable(series));
		}
	}
}
