/*
 * Code-behind for a booking registration control that binds to the shared booking view model from
 * ViewModelManager and gives it callbacks. CloseFrmEditBooking points at this control's close
 * routine, and SetBabyClick is replaced by this control's handler until the control unloads, when
 * the saved delegate is put back. On load, the lookup controls get their filter clauses and the
 * name box takes focus. Closing hides the control, detaches it from its parent panel and resets
 * the view model, while Enter moves focus forward and the phone box keeps only digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using AlneDor.Client.Base.BaseForm;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Input;
using AlneDor.Client.Base;
using System.Text.RegularExpressions;
using AlneDor.Client.FrontDesk;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 预约登记
    /// </summary>
    public partial class FrmEditBooking : UserControl
    {
        /// <summary>
        /// Other edit views may hold this same view model instance, so any state set here is also
        /// seen by them.
        /// </summary>
        private readonly BookingViewModel _ViewModel;
        /// <summary>
        /// The view model's SetBabyClick delegate as it was at construction, restored in
        /// UserControl_Unloaded so the view model stops calling into this control.
        /// </summary>
        private readonly Action _TmpSetBabyClickAction;
        /// <summary>
        /// 预约登记构造函数
        /// </summary>
        public FrmEditBooking()
        {
            InitializeComponent();
            _ViewModel = ViewModelManager.Instance.BkViewModel;
            this.DataContext = _ViewModel;
            _ViewModel.CloseFrmEditBooking = CloseThis;
            // 别的日历的编辑窗共用此视图模型：显示着的这一个取回关闭回调，保存后关的是它
            IsVisibleChanged += (s, e) => { if (IsVisible) _ViewModel.CloseFrmEditBooking = CloseThis; };
            _TmpSetBabyClickAction = _ViewModel.SetBabyClick;
            _ViewModel.SetBabyClick = SetBabyClick;

            // This runs on every Loaded, so the filters are reapplied each time the control
            // rejoins a visual tree. Each Where clause names its parameter @0, and WhereArgs
            // supplies that single value.
            this.Loaded += (sender, e) =>
                               {
                                   //病史
                                   cbxToothCaseHistoryType.Where = "ParentID = @0";
                                   cbxToothCaseHistoryType.WhereArgs = new object[] { 0 };

                                   MscPersonHistory.Where = "UseType = @0";
                                   MscPersonHistory.WhereArgs = new object[] { "以往史" };

                                   MscSensitive.Where = "UseType = @0";
                                   MscSensitive.WhereArgs = new object[] { "过敏史" };

                                   cobPatientSource.Where = "UseType = @0";
                                   cobPatientSource.WhereArgs = new object[] { "病人来源" };

                                   txtName.Focus();
                               };
        }
        public FrmEditBooking(string str)
        {
            // Only the exact string "OpenNewBookling" builds the control; any other value returns
            // before InitializeComponent and leaves the view model field unset.
            if (str != "OpenNewBookling")
            {
                return;
            }
            InitializeComponent();
            _ViewModel = ViewModelManager.Instance.BkViewModel;
            this.DataContext = _ViewModel;
            _ViewModel.CloseFrmEditBooking = CloseThis;
            // 别的日历的编辑窗共用此视图模型：显示着的这一个取回关闭回调，保存后关的是它
            IsVisibleChanged += (s, e) => { if (IsVisible) _ViewModel.CloseFrmEditBooking = CloseThis; };
            _TmpSetBabyClickAction = _ViewModel.SetBabyClick;
            _ViewModel.SetBabyClick = SetBabyClick;

            this.Loaded += (sender, e) =>
            {
                //病史
                cbxToothCaseHistoryType.Where = "ParentID = @0";
                cbxToothCaseHistoryType.WhereArgs = new object[] { 0 };

                MscPersonHistory.Where = "UseType = @0";
                MscPersonHistory.WhereArgs = new object[] { "以往史" };

                MscSensitive.Where = "UseType = @0";
                MscSensitive.WhereArgs = new object[] { "过敏史" };

                cobPatientSource.Where = "UseType = @0";
                cobPatientSource.WhereArgs = new object[] { "病人来源" };

                txtName.Focus();
            };
            // This variant fixes the content box at 505 by 720 and squares the corners of both
            // borders, which the parameterless constructor leaves alone.
            vbConent.Width = 505;
            vbConent.Height = 720;
            bd1.CornerRadius = new CornerRadius(0);
            bdConent.CornerRadius = new CornerRadius(0);
        }

        #region 关闭

        /// <summary>
        /// Same steps as CloseThis: hide, detach from a hosting Panel if there is one, reset with
        /// this control as the parameter, then clear OldReg.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;

            if ((Parent as Panel) != null)
            {
                (Parent as Panel).Children.Remove(this);
            }
            _ViewModel.ResetCommand.Execute(this);
            _ViewModel.OldReg = false;
        }

        /// <summary>
        ///     关闭本窗体
        /// </summary>
        private void CloseThis()
        {
            Visibility = Visibility.Hidden;

            if ((Parent as Panel) != null)
            {
                (Parent as Panel).Children.Remove(this);
            }
            _ViewModel.ResetCommand.Execute(this);
            _ViewModel.OldReg = false;
        }
        #endregion
        /// <summary>
        /// Enter acts like Tab: focus moves to the next element in navigation order and the key is
        /// marked handled, and base processing still runs afterwards.
        /// </summary>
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

        private void SetAgeMonths()
        {
        }

        private void SetMonthsDays()
        {
        }

        /// <summary>
        /// 岁数与月数,天数切换
        /// </summary>
        private void ckBaby_Click(object sender, RoutedEventArgs e)
        {
            // Age, months and days are zeroed before the mode switches, so a value entered in one
            // mode never carries over into the other.
            _ViewModel.Age = 0;
            _ViewModel.Months = 0;
            _ViewModel.Days = 0;

            if (ckBaby.IsChecked == true)
            {
                SetMonthsDays();
            }
            else
            {
                SetAgeMonths();
            }
        }

        /// <summary>
        /// Installed as the view model's SetBabyClick, it derives the checkbox from Age: Age 0
        /// ticks the baby box, and Age 3 clears it.
        /// </summary>
        private void SetBabyClick()
        {
            if (_ViewModel.Age == 0)
            {
                ckBaby.IsChecked = true;
                SetMonthsDays();
            }
            else
            {
                ckBaby.IsChecked = false;
                SetAgeMonths();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _ViewModel.SetBabyClick = _TmpSetBabyClickAction;
        }

        /// <summary>
        /// Hides the form on mouse leave only while OldReg is set, and clears it.
        /// </summary>
        private void BtnCommit_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (_ViewModel.OldReg)
            {
                Visibility = Visibility.Collapsed;
                _ViewModel.OldReg = false;
            }
        }

        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtName.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 卡号框选中病人：载入该病人的档案
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Only a positive value triggers a patient search; 0 or a negative value leaves the
            // form unchanged.
            if (e.NewValue > 0)
                _ViewModel.SearchPatientCommand.Execute(e.NewValue);
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            FrmCardNoSetting frm = new FrmCardNoSetting();
            frm.ShowDialog();
        }

        private void btnReset_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            // The three boxes are cleared directly before the view model reset, which runs with a
            // null parameter, unlike the closing path.
            txtName.Clear();
            txtPhone.Clear();
            dpkBirthdate.Clear();
            _ViewModel.ResetCommand.Execute(null);
        }

        private void txtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            // Keeps only the digits 0 to 9. If the trimmed text is not all digits, each digit is
            // copied in order, so "138-0013 5" becomes "13800135".
            Regex re = new Regex("^[0-9]*$");
            string str = txt.Text.Trim();
            StringBuilder sb = new StringBuilder();

            // Text that is all digits apart from leading or trailing spaces passes this test with
            // its spaces kept, because the match is made on the trimmed copy.
            if (!re.IsMatch(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (re.IsMatch(str[i].ToString()))
                    {
                        sb.Append(str[i].ToString());
                    }
                }
                // Assigning Text raises TextChanged again, but the new value is all digits, so
                // that second pass changes nothing. The caret then goes to the end.
                txt.Text = sb.ToString();
                txt.SelectionStart = txt.Text.Length;
            }
        }
    }
}
