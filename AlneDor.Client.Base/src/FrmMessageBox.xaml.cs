/*
 * A styled modal prompt with yes, no and close buttons; its result is true for yes and false
 * otherwise. Instances are made only by the static ShowDialog overloads, which set the text and
 * caption and can optionally relabel the buttons. The ref overload also reports whether the close
 * button was used. In test mode each overload returns true without showing a window.
 */
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
namespace AlneDor.Client.Base
{
    /// <summary>
    /// 消息提示框，自定义提示框
    /// </summary>
    /// <remarks>
    /// <para>添加目的：对相似提示做一个统一显示风格</para>
    /// </remarks>
    public partial class FrmMessageBox : Window
    {
        /// <summary>
        /// Set only by the close button handler, so it stays false when the user answers with yes
        /// or no.
        /// </summary>
        private bool _isClosed;
        /// <summary>
        /// 初始化自定义提示框。
        /// </summary>
        /// <remarks>
        ///     <para>初始化窗体运行信息。</para>
        /// </remarks>
        /// <seealso cref="System.Windows.Window"/>
        private FrmMessageBox()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// 显示方法
        /// </summary>
        /// <param name="messageBoxText">提示内容</param>
        /// <param name="caption">提示标题</param>
        /// <returns>返回类型</returns>
        public static new bool? ShowDialog(string messageBoxText, string caption)
        {
            if (UserProfiles.IsProcessTestMode)
            {
                return true;
            }
            var frmMessageBox = new FrmMessageBox { MessageBoxText = messageBoxText, Caption = caption };
            return frmMessageBox.ShowDialog();
        }
        /// <summary>
        /// The no button and the close button both return false; isClosed lets the caller tell them
        /// apart, being true only when the close button ended the dialog. In test mode isClosed is
        /// left as the caller passed it.
        /// </summary>
        public static bool? ShowDialog(string messageBoxText, string caption, ref bool isClosed)
        {
            if (UserProfiles.IsProcessTestMode)
            {
                return true;
            }
            var frmMessageBox = new FrmMessageBox { MessageBoxText = messageBoxText, Caption = caption };
            var dynamic = frmMessageBox.ShowDialog();
            // Read after ShowDialog returns, since the flag can only change while the dialog is
            // open.
            isClosed = frmMessageBox.IsClosed;
            return dynamic;
        }
        /// <summary>
        /// 显示方法，是、否按钮用给定的文字
        /// </summary>
        public static bool? ShowDialog(string messageBoxText, string caption, string yesText, string noText)
        {
            if (UserProfiles.IsProcessTestMode)
            {
                return true;
            }
            var frmMessageBox = new FrmMessageBox { MessageBoxText = messageBoxText, Caption = caption };
            // Relabels the buttons only; the yes button still returns true and the no button
            // false.
            frmMessageBox.btnYes.Content = yesText;
            frmMessageBox.btnNo.Content = noText;
            return frmMessageBox.ShowDialog();
        }
        #region 属性

        /// <summary>
        /// 副标题
        /// </summary>
        /// <remarks>
        ///     <para>设置提示内容。</para>
        /// </remarks>
        public string MessageBoxText
        {
            set
            {
                this.tbkMessageBoxText.Text = value;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        /// <remarks>
        ///     <para>设置对话框标题。</para>
        /// </remarks>
        public string Caption
        {
            set
            {
                this.tbkCaption.Text = value;
            }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }

        #endregion

        #region 自定义事件
        /// <summary>
        /// 点击确认按钮时判断对话框返回状态，用于在函数取值。
        /// </summary>
        /// <remarks>
        ///     <para>对话框返回确认状态。</para>
        /// </remarks>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window also closes it, so these handlers need no
            // Close call.
            this.DialogResult = true;
        }
        /// <summary>
        /// 点击取消按钮时判断对话框返回状态，用于在函数中取值，关闭对话框。
        /// </summary>
        /// <remarks>
        ///     <para>对话框返回取消状态。</para>
        /// </remarks>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        /// <summary>
        /// 点击"X"按钮时判断对话框返回状态，用于在函数中取值，关闭对话框。
        /// </summary>
        /// <remarks>
        ///     <para>对话框返回“x”状态。</para>
        /// </remarks>
        /// <param name="sender">事件源</param>
        /// <param name="e">路由事件参数</param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before IsClosed, but ShowDialog returns only after this handler
            // finishes, so the flag is in place when the ref overload reads it.
            this.DialogResult = false;
            IsClosed = true;
        }
        /// <summary>
        /// 在窗口上按下鼠标时事件响应。
        /// </summary>
        /// <remarks>
        ///     <para>按住鼠标左键时，窗体可以任意移动。</para>
        /// </remarks>
        /// <param name="sender">事件源</param>
        /// <param name="e">鼠标事件参数</param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #endregion
    }
}
