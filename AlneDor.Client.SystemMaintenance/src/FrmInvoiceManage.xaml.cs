/*
 * Shows invoice management bound to the view model held by ViewModelManager.Instance. The back
 * button removes the control from its parent panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmInvoiceManage : UserControl
    {
        public FrmInvoiceManage()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmInvoiceManageViewModel;
        }

        /// <summary>
        /// Removes the control only when its parent is a Panel. Under any other parent the click
        /// does nothing.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if ((this.Parent) is Panel)
            {
                ((this.Parent) as Panel).Children.Remove(this);
            }
        }

    }
}
