using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库存报警：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmOutStockAlarm
    {
        /// <summary>
        /// 物品框选定物品：按该物品查询
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            frmOutStockViewModel.BsItemKeyDownEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e as RoutedEventArgs });
        }

        /// <summary>
        /// 选定类别后重新查询
        /// </summary>
        private void ComboBox_Species_DropDownClosed(object sender, EventArgs e)
        {
            frmOutStockViewModel.SearchCommand.Execute(null);
        }

        /// <summary>
        /// 修改库存下限后写回并重新查询（编辑结束后再执行，查询会换掉表格的数据源）
        /// </summary>
        private void gridAlarm_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // 只有库存下限的修改要写回；勾选“选择”不重新查询，否则所选行被复原
            if (e.Column.Header.ToString() != "库存下限") return;
            Dispatcher.BeginInvoke(new Action(() => frmOutStockViewModel.CellEditCommand.Execute(new EventInformation<EventArgs> { Sender = gridAlarm, EventArgs = e })));
        }
    }
}
