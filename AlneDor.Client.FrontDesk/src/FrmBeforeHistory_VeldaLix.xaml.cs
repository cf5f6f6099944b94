/*
 * Builds its own view model on construction; clicking back closes the view by removing the control
 * from its parent Panel's children, and does nothing when the parent is not a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.Client.Base;

namespace AlneDor.Client.FrontDesk
{
    public partial class FrmBeforeHistory_VeldaLix : UserControl
    {
        /// <summary>
        /// Panel listing patients waiting for a history review; its data comes from
        /// FrmBeforeHistoryViewModel_VeldaLix.
        /// </summary>
        public FrmBeforeHistory_VeldaLix()
        {
            // InitializeComponent runs before DataContext is set, so the XAML bindings already
            // exist when the view model is attached.
            this.InitializeComponent();
            this.DataContext = new FrmBeforeHistoryViewModel_VeldaLix();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                ((Panel)this.Parent).Children.Remove(this);
            }
        }
    }
}
