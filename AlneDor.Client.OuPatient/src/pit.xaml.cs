/*
 * Hosts a view bound to a new PitViewModel, with a button that removes the control from its Panel
 * parent and a key handler on the search box.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AlneDor.ViewModel.OuPatient.Nursestationes;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    public partial class pit : UserControl
    {
        PitViewModel _vw = null;
        public pit()
        {
            InitializeComponent();
            _vw = new PitViewModel();
            this.DataContext = _vw;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            this.txtSearch.Focus();
            // Each key release in the search box is marked handled after focus is put back on the
            // box.
            e.Handled = true;
        }
    }
}
