/*
 * Maps dates to integer offsets from the earliest date seen and back again, with the axis defining
 * the unit through GetRange and GetDate. Update folds series arguments or date values into a
 * running minimum and maximum. UpdateRange then stores the offset of the maximum, and
 * UpdateSeriesPoints writes each point's dates into its numeric values.
 */
using System;

namespace DevExpress.XtraCharts.Native {
	public class DateTimeMap {
		AxisBase axis;
		DateTime minDateTime;
		DateTime maxDateTime;
		int maxRange;
		
		internal int MaxRange { get { return maxRange; } }
		internal DateTime MinDateTime { get { return minDateTime; } }
		internal DateTime MaxDateTime { get { return maxDateTime; } }
		internal AxisBase Axis { get { return axis; } }

		public DateTime this[int range] {
			get {
				return axis.GetDate(minDateTime, range);
			}
		}

		public int this[DateTime argument] {
			get {
				return axis.GetRange(minDateTime, argument);
			}
		}

		public DateTimeMap(AxisBase axis) {
			Reset();
			this.axis = axis;
		}

		/// <summary>
		/// Starting the bounds at MaxValue and MinValue makes the first Update replace both of
		/// them.
		/// </summary>
		void Reset() {
			maxRange = -1;
			minDateTime = DateTime.MaxValue;
			maxDateTime = DateTime.MinValue;
		}
		void UpdateBySeriesArgument(Series series) {
			foreach(SeriesPoint point in series.ActualPoints)
				Update(point.DateTimeArgument);
		}
		void UpdateBySeriesValues(Series series) {
			foreach(SeriesPoint point in series.ActualPoints) {
				foreach(DateTime dateTime in point.DateTimeValues)
					Update(dateTime);
			}
		}
		void UpdateSeries(Series series, bool useValues) {
			if(useValues)
				UpdateBySeriesValues(series);
			else
				UpdateBySeriesArgument(series);
		}
		public void Update(DateTime dateTime) {
			if(dateTime < minDateTime)
				minDateTime = dateTime;
			if(dateTime > maxDateTime)
				maxDateTime = dateTime;
		}
		public void UpdateSeriesPoints(Series series) {
			foreach(SeriesPoint point in series.ActualPoints) {
				// Index i of DateTimeValues fills index i of Values, so Values must be at least as
				// long.
				for(int i = 0; i < point.DateTimeValues.Length; i++)
					point.Values[i] = axis.CalculateInternalValue(point.DateTimeValues[i]);
			}
		}
		public void Update(Series[] series, bool useValues) {
			Reset();
			foreach(Series s in series)
				UpdateSeries(s, useValues);
		}
		public void UpdateRange() {
			maxRange = axis.GetRange(minDateTime, maxDateTime);
			// A negative span collapses the map onto today, with a range of 0.
			if(maxRange < 0) {
				minDateTime = maxDateTime = DateTime.Today;
				maxRange = 0;
			}
		}
	}
}
