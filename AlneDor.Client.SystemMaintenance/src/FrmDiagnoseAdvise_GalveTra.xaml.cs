/*
 * Hosts a user control bound to its own FrmDiagnoseAdviseViewModel_GalveTra, and lets its back
 * button detach the control from whatever panel contains it.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmDiagnoseAdvise_GalveTra.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDiagnoseAdvise_GalveTra : UserControl
    {
        private FrmDiagnoseAdviseViewModel_GalveTra _viewModel;

        public FrmDiagnoseAdvise_GalveTra()
        {
            InitializeComponent();
            _viewModel = new FrmDiagnoseAdviseViewModel_GalveTra();
            DataContext = _viewModel;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel parent exposes Children to remove from; under any other parent the
            // click leaves the control in place.
            if (Parent is Panel)
            {
                ((Panel)Parent).Children.Remove(this);
            }
        }
    }
}
