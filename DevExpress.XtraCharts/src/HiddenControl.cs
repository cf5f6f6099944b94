/*
 * Declares an empty web control that is hidden from the designer toolbox.
 */
namespace DevExpress.XtraCharts {
	using System.ComponentModel;
	using System.Web.UI.WebControls;
	
	[ToolboxItem(false)]
	public class HiddenControl : WebControl {
		public HiddenControl() {
		}
	}
}
