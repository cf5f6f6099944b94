/*
 * Fills 2D polygons through the options object of the FillStyle2D base, which uses
 * PolygonGradientFillOptions for gradient fills; an Empty fill mode draws nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts {
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public class PolygonFillStyle : FillStyle2D {
		internal PolygonFillStyle(ChartElement owner) : base(owner) {
		}
		internal PolygonFillStyle(ChartElement owner, Color color2)
			: base(owner, color2) {
		}
		internal PolygonFillStyle(ChartElement owner, Color color2, FillMode defaultFillMode)
			: base(owner, color2, defaultFillMode) {
		}

		protected override Type GetGradientFillOptionsType() {
			return typeof(PolygonGradientFillOptions);
		}
		protected override ChartElement CreateObjectForClone() {
			return new PolygonFillStyle(null, Color.Empty);
		}
		/// <summary>
		/// Draws nothing when FillMode is Empty; otherwise the current options object paints the
		/// polygon with both colors.
		/// </summary>
		internal void FillPolygon(Graphics gr, IPolygon polygon, Color color, Color color2) {
			if(FillMode != FillMode.Empty)
				Options.FillPolygon(gr, polygon, color, color2);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// Accepts a PolygonFillStyle or any subclass, then defers to base equality for the
		/// settings.
		/// </summary>
		public override bool Equals(object obj) {
			PolygonFillStyle style = obj as PolygonFillStyle;
			return style != null && base.Equals(obj);
		}
	}
}
