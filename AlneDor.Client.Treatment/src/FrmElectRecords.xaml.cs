/*
 * Hosts the electronic medical record view for the current patient. The view model comes from one
 * of two shared singletons, chosen by the constructor used. The code-behind handles keyboard and
 * popup entry for the record text boxes and keeps the follow-up date and day-count fields in step.
 * It blocks future visit dates and swaps child screens (templates, history, medical record
 * documents) in and out of LayoutRootContent. The view removes itself from its parent Panel when
 * it is closed, when the back button is used, or when it becomes visible with no patient selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;

using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.FrontDesk;
using AlneDor.Client.SystemMaintenance;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.ViewModel.Treatment;
using AlneDor.Config.Common;
using AlneDor.IServices.Common;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using FrmHistotyMedicalRecord = AlneDor.Client.OuPatient.ElereCordes.FrmHistotyMedicalRecord;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 电子病历.
    /// </summary>
    public partial class FrmElectRecords 
    {
        /// <summary>
        /// View model shared with every other user of the same manager singleton, so state set here
        /// (such as _isSimples) is seen by them too.
        /// </summary>
        FrmElectRecordsViewModel frmElectRecordsViewModel;
        /// <summary>
        /// True only for the simple-version constructor; passed on to FrmRecordSphrase when saving
        /// a template.
        /// </summary>
        bool _simple = false;
        /// <summary>
        /// Set by OpenMedicalRecord_Click; OpenEmrFile reads it, so OpenEmrFile must not run before
        /// that click.
        /// </summary>
        FrmMedicalRecord m_FrmMedicalRecord;
        /// <summary>
        /// Lets UserContro_IsVisibleChanged show the "select a customer" reminder at most once, on
        /// the first visibility after construction.
        /// </summary>
        private bool _isShowBox = false;
        public FrmConsentDisplay m_FrmConsentDisplay;
        #region 构造方法

        public FrmElectRecords()
        {
            this.InitializeComponent();
            // Only the full version wires this delegate, so in the simple version the view model's
            // OpenFrmHistoryMedicalRecord is not set by this view.
            ViewModelManager.Instance.FrmElectRecordsViewModel.OpenFrmHistoryMedicalRecord = this.OpenFrmHistoryMedicalRecord;

            this.DataContext = frmElectRecordsViewModel = ViewModelManager.Instance.FrmElectRecordsViewModel;
            // The singleton view model is reused across instances, so the mode flag is reset on
            // every construction rather than assumed.
            this.frmElectRecordsViewModel._isSimples = false;


            this.btnNext.Visibility = Visibility.Collapsed;
            this.btnBack.Visibility = Visibility.Visible;
            DateTime now = DBClientService.GetServerTime();

            this._isShowBox = true;
  
            // CloseFrm is subscribed on the shared view model while this control is loaded and
            // removed again on Unloaded.
            frmElectRecordsViewModel.CloseFrm += FrmElectRecordsViewModel_CloseFrm;

            this.Unloaded += new RoutedEventHandler(FrmElectRecords_Unloaded);
            this.Loaded += FrmElectRecords_Loaded;
        }


        //简易版
        public FrmElectRecords(int simple)
        {
            // _isShowBox and _simple are set before InitializeComponent, so they are already in
            // place for any handler raised while the XAML loads.
            this._isShowBox = true;
            this._simple = true;
            this.InitializeComponent();
            // Uses the simple-version singleton, a separate view model from the one the default
            // constructor takes.
            this.DataContext = frmElectRecordsViewModel = SimpleVersionManager.Instance.FrmElectRecordsViewModel;
            this.frmElectRecordsViewModel._isSimples = true;
            
            this.btnNext.Visibility = Visibility.Collapsed;
            this.btnBack.Visibility = Visibility.Visible;
            DateTime now = DBClientService.GetServerTime();

            frmElectRecordsViewModel.CloseFrm += FrmElectRecordsViewModel_CloseFrm;

            this.Unloaded += new RoutedEventHandler(FrmElectRecords_Unloaded);
            this.Loaded += FrmElectRecords_Loaded;
        }

        void FrmElectRecords_Loaded(object sender, RoutedEventArgs e)
        {
            // The follow-up phrase filter is set on Loaded, not in the constructor, so it is
            // applied again each time the control is loaded; so is the date handler that
            // Unloaded removes.
            this.JZ_Date.ValueChanged -= JZ_Date_ValueChanged;
            this.JZ_Date.ValueChanged += JZ_Date_ValueChanged;
            // Removing before adding keeps exactly one subscription even though the constructor
            // already subscribed and Loaded can fire repeatedly.
            frmElectRecordsViewModel.CloseFrm -= FrmElectRecordsViewModel_CloseFrm;
            frmElectRecordsViewModel.CloseFrm += FrmElectRecordsViewModel_CloseFrm;
            // Restricts the follow-up content picker to phrases whose UseType is the given
            // category; @0 is filled from WhereArgs.
            FollowContentControl.Where = "UseType = @0 ";
            FollowContentControl.WhereArgs = new object[] { "回访内容" };
        }

        void FrmElectRecords_Unloaded(object sender, RoutedEventArgs e)
        {
            this.JZ_Date.ValueChanged -= JZ_Date_ValueChanged;
            frmElectRecordsViewModel.CloseFrm -= FrmElectRecordsViewModel_CloseFrm;
        }

        /// <summary>
        /// Raised by the view model; unlike BtnBack_Click this does not clear
        /// IsFrmPatientAllInfoOpenThis before detaching.
        /// </summary>
        private void FrmElectRecordsViewModel_CloseFrm()
        {
            // Only a Panel parent can be detached this way; in any other container the call does
            // nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
       
       
        #endregion

        #region 事件

        private void calendar1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A CalendarItem can keep mouse capture after a date is picked, which swallows the
            // next click elsewhere; releasing capture here avoids that.
            if ((Mouse.Captured as CalendarItem) != null)
            {
                Mouse.Capture(null);
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                // The flag is cleared before the view is detached, so the view model no longer
                // treats this screen as opened from the patient-info page.
                this.frmElectRecordsViewModel.IsFrmPatientAllInfoOpenThis = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// Same steps as BtnBack_Click, for calls from code rather than from the button.
        /// </summary>
        private void Close()
        {
            if (this.Parent is Panel)
            {
                this.frmElectRecordsViewModel.IsFrmPatientAllInfoOpenThis = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 视图委托：打开历史病历页面
        /// </summary>
        void OpenFrmHistoryMedicalRecord()
        {
            // Replaces whatever child screen was shown; only one child lives in LayoutRootContent
            // after this.
            this.LayoutRootContent.Children.Clear();
            FrmHistotyMedicalRecord item = new FrmHistotyMedicalRecord();
            this.LayoutRootContent.Children.Add(item);
        }


        /// <summary>
        /// 方向键进入弹出列表，回车跳到下一个输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key ==Key.Down || e.Key == Key.Up)
            {
                this.popuplb1.Focus();
                //定位到点击的item 
                if (this.popuplb1.Items.Count > 0)
                {
                    // Down selects the first suggestion and Up the last; with 5 items Up focuses
                    // index 4.
                    int ind = e.Key == Key.Down ? 0 : this.popuplb1.Items.Count - 1;
                    // The container can be null when the ListBox has not generated it yet (for
                    // example under virtualization), so the null check guards the Focus call.
                    ListBoxItem item = this.popuplb1.ItemContainerGenerator.ContainerFromIndex(ind) as ListBoxItem;
                    if (item != null)
                    {
                        item.Focus();
                    }
                }
            }
            if (e.Key == Key.Enter)
            {
                // FindIndex returns -1 when the sender is not registered; then index + 1 is 0 and
                // focus jumps to the first text box in the list.
                int index = frmElectRecordsViewModel._textBoxList.FindIndex(t => t.TextBoxInfo == (sender as TextBox));
                // On the last box (index 2 of 3, so 3 < 3 is false) Enter does nothing, so focus
                // does not wrap around.
                if ((index + 1) < frmElectRecordsViewModel._textBoxList.Count)
                {
                    frmElectRecordsViewModel._textBoxList[index + 1].TextBoxInfo.Focus();
                }

            }
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //没有获取焦点的数据不查询
            if ((sender as TextBox).IsFocused)
            {
                // Setting SharchText is what starts the suggestion lookup; text set from code
                // while the box is unfocused does not start one.
                frmElectRecordsViewModel.SharchText = (sender as TextBox).Text;
            }

        }
        /// <summary>
        /// 获取焦点时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox target = sender as TextBox;
            // Each record text box must have its Tag set, because Tag.ToString() here picks the
            // suggestion category.
            frmElectRecordsViewModel.SharchType = target.Tag.ToString();
            frmElectRecordsViewModel.SharchText = target.Text;
            Binding bindPlacementTarget = new Binding();
            bindPlacementTarget.Source = target;
            // The single shared popup is re-anchored to whichever box has focus and kept the same
            // width as that box.
            enterMemoryPopup.SetBinding(Popup.PlacementTargetProperty, bindPlacementTarget);
            enterMemoryPopup.SetBinding(Popup.WidthProperty, new Binding("ActualWidth") { Source = target });

        }
        /// <summary>
        /// 点击弹出项时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popuplb1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The popup's placement target is the text box that last got focus, so the chosen
            // suggestion goes there.
            TextBox target = enterMemoryPopup.PlacementTarget as TextBox;
            if (this.popuplb1.SelectedValue == null)
            {
                return;
            }
            target.Text = this.popuplb1.SelectedValue.ToString();

            // After a pick, focus moves to the next box in the same order as Enter in
            // DevTextBox_KeyUp.
            int index = frmElectRecordsViewModel._textBoxList.FindIndex(t => t.TextBoxInfo == target);
            if ((index + 1) < frmElectRecordsViewModel._textBoxList.Count)
            {
                frmElectRecordsViewModel._textBoxList[index + 1].TextBoxInfo.Focus();
            }
            enterMemoryPopup.IsOpen = false;
        }

        private void popuplb1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Reuses the mouse handler; that handler never reads its event args, so passing
                // null is harmless.
                popuplb1_MouseUp(sender, null);
            }
        }
        /// <summary>
        /// 把当前录入的病历存入模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveTmp_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is offered as a template until a medical record is loaded in the view model.
            if (frmElectRecordsViewModel.PMMedicalRecordInfo!=null)
            {
                this.LayoutRootContent.Children.Clear();
                this.LayoutRootContent.Children.Add(new FrmRecordSphrase(false, this._simple));
            }
        }
        #region 牙齿符号


        private void miPlant_Click(object sender, RoutedEventArgs e)
        {
            // The first argument picks the template kind: 1 here, 2 in miOrthodontic_Click; the
            // dialog is modal and sized to this view.
            FrmEmrTemplate frmEmrTemplate = new FrmEmrTemplate(1, frmElectRecordsViewModel.CurrentPatient);
            frmEmrTemplate.Width = this.ActualWidth;
            frmEmrTemplate.Height = this.ActualHeight;
            frmEmrTemplate.ShowInTaskbar = false;
            frmEmrTemplate.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            frmEmrTemplate.ShowDialog();
        }

        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
            FrmEmrTemplate frmEmrTemplate = new FrmEmrTemplate(2, frmElectRecordsViewModel.CurrentPatient);
            frmEmrTemplate.Width = this.ActualWidth;
            frmEmrTemplate.Height = this.ActualHeight;
            frmEmrTemplate.ShowInTaskbar = false;
            frmEmrTemplate.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            frmEmrTemplate.ShowDialog();
        }

        
        private void cbxVisitAfterDay_LostFocus(object sender, RoutedEventArgs e)
        {
            int day = 0;
            // Non-numeric input is written back as "0", so the visit date falls back to today's
            // server date.
            if (!int.TryParse(cbxVisitAfterDay.Text, out day))
            {
                day = 0;
                cbxVisitAfterDay.Text = "0";
            }
            // Example: "7" entered on a server date of the 10th gives the 17th at midnight; server
            // time is used, not the local clock.
            dpVisitDate.SelectedDate = DBClientService.GetServerTime().AddDays(day).Date;

        }

        private void cbxVisitAfterDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxVisitAfterDay.SelectedItem != null)
            {
                // Assumes every list entry is a ComboBoxItem whose Content converts to an integer
                // number of days.
                dpVisitDate.SelectedDate = DBClientService.GetServerTime().Date.AddDays(Convert.ToInt32((cbxVisitAfterDay.SelectedItem as ComboBoxItem).Content)).Date;
            }

        }

        private void LostFocusSelectedDateChanged(object sender, RoutedEventArgs e)
        {
            if (!dpVisitDate.SelectedDate.HasValue)
            {
                return;
            }
            // Reverse of the day-count handlers: a date 3 days after the server date writes "3",
            // and a past date writes a negative count.
            var t = dpVisitDate.SelectedDate.Value.Date - DBClientService.GetServerTime().Date;
            cbxVisitAfterDay.Text = t.Days.ToString();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // Opens the maintenance list for the TmpEmr table, filtered to active rows of the
            // special-character category.
            FrmBasicList all = new FrmBasicList("TmpEmr", "IsActive && UseType = @0", new object[] { "特殊字符" }, "特殊字符");
            all.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            all.ShowDialog();
        }

        private void btnPurpose_Click(object sender, RoutedEventArgs e)
        {
            

            FrmBasicList all = new FrmBasicList("BsObjective", "IsActive", null, "就诊目的");
            all.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            all.ShowDialog();
        }
        #endregion
        #region 伯克曼记录
        private void ToothSelectControl_ColsedClick(object sender, RoutedEventArgs e)
        {
            ToothSelectControl clickButton = sender as ToothSelectControl;
            // Collects every ToothSelectControl under this view, then drops the clicked one so it
            // is handled last.
            List<System.Windows.Media.Visual> ToothSelectControls = ControlHelper.GetChildObjects(this, typeof(ToothSelectControl));
            ToothSelectControls.Remove(clickButton);
            foreach (var item in ToothSelectControls)
            {
                ToothSelectControl setbutton = item as ToothSelectControl;
                // Every branch below unchecks the other control, whatever its four corner texts
                // hold, so all tooth selectors end unchecked.
                if (clickButton.IsChecked && setbutton.IsChecked)
                {
                    if (
                         string.IsNullOrWhiteSpace(setbutton.LeftTopText) &&
                         string.IsNullOrWhiteSpace(setbutton.RightTopText) &&
                         string.IsNullOrWhiteSpace(setbutton.RightBottonText) &&
                         string.IsNullOrWhiteSpace(setbutton.LeftBottonText)
                       )
                    {
                        setbutton.IsChecked = false;
                    }
                    else
                    {
                        setbutton.IsChecked = false;
                    }
                }
                else
                {
                    setbutton.IsChecked = false;
                }

            }
            clickButton.IsChecked = false;
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tabs 1 and 2 hide the print and rect buttons; every other tab shows them.
            if ((sender as TabControl).SelectedIndex == 1 || (sender as TabControl).SelectedIndex == 2)
            {
                btnPrint.Visibility = System.Windows.Visibility.Collapsed;
                btnRect.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btnPrint.Visibility = System.Windows.Visibility.Visible;
                btnRect.Visibility = System.Windows.Visibility.Visible;
            }
            // Only tab 0 shows the side border, splitter, rectangle2 and the save-template button.
            if ((sender as TabControl).SelectedIndex == 0)
            {
                border.Visibility = System.Windows.Visibility.Visible;
                gridSplitter.Visibility = System.Windows.Visibility.Visible;
                rectangle2.Visibility = System.Windows.Visibility.Visible;
                btnSaveTmp.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                border.Visibility = System.Windows.Visibility.Collapsed;
                gridSplitter.Visibility = System.Windows.Visibility.Collapsed;
                rectangle2.Visibility = System.Windows.Visibility.Collapsed;
                btnSaveTmp.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        private void UserContro_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible matters; hiding does nothing.
            if (!this.IsVisible)
            {
                return;
            }
            if (frmElectRecordsViewModel.CurrentPatient == null)
            {
                // Outside a Panel the view cannot detach itself, so only the first-show flag is
                // cleared.
                if (!(this.Parent is Panel))
                {
                    _isShowBox = false;
                    return;
                }
                (this.Parent as Panel).Children.Remove(this);
                // The reminder appears only on the first visibility after construction; later
                // shows without a patient detach silently.
                if (_isShowBox)
                {
                    FrmMessageRemind.Show("请先选择客人！", "系统提示");

                }
            }
            this._isShowBox = false;

        }
        #endregion

        private void btnTmpMain_Click(object sender, RoutedEventArgs e)
        {

            LayoutRootContent.Children.Clear();
            FrmRecordSphrase item = new FrmRecordSphrase();
            LayoutRootContent.Children.Add(item);
        }
        /// <summary>
        /// Public guard that stops JZ_Date_ValueChanged from re-checking the value it writes
        /// itself.
        /// </summary>
        public bool IsExecut=true;
        /// <summary>
        /// 就诊日期修改时间触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JZ_Date_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (IsExecut)
            {
                #region 封闭就诊日期
                // Server time is the reference for "today", so a wrong client clock does not
                // change what counts as a future visit date.
                DateTime serTime = DBClientService.GetServerTime();
                if (JZ_Date == null || !JZ_Date.Value.HasValue)
                {
                    return;
                }
                if (JZ_Date.Value.HasValue && JZ_Date.Value.Value == DateTime.MinValue)
                {
                    // An unset DateTime.MinValue becomes today's server date; the re-entrant
                    // ValueChanged this raises finds a non-future date and does nothing.
                    JZ_Date.Value = serTime.Date;
                }
                else
                {
                    // Compared with today's date at midnight: a date 2 days ahead gives Days = 2
                    // and is rejected, while any time later today gives 0 and passes.
                    TimeSpan dt = JZ_Date.Value.Value - serTime.Date;
                    int SataDay = dt.Days;
                    if (SataDay > 0)
                    {
                        FrmMessageRemind.Show("就诊日期不能大于今天！");
                        // The flag is dropped while the value is reset, so setting JZ_Date.Value
                        // does not run this check again; it is restored right after.
                        this.IsExecut = false;
                        JZ_Date.Value = serTime;
                        this.IsExecut = true;
                    }
                }
                #endregion
            }
        }

        #endregion

        private void OpenMedicalRecord_Click(object sender, RoutedEventArgs e)
        {
            // This display instance is not shown here; OpenEmrFile builds a new one before showing
            // it.
            m_FrmConsentDisplay = new FrmConsentDisplay();
            // Requires a selected patient, since PatId is read directly; the child gets this view
            // as a reference, and it is added on top of any existing children rather than
            // replacing them.
            m_FrmMedicalRecord = new FrmMedicalRecord(frmElectRecordsViewModel.CurrentPatient.PatId, this);
            this.LayoutRootContent.Children.Add(m_FrmMedicalRecord);

        }

        public void OpenEmrFile()
        {
            // Both the selected name and the click state come from the FrmMedicalRecord created by
            // OpenMedicalRecord_Click.
            string fileName = m_FrmMedicalRecord.GetSelect();
            if (m_FrmMedicalRecord.GetClick())
            {
                m_FrmConsentDisplay = new FrmConsentDisplay();
                m_FrmConsentDisplay.CurrentPatient = frmElectRecordsViewModel.CurrentPatient;
                // Builds the stored file path from patient id and selected name; patient 42 with
                // name "A" requests "MedicalRecord\42_A.emt".
                byte[] emrfile = CommonServices.GetFileStream( "MedicalRecord\\" + frmElectRecordsViewModel.CurrentPatient.PatId.ToString() + "_" + fileName + ".emt");
                // With no stored file the window still opens, with an empty editor.
                if (emrfile != null)
                    m_FrmConsentDisplay.emrEditor.FileOpen(emrfile);
                // Topmost is set for Show and cleared right after, bringing the window to the
                // front once without keeping it above other windows.
                m_FrmConsentDisplay.Topmost = true;
                m_FrmConsentDisplay.ShowInTaskbar = false;
                m_FrmConsentDisplay.Show();
                m_FrmConsentDisplay.Topmost = false;
            }
        }

       
    }
}
