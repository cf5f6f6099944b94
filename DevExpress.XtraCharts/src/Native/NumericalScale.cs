/*
 * Binds a series to a scale kind and finds the range of its point arguments. A static factory
 * picks the concrete scale for a ScaleType and, unless the series uses random points, checks every
 * actual point before binding the series. CalcMinMaxArguments then yields a filtered range over
 * points within given values and a global range over all points. The numerical scale reads
 * NumericalArgument and treats a FormatException from it as an incompatible point.
 */
using System;
namespace DevExpress.XtraCharts.Native {	
	#region SeriesPointScale
	public abstract class SeriesPointScale {
		Series series;
		object minArgument;
		object maxArgument;
		object globalMinArgument;
		object globalMaxArgument;
		protected internal abstract string Name { get; }
		protected internal Series Series { get { return series; } }
		protected SeriesPointCollection Points { get { return series.ActualPoints; } }
		protected internal abstract SeriesPointCollection RandomPoints { get; }
		public abstract double GetPointArgument(SeriesPoint point);
		public object MinArgument { get { return minArgument; } }
		public object MaxArgument { get { return maxArgument; } }
		public object GlobalMinArgument { get { return globalMinArgument; } }
		public object GlobalMaxArgument { get { return globalMaxArgument; } }
		protected abstract void CalcMinMaxArguments(SeriesPoint[] filteredPoints, ref object minArgument, ref object maxArgument);
		protected internal abstract bool TestPoint(SeriesPoint point);				
		/// <summary>
		/// Throws ArgumentException naming the first point that fails TestPoint and the scale's
		/// name. The series is stored only after that check passes.
		/// </summary>
		public static SeriesPointScale CreateInstance(ScaleType scaleType, Series series) {
			SeriesPointScale scale = CreateInstance(scaleType);
			if (!series.UseRandomPoints) {
				SeriesPoint incompatiblePoint = scale.TestSeries(series);
				if (incompatiblePoint != null) throw new ArgumentException(string.Format(Localization.ChartLocalizer.GetString(Localization.ChartStringId.MsgIncompatiblePointType),
					incompatiblePoint.Argument, scale.Name));
			}
			scale.series = series;
			return scale;
		}
		/// <summary>
		/// Returns a scale with no series bound, so members that read Series or Points need the
		/// public overload instead.
		/// </summary>
		internal static SeriesPointScale CreateInstance(ScaleType scaleType) {
			switch (scaleType) {
				case ScaleType.Qualitative: return new QualitativeScale();
				case ScaleType.Numerical: return new NumericalScale();
				case ScaleType.DateTime: return new DateTimeScale();
				default: 
					throw new DefaultSwitchException();
			}
		}
		public SeriesPointScale() {
		}
		/// <summary>
		/// The protected overload decides what an empty point set means. The numerical one returns
		/// early and leaves the previous min and max as they were.
		/// </summary>
		public void CalcMinMaxArguments(double minValue, double maxValue) {
			SeriesPointArgumentFilter filter = new SeriesPointArgumentFilter(this, minValue, maxValue); 
			SeriesPoint[] filteredPoints = filter.FilterPoints(Points);
			CalcMinMaxArguments(filteredPoints, ref minArgument, ref maxArgument);
			CalcMinMaxArguments(Points.ToArray(), ref globalMinArgument, ref globalMaxArgument);		
		}
		protected internal SeriesPoint TestSeries(Series series) {
			foreach (SeriesPoint point in series.ActualPoints)
				if (!TestPoint(point)) return point;			
			return null;
		}
		protected internal virtual void OnSortingChanged() {
		}
		/// <summary>
		/// A 2D XY view supplies its X axis directly. A 3D XY view goes through the owning chart's
		/// 3D diagram, and any missing series, owner or diagram, or an unmatched view type, yields
		/// null.
		/// </summary>
		protected AxisBase GetAxis() {
			if (series == null) return null;
			XYDiagramSeriesViewBase xyDiagramView = series.View as XYDiagramSeriesViewBase;
			if (xyDiagramView != null) return xyDiagramView.AxisX;
			XYDiagram3DSeriesViewBase xyDiagram3DView = series.View as XYDiagram3DSeriesViewBase;
			if (xyDiagram3DView == null) return null;
			Chart chart = series.Owner;
			if (chart == null) return null;
			XYDiagram3D xyDiagram3D = chart.Diagram as XYDiagram3D;
			return xyDiagram3D == null ? null : xyDiagram3D.AxisX;
		}
	}
	#endregion
	
	#region NumericalScale
	public class NumericalScale : SeriesPointScale {
		protected internal override string Name { get { return "Numerical"; } }
		protected internal override SeriesPointCollection RandomPoints { get { return Series.NuRandomPoints; } }
		protected override void CalcMinMaxArguments(SeriesPoint[] filteredPoints, ref object minArgument, ref object maxArgument) {
			// Example: arguments 3, -1 and 5 seed both bounds with 3, then end with min -1 and max
			// 5, stored boxed as doubles.
			if (filteredPoints.Length == 0) return;
			double minNumericalArgument = filteredPoints[0].NumericalArgument;
			double maxNumericalArgument = filteredPoints[0].NumericalArgument;
			for (int i = 1; i < filteredPoints.Length; i++) {
				double argument = filteredPoints[i].NumericalArgument;
				minNumericalArgument = Math.Min(minNumericalArgument, argument);
				maxNumericalArgument = Math.Max(maxNumericalArgument, argument);
			}
			minArgument = minNumericalArgument;
			maxArgument = maxNumericalArgument;	
		}
		public override double GetPointArgument(SeriesPoint point) {
			return point.NumericalArgument;
		}
		protected internal override bool TestPoint(SeriesPoint point) {
			// An empty argument passes without being parsed. Otherwise only a FormatException
			// while reading NumericalArgument rejects the point, and any other exception
			// propagates.
			if (point.Argument == string.Empty) return true;
			try {
				double x = point.NumericalArgument;
			}
			catch (FormatException) {
				return false;
			}
			return true;
		}
		public NumericalScale() {
		}
	}
	#endregion
}
