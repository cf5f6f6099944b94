using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.ViewModel.Treatment;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// GroupSelect.xaml 的交互逻辑
    /// </summary>
    public partial class GroupSelect : UserControl
    {
        public GroupSelect()
        {
            InitializeComponent();
            // Shares the charge-info view model from ViewModelManager with other screens.
            this.DataContext = ViewModelManager.Instance.FrmChargeinfoViewModel;
        }

        /// <summary>
        /// The OK and back buttons both use this handler to close the control; OK also adds the
        /// chosen rows through the view model's command.
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // The picker is closed, so the charge screen's reload after 保存 runs again.
            ViewModelManager.Instance.FrmChargeinfoViewModel.IsOpenGroupSelect = false;

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);

            }

        }

        /// <summary>
        /// Rows start all selected, to match the header checkbox, which is checked by default.
        /// </summary>
        private void dgGroupSelect_Loaded(object sender, RoutedEventArgs e)
        {
            dgGroupSelect.SelectAll();
        }

        /// <summary>
        /// The header checkbox selects or clears every row; in Multiple mode each row checkbox is
        /// bound to its row's IsSelected.
        /// </summary>
        private void ckbAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox.IsChecked == true)
                dgGroupSelect.SelectAll();
            else
                dgGroupSelect.UnselectAll();
        }
    }
}
