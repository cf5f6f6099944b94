/*
 * A chat window bound to the shared FrmOnlineConversationViewModel held by ViewModelManager, so
 * every instance of this window shows the same view model. Dragging anywhere with the left button
 * moves the window. The message box sends on Return when cbEnter is checked, or on Ctrl+Return
 * (either Ctrl key) when it is not. Each send goes through SendMessClickCommand.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.IServices.Common;
using AlneDor.ViewModel.Presenter;
using System.Windows.Controls;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 讨论窗口
    /// </summary>
    public partial class FrmOnlineConversation : Window
    {
        private FrmOnlineConversationViewModel _FrmOnlineConversationViewModel;
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmOnlineConversation()
        {
            this.InitializeComponent();

            // The instance is reused, not created here, so closing this window does not discard
            // the conversation state.
            _FrmOnlineConversationViewModel = ViewModelManager.Instance.FrmOnlineConversationViewModel;
            this.DataContext = _FrmOnlineConversationViewModel;

        }

        /// <summary>
        /// 加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmOnlineConversation_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 鼠标落下时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Window)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

 

        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMessege_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate box follows the Ctrl+Return rule.
            if (cbEnter.IsChecked == true)
            {

                if (e.Key == Key.Return)
                {
                    _FrmOnlineConversationViewModel.SendMessClickCommand.Execute(null);
                    txtMessege.Focus();
                    // Handling the key in the preview stage stops the TextBox from inserting a
                    // line break for the Return that sent the message.
                    e.Handled = true;
                }
            }
            else
            {
                // Either Ctrl key is accepted; a plain Return falls through and reaches the
                // TextBox as a normal new line.
                if (((e.Key == Key.Return && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl)) || (e.Key == Key.Return && e.KeyboardDevice.IsKeyDown(Key.RightCtrl))))
                {
                    _FrmOnlineConversationViewModel.SendMessClickCommand.Execute(null);
                    txtMessege.Focus();
                    e.Handled = true;
                }

            }

        }
    }
}
