/*
 * Shows a movable window bound to a FrmPlanMaintainViewModel, which the close button cleans up
 * with Cleanup before closing the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// FrmPlanMaintain.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPlanMaintain : Window
    {
        private FrmPlanMaintainViewModel _vm;
        public FrmPlanMaintain()
        {
            InitializeComponent();
            _vm = new FrmPlanMaintainViewModel();
            DataContext = _vm;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            _vm.Cleanup();
            Close();
        }

        private void FrmItemInterface_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws an InvalidOperationException unless the left button is pressed, so
            // the button state is checked first.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
