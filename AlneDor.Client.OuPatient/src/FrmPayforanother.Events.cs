using System;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 代付：界面事件转给视图模型
    /// </summary>
    public partial class FrmPayForAnother
    {
        /// <summary>
        /// 病人检索框回车或双击：取会员卡与余额
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            vm.QuickSearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 密码框不能绑定，输入时写入视图模型的代付密码
        /// </summary>
        private void txtPassWord_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.AnOtherPassWord = txtPassWord.Password;
        }
    }
}
