/*
 * A toolbox window that the user drags by pressing the left button anywhere on it and closes with
 * its back button.
 */
using System.Windows;
using System.Windows.Input;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// 业务模块工具箱窗体
    /// </summary>
    public partial class ModuleToolBoxWindow : Window
    {
        internal ModuleToolBoxWindow()
        {
            this.InitializeComponent();
            // Owning the main window keeps this window above it and minimizes it together with it.
            this.Owner = Application.Current.MainWindow;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
