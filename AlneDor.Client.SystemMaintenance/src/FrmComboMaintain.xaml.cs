/*
 * Maintains combos through a view model taken from ViewModelManager.Instance rather than created
 * here. The back button detaches the control from its parent panel. Period keys are blocked in the
 * drug-quantity grid, and the search text is cleared when the fee-type selection changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.Model.Parameter;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmComboMaintain : UserControl
    {
        private FrmComboMaintainViewModel _viewModel;

        public FrmComboMaintain()
        {
            this.InitializeComponent();

            // The view model comes from the shared manager, so its state is not created fresh by
            // this constructor.
            _viewModel = ViewModelManager.Instance.FrmComboMaintainViewModel;

            this.DataContext = _viewModel;
        }

        
        
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if ((this.Parent) is Panel)
            {
                ((this.Parent) as Panel).Children.Remove(this);
            }
        }

        private void gridDrugNum_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //屏蔽数值“.”事件
            if (e.Key == System.Windows.Input.Key.OemPeriod
                || e.Key == System.Windows.Input.Key.Decimal
                || e.Key == System.Windows.Input.Key.ImeProcessed)
            {
                // Blocking both period keys keeps quantities whole. ImeProcessed keys are dropped
                // too, so IME input cannot enter a period either.
                e.Handled = true;
            }
        }


        private void cbMzFeety_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears the search box so an old filter does not carry over to the newly chosen fee
            // type.
            txtSearchItem.Text = "";
        }
    }
}
