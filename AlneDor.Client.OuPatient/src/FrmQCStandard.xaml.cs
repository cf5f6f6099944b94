/*
 * WPF window code-behind that loads its XAML markup and then binds the window to the standard view
 * model from ViewModelManager.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQCstandard.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCstandard : Window
    {
        public FrmQCstandard()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmQCstandardViewModel;
        }
    }
}
