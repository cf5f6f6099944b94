/*
 * Builds the grip mark drawn in the middle of a scroll bar as three short parallel strokes.
 * CreateInstance maps six axis-relative points through MappingHelper, and CreateGraphicsCommand
 * joins each pair into a one-pixel line inside one container command.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Drawing;

	public class ScrollBarInteriorViewData {
		Color color;
		DiagramPoint centerPoint1, centerPoint2;
		DiagramPoint nearPoint1, nearPoint2;
		DiagramPoint farPoint1, farPoint2;

		public static ScrollBarInteriorViewData CreateInstance(IAxisMapping axisMapping, Color color, int centerX, int centerY) {
			ScrollBarInteriorViewData instance = new ScrollBarInteriorViewData();
			
			// Each stroke runs from centerY-1 to centerY+1, and the strokes sit at centerX-2,
			// centerX and centerX+2. For a center of (20, 5), they span y 4 to 6 at x 18, 20 and
			// 22.
			int y1 = centerY - 1;
			int y2 = centerY + 1;
			instance.color = color;
			instance.centerPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX, y1);
			instance.centerPoint2 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX, y2);
			instance.nearPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX - 2, y1);
			instance.nearPoint2 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX - 2, y2);
			instance.farPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX + 2, y1);
			instance.farPoint2 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, centerX + 2, y2);
			return instance;
		}
		private ScrollBarInteriorViewData() { }

		public GraphicsCommand CreateGraphicsCommand() {
			GraphicsCommand command = new ContainerGraphicsCommand();
			command.AddChildCommand(new SolidLineGraphicsCommand(this.centerPoint1, this.centerPoint2, DiagramPoint.Zero, color, 1));
			command.AddChildCommand(new SolidLineGraphicsCommand(this.nearPoint1, this.nearPoint2, DiagramPoint.Zero, color, 1));
			command.AddChildCommand(new SolidLineGraphicsCommand(this.farPoint1, this.farPoint2, DiagramPoint.Zero, color, 1));
			return command;
		}
	}
}
