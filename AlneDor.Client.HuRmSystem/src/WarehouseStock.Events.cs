using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 盘点单：界面事件转给视图模型的命令
    /// </summary>
    public partial class WarehouseStock
    {
        /// <summary>
        /// 物品框选定物品：按物品筛选盘点明细
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            _ykViewModel.BsItemKeyDownEventCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 盘点明细选中的单元格改变：记下正在盘点的行
        /// </summary>
        private void gridCheck_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            _ykViewModel.SelectedCellsChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridCheck });
        }

        /// <summary>
        /// 盘点数量回车：先提交单元格的输入，再保存该行的盘点数量
        /// </summary>
        private void gridCheck_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
                gridCheck.CommitEdit(DataGridEditingUnit.Row, true);
            _ykViewModel.DrugNumChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridCheck, EventArgs = e });
        }
    }
}
