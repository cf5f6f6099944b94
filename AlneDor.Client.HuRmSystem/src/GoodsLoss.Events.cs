using System.Windows;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品报损：界面事件转给视图模型的命令
    /// </summary>
    public partial class GoodsLoss
    {
        private BSViewModel ViewModel
        {
            get { return DataContext as BSViewModel; }
        }

        /// <summary>
        /// 界面加载后读取库房与最近的报损单（回车换焦点由各输入框自己的按键处理）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.WindowLoadDataCommand.Execute(null);
        }

        /// <summary>
        /// 数量改变：重算金额
        /// </summary>
        private void txtDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.DrugNumChangedEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = txtDrugNum, EventArgs = e });
        }

        /// <summary>
        /// 在库存批次上回车：按该批次生成报损明细
        /// </summary>
        private void gridOut_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ViewModel.DataGridKeyDownEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = gridOut, EventArgs = e });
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
