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
        /// 选定病人：作为充值会员读取充值记录与余额（会员充值的病人查找，不动挂号表单的病人）
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _viewmodel.QuickSearchPatientCommand2.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }
    }
}
