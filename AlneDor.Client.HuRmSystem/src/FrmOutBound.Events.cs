using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品出库：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmOutBound
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的出库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmOutBoundViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 物品框选定物品：加入出库明细
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            frmOutBoundViewModel.BsItemKeyDownEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e as RoutedEventArgs });
        }

        /// <summary>
        /// 选中单据列表的单据：载入该出库单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                frmOutBoundViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }
    }
}
