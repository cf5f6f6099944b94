/*
 * Skin adjustment window that needs only drag-to-move on a left mouse press and a close button;
 * its content comes from the XAML.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmSkinAdjustment.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSkinAdjustment : Window
    {
        #region 构造函数
        public FrmSkinAdjustment()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件处理程序
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, so other presses are ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult.
            this.Close();
        }
        #endregion
    }
}
