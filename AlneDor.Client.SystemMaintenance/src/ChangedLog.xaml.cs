/*
 * Hosts the change-log view. The constructor creates its view model and hands it
 * ReturnParentWindow as a callback, so the view model and the button click both close the view the
 * same way, by removing it from its parent when that parent is a Panel.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class ChangedLog : UserControl
    {
        public ChangedLog()
        {
            InitializeComponent();
            ChangedLogViewModel _vm = new ChangedLogViewModel();
            _vm.ReturnPrewWindow = this.ReturnParentWindow;
            this.DataContext = _vm;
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
    }
}
