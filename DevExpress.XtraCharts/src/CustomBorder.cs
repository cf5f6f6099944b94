/*
 * A border element that keeps the base border state and adds a default black color, an unowned
 * visible clone template, and equality that only matches another CustomBorder.
 */
namespace DevExpress.XtraCharts {
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;

	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class CustomBorder : BorderBase {
		internal CustomBorder(ChartElement owner, bool visible) : this(owner, visible, Color.Black) {
		}
		internal CustomBorder(ChartElement owner, bool visible, Color color)
			: base(owner, visible, color) {
		}
		protected override ChartElement CreateObjectForClone() {
			// The clone template has no owner, is visible and uses the black default color.
			return new CustomBorder(null, true);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			CustomBorder customBorder = obj as CustomBorder;
			// Any object that is not a CustomBorder is unequal; the rest of the comparison is left
			// to the base class.
			return customBorder != null && base.Equals((object)customBorder);
		}
	}
}
