/*
 * Shows diagnosis advice bound to a FrmDiagnoseAdviseViewModel that each instance creates and
 * keeps in a field. Back removes the control from its parent only when that parent is a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmDiagnoseAdvise : UserControl
    {
        FrmDiagnoseAdviseViewModel _viewModel;
        public FrmDiagnoseAdvise()
        {
            InitializeComponent();
            _viewModel = new FrmDiagnoseAdviseViewModel();
            this.DataContext = _viewModel;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
