/*
 * A WPF patient registration form that binds to a RegisterViewModel and switches which fields can
 * be edited. On load every field is locked; after the card number box loses focus or a camera scan
 * returns a card number, the view model's IsEditStatus decides whether fields open up, and the age
 * boxes switch between a years/months and a months/days layout. Enter moves focus to the next
 * control, and a shared flag tells key up whether key down already moved it. The camera control is
 * placed in LayoutRootContent and calls QRClose back through its Close delegate.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Threading;
using Telemedicine.Core.Voip;
using Telemedicine.Core;
using AlneDor.Model;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    public partial class Register : UserControl
    {
        /// <summary>
        /// Created once in the constructor and set as DataContext; every handler below reads or
        /// writes this same instance.
        /// </summary>
        RegisterViewModel _regViewModel;
        /// <summary>
        /// True when an Enter key down has already moved focus; OnKeyUp reads it and clears it on
        /// every Enter release.
        /// </summary>
        bool _returnMovedOnKeyDown;
        public Register()
        {
            InitializeComponent();
            if (_regViewModel == null)
            {
                _regViewModel = new RegisterViewModel();
                this.DataContext = _regViewModel;
            }
            // Runs after InitializeComponent, so the named controls exist; the form starts locked
            // with both charge canvases disabled.
            this.Loaded += (sender, e) =>
            {
                //新患者
                this.SetLayOutStatus(false);
                //专家号、护士
                this.SetLayOutSpecial(false);
            };
        }

        /// <summary>
        /// 已登记则界面不可编辑，新患者则可编辑
        /// </summary>
        private void SetLayOutStatus(bool IsEdit)
        {
            // With IsEdit false, each text box becomes read-only and each other control disabled;
            // txtName stays read-only in both cases.
            bool boolValue = !IsEdit;//取反
            this.txtName.IsReadOnly = true;
            this.radFemal.IsEnabled = IsEdit;
            this.radMan.IsEnabled = IsEdit;
            this.radOther.IsEnabled = IsEdit;
            this.ckBaby.IsEnabled = IsEdit;
            this.txtAge.IsReadOnly = boolValue;
            this.txtMonth.IsReadOnly = boolValue;
            this.txtDay.IsReadOnly = boolValue;
            this.cobPubHosTpye.IsEnabled = IsEdit;
            this.cobTallyTypeId.IsEnabled = IsEdit;
            this.cobPatType.IsEnabled = IsEdit;
            this.txtMediCardNo.IsReadOnly = boolValue;
            this.txtAddress.IsReadOnly = boolValue;
            this.txtPhone.IsReadOnly = boolValue;
            this.txtIntroducer.IsReadOnly = boolValue;
            // SetLayOutSpecial also sets these two canvases, so whichever of the two methods runs
            // last decides their state.
            this.canvasRegMess.IsEnabled = IsEdit;
            this.canvasRegCharge.IsEnabled = IsEdit;
        }

        /// <summary>
        /// 专家号或护士可以修改费用，医生修改基本信息
        /// </summary>
        /// <param name="IsNurse"></param>
        private void SetLayOutSpecial(bool IsNurse)
        {
            // Both branches assign IsNurse to the two canvases, so the result equals the argument
            // either way.
            if (IsNurse == true)//护士可修改费用
            {
                this.canvasRegMess.IsEnabled = IsNurse;
                this.canvasRegCharge.IsEnabled = IsNurse;
            }
            else
            {
                this.canvasRegMess.IsEnabled = IsNurse;
                this.canvasRegCharge.IsEnabled = IsNurse;
            }
        }

        private void SetAgeMonths()
        {
            this.txtAge.Visibility = System.Windows.Visibility.Visible;
            this.txbAge.Visibility = System.Windows.Visibility.Visible;
            // Worked example: age box at 678.22, its label at 725.22, month box at 749.22, month
            // label at 790.44 (678.22 + 71 + 41.22).
            Canvas.SetLeft(this.txtAge, 678.22);
            Canvas.SetLeft(this.txbAge, 678.22 + 47);
            this.txtDay.Visibility = System.Windows.Visibility.Collapsed;
            this.txbDay.Visibility = System.Windows.Visibility.Collapsed;
            Canvas.SetLeft(this.txtMonth, 678.22 + 71);
            Canvas.SetLeft(this.txbMonth, 678.22 + 71 + 41.22);
        }
        private void SetMonthsDays()
        {
            this.txtAge.Visibility = System.Windows.Visibility.Collapsed;
            this.txbAge.Visibility = System.Windows.Visibility.Collapsed;
            // The month pair takes the slot the age pair uses in SetAgeMonths, and the day pair
            // takes the month pair's slot.
            Canvas.SetLeft(this.txtMonth, 678.22);
            Canvas.SetLeft(this.txbMonth, 678.22 + 47);
            this.txtDay.Visibility = System.Windows.Visibility.Visible;
            this.txbDay.Visibility = System.Windows.Visibility.Visible;
            Canvas.SetLeft(this.txtDay, 678.22 + 71);
            Canvas.SetLeft(this.txbDay, 678.22 + 71 + 41.22);
        }

        /// <summary>
        /// If key down already moved focus, this release only clears the flag; otherwise it moves
        /// focus itself.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest tRequest = new TraversalRequest(
                            FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null && !_returnMovedOnKeyDown)
                {
                    keyboardFocus.MoveFocus(tRequest);
                }
                _returnMovedOnKeyDown = false;
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter moves focus here on key down; OnKeyUp then leaves focus where it is.
                TraversalRequest tRequest = new TraversalRequest(
                            FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                }
                _returnMovedOnKeyDown = true;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #region 事件
        /// <summary>
        /// 新生儿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckBaby_Click(object sender, RoutedEventArgs e)
        {
            // Age, months and days are zeroed before the layout switches, so the boxes that become
            // hidden do not keep a value.
            _regViewModel.Age = 0;
            _regViewModel.Months = 0;
            _regViewModel.Days = 0;

            if (this.ckBaby.IsChecked == true)
            {
                this.SetMonthsDays();
            }
            else
            {
                this.SetAgeMonths();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The control removes itself only when its direct parent is a Panel; under any other
            // parent the click does nothing.
            if (this.Parent is Panel)
            {
                ((Panel)this.Parent).Children.Remove(this);
            }
        }

        #endregion

        private void txtCardNo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Age 0 is shown as an infant with the months/days layout; any other age uses the
            // years/months layout and unchecks the box.
            this.SetLayOutStatus(_regViewModel.IsEditStatus);
            if (_regViewModel.Age == 0)
            {
                this.ckBaby.IsChecked = true;
                this.SetMonthsDays();
            }
            else
            {
                this.ckBaby.IsChecked = false;
                this.SetAgeMonths();
            }
        }

        private void txtCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the card number box jumps straight to cobRegiClass; the event is not
                // marked handled here.
                this.cobRegiClass.Focus();
            }
        }

        private void gridBackground_KeyDown(object sender, KeyEventArgs e)
        {
            UIElement objUI = e.OriginalSource as UIElement;//键盘事件的接受对象
            if (e.Key == Key.Return)
            {
                objUI.MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Next));
                // Handled here, the key down never reaches OnKeyDown, so OnKeyUp is told here.
                _returnMovedOnKeyDown = true;
                e.Handled = true;
            }
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
        }

        Camera camera;

        /// <summary>
        /// Each click clears the content area and builds a new Camera; the field keeps the latest
        /// one so QRClose reads its result.
        /// </summary>
        private void btnCameraSearch_Click(object sender, RoutedEventArgs e)
        {
            //打开摄像头
            LayoutRootContent.Children.Clear();
            camera = new Camera();
            camera.IsScanedQRCode = true;
            camera.Close = new Camera.CloseControl(QRClose);
            LayoutRootContent.Children.Add(camera);
        }

        /// <summary>
        /// A null or empty scan result leaves the view model and layout unchanged, but the camera
        /// is closed in either case.
        /// </summary>
        public void QRClose()
        {            
            //扫码终端获得的医保卡号
            if (!string.IsNullOrEmpty(camera.ScanResult))
            {
                // Setting QRCode feeds the scanned card number to the view model, and the layout
                // is then refreshed from its IsEditStatus.
                _regViewModel.QRCode = camera.ScanResult;
                SetLayOutStatus(_regViewModel.IsEditStatus);
            }
            camera.CloseUserControl();
        }
    }
}
