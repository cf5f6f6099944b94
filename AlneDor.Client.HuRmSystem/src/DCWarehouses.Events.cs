using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 药房库存：界面事件转给视图模型的命令
    /// </summary>
    public partial class DCWarehouses
    {
        /// <summary>
        /// 选中库存汇总行：列出该物品的批次明细
        /// </summary>
        private void gridStoresTotal_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            (DataContext as RmStockSearchViewModel).GridRowChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridStoresTotal });
        }
    }
}
