/*
 * Opens a window whose bindings resolve against a FrmQCDetectionViewModel built with the argument
 * 0 when the window is constructed.
 */
using System.Windows;
using Application = System.Windows.Application;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmQCDetection.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCDetection : Window
    {
        public FrmQCDetection()
        {
            InitializeComponent();
            DataContext = new AlneDor.ViewModel.OuPatient.FrmQCDetectionViewModel(0);
        }
    }
}
