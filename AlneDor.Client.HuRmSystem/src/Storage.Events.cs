using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 入库单：界面事件转给视图模型的命令
    /// </summary>
    public partial class Storage
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（价格等小数格逐键写入会吞掉小数点；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            CommitTables(gridDetail);
        }

        /// <summary>
        /// 物品框建好后交给视图模型：选定物品即加入入库明细
        /// </summary>
        private void ubsItemId_Initialized(object sender, EventArgs e)
        {
            ViewModelManager.Instance.RKViewModel.InitItemControl(ubsItemId);
        }

        /// <summary>
        /// 界面加载后读取物品树与最近的入库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _rkViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 选定查询时段后重新查询单据列表
        /// </summary>
        private void DateCmb_DropDownClosed(object sender, EventArgs e)
        {
            // 新增、修改中的单据不因查询时段而被列表的第一张单据换掉
            if (_rkViewModel.IsInModify)
                return;
            _rkViewModel.SearchBillListCommand.Execute(null);
        }

        /// <summary>
        /// 选中单据列表的单据：载入该入库单
        /// </summary>
        private void dgitem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgitem.SelectedItem != null)
                _rkViewModel.SelectionChangedQueryCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _rkViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _rkViewModel.LoadNextBillInfo();
        }
    }
}
