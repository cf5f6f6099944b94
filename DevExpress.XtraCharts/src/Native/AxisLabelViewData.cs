/*
 * Lays out an axis's labels. AxisLabelItemViewData holds one label's text, anchor and bounds, and
 * AxisLabelViewData builds these items for a primary row and a staggered row beyond it. Calculate
 * measures both rows, places every text item at its axis value, and reports the overall extent to
 * advance the shared offset. Label bounds then widen the diagram bounds, item by item, or with
 * scrolling as the largest label rectangle placed at both axis ends.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Text;
	
	public class AxisLabelItemViewData {
		string text;
		DiagramPoint location;
		Rectangle bounds;
		
		public string Text { get { return text; } }
		public DiagramPoint Location { get { return location; } }
		public Rectangle Bounds { get { return bounds; } }

		public AxisLabelItemViewData(string text, DiagramPoint location, Rectangle bounds) {
			this.text = text;
			this.location = location;
			this.bounds = bounds;
		}
	}

	public class AxisLabelViewData : AxisItemViewData {
		/// <summary>
		/// Indent is returned as BeforeSpacing, so the container adds these pixels before the
		/// labels are laid out.
		/// </summary>
		public const int Indent = 3;

		List<AxisLabelItemViewData> items = new List<AxisLabelItemViewData>();
		int primaryExtent;
		/// <summary>
		/// overallExtent is the primary row plus the staggered row, and it is the amount
		/// UpdateOffset adds for the next item.
		/// </summary>
		int overallExtent;
		Point minPrimaryAnchorPoint;
		Point maxPrimaryAnchorPoint;
		Point minStaggeredAnchorPoint;
		Point maxStaggeredAnchorPoint;
		/// <summary>
		/// The union of a row's label bounds, measured at the origin. It stays empty unless
		/// scrolling is enabled.
		/// </summary>
		Rectangle maxPrimaryRect;
		Rectangle maxStaggeredRect;

		Axis Axis { get { return (Axis)Container.Axis; } }
		AxisLabel Label { get { return Axis.ActualLabel; } }
		AxisTextData TextData { get { return Container.TextData; } }
		bool EnableScrolling { get { return Axis.XYDiagram.EnableScrolling; } }

		public List<AxisLabelItemViewData> Items {
			get { return items; }
		}
		public override int BeforeSpacing { 
			get { return Indent; }
		}
	    
		int CalculatePrimaryExtent(INativeGraphics gr) {
			return Label.CalculatePrimaryExtent(gr, TextData.PrimaryStrings, TextData.StaggeredStrings);
		}
		int CalculateStaggeredExtent(INativeGraphics gr) {
			return Label.CalculateExtentForTextItems(gr, TextData.StaggeredStrings);
		}
		void CalculateExtent(INativeGraphics gr) {
			primaryExtent = CalculatePrimaryExtent(gr);
			overallExtent = primaryExtent + CalculateStaggeredExtent(gr);
		}
		void CalculateItemsViewData(INativeGraphics gr, IAxisMapping axisMapping, NearTextPosition position, 
			AxisTextItem[] textItems, string[] allTexts, int extent, out Rectangle maxRect) 
		{
			maxRect = Rectangle.Empty;
			// extent is 0 for the primary row and primaryExtent for the staggered one. For
			// example, a BaseOffset of 5 and a primaryExtent of 12 put staggered labels 17 pixels
			// out, signed by ApplyOffsetSign.
			int offset = ApplyOffsetSign(BaseOffset + extent);
			foreach(AxisTextItem item in textItems) {
				DiagramPoint location = MappingHelper.GetScreenPoint(axisMapping, item.Value, 0, offset);
				items.Add(Label.CalculateLabelItemViewData(gr, item, location, position));
			}
			// With scrolling, every string of the row is measured at DiagramPoint.Zero and the
			// results are merged into one rectangle, which is later placed at the axis ends.
			if(EnableScrolling) {
				foreach(string text in allTexts)
					maxRect = Rectangle.Union(maxRect, Label.CalculateLabelBounds(gr, DiagramPoint.Zero, text, position));
			}
		}
		void CalculatePrimaryItemsViewData(INativeGraphics gr, IAxisMapping axisMapping, NearTextPosition position) {
			int offset = ApplyOffsetSign(BaseOffset);
			minPrimaryAnchorPoint = (Point)MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, 0, offset);
			maxPrimaryAnchorPoint = (Point)MappingHelper.GetScreenPoint(axisMapping, Double.PositiveInfinity, 0, offset);
			CalculateItemsViewData(gr, axisMapping, position, TextData.PrimaryItems, TextData.PrimaryStrings, 0, out maxPrimaryRect);
		}
		void CalculateStaggeredItemsViewData(INativeGraphics gr, IAxisMapping axisMapping, NearTextPosition position) {
			int offset = ApplyOffsetSign(BaseOffset + primaryExtent);
			minStaggeredAnchorPoint = (Point)MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, 0, offset);
			maxStaggeredAnchorPoint = (Point)MappingHelper.GetScreenPoint(axisMapping, Double.PositiveInfinity, 0, offset);
			CalculateItemsViewData(gr, axisMapping, position, TextData.StaggeredItems, TextData.StaggeredStrings, primaryExtent, out maxStaggeredRect);
		}
		void CalculateItemsViewData(INativeGraphics gr, IAxisMapping axisMapping, NearTextPosition position) {
			CalculatePrimaryItemsViewData(gr, axisMapping, position);
			CalculateStaggeredItemsViewData(gr, axisMapping, position);
		}

		void CalculateDiagramBoundsCorrectionWithoutScrolling(RectangleCorrection rectCorrection) {
			foreach(AxisLabelItemViewData item in items) 
				rectCorrection.Update(item.Bounds);
		}
		void CalculateDiagramBoundsCorrectionWithScrolling(RectangleCorrection rectCorrection) {
			// Rectangle is a value type, so each copy of maxPrimaryRect is shifted to its own
			// anchor while the stored rectangle stays unchanged.
			Rectangle rect = maxPrimaryRect;
			rect.Offset(minPrimaryAnchorPoint);
			rectCorrection.Update(rect);
			rect = maxPrimaryRect;
			rect.Offset(maxPrimaryAnchorPoint);
			rectCorrection.Update(rect);
			
			// An empty staggered rectangle means no staggered strings were measured, so no
			// staggered correction is applied.
			if(!maxStaggeredRect.IsEmpty) {
				rect = maxStaggeredRect;
				rect.Offset(minStaggeredAnchorPoint);
				rectCorrection.Update(rect);
				rect = maxStaggeredRect;
				rect.Offset(maxStaggeredAnchorPoint);
				rectCorrection.Update(rect);
			}
		}

		protected override void Calculate(INativeGraphics gr, IAxisMapping axisMapping) {
			// Extents must be known before the items are placed, because staggered placement uses
			// primaryExtent.
			CalculateExtent(gr);
			CalculateItemsViewData(gr, axisMapping, Axis.GetNearTextPosition());
		}
		protected override void UpdateOffset(ref int offset) {
			offset += overallExtent;
		}

		public override void CalculateDiagramBoundsCorrection(RectangleCorrection rectCorrection) {
			if(EnableScrolling)
				CalculateDiagramBoundsCorrectionWithScrolling(rectCorrection);
			else
				CalculateDiagramBoundsCorrectionWithoutScrolling(rectCorrection);
		}
	}
}
