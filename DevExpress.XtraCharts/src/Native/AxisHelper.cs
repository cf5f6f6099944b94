/*
 * Derives an axis's inner and outer extents from its thickness by splitting it with
 * ThicknessUtils.SplitToHalfs. The inner extent is the part that fills an odd thickness, and the
 * outer extent is the half. The WithHitTesting variants first replace the thickness with
 * ThicknessUtils.GetActualThickness for that axis.
 */
namespace DevExpress.XtraCharts.Native {
	
	public sealed class AxisHelper {
		public static int CalculateAxisInnerExtent(int thickness) {
			int halfThickness, thicknessToFillOdd;
			ThicknessUtils.SplitToHalfs(thickness, out halfThickness, out thicknessToFillOdd);
			return thicknessToFillOdd;
		}
		public static int CalculateAxisOuterExtent(int thickness) {
			int halfThickness, thicknessToFillOdd;
			ThicknessUtils.SplitToHalfs(thickness, out halfThickness, out thicknessToFillOdd);
			return halfThickness;
		}
		public static int CalculateAxisInnerExtent(Axis axis) {
			return CalculateAxisInnerExtent(axis.Thickness);
		}
		public static int CalculateAxisOuterExtent(Axis axis) {
			return CalculateAxisOuterExtent(axis.Thickness);
		}
		public static int CalculateAxisInnerExtentWithHitTesting(Axis axis) {
			int thicknessActual = ThicknessUtils.GetActualThickness(axis.Thickness, axis);
			return CalculateAxisInnerExtent(thicknessActual);
		}
		public static int CalculateAxisOuterExtentWithHitTesting(Axis axis) {
			int thicknessActual = ThicknessUtils.GetActualThickness(axis.Thickness, axis);
			return CalculateAxisOuterExtent(thicknessActual);
		}
		/// <summary>
		/// The private constructor keeps this static-only helper from being instantiated.
		/// </summary>
		private AxisHelper() { }
	}
}
