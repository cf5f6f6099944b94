/*
 * Shows the wizard's final page, a message confirming the change that names the login code passed
 * in.
 */
namespace AlneDor.MainWindow
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    /// <summary>
    /// 密码设置成功界面
    /// </summary>
    public partial class SetPasswordSuccess : Page
    {
        public SetPasswordSuccess(string userCode)
        {
            InitializeComponent();
            tbSuccessMsg.Text = string.Format("密码修改成功！登陆名【{0}】", userCode);
        }
    }
}
