/*
 * Turns axis or XY values into screen points in two steps. First the mapping converts the value
 * into a diagram point, then the mapping's own Projector projects that point onto the screen. The
 * near, far and plain axis variants differ only in which diagram point the mapping returns, and
 * the offsets pass through to it unchanged.
 */
namespace DevExpress.XtraCharts.Native {
	public sealed class MappingHelper {

		public static DiagramPoint GetNearScreenPoint(IAxisMapping axisMapping, double axisValue, int selfOffset, int normalOffset) {
			DiagramPoint diagramPoint = axisMapping.GetNearDiagramPoint(axisValue, selfOffset, normalOffset);
			return axisMapping.Projector.Project(diagramPoint);
		}
		public static DiagramPoint GetFarScreenPoint(IAxisMapping axisMapping, double axisValue, int selfOffset, int normalOffset) {
			DiagramPoint diagramPoint = axisMapping.GetFarDiagramPoint(axisValue, selfOffset, normalOffset);
			return axisMapping.Projector.Project(diagramPoint);
		}
		public static DiagramPoint GetScreenPoint(IAxisMapping axisMapping, double axisValue, int selfOffset, int normalOffset) {
			DiagramPoint diagramPoint = axisMapping.GetDiagramPoint(axisValue, selfOffset, normalOffset);
			return axisMapping.Projector.Project(diagramPoint);
		}
		public static DiagramPoint GetScreenPoint(IXYDiagramMapping diagramMapping, double argument, double value) {
			DiagramPoint diagramPoint = diagramMapping.GetDiagramPoint(argument, value);
			return diagramMapping.Projector.Project(diagramPoint);
		}

		MappingHelper() {
		}
	}
}
