/*
 * Y-axis tickmark variant that mirrors the X rule: ApplySignToHalfs negates the second thickness
 * half, or the first on a reversed axis, before calling InverseSignOfHalfsIfRotated.
 */
namespace DevExpress.XtraCharts {
	using DevExpress.XtraCharts.Native;

	public sealed class TickmarksY : Tickmarks {
		internal TickmarksY(AxisYBase axis)
			: base(axis) {
		}
		protected override ChartElement CreateObjectForClone() {
			return new TickmarksY(null);
		}
		protected internal override void ApplySignToHalfs(ref int halfFirst, ref int halfSecond) {
			if (Axis.Reverse)
				halfFirst = -halfFirst;
			else
				halfSecond = -halfSecond;
			InverseSignOfHalfsIfRotated(ref halfFirst, ref halfSecond);
		}
	}
}
