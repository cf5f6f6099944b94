/*
 * Window that binds to a fresh FrmHospitalMaintainViewModel and closes itself from a click
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmHospitalMaintain : Window
    {
        public FrmHospitalMaintain()
        {
            InitializeComponent();
            // Each window creates its own view model, so no view-model state is shared between
            // window instances.
            DataContext = new FrmHospitalMaintainViewModel();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
