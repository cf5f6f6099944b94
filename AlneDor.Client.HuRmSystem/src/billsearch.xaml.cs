/*
 * Bill search view that creates its own HuBillSearchViewModel and gives it callbacks to clear the
 * item selector and to close the view. It binds the view model, then sets up the item selector
 * directly in code.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlneDor.Client.HuRmSystem
{
    public partial class BillSearch : UserControl
    {
        public BillSearch()
        {
            InitializeComponent();
            var viewModel = new ViewModel.HuRmSystem.HuBillSearchViewModel();
            viewModel.ReSetubsItem = ReSetItem;
            viewModel.ReturnPrewWindow = ReturnParentWindow;
            this.DataContext = viewModel;
            InitItemControl();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ReSetItem()
        {
            this.ubsItemId.ItemID = 0;
        }

        private void InitItemControl()
        {
            // The selector is set up after DataContext is assigned, and any earlier selection is
            // cleared.
            this.ubsItemId.LsInOut = 0;
            this.ubsItemId.LsRpType = "1,2,3,9";
            this.ubsItemId.Name = "ubsItemID";
            this.ubsItemId.SelectBsItemInfo = null;

        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the record view, losing focus only refreshes the selector text and runs no
            // view model command.
            this.ubsItemId.TextChanged();
        }
    }
}
