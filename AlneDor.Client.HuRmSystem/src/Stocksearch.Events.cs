using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库房库存：界面事件转给视图模型的命令
    /// </summary>
    public partial class Stocksearch
    {
        /// <summary>
        /// 物品框选定物品：设为查询条件
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            huStockSearchViewModel.BsItemKeyDownEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e as RoutedEventArgs });
            ubsItemId_KeyDownEvent(sender, e);
        }

        /// <summary>
        /// 选中库存汇总行：列出该物品的批次明细
        /// </summary>
        private void gridStoresTotal_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            huStockSearchViewModel.GridRowChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridStoresTotal });
        }
    }
}
