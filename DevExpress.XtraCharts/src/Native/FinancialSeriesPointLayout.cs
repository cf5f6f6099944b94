/*
 * Computes the screen geometry of one financial series point (low, high, open and close) and turns
 * it into drawing commands. The constructor or Calculate fills the four price points, the line
 * thickness and both level-line lengths, and then calls the abstract CalculateInternal with a
 * transform so that a subclass can derive its own shapes from that state. The subclass then builds
 * the drawing and shadow commands from the same state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace DevExpress.XtraCharts.Native {
	public abstract class FinancialSeriesPointLayout : SeriesPointLayout {
		Point low, high, open, close;
		int lineThickness;
		int levelLineLengthOpen, levelLineLengthClose;
		protected abstract void CalculateInternal(Matrix transformMatrix);
		public abstract GraphicsCommand CreateGraphicsCommand(SeriesViewBase view, HitTestState state, Color color);
		public abstract GraphicsCommand CreateShadowGraphicsCommand(FinancialDrawOptions drawOptions, int shadowSize);
		public Point Low { get { return low; } }
		public Point High { get { return high; } }
		public Point Open { get { return open; } }
		public Point Close { get { return close; } }
		public int LineThickness { get { return lineThickness; } }
		public int LevelLineLengthOpen { get { return levelLineLengthOpen; } }
		public int LevelLineLengthClose { get { return levelLineLengthClose; } }
		/// <summary>
		/// NearCorrection and FarCorrection split the thickness around the centre line, so near +
		/// far + 1 equals the thickness. For 4 this gives near 2 and far 1, and for 5 it gives 2
		/// and 2.
		/// </summary>
		public int NearCorrection { get { return (lineThickness % 2 == 0 ? lineThickness : lineThickness - 1) / 2; } }
		public int FarCorrection { get { return lineThickness % 2 == 0 ? lineThickness / 2 - 1 : (lineThickness - 1) / 2; } }
		public FinancialSeriesPointLayout() {
		}
		public FinancialSeriesPointLayout(Matrix transformMatrix, Point low, Point high, Point open, Point close, 
			int lineThickness, int levelLineLength) {
			this.low = low;
			this.high = high;
			this.open = open;
			this.close = close;
			this.lineThickness = lineThickness;
			this.levelLineLengthOpen = levelLineLength;
			this.levelLineLengthClose = levelLineLength;
			// Runs last, so CalculateInternal sees every field already set.
			CalculateInternal(transformMatrix);
		}
		public void Calculate(XYDiagramMapping diagramMapping, Series series, SeriesPoint seriesPoint, FinancialDrawOptions drawOptions, int lineThickness) {
			XYDiagram diagram = series.Owner.Diagram as XYDiagram;
			// Only an XYDiagram owner is handled; otherwise the layout keeps its earlier values.
			if (diagram == null)
				return;
			double argumentValue = series.PointScale.GetPointArgument(seriesPoint);
			// Values are read in the fixed order low, high, open, close, from index 0 to 3.
			low = (Point)diagramMapping.GetInterimPoint(argumentValue, seriesPoint.Values[0], false);
			high = (Point)diagramMapping.GetInterimPoint(argumentValue, seriesPoint.Values[1], false);
			open = (Point)diagramMapping.GetInterimPoint(argumentValue, seriesPoint.Values[2], false);
			close = (Point)diagramMapping.GetInterimPoint(argumentValue, seriesPoint.Values[3], false);
			DiagramPoint zeroPoint = diagramMapping.GetInterimPoint(argumentValue, 0d, false);
			// Level lengths are pixel distances from the argument to argument ∓ LevelLineLength,
			// measured at value 0 and kept separately for each side.
			DiagramPoint leftLevelPoint = diagramMapping.GetInterimPoint(argumentValue - drawOptions.LevelLineLength, 0d, false);
			DiagramPoint rightLevelPoint = diagramMapping.GetInterimPoint(argumentValue + drawOptions.LevelLineLength, 0d, false);			
			this.levelLineLengthOpen = (int)Math.Abs(zeroPoint.X - leftLevelPoint.X);
			this.levelLineLengthClose = (int)Math.Abs(zeroPoint.X - rightLevelPoint.X);
			// A negative thickness means the draw options decide, adding 2 pixels while the series
			// is not in its normal hit-test state.
			this.lineThickness = lineThickness >= 0 ? lineThickness : (((IHitTest)series).State.Normal ? drawOptions.LineThickness : drawOptions.LineThickness + 2);
			CalculateInternal(XYDiagramMappingHelper.GetTotalMatrix(diagramMapping));
		}
		public GraphicsCommand CreateGraphicsCommand(SeriesViewBase view, Color color, SeriesPoint seriesPoint) {
			// Wraps the point's command in a container.
			GraphicsCommand command = new ContainerGraphicsCommand();
			GraphicsCommand subCommand = CreateGraphicsCommand(view, color);
			command.AddChildCommand(subCommand);
			return command;
		}
		public GraphicsCommand CreateGraphicsCommand(SeriesViewBase view, Color color) {
			HitTestState state = null;
			IHitTest ownerHitTest = view.Owner as IHitTest;
			// The state stays null unless the owner is hit-testable and not in its normal state.
			if (ownerHitTest != null && !ownerHitTest.State.Normal)
				state = ownerHitTest.State;
			return CreateGraphicsCommand(view, state, color);
		}
	}
}
