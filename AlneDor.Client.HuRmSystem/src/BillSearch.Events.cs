using System.Windows.Controls;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 单据汇总：界面事件转给视图模型的命令
    /// </summary>
    public partial class BillSearch
    {
        /// <summary>
        /// 选中单据：列出该单据的明细
        /// </summary>
        private void gridHuBill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as HuBillSearchViewModel).SelectionChangedCommand.Execute(gridHuBill.SelectedItem);
        }
    }
}
