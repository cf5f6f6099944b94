/*
 * Computes stacked and full-stacked (percent) values for chart series. ClearSummaryHash first
 * registers a table of running sums for every argument of the layout's series. For full stacking,
 * FullStackedAlgorithm.CalcAccumulator also totals the positive and negative values per argument
 * for the chart. CalculateInteractionForIndividualSeries then walks one series' display points and
 * turns each value into a stacked bottom and top by adding it to its argument's running sum; full
 * stacking first converts the value to a share of the total. The results are cached by argument,
 * and CalcMinMaxValues derives value ranges from that cache. Series must be processed in stacking
 * order, because each call advances the shared sums.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace DevExpress.XtraCharts.Native {
	/// <summary>
	/// Stacked top (Value) and bottom (ZeroValue) for one argument. Because it is a struct, changes
	/// must be written back into the table.
	/// </summary>
	public struct ValueCacheItem {
		public double Value;
		public double ZeroValue;
		public ValueCacheItem(double value, double zeroValue) {
			Value = value;
			ZeroValue = zeroValue;
		}
	}
	public class ValueHashtable {
		Hashtable hash = new Hashtable();
		public ValueCacheItem this[double argument] {
			get {
				// Unboxing a missing entry (null) throws NullReferenceException.
				return (ValueCacheItem)hash[argument];
			}
			set {
				hash[argument] = value;
			}
		}
		public void AddNewItem(double argument, ValueCacheItem item) {
			// Add throws ArgumentException on a duplicate argument, unlike the indexer setter.
			hash.Add(argument, item);
		}
		public bool Contains(double argument) {
			return hash.ContainsKey(argument);
		}
		public void Clear() {
			hash.Clear();
		}
		public IDictionaryEnumerator GetEnumerator() {
			return hash.GetEnumerator();
		}
	}
	/// <summary>
	/// Running positive and negative totals for one argument across the series stacked so far.
	/// </summary>
	public class ValueSummary {
		double positive = 0.0;
		double negative = 0.0;
		/// <summary>
		/// Returns the total before and after adding val; for example, a positive total of 3 with
		/// val 2 gives oldVal 3 and newVal 5. Zero goes to the positive total, and so do negatives
		/// when sign separation is off.
		/// </summary>
		public void Update(double val, bool separateValuesBySign, out double oldVal, out double newVal) {
			if (separateValuesBySign && val < 0.0) {
				oldVal = negative;
				negative += val;
				newVal = negative;
			}
			else {
				oldVal = positive;
				positive += val;
				newVal = positive;
			}
		}
	}
	public class SummaryHashtable {
		Hashtable hash = new Hashtable();
		public ValueSummary this[double argument] {
			get {
				// An unregistered argument gets a fresh summary that is not stored, so its sums
				// start at zero on each access and are then lost.
				return (hash.Contains(argument)) ? (ValueSummary)hash[argument] : new ValueSummary();
			}
		}
		public void Clear() {
			hash.Clear();
		}
		public void RegisterArguments(Series[] series) {
			// Resets all sums, so registering again restarts stacking from zero.
			Clear();
			foreach (Series serie in series) {
				foreach (SeriesPoint point in serie.ActualPoints) {
					double argument = serie.PointScale.GetPointArgument(point);
					if (!hash.Contains(argument)) {
						ValueSummary obj = new ValueSummary();
						hash.Add(argument, obj);
					}
				}
			}
		}
		public double[] GetEntireArguments() {
			ArrayList list = new ArrayList();
			list.AddRange(hash.Keys);
			// Keys come back sorted ascending.
			list.Sort();
			return (double[])list.ToArray(typeof(double));
		}
	}
	/// <summary>
	/// Per-argument sums of the positive and negative values, used to express a value as its share
	/// of the same-sign total.
	/// </summary>
	public class ValueAccumulator {
		double positive = 0.0;
		double negative = 0.0;
		public void Update(double val) {
			if (val > 0.0)
				positive += val;
			if (val < 0.0)
				negative += val;
		}
		double CalcProportion(double val, double accValue) {
			return val / accValue;
		}
		/// <summary>
		/// For example, positives 30 and 10 give 0.75 for 30, and negatives -20 and -20 give -0.5
		/// for -20. Zero returns 0 without dividing.
		/// </summary>
		public double GetValue(double val) {
			if (val > 0.0)
				return CalcProportion(val, positive);
			else if (val < 0.0)
				return -CalcProportion(Math.Abs(val), Math.Abs(negative));
			else
				return 0.0;
		}
	}
	public class AccumulatorHashtable {
		Hashtable hash = new Hashtable();
		public ValueAccumulator this[double argument] {
			get {
				// Creates and stores an accumulator on first access.
				if (!hash.Contains(argument)) {
					ValueAccumulator acc = new ValueAccumulator();
					hash.Add(argument, acc);
					return acc;
				}
				else
					return (ValueAccumulator)hash[argument];
			}
		}
		public void Clear() {
			hash.Clear();
		}
	}
	class AccumulatorRepository {
		/// <summary>
		/// Weak keys let charts be collected, and GetOrCreateValue gives each chart its own table
		/// on first use.
		/// </summary>
		ConditionalWeakTable<Chart, AccumulatorHashtable> hash = new ConditionalWeakTable<Chart, AccumulatorHashtable>();
		public AccumulatorHashtable this[Chart chart] {
			get {
				if (chart == null)
					return null;
				else
					return hash.GetOrCreateValue(chart);
			}
		}
		public void ClearAccumulatorHashTable(Chart chart) {
			this[chart].Clear();
		}
		public void CalcAccumulator(Series series) {
			// Adds each point's first value to the accumulator for its argument on the series
			// owner's chart.
			foreach (SeriesPoint point in series.ActualPoints) {
				double argument = series.PointScale.GetPointArgument(point);
				this[series.Owner][argument].Update(point.GetValue(0));
			}
		}
	}
	public class StackedAlgorithm {
		ValueHashtable valueCache = new ValueHashtable();
		object min = null;
		object max = null;
		object globalMin = null;
		object globalMax = null;
		bool separateValuesBySing;
		/// <summary>
		/// Creates or reuses the layout's summary table, keyed by the first series, and
		/// re-registers all arguments with zero sums. An empty array does nothing.
		/// </summary>
		public static void ClearSummaryHash(Series[] series) {
			if (series.Length == 0)
				return;
			SeriesViewLayoutKey key = LayoutRepository.CreateKey(series[0]);
			SummaryHashtable hash = LayoutRepository.GetHashedObject(key) as SummaryHashtable;
			if (hash == null) {
				hash = new SummaryHashtable();
				LayoutRepository.RegisterHashedObject(key, hash);
			}
			hash.RegisterArguments(series);
		}
		public StackedAlgorithm(bool separateValuesBySing) {
			this.separateValuesBySing = separateValuesBySing;
		}
		public object Min {
			get { return min; }
		}
		public object Max {
			get { return max; }
		}
		public object GlobalMin {
			get { return globalMin; }
		}
		public object GlobalMax {
			get { return globalMax; }
		}
		public ValueCacheItem this[double argument] {
			get {
				return valueCache[argument];
			}
		}
		SeriesPointInfo[] CreatePointInfos() {
			ArrayList list = new ArrayList();
			IDictionaryEnumerator enumerator = valueCache.GetEnumerator();
			while (enumerator.MoveNext()) {
				double argument = (double)enumerator.Key;
				double value = ((ValueCacheItem)enumerator.Value).Value;
				list.Add(new SeriesPointInfo(argument, value));
			}
			return (SeriesPointInfo[])list.ToArray(typeof(SeriesPointInfo));
		}
		/// <summary>
		/// Meant to run after CalculateInteractionForIndividualSeries; it uses the cached stacked
		/// tops, not the bottoms, as point values.
		/// </summary>
		public void CalcMinMaxValues(double minArgument, double maxArgument) {
			SeriesPointInfo[] pointInfos = CreatePointInfos();
			MinValueCalculator minCalc = new MinValueCalculator(pointInfos, minArgument, maxArgument);
			min = minCalc.Value;
			globalMin = minCalc.GlobalValue;
			MaxValueCalculator maxCalc = new MaxValueCalculator(pointInfos, minArgument, maxArgument);
			max = maxCalc.Value;
			globalMax = maxCalc.GlobalValue;
		}
		public void CalculateInteractionForIndividualSeries(Series series) {
			// Cleared so the cache holds only this series' points.
			valueCache.Clear();
			SeriesPoint[] pointArr = series.View.GetDisplayPoints();
			for (int i = 0; i < pointArr.Length; i++) {
				SeriesPoint point = pointArr[i];
				double argument = series.PointScale.GetPointArgument(point);
				double zeroVal, actualVal;
				CalcStackedValues(series, argument, point.GetValue(0), separateValuesBySing, out zeroVal, out actualVal);
				// A repeated argument within a series overwrites the earlier entry, even though
				// the running sum has already advanced twice.
				if (valueCache.Contains(argument)) {
					ValueCacheItem item = valueCache[argument];
					item.Value = actualVal;
					item.ZeroValue = zeroVal;
					valueCache[argument] = item;
				}
				else
					valueCache.AddNewItem(argument, new ValueCacheItem(actualVal, zeroVal));
			}
		}
		protected virtual void CalcStackedValues(Series series, double argument, double val, bool separateValuesBySign, out double zeroVal, out double actualVal) {
			SummaryHashtable hash = LayoutRepository.GetHashedObject(LayoutRepository.CreateKey(series)) as SummaryHashtable;
			// Without a registered summary table, both bottom and top are zero.
			if (hash != null)
				hash[argument].Update(val, separateValuesBySign, out zeroVal, out actualVal);
			else {
				zeroVal = 0.0;
				actualVal = 0.0;
			}
		}
	}
	public class FullStackedAlgorithm : StackedAlgorithm {
		static AccumulatorRepository accumulatorRepository = new AccumulatorRepository();
		/// <summary>
		/// Always separates by sign, so positive and negative shares stack apart.
		/// </summary>
		public FullStackedAlgorithm() : base(true) {
		}
		public void CalcAccumulator(Series[] series) {
			// Resets the totals of the first series' chart and then sums every series, so at least
			// one series is expected.
			accumulatorRepository.ClearAccumulatorHashTable(series[0].Owner);
			foreach (Series serie in series)
				accumulatorRepository.CalcAccumulator(serie);
		}
		protected override void CalcStackedValues(Series series, double argument, double val, bool separateValuesBySign, out double zeroVal, out double actualVal) {
			AccumulatorHashtable accHash = accumulatorRepository[series.Owner];
			if (accHash != null) {
				// The value becomes a signed share before stacking; for example, 30 and 10 out of
				// 40 stack to tops of 0.75 and then 1.0.
				val = accHash[argument].GetValue(val);
				base.CalcStackedValues(series, argument, val, separateValuesBySign, out zeroVal, out actualVal);
			}
			else {
				zeroVal = 0.0;
				actualVal = 0.0;
			}
		}
		public double GetPercentValue(Series series, SeriesPoint point) {
			AccumulatorHashtable accHash = accumulatorRepository[series.Owner];
			// NaN when the series has no owner chart.
			if (accHash == null)
				return Double.NaN;
			double argument = series.PointScale.GetPointArgument(point);
			double val = accHash[argument].GetValue(point.GetValue(0));
			// The cast requires full-stacked point options on the series.
			FullStackedPointOptions options = (FullStackedPointOptions)series.PointOptions;
			// For example, 0.756 at precision 2 gives 0.76.
			return Math.Round(val, options.PercentOptions.ValuePercentPrecision);
		}
	}
}
