/*
 * Hosts a patient registration and booking form whose logic lives in a booking view model set as
 * the DataContext, so the XAML bindings and these handlers share one instance. The handlers mostly
 * pass control values to view model commands: name, phone and ID-number text when those boxes lose
 * focus, scheduler loading, doctor changes, date changes and reset. The date picker and doctor
 * list each skip a reload when nothing changed. The view model calls back through
 * OpenPatientInfoAction to add a patient-archive control to this view. The code also keeps the
 * phone box to digits and moves focus to the next control on Enter.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.IServices.OuSystem;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.SystemMaintenance;
using AlneDor.IServices.Common;
using Newtonsoft.Json.Linq;
using AlneDor.Client.FrontDesk;
using AlneDor.Toolkit.Telerik.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmSimplifiedRegPatient : UserControl
    {
        private FrmNewBookingViewModel _ViewModel;
        public FrmSimplifiedRegPatient()
        {
            InitializeComponent();
            _ViewModel = FrmNewBookingViewModel.GetNewInstance(2, true);
            this.DataContext = _ViewModel;
            // Lets the view model open the archive view without a reference to this control; the
            // callback runs btnOpenInfo_Click.
            _ViewModel.OpenPatientInfoAction = new Action(btnOpenInfo_Click);
        }
        private void SetAgeMonths()
        {
        }

        private void SetMonthsDays()
        {
        }

        private void ckBaby_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control removes itself only when hosted directly in a Panel; with any other
            // parent the click does nothing.
            if (this.Parent is Panel)
                (this.Parent as Panel).Children.Remove(this);
        }

        private void SetBabyClick()
        {
        }

        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void dpkBirthdate_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Moves focus from the focused TextBox or ComboBox to the control whose TabIndex is one
        /// higher and returns whether it moved. Nothing happens when no such control has focus or
        /// its TabIndex is 0, because 0 is taken to mean not found. A collapsed TextBox with a
        /// higher TabIndex raises the target only when it comes earlier in Children order. For
        /// example, with focus at 3 and a collapsed box at 4 listed first, index becomes 4 and the
        /// box at 5 gets focus. The ComboBox branch does not check visibility.
        /// </summary>
        private bool SetControlFocus(Canvas canvas)
        {
            bool IsNexFocus = false;
            int index = 0;
            UIElement ui;
            foreach (var item in canvas.Children)
            {
                ui = (UIElement)item;
                if (ui.IsFocused)
                {
                    if (ui as TextBox != null)
                    {
                        index = (ui as TextBox).TabIndex;
                        break;
                    }
                    else if (ui as ComboBox != null)
                    {
                        index = (ui as ComboBox).TabIndex;
                        break;
                    }
                }
            }
            if (index != 0)
            {
                foreach (var item in canvas.Children)
                {
                    ui = (UIElement)item;
                    if (ui as TextBox != null)
                    {
                        if ((ui as TextBox).Visibility == Visibility.Collapsed && (ui as TextBox).TabIndex > index)
                            index++;
                        if ((ui as TextBox).TabIndex == index + 1)
                        {
                            (ui as TextBox).Focus();
                            (ui as TextBox).SelectAll();
                            IsNexFocus = true;
                            break;
                        }
                    }
                    else if (ui as ComboBox != null)
                    {
                        if ((ui as ComboBox).TabIndex == index + 1)
                        {
                            (ui as ComboBox).Focus();
                            IsNexFocus = true;
                            break;
                        }
                    }
                }
            }
            return IsNexFocus;
        }
        /// <summary>
        /// 回车指针跳转
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement ui = Keyboard.FocusedElement as UIElement;
                if (ui != null)
                {
                    // MoveFocus follows the normal tab order, so Enter behaves like Tab on every
                    // focusable child.
                    ui.MoveFocus(request);
                }
                // Handled is set before the base call, so handlers above this control do not react
                // to the same Enter.
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        private void dpkBirthdate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 预约表加载：按所选日期与医生读取号源（预约的时段来自预约表）
        /// </summary>
        private void scheduler_Loaded(object sender, RoutedEventArgs e)
        {
            _ViewModel.OnLoadCommand.Execute(sender);
        }
        /// <summary>
        /// 选择预约表的时段：预约记在该时段，并按该时段重新读取出诊医生（重新读取号源时选择清空，不理会）
        /// </summary>
        private void scheduler_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClinicAppointment a = scheduler.SelectedAppointment as ClinicAppointment;
            // The selection is null when the scheduler clears it during a reload, or when the item
            // is not a ClinicAppointment, and then the selected date is left unchanged.
            if (a != null) _ViewModel.SelectedFullDate = a.FullDate;
        }
        /// <summary>
        /// 身份证号离开：由身份证号算出生日期、年龄与性别
        /// </summary>
        private void txtPhonex_LostFocus(object sender, RoutedEventArgs e)
        {
            _ViewModel.IdCardNoLostFocusCommand.Execute(txtPhonex.Text);
        }

        /// <summary>
        /// 离开姓名、电话框：本诊所已有同名或同电话的病人时问是否调阅其档案（视图模型的检查；调阅后、重置前不再问）
        /// </summary>
        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {
            _ViewModel.SearchPatientNameCommand.Execute(txtName.Text);
        }

        private void txtPhone_LostFocus(object sender, RoutedEventArgs e)
        {
            _ViewModel.CheckTelephoneCommand.Execute(txtPhone.Text);
        }
        private void cboDoctor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 换时段重新读取医生列表而医生未变时不再读取号源
            if (_ViewModel.SelectDoctorId == _scheduleDoctorId) return;
            _scheduleDoctorId = _ViewModel.SelectDoctorId;
            _ViewModel.BsDoctorSelectionChangedCommand.Execute(null);
        }
        /// <summary>
        /// 上次读取号源时的医生
        /// </summary>
        private int _scheduleDoctorId = -1;
        /// <summary>
        /// 选择日期：预约表翻到该日并重新读取号源（视图模型自己改日期时两者相同，不再读取）
        /// </summary>
        private void dpStartTime_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // The date check stops the loop that would follow when the view model sets the date
            // itself. An empty picker is also ignored.
            if (!dpStartTime.SelectedDate.HasValue || dpStartTime.SelectedDate.Value.Date == _ViewModel.SelectRegTime.Date) return;
            // The view start is set before the command runs, because the command receives the
            // scheduler and reads its new start date.
            scheduler.View.StartDate = dpStartTime.SelectedDate.Value.Date;
            _ViewModel.SchedulerOnSelectedViewStartDateChangedCommand.Execute(scheduler);
        }
        private void txtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            FrmCardNoSetting frmCardNoSetting = new FrmCardNoSetting();
            // ShowDialog is modal and blocks here until the settings window closes.
            frmCardNoSetting.ShowDialog();
        }
        private void btnReset_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reset runs in the tunnelling preview phase, before the button handles the press
            // itself.
            _ViewModel.ResetCommand.Execute(null);
        }

        private void txtCardNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Swallowing Tab keeps focus in the card-number box. Other keys pass through.
                e.Handled = true;
                return;
            }
        }
        #region 处理非法输入
        /// <summary>
        /// TextBox的TextChanged事件，自动过滤非法输入
        /// 覆盖TextBox对象的Text属性
        /// </summary>
        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[0-9]*$");
            // The untrimmed text is checked, so any space counts as illegal. For example, "
            // 13 8a0" becomes "1380".
            string strValue = tb.Text.Trim();
            StringBuilder sbText = new StringBuilder();                               //存储合法字符的数组
            // An empty box matches the pattern, so clearing the field is left alone.
            if (!r.IsMatch(tb.Text))
            {
                for (int i = 0; i < strValue.Length; i++)
                {
                    if (r.IsMatch(strValue[i].ToString()))
                    {
                        sbText.Append(strValue[i].ToString());
                    }
                }
                // Setting Text raises TextChanged again. The filtered text then matches, so the
                // second pass changes nothing and stops.
                tb.Text = sbText.ToString();
                // Replacing the text resets the caret, so it is moved back to the end for further
                // typing.
                tb.SelectionStart = tb.Text.Length;         //设置当前光标的位置
            }
        }
        #endregion
        #region OutWork
        private void btnOpenInfo_Click()
        {
            // FindName searches this control's name scope. If no Panel is found, nothing is added,
            // and each call that succeeds adds another new archive control.
            object o = this.FindName("LayoutRootContent");
            if (o != null && o is Panel)
            {
                (o as Panel).Children.Add(new Newarchives());
            }
        }
        #endregion
    }
}
