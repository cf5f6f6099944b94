using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 采购计划：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmBuyPlan
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（价格等小数格逐键写入会吞掉小数点；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            gridDetail.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// 界面加载后读取物品树与最近的采购计划单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmBuyPlanViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 双击物品树的物品：加入采购计划明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            frmBuyPlanViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            frmBuyPlanViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该采购计划单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                frmBuyPlanViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            frmBuyPlanViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            frmBuyPlanViewModel.LoadNextBillInfo();
        }
    }
}
