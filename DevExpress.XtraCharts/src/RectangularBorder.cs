/*
 * Describes a border as four solid strips, one per side of a rectangle, and turns them either into
 * a drawing command or into the outer bounds of the rectangle plus its border. The abstract class
 * owns the flow: it builds a RectangularBorderLayout from itself, a rectangle and a thickness,
 * then reads that layout's four strips. Subclasses supply the per-side geometry;
 * OutsideRectangularBorder places every strip outside the rectangle, so the bordered bounds grow
 * by the thickness on each side.
 */
namespace DevExpress.XtraCharts {
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using DevExpress.XtraCharts.Native;

	public abstract class RectangularBorder : BorderBase {
		protected internal abstract ZPlaneRectangle EnlargeTopBorder(ZPlaneRectangle rect);
		protected internal abstract ZPlaneRectangle EnlargeBottomBorder(ZPlaneRectangle rect);
		protected internal abstract ZPlaneRectangle EnlargeLeftBorder(ZPlaneRectangle rect);
		protected internal abstract ZPlaneRectangle EnlargeRightBorder(ZPlaneRectangle rect);
		protected internal abstract ZPlaneRectangle CalcTopBorder(ZPlaneRectangle rect, int actualThickness);
		protected internal abstract ZPlaneRectangle CalcBottomBorder(ZPlaneRectangle rect, int actualThickness);
		protected internal abstract ZPlaneRectangle CalcLeftBorder(ZPlaneRectangle rect, int actualThickness);
		protected internal abstract ZPlaneRectangle CalcRightBorder(ZPlaneRectangle rect, int actualThickness);
		protected internal abstract ZPlaneRectangle ConstructBorderedRect(RectangularBorderLayout borderLayout);

		protected RectangularBorder(ChartElement owner, bool visible, Color color) : base(owner, visible, color) {
		}
		/// <summary>
		/// Returns null for a hidden border, so callers must check for null before adding the
		/// command to a drawing.
		/// </summary>
		internal GraphicsCommand CreateGraphicsCommand(ZPlaneRectangle rect, int actualThickness, Color actualColor) {
			if (!Visible)
				return null;
			RectangularBorderLayout borderLayout = new RectangularBorderLayout(this, rect, actualThickness);
			return CreateGraphicsCommand(borderLayout, actualColor);
		}
		/// <summary>
		/// Skips the Visible check, so a hidden border is still drawn when a prepared layout is
		/// passed here. All four strips share one color, and they are added in the order top,
		/// bottom, left, right.
		/// </summary>
		internal GraphicsCommand CreateGraphicsCommand(RectangularBorderLayout borderLayout, Color actualColor) {
			GraphicsCommand graphicsCommand = new ContainerGraphicsCommand();
			GraphicsCommand topBordeComnrmand = new SolidRectangleGraphicsCommand(borderLayout.TopBorder, actualColor);
			GraphicsCommand bottomBordeComnrmand = new SolidRectangleGraphicsCommand(borderLayout.BottomBorder, actualColor);
			GraphicsCommand leftBordeComnrmand = new SolidRectangleGraphicsCommand(borderLayout.LeftBorder, actualColor);
			GraphicsCommand rightBordeComnrmand = new SolidRectangleGraphicsCommand(borderLayout.RightBorder, actualColor);
			graphicsCommand.AddChildCommand(topBordeComnrmand);
			graphicsCommand.AddChildCommand(bottomBordeComnrmand);
			graphicsCommand.AddChildCommand(leftBordeComnrmand);
			graphicsCommand.AddChildCommand(rightBordeComnrmand);
			return graphicsCommand;
		}

		/// <summary>
		/// Uses the border's own ActualThickness rather than a caller-supplied thickness, so these
		/// bounds match a drawn border only when it was drawn with that same thickness.
		/// </summary>
		internal ZPlaneRectangle CalcBorderedRect(ZPlaneRectangle rect) {
			RectangularBorderLayout borderLayout = new RectangularBorderLayout(this, rect, ActualThickness);
			return ConstructBorderedRect(borderLayout);
		}
		internal Size CalcBorderedSize(Size size) {
			// The rectangle starts at the origin because only the size of the result is kept.
			ZPlaneRectangle rect = new ZPlaneRectangle(DiagramPoint.Zero, size.Width, size.Height);
			return ((Rectangle)CalcBorderedRect(rect)).Size;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			RectangularBorder rectangularBorder = obj as RectangularBorder;
			// Only another RectangularBorder can be equal; the rest of the check is left to the
			// base class.
			return rectangularBorder != null && base.Equals(obj);
		}
	}
	
	[DesignerSerializer("DevExpress.XtraCharts.Design.ChartItemSerializer,DevExpress.XtraCharts.v7.1", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class OutsideRectangularBorder : RectangularBorder {
		internal OutsideRectangularBorder(ChartElement owner, bool visible) : base(owner, visible, Color.Black) {
		}
		internal OutsideRectangularBorder(ChartElement owner, bool visible, Color color)
			: base(owner, visible, color) {
		}

		/// <summary>
		/// Grows the top strip by one unit left, right and upward while keeping its bottom edge on
		/// the rectangle.
		/// </summary>
		protected internal override ZPlaneRectangle EnlargeTopBorder(ZPlaneRectangle rect) {
			DiagramPoint location = DiagramPoint.Offset((DiagramPoint)rect.Location, -1, -1, 0);
			return new ZPlaneRectangle(location, rect.Width + 2, rect.Height + 1);
		}
		/// <summary>
		/// Grows the bottom strip by one unit left, right and downward, keeping its top edge.
		/// </summary>
		protected internal override ZPlaneRectangle EnlargeBottomBorder(ZPlaneRectangle rect) {
			DiagramPoint location = DiagramPoint.Offset((DiagramPoint)rect.Location, -1, 0, 0);
			return new ZPlaneRectangle(location, rect.Width + 2, rect.Height + 1);
		}
		/// <summary>
		/// Left and right strips only grow outward by one unit, away from the rectangle.
		/// </summary>
		protected internal override ZPlaneRectangle EnlargeLeftBorder(ZPlaneRectangle rect) {
			DiagramPoint location = DiagramPoint.Offset((DiagramPoint)rect.Location, -1, 0, 0);
			return new ZPlaneRectangle(location, rect.Width + 1, rect.Height);
		}
		protected internal override ZPlaneRectangle EnlargeRightBorder(ZPlaneRectangle rect) {
			return new ZPlaneRectangle((DiagramPoint)rect.Location, rect.Width + 1, rect.Height);
		}
		protected internal override ZPlaneRectangle CalcTopBorder(ZPlaneRectangle rect, int actualThickness) {
			// The top strip sits right above the rectangle and is two thicknesses wider than it,
			// so it also covers both top corners.
			return new ZPlaneRectangle(
				new DiagramPoint(rect.Location.X - actualThickness, rect.Location.Y - actualThickness, rect.Location.Z),
				rect.Width + actualThickness * 2, actualThickness);
		}
		protected internal override ZPlaneRectangle CalcBottomBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(
				new DiagramPoint(rect.Location.X - actualThickness, rect.Location.Y + rect.Height, rect.Location.Z),
				rect.Width + actualThickness * 2, actualThickness);
		}
		protected internal override ZPlaneRectangle CalcLeftBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(
				new DiagramPoint(rect.Location.X - actualThickness, rect.Location.Y, rect.Location.Z),
				actualThickness, rect.Height);
		}
		protected internal override ZPlaneRectangle CalcRightBorder(ZPlaneRectangle rect, int actualThickness) {
			return new ZPlaneRectangle(
				new DiagramPoint(rect.Location.X + rect.Width, rect.Location.Y, rect.Location.Z),
				actualThickness, rect.Height);
		}
		protected internal override ZPlaneRectangle ConstructBorderedRect(RectangularBorderLayout borderLayout) {
			ZPlaneRectangle topBorder = borderLayout.TopBorder;
			ZPlaneRectangle bottomBorder = borderLayout.BottomBorder;
			ZPlaneRectangle leftBorder = borderLayout.LeftBorder;
			ZPlaneRectangle rightBorder = borderLayout.RightBorder;
			// For a 100x50 rectangle at the origin and thickness 2, the strips from the Calc
			// methods give left X -2, top Y -2, right end 102 and bottom end 52, so the result is
			// a 104x54 rectangle at (-2, -2).
			return new ZPlaneRectangle(new DiagramPoint(leftBorder.Location.X, topBorder.Location.Y, topBorder.Location.Z),
				rightBorder.Location.X + rightBorder.Width - leftBorder.Location.X,
				bottomBorder.Location.Y + bottomBorder.Height - topBorder.Location.Y);
		}
		protected override ChartElement CreateObjectForClone() {
			// The clone template has no owner, is visible and uses the black default color.
			return new OutsideRectangularBorder(null, true);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			OutsideRectangularBorder outsideRectangularBorder = obj as OutsideRectangularBorder;
			// Only another OutsideRectangularBorder can be equal; the rest of the check is left to
			// the base classes.
			return outsideRectangularBorder != null && base.Equals(obj);
		}
	}
}
