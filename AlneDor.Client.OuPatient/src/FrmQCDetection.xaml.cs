/*
 * WPF window code-behind that loads its XAML markup and then binds the window to the detection
 * view model from ViewModelManager.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQCDetection.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCDetection : Window
    {
        public FrmQCDetection()
        {
            InitializeComponent();
            this.DataContext =ViewModelManager.Instance.FrmQCDetectionViewModel;
        }
    }
}
