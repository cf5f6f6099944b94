/*
 * A window for booking a patient and editing the booking. It sizes and owns itself from the
 * application's main window and binds to a view model from FrmNewBookingViewModel.GetNewInstance.
 * The view model drives closing and opening patient info through two callbacks that this window
 * supplies. The Return key moves focus to the next control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 病人预约登记
    /// </summary>
    public partial class FrmNewEditBooking : Window
    {

        private FrmNewBookingViewModel _ViewModel;

        public FrmNewEditBooking(bool isAddNew = true)
        {
            InitializeComponent();
            // The window is 180 wide and 130 high less than the main window. For example, 1280×900
            // gives 1100×770. If a difference is zero or less, that side falls back to 1024 or
            // 768.
            if (Application.Current.MainWindow.ActualWidth - 180 > 0)
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
            else
                this.Width = 1024;

            if (Application.Current.MainWindow.ActualHeight - 130 > 0)
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
            else
                this.Height = 768;


            // Owning the window keeps this dialog above the main window.
            this.Owner = Application.Current.MainWindow;

            _ViewModel = FrmNewBookingViewModel.GetNewInstance(1, isAddNew);
            this.DataContext = _ViewModel;
            // The view model calls this when it finishes. DialogResult becomes true for a
            // ShowDialog caller, which btnClose_Click leaves unset.
            _ViewModel.CloseThisWindow = () =>
            {
                this.DialogResult = true;
                this.Close();
            };
            // The view model opens the patient lookup by calling back into this window.
            _ViewModel.OpenPatientInfoAction = btnOpenInfo_Click;
        }


        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        //关闭
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Enter works like Tab here: focus moves to the next control and the key is marked
            // handled.
            if (e.Key == System.Windows.Input.Key.Return)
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

        #region 查询病人信息

        //查询病人信息
        private void btnOpenInfo_Click()
        {
            // A new Newarchives control is laid over the LayoutRootContent panel. If no element
            // has that name, or it is not a Panel, nothing is added.
            object obj = this.FindName("LayoutRootContent");
            if (obj != null && obj is Panel)
            {
                (obj as Panel).Children.Add(new AlneDor.Client.FrontDesk.Newarchives());
            }
        }



        #endregion

       

        private void btnReset_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reset runs on preview mouse down, before any click handling on the button.
            _ViewModel.ResetCommand.Execute(null);
        }
    }
}
