/*
 * Grid-based group selection view that binds to the charge-info view model from ViewModelManager.
 * Rows start fully selected when the grid loads, a check box selects or clears all rows, and the
 * back button takes the control off its host panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    public partial class GroupSelect : UserControl
    {
        public GroupSelect()
        {
            InitializeComponent();
            // Binds to the view model instance held by ViewModelManager, so the grid reads and
            // writes that object rather than a new one.
            this.DataContext = ViewModelManager.Instance.FrmChargeinfoViewModel;        
        }
       
        /// <summary>
        /// 返回按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel parent is handled; under any other parent the click leaves the control
            // in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
           
        }

        /// <summary>
        /// 编辑结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgCharegInfo_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            TextBox ele = e.EditingElement as TextBox;
        }

        private void dgGroupSelect_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the control is re-added, selecting every row anew.
            this.dgGroupSelect.SelectAll();
        }
        
        private void ckbAll_Click(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            // IsChecked is a nullable bool, so an indeterminate (null) state falls to UnselectAll.
            if (cb.IsChecked == true)
                this.dgGroupSelect.SelectAll();
            else
                this.dgGroupSelect.UnselectAll();
        }
    }
}
