using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 其他入库：界面事件转给视图模型的命令
    /// </summary>
    public partial class HuOtherIn
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（如最后填的有效期；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            gridDetail.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// 界面加载后读取物品树与最近的其他入库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _otViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 双击物品树的物品：加入入库明细
        /// </summary>
        private void treeview1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _otViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            _otViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            _otViewModel.LoadNextBillInfo();
        }
    }
}
