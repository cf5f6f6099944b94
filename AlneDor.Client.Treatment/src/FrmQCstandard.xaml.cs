/*
 * Window bound to the FrmQCstandardViewModel instance held by ViewModelManager, so every window
 * opened shares that view model's state.
 */
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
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
