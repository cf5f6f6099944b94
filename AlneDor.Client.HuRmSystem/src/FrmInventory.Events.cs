using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库存盘点：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmInventory
    {
        /// <summary>
        /// 物品框选定物品：按物品筛选盘点明细
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            frmInventoryViewModel.BsItemKeyDownEventCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 盘点明细选中的单元格改变：记下正在盘点的行
        /// </summary>
        private void gridCheck_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            frmInventoryViewModel.SelectedCellsChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridCheck });
        }

        /// <summary>
        /// 盘点数量回车：先提交单元格的输入，再保存该行的盘点数量
        /// </summary>
        private void gridCheck_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
                gridCheck.CommitEdit(DataGridEditingUnit.Row, true);
            frmInventoryViewModel.DrugNumChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridCheck, EventArgs = e });
        }

        /// <summary>
        /// 选中盘点单列表的盘点单：载入其明细
        /// </summary>
        private void dataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            frmInventoryViewModel.GridRowChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = dataGrid });
        }
    }
}
