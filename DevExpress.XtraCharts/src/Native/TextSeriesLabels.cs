/*
 * Works out where a range bar series label sits on screen, for one end of a bar. The base class
 * runs the layout: it checks the point options, label and view types, then maps the point's
 * argument and a value chosen by the subclass to a screen point. It shifts that point along X by
 * the view's fixed offset and records it as the anchor. It then shifts it along Y by the
 * subclass's indent and places the text box. The Max and Min subclasses choose the value, the
 * visibility rule, the indent sign and the angle. The calculated flag is cleared at the start of
 * each layout and set only when the layout succeeds; it gates the diagram and axis corrections.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Drawing.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using DevExpress.Data;
using DevExpress.XtraCharts.Native;
using DevExpress.Utils.Serializing;
using DevExpress.XtraCharts.Designer.Native;
using DevExpress.Data.Design;
using DevExpress.XtraCharts.Services;
using DevExpress.XtraCharts.Designer;

namespace DevExpress.XtraCharts.Native {
    public abstract class RangeBarSeiesLabelViewDataBase : SeriesLabelViewData {
        /// <summary>
        /// True only when the latest CalculateLayout call reached its end, so the correction
        /// overrides skip a label whose layout returned early.
        /// </summary>
        bool calculated;

        protected abstract ValueFilterMode FilterMode { get; }

        protected abstract bool IsVisible(RangeBarSeriesLabel label);
        protected abstract double CalcLabelPositionValue(double actualValue, double zeroValue);
        public bool IsCalculated { get { return calculated; } }

        protected internal void SetCalculated(bool calculated) {
            this.calculated = calculated;
        }
        protected virtual int GetLabelOffset(RangeBarSeriesLabel label) {
            return 0;
        }
        protected virtual double GetLabelAngle(RangeBarSeriesLabel label) {
            return 0;
        }
        /// <summary>
        /// A Center label is centred on origin. Other positions are drawn tangent to origin at the
        /// subclass angle, corrected for the diagram mapping, and the border thickness is taken
        /// into account.
        /// </summary>
        protected virtual Point CalcBorderLeftTopPoint(XYDiagramMapping digramMapping, RangeBarSeriesLabel label, Point origin) {
            if (label.Position == RangeBarLabelPosition.Center)
                return Point.Round(SimpleSeriesLabel.CalcBorderLeftTopPointForCenterDrawing(origin, TextSize));
            double angle = XYDiagramMappingHelper.CorrectAngle(digramMapping, GetLabelAngle(label));
            return Point.Round(ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing(origin, TextSize, angle,
                label.Border.ActualThickness));
        }
        /// <summary>
        /// Builds new RangeBarPointOptions carrying this class's filter mode, then copies the
        /// series options into it and binds it to the series.
        /// </summary>
        protected override PointOptions GetActualPointOptions(Series series) {
            PointOptions options = new RangeBarPointOptions(FilterMode);
            options.Assign(series.PointOptions);
            options.SeriesBase = series;
            return options;
        }
        protected override bool CalculateLayout(INativeGraphics gr, XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint) {
            // Cleared first so that every early return below leaves the label marked as not
            // calculated.
            SetCalculated(false);
            RangeBarPointOptions options = series.PointOptions as RangeBarPointOptions;
            if (options == null) return false;
            RangeBarSeriesLabel label = series.Label as RangeBarSeriesLabel;
            if (label == null || !IsVisible(label))
                return false;
            RangeBarSeriesView view = series.View as RangeBarSeriesView;
            if (view == null) return false;
            double argument;
            double actualValue;
            double zeroValue;
            // The view supplies the argument plus an actual value and a zero value;
            // CalcLabelPositionValue picks which of the two the label is placed at.
            view.CalculateArgumentAndValues(seriesPoint, out argument, out actualValue, out zeroValue);
            double value = CalcLabelPositionValue(actualValue, zeroValue);
            Point origin = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, argument, value);
            double pointArgument = series.PointScale.GetPointArgument(seriesPoint);
            int fixedOffset = view.CalcFixedOffset(pointArgument);
            origin = XYDiagramMappingHelper.ApplyXOffsetToPoint(diagramMapping, origin, fixedOffset);
            // The anchor is recorded before the Y indent is applied, so it stays at the bar end
            // while only the text box moves by the indent.
            SetAnchorPoint(origin);
            origin = XYDiagramMappingHelper.ApplyYOffsetToPoint(diagramMapping, origin, GetLabelOffset(label));
            Point leftTopPoint = CalcBorderLeftTopPoint(diagramMapping, label, origin);
            // The bounds have the size of the text and start at the computed left-top corner.
            SetBounds(new RectangleF(leftTopPoint, TextSize));
            SetCalculated(true);
            return true;
        }

        /// <summary>
        /// A label that was hidden, had mismatched types, or failed layout adds no bounds
        /// correction.
        /// </summary>
        public override void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
            if (calculated)
                base.CalculateDiagramBoundsCorrection(rectCorrection);
        }
        public override void PerformAxisRangeCorrection(DevExpress.XtraCharts.AxisRangeCorrection correction, bool applyXCorrection, bool applyYCorrection) {
            if (calculated)
                base.PerformAxisRangeCorrection(correction, applyXCorrection, applyYCorrection);
        }
    }
    public class MaxRangeBarSeiesLabelViewData : RangeBarSeiesLabelViewDataBase {
        protected override ValueFilterMode FilterMode { get { return ValueFilterMode.Max; } }
        /// <summary>
        /// The max end is shown unless Kind is None or asks for the min value label only.
        /// </summary>
        protected override bool IsVisible(RangeBarSeriesLabel label) {
            return (label.Kind != RangeBarLabelKind.None) && (label.Kind != RangeBarLabelKind.MinValueLabel);
        }
        protected override double CalcLabelPositionValue(double actualValue, double zeroValue) {
            return actualValue;
        }
        /// <summary>
        /// Inside pulls the label back by the indent and Outside pushes it out; with Indent 5 this
        /// gives -5 and +5. The Min class uses the opposite signs, and any other position throws.
        /// </summary>
        protected override int GetLabelOffset(RangeBarSeriesLabel label) {
            switch (label.Position)
            {
                case RangeBarLabelPosition.Center:
                    return 0;
                case RangeBarLabelPosition.Inside:
                    return -label.Indent;
                case RangeBarLabelPosition.Outside:
                    return label.Indent;
            }
            throw new DefaultSwitchException();
        }
        /// <summary>
        /// The angle is -π/2 for Inside and π/2 for Outside, mirroring the offset sign; the Min
        /// class swaps the two.
        /// </summary>
        protected override double GetLabelAngle(RangeBarSeriesLabel label) {
            switch (label.Position)
            {
                case RangeBarLabelPosition.Center:
                    return 0;
                case RangeBarLabelPosition.Inside:
                    return -Math.PI / 2;
                case RangeBarLabelPosition.Outside:
                    return Math.PI / 2;
            }
            throw new DefaultSwitchException();
        }
    }
    public class MinRangeBarSeiesLabelViewData : RangeBarSeiesLabelViewDataBase {
        protected override ValueFilterMode FilterMode { get { return ValueFilterMode.Min; } }
        protected override bool IsVisible(RangeBarSeriesLabel label) {
            return (label.Kind != RangeBarLabelKind.None) && (label.Kind != RangeBarLabelKind.MaxValueLabel);
        }
        /// <summary>
        /// The min end is placed at the zero value returned by the view, not at the actual value.
        /// </summary>
        protected override double CalcLabelPositionValue(double actualValue, double zeroValue) {
            return zeroValue;
        }
        protected override int GetLabelOffset(RangeBarSeriesLabel label) {
            switch (label.Position) {
                case RangeBarLabelPosition.Center:
                    return 0;
                case RangeBarLabelPosition.Inside:
                    return label.Indent;
                case RangeBarLabelPosition.Outside:
                    return -label.Indent;
            }
            throw new DefaultSwitchException();
        }
        protected override double GetLabelAngle(RangeBarSeriesLabel label) {
            switch (label.Position) {
                case RangeBarLabelPosition.Center:
                    return 0;
                case RangeBarLabelPosition.Inside:
                    return Math.PI / 2;
                case RangeBarLabelPosition.Outside:
                    return -Math.PI / 2;
            }
            throw new DefaultSwitchException();
        }
    }
}
