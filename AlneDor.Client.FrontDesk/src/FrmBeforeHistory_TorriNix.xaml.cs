/*
 * Sets its own view model when built, and its back handler detaches the control from its parent,
 * so going back only works when the control sits directly in a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    public partial class FrmBeforeHistory_TorriNix : UserControl
    {
        /// <summary>
        /// Panel listing patients waiting for a history review; its data comes from
        /// FrmBeforeHistoryViewModel_TorriNix.
        /// </summary>
        public FrmBeforeHistory_TorriNix()
        {
            this.InitializeComponent();
            this.DataContext = new FrmBeforeHistoryViewModel_TorriNix();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Any other kind of parent, such as a ContentControl, leaves the control in place.
            if (this.Parent is Panel)
            {
                ((Panel)this.Parent).Children.Remove(this);
            }
        }
    }
}
