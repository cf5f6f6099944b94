/*
 * Resolves the chart that owns a chart element, and that chart's actual appearance.
 */
namespace DevExpress.XtraCharts.Native {
	public sealed class CommonUtils {
		public static Chart FindOwnerChart(ChartElement element) {
			if (element == null)
				return null;
			if (element is Chart)
				return (Chart)element;
			// Climbs one Owner link per call; reaching a null owner returns null.
			return FindOwnerChart(element.Owner);
		}
		public static RootAppearance GetActualAppearance(ChartElement element) {
			Chart chart = FindOwnerChart(element);
			return chart != null ? chart.ActualAppearance : null;
		}

		CommonUtils() {
		}
	}
}
