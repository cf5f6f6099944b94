/*
 * WPF window code-behind that loads its XAML markup and then binds the window to the channel view
 * model from ViewModelManager.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmTjChannel.xaml 的交互逻辑
    /// </summary>
    public partial class FrmTjChannel : Window
    {
        public FrmTjChannel()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmTjChannelViewModel;
        }
    }
}
