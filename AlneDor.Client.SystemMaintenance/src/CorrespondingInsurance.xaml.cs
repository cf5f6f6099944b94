/*
 * A user control whose back border detaches it from its parent when that parent is a Panel; no
 * data context is assigned in this code.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class CorrespondingInsurance : UserControl
    {
        public CorrespondingInsurance()
        {
            InitializeComponent();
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
