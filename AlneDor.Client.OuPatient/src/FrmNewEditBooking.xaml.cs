/*
 * A dialog window for adding or editing a booking, built around its own FrmNewBookingViewModel
 * instance. It sizes itself from the main window, which also owns it. The view model closes it
 * with a true DialogResult and can ask it to show the patient archive view inside its layout
 * panel. Enter moves focus forward, and a left-button press drags the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 预约登记对话窗
    /// </summary>
    public partial class FrmNewEditBooking
    {
        private FrmNewBookingViewModel _ViewModel;
        /// <summary>
        /// 预约登记新增对话窗构造函数
        /// </summary>
        public FrmNewEditBooking(bool isAddNew)
        {
            InitializeComponent();
            // Leaves a margin of 180 by 130 around the main window's size, so 1280x900 gives
            // 1100x770. If the main window is not larger than the margin, 1024x768 is used
            // instead.
            if (Application.Current.MainWindow.ActualWidth - 180 > 0)
                Width = Application.Current.MainWindow.ActualWidth - 180;
            else
                Width = 1024;
            if (Application.Current.MainWindow.ActualHeight - 130 > 0)
                Height = Application.Current.MainWindow.ActualHeight - 130;
            else
                Height = 768;
            Owner = Application.Current.MainWindow;
            _ViewModel = FrmNewBookingViewModel.GetNewInstance(1, isAddNew); 
            this.DataContext = _ViewModel;
            _ViewModel.CloseThisWindow = () =>
                                             {
                                                 // A true DialogResult makes ShowDialog return true.
                                                 // btnClose_Click closes without setting it, so
                                                 // ShowDialog then returns false.
                                                 DialogResult = true;
                                                 Close();
                                             };
            _ViewModel.OpenPatientInfoAction = btnOpenInfo_Click;
        }

        #region 窗体移动

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is only valid while the left button is down, hence the check.
                DragMove();
            }
        }

        #endregion

        #region 关闭

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(request);
                }
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        private void btnReset_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            _ViewModel.ResetCommand.Execute(null);
        }
        private void btnOpenInfo_Click()
        {
            // The archive view is appended as the last child of the LayoutRootContent panel.
            // Nothing happens if that name is missing or is not a Panel.
            object o = this.FindName("LayoutRootContent");
            if (o != null && o is Panel)
            {
                (o as Panel).Children.Add(new Newarchives());
            }
        }
    }
}
