/*
 * Keeps the stacked-area series view in step with a StackedAlgorithm that it builds in its
 * constructor, and hands that algorithm its range, stacked values and per-series interaction work.
 * PrepareCalculateInteraction clears the summary hash across all series. CalculateInteraction then
 * rebuilds displayPoints, which GetDisplayPoints returns and which stay empty until that call. If
 * a SummaryHashtable is stored for the series, the points are laid onto its full argument set:
 * missing leading and trailing arguments get zero-value points and interior gaps are linearly
 * interpolated. Labels for these views are anchored at the algorithm's Value for the point instead
 * of the point's own first value.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts {
	#region StackedAreaSeriesView
	[TypeConverter(typeof(StackedAreaSeriesView.TypeConverter))]
	public class StackedAreaSeriesView : AreaSeriesViewBase {
		/// <summary>
		/// Holds the values returned for the min/max range and for each point's Value and
		/// ZeroValue, looked up by numeric argument.
		/// </summary>
		DevExpress.XtraCharts.Native.StackedAlgorithm stackedAlgorithm;
				
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		NonTestableProperty,
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Marker MarkerOptions { get { return null; } }

		[
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		NonTestableProperty,
		Browsable(false)
		]
		public bool ColorEach { get { return false; } }

		/// <summary>
		/// Gives designer code serialization an InstanceDescriptor for the parameterless
		/// constructor; isComplete is false, so the view's other properties still have to be
		/// serialized on their own.
		/// </summary>
		internal class TypeConverter : ExpandableObjectConverter {
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					return true;
				}
				return base.CanConvertTo(context, destinationType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(InstanceDescriptor)) {
					ConstructorInfo constructorInfo = typeof(StackedAreaSeriesView).GetConstructor(new Type[] { });
					return new InstanceDescriptor(constructorInfo, null, false);
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		protected internal override byte DefaultTransparency { get { return 0; } }
		/// <summary>
		/// These four come from the algorithm, so they only mean something after CalcMinMaxValues
		/// has run on it.
		/// </summary>
		protected internal override object MinValue { get { return stackedAlgorithm.Min; } }
		protected internal override object MaxValue { get { return stackedAlgorithm.Max; } }
		protected internal override object GlobalMinValue { get { return stackedAlgorithm.GlobalMin; } }
		protected internal override object GlobalMaxValue { get { return stackedAlgorithm.GlobalMax; } }
		protected internal override bool DateTimeValuesSupported { get { return false; } }
		/// <summary>
		/// Each read builds a new Bitmap from the embedded resource stream, so every caller gets
		/// its own instance.
		/// </summary>
		protected internal override Image Image { get { return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.stackedareas.bmp")); } }
		protected internal override Image SmallImage { get { return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.XtraCharts.Images.stackedareas_s.bmp")); } }
		protected internal override string StringId { get { return DevExpress.XtraCharts.Localization.ChartLocalizer.GetString(ChartStringId.SvnStackedArea); } }

		protected internal DevExpress.XtraCharts.Native.StackedAlgorithm StackedAlgorithm { get { return stackedAlgorithm; } }
		
		/// <summary>
		/// Starts empty, so GetDisplayPoints returns an empty array if it is called before
		/// CalculateInteraction.
		/// </summary>
		private SeriesPoint[] displayPoints = new SeriesPoint[0];

		public StackedAreaSeriesView() {
			stackedAlgorithm = CreateStackedAlgorithm();
		}

		protected override ChartElement CreateObjectForClone() {
			return new StackedAreaSeriesView();
		}
		/// <summary>
		/// Uses the algorithm's entry for the point's numeric argument, not the point's stored
		/// value; the stacked label data uses this as its anchor.
		/// </summary>
		protected internal override double GetActualValue(SeriesPoint seriesPoint) {
			return stackedAlgorithm[Series.PointScale.GetPointArgument(seriesPoint)].Value;
		}
		protected internal override double GetZeroValue(SeriesPoint seriesPoint) {
			return stackedAlgorithm[Series.PointScale.GetPointArgument(seriesPoint)].ZeroValue;
		}
		protected internal override void CalcMinMaxValues(double minArgument, double maxArgument) {
			stackedAlgorithm.CalcMinMaxValues(minArgument, maxArgument);
		}
		protected internal override double[] GetValuesByArgument(double argument) {
			return new double[1] { stackedAlgorithm[argument].Value };
		}
		/// <summary>
		/// Called from the constructor, so an override runs before any constructor body of a
		/// derived class and cannot rely on fields that body would set.
		/// </summary>
		protected virtual DevExpress.XtraCharts.Native.StackedAlgorithm CreateStackedAlgorithm() {
			return new DevExpress.XtraCharts.Native.StackedAlgorithm(false);
		}
		protected internal override void PrepareCalculateInteraction(Series[] series) {
			DevExpress.XtraCharts.Native.StackedAlgorithm.ClearSummaryHash(series);
		}

		protected internal override void CalculateInteraction() {
			displayPoints = CalculateDisplayPoints();
			stackedAlgorithm.CalculateInteractionForIndividualSeries(Series);
		}
		
		private SeriesPoint[] CalculateDisplayPoints() {
			// Returns the series' own points unchanged when no SummaryHashtable is stored for this
			// series, or when the point count already matches the number of arguments.
			SeriesPoint[] sourcePoints = Series.ActualPoints.ToArray();
			SummaryHashtable absentPointsHash = LayoutRepository.GetHashedObject(LayoutRepository.CreateKey(Series)) as SummaryHashtable;
			if (absentPointsHash == null)
				return sourcePoints;
			double[] arguments = absentPointsHash.GetEntireArguments();
			if (sourcePoints.Length == arguments.Length)
				return sourcePoints;
			// Example: arguments {1,2,3,4,5} and source points at 2 (value 10) and 4 (value 30)
			// give [null,p2,null,p4,null], then [0@1,p2,null,p4,0@5], then 20 at 3.
			SeriesPoint[] resultingPoints = new SeriesPoint[arguments.Length];
			SetExistingSeriesPoints(sourcePoints, resultingPoints, arguments);
			FillBoundEmptyPoints(resultingPoints, arguments);
			FillInteriorPoints(resultingPoints, arguments);
			return resultingPoints;
		}
		protected internal override SeriesPoint[] GetDisplayPoints() {
			return displayPoints;
		}
		protected internal override SeriesLabelViewData CreateSeriesLabelViewData() {
			return new StackedAreasSeriesLabelViewData();
		}
		protected internal override GraphicsCommand CreateGraphicsCommand(SeriesPointViewData data) {
			return null;
		}
		protected internal override GraphicsCommand CreateShadowGraphicsCommand(SeriesPointViewData data) {
			return null;
		}
		protected internal override GraphicsCommand CreateShadowGraphicsCommandForLegendMarker(Rectangle bounds, DrawOptions pointDrawOptions, DrawOptions drawOptions) {
			AreaDrawOptions areaDrawOptions = drawOptions as AreaDrawOptions;
			if (areaDrawOptions == null)
				return null;
			VariousPolygon polygon = CreateAreaMarkerPolygon(bounds);
			return Shadow.CreateGraphicsCommand(polygon, 1);
		}
		protected internal override GraphicsCommand CreateGraphicsCommandForLegendMarker(Rectangle bounds, DrawOptions pointDrawOptions, DrawOptions drawOptions) {
			AreaDrawOptions areaDrawOptions = pointDrawOptions as AreaDrawOptions;
			if (areaDrawOptions == null)
				return null;
			VariousPolygon polygon = CreateAreaMarkerPolygon(bounds);
			GraphicsCommand antialiasingCommand = new PolygonAntialiasingGraphicsCommand();
			antialiasingCommand.AddChildCommand(CreateAreaGraphicsCommand(polygon, drawOptions, false));
			return antialiasingCommand;
		}
		/// <summary>
		/// Returns true only when data is the same instance as the last entry whose view is a
		/// StackedAreaSeriesView (subclasses included); returns false when no such entry exists.
		/// </summary>
		internal bool IsLastAreaSeries(SeriesViewData data, SeriesViewData[] series) {
			int index = -1;
			for (int i = series.Length - 1; i >= 0; i--) {
				if (series[i].View is StackedAreaSeriesView) {
					index = i;
					break;
				}
			}
			return index >= 0 && Object.ReferenceEquals(series[index], data);
		}
		/// <summary>
		/// The legend marker is a triangle: bottom-left, top-centre, bottom-right of the bounds.
		/// </summary>
		private VariousPolygon CreateAreaMarkerPolygon(Rectangle bounds) {
			RectangleF markerBounds = new RectangleF(bounds.Location, bounds.Size);
			DiagramPoint[] points = new DiagramPoint[3];
			points[0] = new DiagramPoint(markerBounds.Left, markerBounds.Bottom);
			points[1] = new DiagramPoint(markerBounds.Left + markerBounds.Width / 2d, markerBounds.Top);
			points[2] = new DiagramPoint(markerBounds.Right, markerBounds.Bottom);
			VariousPolygon polygon = new VariousPolygon(points, ZPlaneRectangle.MakeRectangle(points));
			return polygon;
		}
		/// <summary>
		/// Each argument slot takes the first remaining source point whose argument is exactly
		/// equal. Matched entries are set to null in sourcePoints so that a point is never placed
		/// twice, even when arguments repeat.
		/// </summary>
		private void SetExistingSeriesPoints(SeriesPoint[] sourcePoints, SeriesPoint[] resultingPoints, double[] arguments) {
			for (int i = 0; i < arguments.Length; i++) {
				double argument = arguments[i];
				for (int j = 0; j < sourcePoints.Length; j++) {
					SeriesPoint point = sourcePoints[j];
					if (point != null) {
						double pointArgument = Series.PointScale.GetPointArgument(point);
						if (pointArgument == argument) {
							resultingPoints[i] = point;
							sourcePoints[j] = null;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Leading empty slots, up to the first real point, become zero-valued points. The backward
		/// pass then does the same for trailing slots and stops before index 0, which the forward
		/// pass has already handled.
		/// </summary>
		private void FillBoundEmptyPoints(SeriesPoint[] points, double[] arguments) {
			int i = 0;
			for (; i < points.Length; i++) {
				if (points[i] != null)
					break;
				points[i] = new SeriesPoint(AxisX.GetNativeArgument(arguments[i]), 0d);
			}
			i = points.Length - 1;
			for (; i > 0; i--) {
				if (points[i] != null)
					break;
				points[i] = new SeriesPoint(AxisX.GetNativeArgument(arguments[i]), 0d);
			}
		}
		/// <summary>
		/// After FillBoundEmptyPoints every null slot has a filled neighbour on both sides. Slot
		/// i-1 is filled either originally or earlier in this same forward loop, and a later
		/// non-null slot always exists.
		/// </summary>
		private void FillInteriorPoints(SeriesPoint[] points, double[] arguments) {
			for (int i = 0; i < points.Length; i++)
				if (points[i] == null) {
					double lowerBoundArgument = arguments[i - 1];
					double lowerBoundValue = points[i - 1].Values[0];
					for (int j = i + 1; j < points.Length; j++)
						if (points[j] != null) {
							double argument = arguments[i];
							double upperBoundArgument = arguments[j];
							double upperBoundValue = points[j].Values[0];
							// Linear interpolation on the argument: with lower (2,10), upper
							// (4,30) and argument 3, this gives 10 + 20·1/2 = 20.
							double value = lowerBoundValue + (upperBoundValue - lowerBoundValue) *
								(argument - lowerBoundArgument) / (upperBoundArgument - lowerBoundArgument);
							points[i] = new SeriesPoint(AxisX.GetNativeArgument(argument), value);
							break;
						}
				}
		}
	}
	#endregion
}
namespace DevExpress.XtraCharts.Native {
	/// <summary>
	/// Lays out a connector label at the point's first value. The label angle is normalised,
	/// converted to radians and corrected for the diagram mapping, and that angle places the text
	/// end point and bounds.
	/// </summary>
	public class PointSeiesLabelViewData : ConnectorSeriesLabelViewData {
		public PointSeiesLabelViewData() {
		}
		protected override bool CalculateLayout(INativeGraphics gr, XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint) {
			PointSeriesLabel label = series.Label as PointSeriesLabel;
			// No layout is produced unless the series label is a PointSeriesLabel.
			if (label == null)
				return false;
			SetConnectorVisible(label.LineVisible);
			double argument = series.PointScale.GetPointArgument(seriesPoint);
			Point anchorPoint = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, argument, seriesPoint.Values[0]);
			SetAnchorPoint(anchorPoint);
			SetStartPoint((DiagramPoint)anchorPoint);
			double angle = MathUtils.NormalizeDegree(label.Angle);
			double radian = MathUtils.Degree2Radian(angle);
			radian = XYDiagramMappingHelper.CorrectAngle(diagramMapping, radian);
			SetAngle(radian);
			SetFinishPoint(label.CalcEndPoint((float)Angle, StartPoint));
			SetBounds(new RectangleF(ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing((PointF)FinishPoint,
				TextSize, Angle, label.Border.ActualThickness), TextSize));			
			return true;
		}
	}
	/// <summary>
	/// Same layout as the base class, but the anchor is taken from the view's GetActualValue, so
	/// the label sits at the value the algorithm reports for that argument.
	/// </summary>
	public class StackedAreasSeriesLabelViewData : PointSeiesLabelViewData {
		protected override bool CalculateLayout(INativeGraphics gr, XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint) {
			PointSeriesLabel label = series.Label as PointSeriesLabel;
			AreaSeriesViewBase view = series.View as AreaSeriesViewBase;
			// The series needs both an AreaSeriesViewBase view and a PointSeriesLabel; otherwise
			// it returns false.
			if (view == null || label == null)
				return false;
			double value = view.GetActualValue(seriesPoint);
			double zeroValue = view.GetZeroValue(seriesPoint);
			SetConnectorVisible(label.LineVisible);
			double argument = series.PointScale.GetPointArgument(seriesPoint);
			Point anchorPoint = XYDiagramMappingHelper.GetScreenPointNoClipping(diagramMapping, argument, value);
			SetAnchorPoint(anchorPoint);
			SetStartPoint((DiagramPoint)anchorPoint);
			double angle = MathUtils.NormalizeDegree(label.Angle);
			double radian = MathUtils.Degree2Radian(angle);
			radian = XYDiagramMappingHelper.CorrectAngle(diagramMapping, radian);
			SetAngle(radian);
			SetFinishPoint(label.CalcEndPoint((float)Angle, StartPoint));
			SetBounds(new RectangleF(ConnectorSeriesLabel.CalcBorderLeftTopPointForTangentDrawing((PointF)FinishPoint,
				TextSize, Angle, label.Border.ActualThickness), TextSize));
			return true;
		}
	}
}
