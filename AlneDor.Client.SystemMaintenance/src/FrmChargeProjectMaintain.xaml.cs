/*
 * Charge project maintenance screen that can swap a category settings view into its
 * LayoutRootContent area; back removes the whole screen from a parent Panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmChargeProjectMaintain : UserControl
    {
        public FrmChargeProjectMaintain() 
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

        private void btnChargeCategorySet_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves a single child in the area; each click builds a fresh
            // FrmChargeCategorySet rather than reusing one.
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new FrmChargeCategorySet());
        }
    }
}
