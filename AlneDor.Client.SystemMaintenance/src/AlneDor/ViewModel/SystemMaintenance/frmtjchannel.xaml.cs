/*
 * Opens a window whose bindings resolve against a new FrmTjChannelViewModel, set right after the
 * XAML content is loaded.
 */
using System.Windows;
using Application = System.Windows.Application;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// FrmTjChannel.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTjChannel : Window
    {
        public FrmTjChannel()
        {
            InitializeComponent();
            DataContext = new FrmTjChannelViewModel();
        }
    }
}
