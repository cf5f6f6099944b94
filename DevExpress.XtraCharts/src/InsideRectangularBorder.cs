/*
 * Describes a rectangular border drawn wholly inside the rectangle it decorates. The Calc methods
 * cut that rectangle into four strips of the given thickness. The Enlarge methods widen each strip
 * by one unit toward the interior. ConstructBorderedRect recovers the area left between the
 * strips.
 */
using System;
using DevExpress.XtraCharts.Native;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace DevExpress.XtraCharts {
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class InsideRectangularBorder : RectangularBorder {
		/// <summary>
		/// Defaults the color to black; CreateObjectForClone uses this overload with a null owner.
		/// </summary>
		internal InsideRectangularBorder(ChartElement owner, bool visible) : this(owner, visible, Color.Black) {
		}
		internal InsideRectangularBorder(ChartElement owner, bool visible, Color color) : base(owner, visible, color) {
		}
		/// <summary>
		/// Adds one to the height and keeps Location, so the top strip grows downward into the
		/// interior.
		/// </summary>
		protected internal override ZPlaneRectangle EnlargeTopBorder(ZPlaneRectangle rect) {
			return new ZPlaneRectangle(rect.Location, rect.Width, rect.Height + 1);
		}
		/// <summary>
		/// Offsets Location by -1 in Y and adds one to the height, so the bottom strip grows toward
		/// the interior.
		/// </summary>
		protected internal override ZPlaneRectangle EnlargeBottomBorder(ZPlaneRectangle rect) {
			DiagramPoint location = DiagramPoint.Offset(rect.Location, 0, -1, 0);
			return new ZPlaneRectangle(location, rect.Width, rect.Height + 1);
		}
		protected internal override ZPlaneRectangle EnlargeLeftBorder(ZPlaneRectangle rect) {
			return new ZPlaneRectangle(rect.Location, rect.Width + 1, rect.Height);
		}
		protected internal override ZPlaneRectangle EnlargeRightBorder(ZPlaneRectangle rect) {
			DiagramPoint location = DiagramPoint.Offset(rect.Location, -1, 0, 0);
			return new ZPlaneRectangle(location, rect.Width + 1, rect.Height);
		}
		protected internal override ZPlaneRectangle CalcTopBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(new DiagramPoint(rect.Location.X, rect.Location.Y, rect.Location.Z), rect.Width, actualThickness);
		}
		protected internal override ZPlaneRectangle CalcBottomBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(new DiagramPoint(rect.Location.X, rect.Location.Y + rect.Height - actualThickness, rect.Location.Z), rect.Width, actualThickness);
		}
		protected internal override ZPlaneRectangle CalcLeftBorder(ZPlaneRectangle rect, int actualThickness) {
			// The left and right strips start below the top strip and are 2*thickness shorter, so
			// the corners belong to the top and bottom strips only. For a 100x50 rectangle at
			// (0,0) with thickness 2, the strips are top (0,0) 100x2, bottom (0,48) 100x2, left
			// (0,2) 2x46 and right (98,2) 2x46.
			return new ZPlaneRectangle(new DiagramPoint(rect.Location.X, rect.Location.Y + actualThickness, rect.Location.Z), actualThickness, rect.Height - 2*actualThickness);
		}
		protected internal override ZPlaneRectangle CalcRightBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(new DiagramPoint(rect.Location.X + rect.Width - actualThickness, rect.Location.Y + actualThickness, rect.Location.Z), actualThickness, rect.Height - 2*actualThickness);
		}
		protected internal override ZPlaneRectangle ConstructBorderedRect(RectangularBorderLayout borderLayout) {
			ZPlaneRectangle topBorder = borderLayout.TopBorder;
			ZPlaneRectangle bottomBorder = borderLayout.BottomBorder;
			ZPlaneRectangle leftBorder = borderLayout.LeftBorder;
			ZPlaneRectangle rightBorder = borderLayout.RightBorder;
			// Takes the gap between the strips' inner edges; with the strips above this gives
			// (2,2) sized 96x46.
			return new ZPlaneRectangle(new DiagramPoint(leftBorder.Location.X + leftBorder.Width, topBorder.Location.Y + topBorder.Height, topBorder.Location.Z), 
				rightBorder.Location.X - leftBorder.Location.X - leftBorder.Width, bottomBorder.Location.Y - topBorder.Location.Y - topBorder.Height);
		}
		protected override ChartElement CreateObjectForClone() {
			return new InsideRectangularBorder(null, true);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			InsideRectangularBorder border = obj as InsideRectangularBorder;
			// Any object that is not an InsideRectangularBorder is unequal before the base
			// comparison runs.
			return (border != null)? base.Equals(obj) : false;
		}
	}
}
