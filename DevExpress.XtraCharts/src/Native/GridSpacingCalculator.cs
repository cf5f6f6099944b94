/*
 * Picks a grid step of 1, 2, 3 or 5 times a power of ten so that one step spans at least
 * gridSpacingFactor pixels. The pixel width of a step is screenDelta × step / axisRangeDelta.
 */
using System.Diagnostics;

namespace DevExpress.XtraCharts.Native {
	public class GridSpacingCalculator {
		static readonly double[] multipliers = new double[]{1, 2, 3, 5};

		double axisRangeDelta;
		double screenDelta;
		double gridSpacingFactor;

		public GridSpacingCalculator(double axisRangeDelta, double screenDelta, double gridSpacingFactor) {
			Debug.Assert(axisRangeDelta > 0, "axisRangeDelta must be > 0");
			Debug.Assert(gridSpacingFactor > 0, "gridSpacingFactor must be > 0");
			this.axisRangeDelta = axisRangeDelta;
			this.screenDelta = screenDelta;
			this.gridSpacingFactor = gridSpacingFactor;
		}

		double CalcMicroInterval() {
			double result = 0.1, interval = 1;
			while(true) {
				for(int i = multipliers.Length - 1; i >= 0; i--) {
					double gridInterval = multipliers[i]*result;
					double pixelInterval = screenDelta / (axisRangeDelta/gridInterval);
					if(pixelInterval >= gridSpacingFactor)
						interval = gridInterval;
					else
						return interval;
				}
				result /= 10;
			}
		}
		double CalcMacroInterval() {
			double result = 1;
			while(true) {
				for(int i = 0; i < multipliers.Length; i++) {
					double gridInterval = multipliers[i]*result;
					double pixelInterval = screenDelta / (axisRangeDelta/gridInterval);
					if(pixelInterval >= gridSpacingFactor)
						return gridInterval;
				}
				result *= 10;
			}
		}

		public double Calculate() {
			if(screenDelta > 0) {
				double gridApproximate = screenDelta / axisRangeDelta;
				// With fewer pixels per unit than the factor, it searches upward from 1: a range
				// of 100 on 400 px with factor 50 reaches step 20 at 80 px. Otherwise it searches
				// downward from 1 and keeps the last step that is still wide enough.
				return gridApproximate < gridSpacingFactor ? CalcMacroInterval() : CalcMicroInterval();
			}
			else
				return double.NaN;
		}
	}
}
