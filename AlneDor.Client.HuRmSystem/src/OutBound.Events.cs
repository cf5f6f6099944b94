using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 出库单（入库导入）：界面事件转给视图模型的命令
    /// </summary>
    public partial class OutBound
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的出库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _ckViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            _ckViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该出库单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                _ckViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _ckViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _ckViewModel.LoadNextBillInfo();
        }
    }
}
