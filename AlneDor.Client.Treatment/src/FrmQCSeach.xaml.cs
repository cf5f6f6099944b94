/*
 * Window bound to a new OuPatient FrmQCDetectionViewModel built with argument 1, so each window
 * opened starts with its own view model state.
 */
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
using AlneDor.ViewModel.Treatment;
using FrmQCDetectionViewModel = AlneDor.ViewModel.OuPatient.FrmQCDetectionViewModel;

namespace AlneDor.Client.Treatment
{
   public partial class FrmQCSeach : Window
    {
       public FrmQCSeach()
        {
            InitializeComponent();

            this.DataContext = new FrmQCDetectionViewModel(1);
        }
    }
}
