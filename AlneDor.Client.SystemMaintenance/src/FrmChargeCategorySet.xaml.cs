/*
 * Shows the charge category settings. The constructor only loads markup and sets no DataContext
 * here, and back removes the control from its parent when that parent is a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmChargeCategorySet : UserControl
    {
        public FrmChargeCategorySet() 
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
