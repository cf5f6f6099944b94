/*
 * Carries a stock view's ShowOpenClose setting into draw options for custom drawing; the value is
 * copied once at construction and kept across clones.
 */
using System.ComponentModel;

namespace DevExpress.XtraCharts {
	public class StockDrawOptions : FinancialDrawOptions {
		StockType stockType;
		[ 
		Description("Gets or sets a value which indicates if \"open\" and \"close\" values should be shown " +
					"in the Stock Series View when implementing custom drawing in the chart control.")
		]
		public StockType ShowOpenClose {
			get { return stockType; }
			set { stockType = value; }
		}
		internal StockDrawOptions(StockSeriesView view) : base(view) {
			this.stockType = view.ShowOpenClose;
		}
		protected StockDrawOptions() {
		}
		protected override DrawOptions CreateInstance() {
			return new StockDrawOptions();
		}
		/// <summary>
		/// The base copies its own state first; the type check leaves stockType unchanged when the
		/// source is another options type.
		/// </summary>
		protected override void DeepClone(object obj) {
			base.DeepClone(obj);
			StockDrawOptions options = obj as StockDrawOptions;
			if (options != null) {
				this.stockType = options.stockType;
			}
		}
	}
}
