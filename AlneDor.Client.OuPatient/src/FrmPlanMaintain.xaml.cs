/*
 * Creates one view model, sets it as the window's data context for binding, lets the user drag the
 * window with the left mouse button, and calls the view model's Cleanup before closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPlanMaintain.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPlanMaintain : Window
    {
        /// <summary>
        /// Set once in the constructor; Cleanup is later called on this same instance.
        /// </summary>
        FrmPlanMaintainViewModel _vm;

        public FrmPlanMaintain()
        {
            InitializeComponent();
            //创建viewModel
            this._vm = new FrmPlanMaintainViewModel();
            //ViewModel构造完后，开始绑定
            this.DataContext = this._vm;
        }

        /// <summary>
        /// 对话框的关闭
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Cleanup runs before Close, on the same view model that was bound as DataContext.
            this._vm.Cleanup();
            this.Close();
        }

        private void FrmItemInterface_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so this check guards it; the sender
            // test limits dragging to events whose sender is a window.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
