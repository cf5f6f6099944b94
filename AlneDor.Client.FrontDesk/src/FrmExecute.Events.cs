using System;
using System.Windows;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 护士执行单：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmExecute
    {
        /// <summary>
        /// 病人搜索框回车或双击：锁定病人并加载执行单
        /// </summary>
        private void tbxGetOuhosInfo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<OuHosInfoCache> e)
        {
            (this.DataContext as FrmExecuteViewModel).GetOuHosInfoEnterOrDoubleClickCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 界面卸载：解锁病人
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as FrmExecuteViewModel).UnloadedCommand.Execute(null);
        }
    }
}
