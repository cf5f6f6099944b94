using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品入库：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmStorage
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（价格等小数格逐键写入会吞掉小数点；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            CommitTables(gridDetail);
        }

        /// <summary>
        /// 界面加载后读取库房、物品树与最近的入库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmStorageViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 物品框选定物品：加入入库明细
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            frmStorageViewModel.SearchBsItemCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e as RoutedEventArgs });
        }

        /// <summary>
        /// 双击物品树的物品：加入入库明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            frmStorageViewModel.AddItemCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该入库单
        /// </summary>
        private void dgItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgItem.SelectedItem != null)
                frmStorageViewModel.SelectedRkBillCommand.Execute(dgItem.SelectedItem);
        }
    }
}
