/*
 * Shows a draggable window for VIP settings. Each opening creates a fresh FrmVIPSettingViewModel
 * with true, and the item selector gets the same filter flag as in FrmAddItems.
 */
using System.Windows;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Controls;
using AlneDor.Client.Base;
using ESBasic;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmVIPSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FrmVIPSetting : Window
    {
        public FrmVIPSetting()
        {
            InitializeComponent();
            // Unlike FrmInvoice, this window gets its own view model instance, so nothing entered
            // here is shared with other open windows.
            this.DataContext = new FrmVIPSettingViewModel(true);
            ubsItemId.IsFiltOnlyForSys = true;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is held, so it is called only when it is
            // pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {

        }


   

        private void btnVipLevelSet_Click(object sender, RoutedEventArgs e)
        {
  
        }
  
    }
}
