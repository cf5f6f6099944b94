/*
 * Shows a movable window bound to a FrmItemInterfaceViewModel, so the close button can call its
 * Cleanup before the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmItemInterface.xaml 的交互逻辑
    /// </summary>
    public partial class FrmItemInterface : Window
    {
        /// <summary>
        /// Kept after construction so the close handler can reach the same view model.
        /// </summary>
        private FrmItemInterfaceViewModel _vm;
        public FrmItemInterface()
        {
            InitializeComponent();
            _vm = new FrmItemInterfaceViewModel();
            DataContext = _vm;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            _vm.Cleanup();
            Close();
        }

        private void FrmItemInterface_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws an InvalidOperationException unless the left mouse button is down,
            // so the press is checked first.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
