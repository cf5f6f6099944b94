/*
 * Edits group packages through a view model taken from ViewModelManager.Instance. The view model's
 * CanChange flag marks the form as editable or unsaved. The back button asks for confirmation
 * while that flag is set, and the modify button sets it according to whether CurrentXdrp is
 * selected. Period keys are blocked in the drug-quantity grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Client.Base;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmGroupPackage : UserControl
    {
        private FrmGroupPackageViewModel _viewModel;

        public FrmGroupPackage()
        {
            this.InitializeComponent();

            _viewModel = ViewModelManager.Instance.FrmGroupPackageViewModel;

            this.DataContext = _viewModel;
        }

      
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.CanChange)
            {
                // CanChange doubles as the unsaved-data flag, so leaving while editing prompts
                // first.
                bool? bol = FrmMessageBox.ShowDialog("发现数据未保存！\r\n确定要退出？", "系统提示");
                // The method stays on the form only on an explicit false. A null result gives
                // GetValueOrDefault false but HasValue false, so the control still closes.
                if (bol.GetValueOrDefault() == false && bol.HasValue) return;
            }
            if ((this.Parent) is Panel)
            {
                ((this.Parent) as Panel).Children.Remove(this);
            }
        }

        private void ModifyClick(object sender, RoutedEventArgs e)
        {
            // Editing is switched on only when a CurrentXdrp item is selected.
            if (_viewModel.CurrentXdrp==null)
            {
                _viewModel.CanChange = false;
            }
            else
            {
                _viewModel.CanChange = true;
            }
           
        }

        

        private void gridDrugNum_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //屏蔽数值“.”事件
            if (e.Key == System.Windows.Input.Key.OemPeriod
                || e.Key == System.Windows.Input.Key.Decimal
                || e.Key == System.Windows.Input.Key.ImeProcessed)
            {
                // Quantities stay whole numbers because both period keys, and keys taken by an
                // IME, are swallowed.
                e.Handled = true;
            }
        }
    }
}
