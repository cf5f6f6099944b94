/*
 * Axis range classes that take the data bounds of each series and pad them before an axis uses
 * them. X ranges read argument bounds from a series' point scale and widen both ends by the
 * largest per-series correction. Y ranges read value bounds, add a tenth of a span and keep zero
 * from being crossed. The Maximum variants swap in global bounds but keep their parent's padding.
 */
namespace DevExpress.XtraCharts {
    using System;
    using DevExpress.XtraCharts.Native;

    // This object defines the qualities of an axis range.
    public class AxisXRange : AxisRange {
        internal AxisXRange(AxisXBase axis) : base(axis) {
        }
        internal AxisXRange(AxisX3D axis) : base(axis) {
        }

        protected override object GetMinRange(Series series) {
            return series.PointScale.MinArgument;
        }
        
        protected override object GetMaxRange(Series series) {
            return series.PointScale.MaxArgument;
        }

        /// <summary>
        /// Equal bounds get a fixed 0.5 pad so the span is never zero. Otherwise the result is the
        /// largest correction any series reports for the axis scale type, starting from 0, so an
        /// empty array gives no padding.
        /// </summary>
        private double CalculateCorrection(Series[] actualSeries, double min, double max) {
            if(MathUtils.CompareDoubles(max - min, 0) == 0)
                return 0.5;
            double delta = 0;
            foreach(Series series in actualSeries) {
                double maxOnSeries = series.CalcAxisXRangeCorrection(Axis.ScaleType, min, max);
                delta = Math.Max(delta, maxOnSeries);
            }
            return delta;
        }

        protected override void CorrectRange(Series[] actualSeries, ref double min, ref double max) {
            double correction = CalculateCorrection(actualSeries, min, max);
            min -= correction;
            max += correction;
        }

        protected override ChartElement CreateObjectForClone() {
            // The cast picks the AxisXBase overload, since a bare null would match both
            // constructors.
            return new AxisXRange((AxisXBase)null);
        }
    }

    public class AxisYRange : AxisRange {
        /// <summary>
        /// Zero is forced into view only on a Numerical scale.
        /// </summary>
        bool ActualAlwaysShowZeroLevel { get { return Axis.ScaleType == ScaleType.Numerical && AlwaysShowZeroLevel; } }
        
        internal AxisYRange(AxisYBase axis) : base(axis) {
        }
        internal AxisYRange(AxisY3D axis) : base(axis) {
        }

        protected override object GetMinRange(Series series) {
            return series.MinValue;
        }
        
        protected override object GetMaxRange(Series series) {
            return series.MaxValue;
        }

        /// <summary>
        /// Both bounds zero gives 0..1. For 20..50 the span is 50, so the pad of 5 gives 15..55.
        /// For 2..50 the corrected min would be -3, so it stops at 0. For -10..30 the span is 40,
        /// so the result is -14..34.
        /// </summary>
        protected override void CorrectRange(Series[] actualSeries, ref double min, ref double max) {
            if(min == 0 && max == 0)
                max = 1;
            else {
                double delta;
                if(min > 0 && max > 0)
                    delta = max;
                else if(min < 0 && max < 0)
                    delta = -min;
                else
                    delta = max - min;
                double deltaMin = delta / 10;
                double correctedMin = min - deltaMin;
                // A min that was non-negative is never pushed below zero by padding.
                min = (correctedMin < 0 && min >= 0) ? 0 : correctedMin;
                double deltaMax = delta / 10;
                double correctedMax = max + deltaMax;
                max = (correctedMax > 0 && max <= 0) ? 0 : correctedMax;
                // Padding alone can leave zero outside an all-positive or all-negative range, so
                // zero is added here.
                if (ActualAlwaysShowZeroLevel) {
                    if (min > 0) min = 0;
                    if (max < 0) max = 0;
                }
            }
        }

        protected override ChartElement CreateObjectForClone() {
            return new AxisYRange((AxisYBase)null);
        }
    }

    // This object defines the qualities of axis range for AxisX.
    public class MaximumAxisXRange : AxisXRange {
        internal MaximumAxisXRange(AxisXBase axis) : base(axis) {
        }

        /// <summary>
        /// Reads global argument bounds instead of the current ones. The padding comes from
        /// AxisXRange.
        /// </summary>
        protected override object GetMinRange(Series series) {
            return series.PointScale.GlobalMinArgument;
        }

        protected override object GetMaxRange(Series series) {
            return series.PointScale.GlobalMaxArgument;
        }

        protected override ChartElement CreateObjectForClone() {
            return new MaximumAxisXRange(null);
        }
    }

    // This object defines the qualities of axis range for AxisY.
    public class MaximumAxisYRange : AxisYRange {
        internal MaximumAxisYRange(AxisYBase axis) : base(axis) {
        }

        /// <summary>
        /// Reads global value bounds. The zero clamping and padding come from AxisYRange.
        /// </summary>
        protected override object GetMinRange(Series series) {
            return series.GlobalMinValue;
        }

        protected override object GetMaxRange(Series series) {
            return series.GlobalMaxValue;
        }

        protected override ChartElement CreateObjectForClone() {
            return new MaximumAxisYRange(null);
        }
    }
}
