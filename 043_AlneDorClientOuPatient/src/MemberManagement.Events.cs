using System;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 会员管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class MemberManagement
    {
        /// <summary>
        /// 选定病人：读取病人资料，再作为充值会员读取充值记录与余额
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _viewmodel.QuickSearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
            _viewmodel.RechargeCommand.Execute(null);
        }
    }
}
