/*
 * Modal text prompt: the caller opens it with ShowDialog and, on a true result, reads the typed
 * text from strMsg. Back yields false and leaves strMsg untouched. Pressing the left button
 * anywhere drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmInputString.xaml 的交互逻辑
    /// </summary>
    public partial class FrmInputString : Window
    {
        public string strMsg = "";
        public FrmInputString()
        {
            InitializeComponent();
        }

        #region 事件处理程序
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is held, so presses of other buttons
            // are ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            strMsg = this.txtName.Text;
            this.DialogResult = true;
            this.Close();
        }
        #endregion
    }
}
