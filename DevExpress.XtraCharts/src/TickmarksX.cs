/*
 * X-axis tickmark variant whose ApplySignToHalfs negates the first thickness half, or the second
 * on a reversed axis, before calling InverseSignOfHalfsIfRotated.
 */
namespace DevExpress.XtraCharts {
	using DevExpress.XtraCharts.Native;

	public sealed class TickmarksX : Tickmarks {
		internal TickmarksX(AxisXBase axis)
			: base(axis) {
		}
		protected override ChartElement CreateObjectForClone() {
			return new TickmarksX(null);
		}
		protected internal override void ApplySignToHalfs(ref int halfFirst, ref int halfSecond) {
			if (Axis.Reverse)
				halfSecond = -halfSecond;
			else
				halfFirst = -halfFirst;
			InverseSignOfHalfsIfRotated(ref halfFirst, ref halfSecond);
		}
	}
}
