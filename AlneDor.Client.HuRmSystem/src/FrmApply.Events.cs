using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品申领：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmApply
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的申领单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmApplyViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 双击物品树的物品：加入申领明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            frmApplyViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            // 新增中的单据不因查询时段而被列表的第一张单据换掉
            if (frmApplyViewModel.FormStatus == AlneDor.Config.ToolbarStatus.新增)
                return;
            frmApplyViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该申领单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                frmApplyViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            frmApplyViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            frmApplyViewModel.LoadNextBillInfo();
        }
    }
}
