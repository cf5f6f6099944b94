/*
 * Builds a small scroll bar arrow glyph made of two parallel chevrons one pixel apart.
 * CreateInstance maps six axis-relative points to the screen through MappingHelper.
 * CreateGraphicsCommand then joins them into four one-pixel solid lines grouped under one
 * container command.
 */
namespace DevExpress.XtraCharts.Native {
	using System;
	using System.Drawing;

	public class ScrollBarArrowViewData {
		Color color;
		DiagramPoint centerPoint, centerPoint1;
		DiagramPoint nearPoint, nearPoint1;
		DiagramPoint farPoint, farPoint1;

		public static ScrollBarArrowViewData CreateInstance(IAxisMapping axisMapping, Color color, int x, int y, bool rightArrow) {
			ScrollBarArrowViewData instance = new ScrollBarArrowViewData();

			#region #x_coordinates_correction
			int farX;
			int correction;
			// The chevron tip sits at x and its open ends two pixels behind it, and correction
			// shifts the second chevron one more pixel back. For a right arrow at x=10, the tips
			// are at 10 and 9 and the ends at 8 and 7.
			if (rightArrow) {
				farX = x - 2;
				correction = -1;
			}
			else {
				farX = x + 2;
				correction = 1;
			}
			#endregion #x_coordinates_correction

			instance.color = color;
			instance.centerPoint = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, x, y);
			instance.nearPoint = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, farX, y - 2);
			instance.farPoint = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, farX, y + 2);
			instance.centerPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, x + correction, y);
			instance.nearPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, farX + correction, y - 2);
			instance.farPoint1 = MappingHelper.GetScreenPoint(axisMapping, Double.NegativeInfinity, farX + correction, y + 2);
			return instance;
		}
		private ScrollBarArrowViewData() { }

		public GraphicsCommand CreateGraphicsCommand() {
			GraphicsCommand command = new ContainerGraphicsCommand();
			command.AddChildCommand(new SolidLineGraphicsCommand(this.nearPoint, this.centerPoint, DiagramPoint.Zero, color, 1));
			command.AddChildCommand(new SolidLineGraphicsCommand(this.centerPoint, this.farPoint, DiagramPoint.Zero, color, 1));
			command.AddChildCommand(new SolidLineGraphicsCommand(this.nearPoint1, this.centerPoint1, DiagramPoint.Zero, color, 1));
			command.AddChildCommand(new SolidLineGraphicsCommand(this.centerPoint1, this.farPoint1, DiagramPoint.Zero, color, 1));
			return command;
		}
	}
}
