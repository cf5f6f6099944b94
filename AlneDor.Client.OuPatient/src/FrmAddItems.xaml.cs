/*
 * Shows a draggable window for choosing items. It uses its own FrmVIPSettingViewModel built with
 * false, and its item selector is set to the same filter flag as in FrmVIPSetting. The back and
 * close buttons both just close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;
namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmAddItems.xaml 的交互逻辑
    /// </summary>
    public partial class FrmAddItems : Window
    {
        public FrmAddItems()
        {
            InitializeComponent();

            // FrmVIPSetting builds the same view model type with true, so this flag is the only
            // thing that separates the two screens here.
            this.DataContext = new FrmVIPSettingViewModel(false);
            ubsItemId.IsFiltOnlyForSys = true;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// 按钮控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }


    }
}
