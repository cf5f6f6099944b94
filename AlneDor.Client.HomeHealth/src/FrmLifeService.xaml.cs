/*
 * Shows a life-service view bound to a new FrmLifeServiceViewModel, and removes the control from
 * its parent panel when the back button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

using AlneDor.ViewModel.HomeHealth;
using System.Collections.Generic;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.HomeHealth
{
    public partial class FrmLifeService : System.Windows.Controls.UserControl
    {
        FrmLifeServiceViewModel vm;
        public FrmLifeService()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmLifeServiceViewModel();

        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing only detaches the control from a Panel parent; under any other parent the
            // button does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
