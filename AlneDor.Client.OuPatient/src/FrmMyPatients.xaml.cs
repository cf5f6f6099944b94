/*
 * Shows the patient list bound to the view model from ViewModelManager, lets the user close the
 * control, and swaps in a previous-history view once a grid row is selected.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.Generic;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者列表的相关功能
    /// </summary>
    public partial class FrmMyPatients : UserControl
    {
        public FrmMyPatients()
        {
            this.InitializeComponent();
            DataContext = ViewModelManager.Instance.FrmMyPatientsViewModel;
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing only works when the host is a Panel; any other parent leaves the control in
            // place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void btnFrmBeforeHistory_Click(object sender, RoutedEventArgs e)
        {
            if (this.gatagrid1.SelectedItem == null)
            {
                FrmMessageRemind.Show("请选择病人！");
                return;
            }
            else
            {
                // This control's own content host is cleared before the history view is added, so
                // only one history view is shown at a time.
                this.LayoutRootContent.Children.Clear();
                this.LayoutRootContent.Children.Add(new FrmBeforeHistory());
            }
        }
    }
}
