using System;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 退货：界面事件转给视图模型的命令
    /// </summary>
    public partial class Remanufacturer
    {
        /// <summary>
        /// 界面加载后读取物品树与最近的退货单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _thViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            // 新增、修改中的单据不因查询时段而被列表的第一张单据换掉
            if (_thViewModel.IsInModify)
                return;
            _thViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该退货单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                _thViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _thViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _thViewModel.LoadNextBillInfo();
        }
    }
}
