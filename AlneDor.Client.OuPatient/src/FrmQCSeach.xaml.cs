/*
 * Search window that uses the detection view model type, but builds its own instance with argument
 * 1 rather than taking one from ViewModelManager.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQCSeach.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCSeach : Window
    {
        public FrmQCSeach()
        {
            InitializeComponent();
            this.DataContext = new FrmQCDetectionViewModel(1);
        }
    }
}
