/*
 * Shows the local parameter settings view, bound to a new FrmLocalParSettingViewModel. The back
 * handler removes the control from its parent Panel, which is how the screen closes.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmLocalParSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FrmLocalParSetting : UserControl
    {
        public FrmLocalParSetting()
        {
            InitializeComponent();
            this.DataContext = new FrmLocalParSettingViewModel();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // If the host is not a Panel, back does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
