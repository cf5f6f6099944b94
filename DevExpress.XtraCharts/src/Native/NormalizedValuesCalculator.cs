/*
 * Turns each point's first value into its share of the series total, counting negative values as
 * zero; shares are computed once in the constructor and then looked up per point.
 */
using System;
using DevExpress.XtraCharts;
namespace DevExpress.XtraCharts.Native {
	public class NormalizedValuesCalculator {
		SeriesPointCollection points;
		double normSum;
		double[] normValues;
		public NormalizedValuesCalculator(SeriesPointCollection points) {
			this.points = points;
			this.normValues = CalculateNormValues(this.points);
			this.normSum = CalculateNormSum(this.normValues);
		}
		double[] CalculateNormValues(SeriesPointCollection points) {
			bool isNegative = true;
			double[] values = new double[points.Count];
			double[] notnegValues = new double[points.Count];
			for (int i = 0; i < points.Count; i++) {
				double yValue = points[i].GetValue(0);
				if (yValue < 0) {
					values[i] = 0;
					notnegValues[i] = 0;
				} else {
					values[i] = yValue;
					notnegValues[i] = 1.0;
				}
				if (yValue > 0)
					isNegative = false;
			}
			// When no value is positive, every non-negative point counts as 1, so values 0, 0, -2
			// give 1, 1, 0 and shares of 0.5, 0.5, 0.
			return isNegative ? notnegValues : values;
		}
		double CalculateNormSum(double[] normValues) {
			double sum = 0.0;
			foreach (double value in normValues)
				sum += value;
			// Substitutes 1 when the sum compares equal to zero, so division never uses zero.
			return MathUtils.CompareDoubles(sum, 0) == 0 ? 1.0 : sum;
		}
		public double CaclulateNormalizedValue(SeriesPoint point) {
			int index = this.points.IndexOf(point);
			if (index == -1)
				throw new ArgumentOutOfRangeException("pointIndex");
			return this.normValues[index] / this.normSum;
		}
	}
}
