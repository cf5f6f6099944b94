/*
 * Shows specimen information in a user control whose DataContext is the TheSpecimenViewModel taken
 * from ViewModelManager.Instance, not created here. The data grids come in pairs, such as
 * collected and not collected, or received and not received. Selecting a row in one grid of a pair
 * clears the selection in the other, so at most one of them shows a selected row. The back button
 * closes the control by removing it from its parent panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 检验标本信息
    /// </summary>
    public partial class FrmTheSpecimen : UserControl
    {
        public FrmTheSpecimen()
        {
            this.InitializeComponent();
            this.DataContext = ViewModelManager.Instance.TheSpecimenViewModel;
           
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, nothing happens and the control stays on screen.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void dgnocollectInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The AddedItems check skips events raised only by a deselection. Clearing the other
            // grid raises such an event there, so the two handlers do not keep resetting each
            // other.
            if (dgcollectInfo.SelectedIndex != -1 && e.AddedItems.Count > 0)
                dgcollectInfo.SelectedIndex = -1;
        }

        private void dgcollectInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is the mirror of the handler above: a new selection here clears the
            // not-collected grid.
            if (dgnocollectInfo.SelectedIndex != -1 && e.AddedItems.Count > 0)
                dgnocollectInfo.SelectedIndex = -1;
        }

        private void dgreceiveInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same pairing applies to the received and not-received grids.
            if (dgnoreceiveInfo.SelectedIndex != -1 && e.AddedItems.Count > 0)
                dgnoreceiveInfo.SelectedIndex = -1;
        }

        private void dgnoreceiveInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgreceiveInfo.SelectedIndex != -1 && e.AddedItems.Count > 0)
                dgreceiveInfo.SelectedIndex = -1;
        }

        private void dgnoMachineSampleInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void dgMachineSampleInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new selection in the machine-sample grid clears the other machine-sample grid.
            if (dgnoMachineSampleInfo.SelectedIndex != -1 && e.AddedItems.Count > 0)
                dgnoMachineSampleInfo.SelectedIndex = -1;
        }
    }
}
