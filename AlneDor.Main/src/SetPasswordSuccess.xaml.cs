/*
 * A page that confirms a password change and shows the given login name, placed at {0} in the
 * message text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class SetPasswordSuccess : Page
    {
        public SetPasswordSuccess(string userCode)
        {
            InitializeComponent();
            tbSuccessMsg.Text = string.Format("密码修改成功！登陆名【{0}】", userCode);
        }
    }
}
