/*
 * Hosts the specialist maintenance form as a user control. The constructor builds its own
 * FrmSpecialistViewModel and binds the form to it, and the back border takes the control out of
 * the panel that hosts it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;
using Microsoft.Win32;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Client.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmSpecialist : UserControl
    {
        /// <summary>
        /// Created once in the constructor and kept for the life of the control.
        /// </summary>
        private AlneDor.ViewModel.SystemMaintenance.FrmSpecialistViewModel _FrmSpecialistViewModel;
        public FrmSpecialist()
        {
            InitializeComponent();
            _FrmSpecialistViewModel = new AlneDor.ViewModel.SystemMaintenance.FrmSpecialistViewModel();
            this.DataContext = _FrmSpecialistViewModel;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // The control is removed only when its parent is a Panel; under any other parent the
            // click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
