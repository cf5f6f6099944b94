/*
 * WPF window code-behind that loads its XAML markup and then binds the window to the problem view
 * model from ViewModelManager.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmTheproblem.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTheproblem : Window
    {
        public FrmTheproblem()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmTheproblemViewModel;
        }
    }
}
