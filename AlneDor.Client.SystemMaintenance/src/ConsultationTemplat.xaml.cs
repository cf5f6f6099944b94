/*
 * A user control that binds to a new ConsultationTempViewModel, moves keyboard focus to txtTmpName
 * once loaded, and removes itself from its parent when the back border is clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class ConsultationTemplat : UserControl
    {
        public ConsultationTemplat()
        {
            InitializeComponent();
            this.DataContext = new ConsultationTempViewModel();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Any parent that is not a Panel leaves the control in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtTmpName.Focus();
        }
    }
}
