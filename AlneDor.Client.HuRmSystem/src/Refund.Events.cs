using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品退库：界面事件转给视图模型的命令
    /// </summary>
    public partial class Refund
    {
        private TKViewModel ViewModel
        {
            get { return DataContext as TKViewModel; }
        }

        /// <summary>
        /// 界面加载后读取库房与最近的退库单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 用户换选库房：查看时按该库房重新载入，新增、修改时单据改用该库房
        /// </summary>
        private void cboHouse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboHouse.IsKeyboardFocusWithin)
                ViewModel.HouseChangedCommand.Execute(null);
        }

        /// <summary>
        /// 数量改变：重算金额
        /// </summary>
        private void txtDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.DrugNumChangedEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = txtDrugNum, EventArgs = e });
        }

        /// <summary>
        /// 备注回车：当前物品加入退库明细
        /// </summary>
        private void txtMemo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ViewModel.MemoKeyDownCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = txtMemo, EventArgs = e });
        }

        /// <summary>
        /// 上一单
        /// </summary>
        private void btnPreviousBill_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadPreviousBillInfo();
        }

        /// <summary>
        /// 下一单
        /// </summary>
        private void btnNextBill_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadNextBillInfo();
        }
    }
}
