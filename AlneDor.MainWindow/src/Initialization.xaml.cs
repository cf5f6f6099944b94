/*
 * Shows a borderless initialization window backed by its own view model and closes it as a dialog
 * once that model has a doctor team. On load, it uses the native window handle to strip the
 * resizable frame and system menu, set layered transparency and clip the window to a rounded
 * rectangle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using AlneDor.ViewModel.Presenter;

namespace AlneDor.MainWindow
{
    public partial class initialization : Window
    {
        private const int GWL_STYLE = -16;
        private const long WS_THICKFRAME = 0x40000L;
        private const long WS_SYSMENU = 0x80000L;
        private const long LWA_ALPHA = 2L;

        initializationViewModel _viewModel;

        public initialization()
        {
            InitializeComponent();

            _viewModel = new initializationViewModel();
            this.DataContext = _viewModel;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handle exists only after the window is loaded, which is why this runs in Loaded
            // rather than in the constructor.
            IntPtr source = new WindowInteropHelper(this).Handle; // this是Window 对象
            long style = NativeMethods.GetWindowLong(source, GWL_STYLE) & ~(WS_THICKFRAME | WS_SYSMENU); // ~ 是先“值取反”然后 再做 “与”运算
            NativeMethods.SetWindowLong(source, GWL_STYLE, style);


            // LWA_ALPHA tells the call to use the alpha argument, which here is 0.
            NativeMethods.SetLayeredWindowAttributes(source, 0x30201, 0, LWA_ALPHA);
            // Per the Win32 call, the region spans (24,29) to (889,665) with corner ellipses 200
            // wide and 130 high; true makes the window redraw.
            NativeMethods.SetWindowRgn(source, NativeMethods.CreateRoundRectRgn(24, 29, 889, 665, 200, 130), true);

        }

        private void btn_next_4(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult ends a ShowDialog call with true; while the team is still
            // null the click does nothing.
            if (_viewModel.DoctorTeamIIS != null) this.DialogResult = true;
        }
    }
}
