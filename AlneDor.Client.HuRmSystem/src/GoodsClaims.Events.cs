using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品领用（出库导入）：界面事件转给视图模型的命令
    /// </summary>
    public partial class GoodsClaims
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的申领单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _fqViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 双击物品树的物品：加入申领明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _fqViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            _fqViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该申领单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                _fqViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _fqViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _fqViewModel.LoadNextBillInfo();
        }
    }
}
