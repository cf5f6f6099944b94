/*
 * Supplies the hooks a 3D XY diagram uses to lay out and draw a series: label view data,
 * whole-series and per-point layout, a whole-series drawing command and depth values. Apart from
 * the label calculation, each hook has a do-nothing default that subclasses override. The second
 * class adds a ColorEach switch that feeds ActualColorEach, so per-point colors apply when it is
 * on, and it includes the switch in serialization, Assign and equality.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	public abstract class XYDiagram3DSeriesViewBase : SeriesViewBase {
		#region Properties
		protected internal override bool DateTimeValuesSupported { get { return true; } }
		#endregion

		#region Calculate routine
		/// <summary>
		/// Returns null both when the view creates no label data and when Calculate reports
		/// failure, so callers get either fully calculated data or nothing.
		/// </summary>
		protected internal SeriesLabelViewData CalculateSeriesLabelViewData(INativeGraphics gr, XYDiagram3DCoordsCalculator coordsCalculator, SeriesPoint seriesPoint) {
			SeriesLabelViewData pointLabelViewData = CreateSeriesLabelViewData();
			return pointLabelViewData != null && pointLabelViewData.Calculate(gr, coordsCalculator, Series, seriesPoint) ? pointLabelViewData : null;
		}
		protected internal virtual void CalculateWholeSeriesLayout(XYDiagram3DCoordsCalculator coordsCalculator, SeriesViewData viewData) {
		}
		protected internal virtual SeriesPointLayout CalculateSeriesPointLayout(XYDiagram3DCoordsCalculator coordsCalculator, SeriesPointViewData viewData) {
			return null;
		}
		#endregion
		#region Draw routine
		protected internal virtual GraphicsCommand CreateWholeSeriesGraphicsCommand(SeriesViewData viewData) {
			return null;
		}
		#endregion
		/// <summary>
		/// The default depth is negative infinity, which compares below every finite depth.
		/// </summary>
		protected internal virtual double GetSeriesDepth() {
			return Double.NegativeInfinity;
		}
		protected internal virtual int GetSeriesDepthFixed() {
			return 0;
		}
		#region ICloneable
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
		}
		#endregion
	}
	public abstract class SeriesView3DColorEachSupportBase : XYDiagram3DSeriesViewBase {
		bool colorEach;
		protected internal override bool ActualColorEach { get { return ColorEach; } }
		[
		RefreshProperties(RefreshProperties.All),
		Description("Gets or sets a value that specifies whether each data point of a series is shown in a different color.")
		]
		public bool ColorEach { 
			get { return colorEach; }
			// There is no equality check, so Changing and Changed run on every assignment, even of
			// the same value.
			set {
				Changing();
				colorEach = value;
				Changed();
			}
		}

		protected SeriesView3DColorEachSupportBase() {
		}
		protected internal override bool ShouldSerialize() {
			return base.ShouldSerialize() || ShouldSerializeColorEach();
		}
		/// <summary>
		/// Only true is written, because false is the field's default.
		/// </summary>
		private bool ShouldSerializeColorEach() {
			return colorEach;
		}
		public override void Assign(ChartElement obj) {
			base.Assign(obj);
			SeriesView3DColorEachSupportBase view = obj as SeriesView3DColorEachSupportBase;
			if (view == null)
				return;
			colorEach = view.colorEach;
		}
		/// <summary>
		/// Equals adds a colorEach comparison but the hash stays the base's, so views that compare
		/// equal still hash alike.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// Two views are equal only when the base comparison passes and both ColorEach flags match.
		/// </summary>
		public override bool Equals(object obj) {
			if (!base.Equals(obj))
				return false;
			SeriesView3DColorEachSupportBase view = (SeriesView3DColorEachSupportBase)obj;
			return colorEach == view.colorEach;
		}
	}
}
