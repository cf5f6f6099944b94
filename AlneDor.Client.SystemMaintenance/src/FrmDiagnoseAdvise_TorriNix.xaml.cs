/*
 * Creates its view model in the constructor and sets it as the data context for the XAML bindings.
 * The back handler closes the control by taking it out of its parent panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Toolkit;
namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmDiagnoseAdvise_TorriNix : UserControl
    {
        private FrmDiagnoseAdviseViewModel_TorriNix _viewModel;

        public FrmDiagnoseAdvise_TorriNix()
        {
            InitializeComponent();
            _viewModel = new FrmDiagnoseAdviseViewModel_TorriNix();
            this.DataContext = _viewModel;            
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel parent is handled, so with any other parent the control stays in place.
            if (this.Parent is Panel)
                (this.Parent as Panel).Children.Remove(this);
        }
    }
}
