/*
 * Shows a stock search view model created when the control loads, and removes the control from its
 * parent panel when the button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.HuRmSystem
{
    public partial class DCWarehouses : UserControl
    {
        public DCWarehouses()
        {
            InitializeComponent();

            this.Loaded += (sender, e) =>
            {
                this.DataContext = new AlneDor.ViewModel.HuRmSystem.RmStockSearchViewModel();
            };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel parent is handled; under any other parent the control stays in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
