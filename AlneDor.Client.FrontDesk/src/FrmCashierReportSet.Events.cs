using System.Windows.Input;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 打印模板设置：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmCashierReportSet
    {
        /// <summary>
        /// 双击模板：选用该模板并预览
        /// </summary>
        private void tvwPrint_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _frmCashierReportSetViewModel.TvwPrintMouseDoubleClickCommand.Execute(tvwPrint.SelectedItem);
        }
    }
}
