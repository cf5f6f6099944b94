/*
 * Finds the value object holding the minimum or maximum value among series points. It computes
 * this twice: once over the points whose arguments fall in a given range (Value) and once over all
 * points (GlobalValue). Subclasses only supply the strict comparison. SeriesPointFilter picks the
 * in-range points. When none are in range, it falls back to the nearest point below the range and
 * the nearest point above it. SeriesPointInfo snapshots a point's argument together with its
 * per-dimension values and value objects.
 */
using System;

namespace DevExpress.XtraCharts.Native {
	public abstract class MinMaxValueCalculator {
		object value;
		object globalValue;

		protected abstract bool Compare(double value1, double value2);

		public object Value {
			get { return value; }
		}
		public object GlobalValue {
			get { return globalValue; }
		}

		protected MinMaxValueCalculator(SeriesPointInfo[] points, double minArgument, double maxArgument) {
			// With no points, Value and GlobalValue both stay null.
			if(points.Length == 0)
				return;
			CalculateValues(points, minArgument, maxArgument);
			CalculateGlobalValues(points);
		}
		SeriesPointInfo[] FilterPointsByMinMaxArguments(SeriesPointInfo[] points, double minArgument, double maxArgument) {
			SeriesPointFilter filter = new SeriesPointFilter(minArgument, maxArgument);
			return filter.FilterPoints(points);
		}
		void CalculateValues(SeriesPointInfo[] points, double minArgument, double maxArgument) {
			SeriesPointFilter filter = new SeriesPointFilter(minArgument, maxArgument);
			this.value = CalculateValuesInternal(filter.FilterPoints(points));
		}
		void CalculateGlobalValues(SeriesPointInfo[] points) {
			this.globalValue = CalculateValuesInternal(points);
		}
		/// <summary>
		/// The scan starts from the first point's first value. Because Compare is strict, ties keep
		/// the earliest candidate. For example, in a max scan, points with values [2,5] and [5,1]
		/// give the object at index 1 of the first point.
		/// </summary>
		object CalculateValuesInternal(SeriesPointInfo[] points) {
			if (points.Length == 0)
				return null;
			object curObject = points[0].Objects[0];
			double value = points[0].Values[0];
			foreach (SeriesPointInfo point in points)
				Update(point, ref curObject, ref value);
			return curObject;
		}
		void Update(SeriesPointInfo point, ref object obj, ref double val) {
			// Every dimension of the point is a candidate, not only the first one.
			for (int i = 0; i < point.Dimension; i++) {
				double nextVal = point.Values[i];
				if (Compare(nextVal, val)) {
					val = nextVal;
					obj = point.Objects[i];
				}
			}
		}
	}
	public class MinValueCalculator : MinMaxValueCalculator {
		public MinValueCalculator(SeriesPointInfo[] points, double minArgument, double maxArgument) :
			base(points, minArgument, maxArgument) {
		}

		protected override bool Compare(double value1, double value2) {
			return value1 < value2;
		}
	}
	public class MaxValueCalculator : MinMaxValueCalculator {
		public MaxValueCalculator(SeriesPointInfo[] points, double minArgument, double maxArgument)
			: base(points, minArgument, maxArgument) {
		}

		protected override bool Compare(double value1, double value2) {
			return value1 > value2;
		}
	}
	/// <summary>
	/// Keeps points whose argument lies inside [minArgument, maxArgument], with both ends inclusive
	/// and compared through MathUtils.CompareDoubles. If no point is inside, it returns the closest
	/// point below the range and the closest point above it.
	/// </summary>
	public class SeriesPointFilter {
		double minArgument;
		double maxArgument;
		SeriesPointInfo lowReservePoint = null;
		SeriesPointInfo highReservePoint = null;
		/// <summary>
		/// NaN marks a distance that is not yet computed; it is recomputed lazily after the reserve
		/// point changes.
		/// </summary>
		double lowReservePointDelta = double.NaN;
		double highReservePointDelta = double.NaN;

		public SeriesPointFilter(double minArgument, double maxArgument) {
			this.minArgument = minArgument;
			this.maxArgument = maxArgument;
		}
		double GetLowReservePointDelta() {
			if (double.IsNaN(lowReservePointDelta))
				lowReservePointDelta = minArgument - lowReservePoint.Argument;
			return lowReservePointDelta;
		}
		void SetLowReservePoint(SeriesPointInfo point) {
			lowReservePoint = point;
			lowReservePointDelta = double.NaN;
		}
		void UpdateLowReservePoint(SeriesPointInfo point, double minArgumentDelta) {
			if (lowReservePoint == null)
				SetLowReservePoint(point);
			else {
				double delta = GetLowReservePointDelta();
				// A strictly nearer point replaces the reserve, so the earlier point wins on equal
				// distance. For example, with a range starting at 10 and points at 3 then 7, the
				// reserve moves from 3 (distance 7) to 7 (distance 3).
				if (MathUtils.CompareDoubles(Math.Abs(minArgumentDelta), Math.Abs(delta)) < 0)
					SetLowReservePoint(point);
			}
		}
		double GetHighReservePointDelta() {
			if (double.IsNaN(highReservePointDelta))
				highReservePointDelta = highReservePoint.Argument - maxArgument;
			return highReservePointDelta;
		}
		void SetHighReservePoint(SeriesPointInfo point) {
			highReservePoint = point;
			highReservePointDelta = double.NaN;
		}
		void UpdateHighReservePoint(SeriesPointInfo point, double maxArgumentDelta) {
			if (highReservePoint == null)
				SetHighReservePoint(point);
			else {
				double delta = GetHighReservePointDelta();
				if (MathUtils.CompareDoubles(Math.Abs(maxArgumentDelta), Math.Abs(delta)) < 0)
					SetHighReservePoint(point);
			}
		}
		void UpdateFilteredPointsByReservePoints(System.Collections.ArrayList filteredPoints) {
			// Reserves apply only when no point fell inside the range. Then up to two points are
			// returned: the low reserve first, then the high one.
			if (filteredPoints.Count > 0)
				return;
			if (lowReservePoint != null)
				filteredPoints.Add(lowReservePoint);
			if (highReservePoint != null)
				filteredPoints.Add(highReservePoint);
		}
		public SeriesPointInfo[] FilterPoints(SeriesPointInfo[] points) {
			System.Collections.ArrayList filteredPoints = new System.Collections.ArrayList();
			foreach (SeriesPointInfo point in points) {
				double minArgumentDelta = point.Argument - minArgument;
				double maxArgumentDelta = maxArgument - point.Argument;
				bool greaterMinArgument = MathUtils.CompareDoubles(minArgumentDelta, 0) >= 0;
				bool lessMaxArgument = MathUtils.CompareDoubles(maxArgumentDelta, 0) >= 0;
				if (greaterMinArgument && lessMaxArgument) {
					filteredPoints.Add(point);
					continue;
				}
				// Once any in-range point has been found, out-of-range points no longer update the
				// reserves.
				if (filteredPoints.Count > 0)
					continue;
				if (!greaterMinArgument)
					UpdateLowReservePoint(point, minArgumentDelta);
				else {
					if (!lessMaxArgument)
						UpdateHighReservePoint(point, maxArgumentDelta);
				}
			}
			UpdateFilteredPointsByReservePoints(filteredPoints);
			return (SeriesPointInfo[])filteredPoints.ToArray(typeof(SeriesPointInfo));			
		}
	}
	public class SeriesPointInfo {
		double argument;
		double[] values;
		object[] objects;

		public double Argument { get { return argument; } }
		public double[] Values { get { return values; } }
		public object[] Objects { get { return objects; } }
		/// <summary>
		/// Taken from the objects array; both constructors create it with the same length as
		/// values.
		/// </summary>
		public int Dimension { get { return objects.Length; } }

		public SeriesPointInfo(Series series, SeriesPoint point) {
			this.argument = series.PointScale.GetPointArgument(point);
			// Reads as many values as the view's point dimension, storing both the numeric value
			// and its value object.
			int dim = series.View.PointDimension;
			this.values = new double[dim];
			this.objects = new object[dim];
			for (int i = 0; i < dim; i++) {
				this.values[i] = point.GetValue(i);
				this.objects[i] = point.GetValueObject(i);
			}
		}
		public SeriesPointInfo(double argument, double value) {
			this.argument = argument;
			this.values = new double[] { value };
			// The value object is the boxed value itself.
			this.objects = new object[] { value };
		}
	}
}
