/*
 * Hosts the home page view and binds it to the shared home page view model rather than creating
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.Presenter;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.MainWindow.HomePage
{
    public partial class HomePage : UserControl
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public HomePage()
        {
            InitializeComponent();

            // The unload handler is attached here but its body is empty, so unloading currently
            // does nothing.
            this.Unloaded += new RoutedEventHandler(HomePage_Unloaded);

            // Every HomePage instance binds to the same view model instance taken from the manager
            // singleton.
            this.DataContext = AlneDor.ViewModel.Presenter.ViewModelManager.Instance.HomePageViewModel;
        }

        /// <summary>
        /// 显示关闭时的处理事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HomePage_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 处理鼠标右键按下事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frame_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-click as handled stops it from reaching ancestor elements, so they
            // get no right-button-down handling from this click.
            e.Handled = true;
        }
    }
}
