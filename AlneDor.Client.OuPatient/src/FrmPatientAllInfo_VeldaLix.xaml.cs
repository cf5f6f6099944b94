/*
 * Shows one outpatient's details in an owned window sized from the main window. Each constructor
 * stores the patient, builds a fresh FrmPatientAllInfoViewModel_VeldaLix, hands it the patient and
 * makes it the DataContext. The second constructor also passes an initial SelectedIndex. The back
 * button cleans up the view model before closing, and wheel events inside a VirtualizingStackPanel
 * are re-raised from the panel itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Client.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPatientAllInfo_VeldaLix.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPatientAllInfo_VeldaLix : Window
    {
        /// <summary>
        /// Assigned only in the constructors, and exposed read-only through CurrentPatient.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
        }
        /// <summary>
        /// Set to null by btnBack_Click after Cleanup, so any later use of this field after the
        /// back button would find null.
        /// </summary>
        private FrmPatientAllInfoViewModel_VeldaLix frmPatientAllInfoViewModel;

        public FrmPatientAllInfo_VeldaLix(uspHisOuPatientQry currentPatient)
        {
            InitializeComponent();
            #region //<摘    要> 初始化当前窗口大小和Owner

            // Width is the main window width minus 180 when that is positive, otherwise 1024. For
            // example, a 1280-wide main window gives 1100, while a width of 0 or 150 falls back to
            // 1024. Height follows the same rule with 130 and 768.
            if (Application.Current.MainWindow.ActualWidth - 180 > 0)
            {
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
            }
            else
            {
                this.Width = 1024;
            }
            if (Application.Current.MainWindow.ActualHeight - 130 > 0)
            {
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
            }
            else
            {
                this.Height = 768;
            }
            Owner = Application.Current.MainWindow;
            #endregion

            _currentPatient = currentPatient;
            frmPatientAllInfoViewModel = new FrmPatientAllInfoViewModel_VeldaLix();
            frmPatientAllInfoViewModel.IsWindow = true;
            // This reads CurrentPatient, so _currentPatient must be assigned first, or the view
            // model would receive null.
            frmPatientAllInfoViewModel.CurrentPatient = CurrentPatient;
            this.DataContext = frmPatientAllInfoViewModel;
            this.Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            frmPatientAllInfoViewModel.OpenViewAction = btnModify_Click;
            

        }

        /// <summary>
        /// Identical to the first constructor except that it also passes SelectedIndex to the view
        /// model after the patient is set.
        /// </summary>
        public FrmPatientAllInfo_VeldaLix(uspHisOuPatientQry currentPatient,int SelectedIndex)
        {
            InitializeComponent();
            #region //<摘    要> 初始化当前窗口大小和Owner

            if (Application.Current.MainWindow.ActualWidth - 180 > 0)
            {
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
            }
            else
            {
                this.Width = 1024;
            }
            if (Application.Current.MainWindow.ActualHeight - 130 > 0)
            {
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
            }
            else
            {
                this.Height = 768;
            }
            Owner = Application.Current.MainWindow;
            #endregion

            _currentPatient = currentPatient;
            frmPatientAllInfoViewModel = new FrmPatientAllInfoViewModel_VeldaLix();
            frmPatientAllInfoViewModel.IsWindow = true;
            frmPatientAllInfoViewModel.CurrentPatient = CurrentPatient;
            this.DataContext = frmPatientAllInfoViewModel;
            this.Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            frmPatientAllInfoViewModel.OpenViewAction = btnModify_Click;
            frmPatientAllInfoViewModel.SelectedIndex = SelectedIndex;

        }
        void FrmPatientAllInfo_Loaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Cleanup runs before the reference is dropped and the window closes.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            frmPatientAllInfoViewModel.Cleanup();
            frmPatientAllInfoViewModel = null;
            this.Close();
        }

        private void FrmPatientAllInfo_2_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The drag starts only when the handler is attached to a Window and the left button is
            // down.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnModify_Click()
        {
        }

        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel vsp = sender as VirtualizingStackPanel;
            // Copies the wheel event as a bubbling MouseWheel raised from the panel. Marking the
            // preview handled keeps the panel's children from acting on the original event, while
            // the copy bubbles from the panel up to its ancestors.
            MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            arg.RoutedEvent = UIElement.MouseWheelEvent;
            arg.Source = sender;
            e.Handled = true;
            vsp.RaiseEvent(arg);
        }
    }
}
