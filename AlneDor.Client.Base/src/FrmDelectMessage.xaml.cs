/*
 * Confirms a delete and offers a choice of recycling, deleting or cancelling, reporting the choice
 * through the static ReturnMessage: "0" for cancel or close, "1" for recycle, "2" for delete. The
 * static ShowDialog first checks a permission flag. If the permission is missing, it shows only a
 * notice with both action buttons hidden; otherwise it shows the caller's text and caption. Test
 * mode returns true without any window.
 */
using System.Windows;
using System.Windows.Input;
using AlneDor.Config.Common;
using AlneDor.Config;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// FrmDelectMessage.xaml。
    /// </summary>
    public partial class FrmDelectMessage : Window
    {
        /// <summary>
        /// Being static, the value is shared by every instance and keeps the last choice until
        /// another button sets it.
        /// </summary>
        private static string _returnMessage;

        public FrmDelectMessage()
        {
            this.InitializeComponent();
            // The recycle button shows only when the setting equals exactly "true"; any other
            // value, including "True", hides it.
            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                this.btRecycle.Visibility = Visibility.Visible;
            else
                this.btRecycle.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="messageBoxText">提示文本</param>
        /// <param name="caption">标题</param>
        public static new bool? ShowDialog(string messageBoxText, string caption, bool isDeleteBsPatient = false)
        {
            // No window is shown, and ReturnMessage is left at its previous value.
            if (UserProfiles.IsProcessTestMode)
            {
                return true;
            }

            FrmDelectMessage me = null;

            // The flag decides which permission applies: CanDeleteBsPatient for patient records,
            // CanDeleteOuHosInfo otherwise.
            if (isDeleteBsPatient)
            {
                if (!Global.CanDeleteBsPatient)
                {
                    me = new FrmDelectMessage();
                    me.MessageBoxText = "您没有删除作废的权限，请联系管理员在【权限设置】中设置。";
                    me.Caption = "系统提示";
                    me.btDelete.Visibility = Visibility.Collapsed;
                    me.btRecycle.Visibility = Visibility.Collapsed;
                    // Only cancel and close remain, so the result here is false, and ReturnMessage
                    // becomes "0" if the user pressed one of them.
                    return me.ShowDialog();
                }
            }
            else
            {
                if (!Global.CanDeleteOuHosInfo)
                {
                    me = new FrmDelectMessage();
                    me.MessageBoxText = "您没有删除作废的权限，请联系管理员在【权限设置】中设置。";
                    me.Caption = "系统提示";
                    me.btDelete.Visibility = Visibility.Collapsed;
                    me.btRecycle.Visibility = Visibility.Collapsed;
                    return me.ShowDialog();
                }
            }


            {
                me = new FrmDelectMessage();
                me.MessageBoxText = messageBoxText;
                me.Caption = caption;
				return me.ShowDialog();
			}
          
        }

        //可拖动
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #region 属性

        //提示文本
        public string MessageBoxText
        {
            set
            {
                this.tbkMessageBoxText.Text = value;
            }
        }

        //标题
        public string Caption
        {
            set
            {
                this.tbkCaption.Text = value;
            }
        }

        //返回值
        public static string ReturnMessage
        {
            get
            {
                return _returnMessage;
            }
            set
            {
                _returnMessage = value;
            }
        }
        #endregion

        #region 自定义事件

        //取消按钮。
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            ReturnMessage = "0";
            // Setting DialogResult on a modal window closes it, so this handler needs no Close
            // call.
            this.DialogResult = false;
        }
        
        //关闭。
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ReturnMessage = "0";
            this.DialogResult = false;
            this.Close();
        }

        //回收。
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ReturnMessage = "1";
            this.DialogResult = true;
        }

        //删除。
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ReturnMessage = "2";
            this.DialogResult = true;
        }
        #endregion
    }
}
