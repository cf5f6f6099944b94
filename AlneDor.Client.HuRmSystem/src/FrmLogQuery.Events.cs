using System;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 进出日志：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmLogQuery
    {
        /// <summary>
        /// 物品框选定物品：设为查询条件
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            (DataContext as FrmLogQueryViewModel).BsItemKeyDownEventCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e as RoutedEventArgs });
            ubsItemId_KeyDownEvent(sender, e);
        }
    }
}
