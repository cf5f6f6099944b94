using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 采购计划（入库导入）：界面事件转给视图模型的命令
    /// </summary>
    public partial class BuyPlan
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的采购计划单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _qsViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 双击物品树的物品：加入采购计划明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _qsViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            _qsViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该采购计划单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                _qsViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _qsViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _qsViewModel.LoadNextBillInfo();
        }
    }
}
