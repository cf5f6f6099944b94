/*
 * This control is a medical record editor bound to a shared view model: the parameterless
 * constructor takes it from ViewModelManager and the int overload takes it from
 * SimpleVersionManager. Each constructor hands the view model delegates so it can drive this view,
 * and the Loaded and Unloaded handlers attach and detach the visit-date check. Text boxes listed
 * in vm.lstTextBox share one suggestion popup. Focus moves the popup under the focused box, the
 * arrow keys move into its list, and Enter or a click writes the chosen value and jumps to the
 * next box. Sub-views replace the contents of LayoutRootContent, while editors such as templates
 * and basic lists open as modal windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Data;
using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.Client.OuPatient.ElereCordes;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.OuPatient.MedicalStatistics;
using AlneDor.Config.Service;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base.Service;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EmrCommond;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病历
    /// 2014.02.18
    /// </summary>
    public partial class FrmElectRecords : UserControl
    {
        /// <summary>
        /// The view model comes from a manager's single instance, so its state and the delegates
        /// set on it are shared by every control built from the same manager.
        /// </summary>
        private FrmElectRecordsViewModel vm;
        /// <summary>
        /// True only after the int constructor; it is passed on to FrmRecordSphrase when a record
        /// is saved as a template.
        /// </summary>
        private bool _simple = false;
        /// <summary>
        /// Set only by the int constructor, so only that version shows the "select a patient"
        /// message, and only on its first visibility check.
        /// </summary>
        private bool _isShowBox = false;
        /// <summary>
        /// Re-entry guard: the date handler skips its check while it resets the date itself.
        /// </summary>
        public bool IsExecut = true;

        /// <summary>
        /// 初始化..
        /// </summary>
        public FrmElectRecords()
        {
            InitializeComponent();

            // The view model calls this delegate to show the history view inside this control;
            // because the view model is shared, the control constructed last receives the calls.
            ViewModelManager.Instance.FrmElectRecordsViewModel.OpenFrmHistoryMedicalRecord = OpenFrmHistoryMedicalRecord;

            this.DataContext =  vm = ViewModelManager.Instance.FrmElectRecordsViewModel;
            vm.IsSimple = false;
            vm.ClearComboBox = ClearComboBoxText;
            this.btnNext.Visibility = Visibility.Hidden;
            this.btnBack.Visibility = Visibility.Visible;
            DateTime datetimeNow = DBClientService.GetServerTime();

            this.Unloaded += FrmElectRecords_Unloaded;


            this.Loaded += FrmElectRecords_Loaded;
        }

        /// <summary>
        /// The argument's value is never read; choosing this overload is what selects the simple
        /// version.
        /// </summary>
        public FrmElectRecords(int simple)
        {
            _isShowBox = true;
            _simple = true;
            InitializeComponent();

            SimpleVersionManager.Instance.FrmElectRecordsViewModel.OpenFrmHistoryMedicalRecord = OpenFrmHistoryMedicalRecord;

            this.DataContext =  vm = SimpleVersionManager.Instance.FrmElectRecordsViewModel;
            vm.IsSimple = true;
            vm.ClearComboBox = ClearComboBoxText;
            this.btnNext.Visibility = Visibility.Hidden;
            this.btnBack.Visibility = Visibility.Visible;
            DateTime datetimeNow = DBClientService.GetServerTime();
            this.Unloaded += FrmElectRecords_Unloaded;

            this.Loaded += FrmElectRecords_Loaded;
        }

        void FrmElectRecords_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription when Loaded fires more than
            // once, as it does after the control is unloaded and shown again.
            this.JZ_Date.ValueChanged -= JZ_Date_ValueChanged;
            this.JZ_Date.ValueChanged += JZ_Date_ValueChanged;
            // The @0 placeholder is filled from WhereArgs, so the list only offers entries whose
            // UseType is the follow-up content type.
            this.FollowContentControl.Where = "UseType = @0 ";
            this.FollowContentControl.WhereArgs = new object[] { "回访内容" };
        }
       
        void FrmElectRecords_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the ValueChanged handler is detached here; it was attached in XAML, and a
            // reloaded control gets it again in the Loaded handler.
            this.JZ_Date.ValueChanged -= JZ_Date_ValueChanged;
        }

        private void ClearComboBoxText()
        {
        }

        /// <summary>
        /// 回访日期控件选择按钮时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void calendar1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The calendar keeps mouse capture after a date is picked; releasing it lets the next
            // click reach other controls straight away.
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        private void BtnBack_Click(object sender,RoutedEventArgs e)
        {
            // The control only removes itself when its parent is a Panel; under any other parent
            // the button does nothing. The flag is cleared first so the view model no longer
            // counts this view as open.
            if (this.Parent is Panel)
            {
                vm.IsFrmPatientAllInfoOpenThis = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 历史病例
        /// </summary>
        private void OpenFrmHistoryMedicalRecord()
        {
            // Clearing first keeps only one sub-view in the content area.
            this.LayoutRootContent.Children.Clear();

            FrmHistotyMedicalRecord frmHistotyMedicalRecord = new FrmHistotyMedicalRecord()
            {
            };
            this.LayoutRootContent.Children.Add(frmHistotyMedicalRecord);
        }
        
        /// <summary>
        /// 文本框按键时切换到候选列表或下一个文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            //上下箭头
            if (e.Key == Key.Down || e.Key==Key.Up)
            {
                // Focus moves into the list even when it is empty, so the key still leaves the
                // text box.
                popuplb1.Focus();
                if (popuplb1.Items.Count > 0)
                {
                    // Down selects the first item and Up selects the last; with 5 items Down gives
                    // index 0 and Up gives index 4.
                    int idx = e.Key == Key.Down ? 0 : popuplb1.Items.Count - 1;
                    // ContainerFromIndex returns null for an item whose container has not been
                    // generated, so focus stays on the list itself.
                    var item = popuplb1.ItemContainerGenerator.ContainerFromIndex(idx) as ListBoxItem;
                    if (item != null) item.Focus();
                }
            }
            //回车
            if (e.Key == Key.Return)
            {
                // If the sender is not in lstTextBox, FindIndex gives -1 and Enter focuses the
                // first box. On the last box Enter does nothing.
                int idx = vm.lstTextBox.FindIndex(t => t.TextBoxInfo == sender as TextBox);
                if (idx + 1 < vm.lstTextBox.Count) vm.lstTextBox[idx + 1].TextBoxInfo.Focus();
            }
        }

        private void DevTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the focused box feeds the search, so text set in code on other boxes does not
            // start a lookup.
            if ((sender as TextBox).IsFocused)
            {
                vm.SharchText = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 文本框获取焦点时，将输入框跟随文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DevTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            // Each box using this handler must carry a non-null Tag; its text becomes the search
            // type for the popup list.
            vm.SharchType = txt.Tag.ToString();
            vm.SharchText = txt.Text;

            // Binding the placement target and width to the focused box opens the popup under that
            // box at the same width.
            Binding binding = new Binding();
            binding.Source = txt;
            enterMemoryPopup.SetBinding(System.Windows.Controls.Primitives.Popup.PlacementTargetProperty, binding);
            enterMemoryPopup.SetBinding(System.Windows.Controls.Primitives.Popup.WidthProperty, new Binding("ActualWidth") { Source = txt });
        }

        /// <summary>
        /// 鼠标点击时更改鼠标输入框的文本显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popuplb1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The target is whichever box last took focus and moved the popup.
            var target = enterMemoryPopup.PlacementTarget as System.Windows.Controls.TextBox;
            // If nothing is selected the method returns and the popup stays open.
            if (popuplb1.SelectedValue == null) return;
            target.Text = popuplb1.SelectedValue.ToString();
            int idx = vm.lstTextBox.FindIndex(t => t.TextBoxInfo == target);
            if (idx + 1 < vm.lstTextBox.Count) vm.lstTextBox[idx + 1].TextBoxInfo.Focus();
            enterMemoryPopup.IsOpen = false;
        }

        /// <summary>
        /// 按键选择时更改鼠标输入框的文本显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popuplb1_KeyUp(object sender, KeyEventArgs e)
        {
             if (e.Key == Key.Return)
            {
                // The null event argument is safe here because popuplb1_MouseUp never reads e.
                popuplb1_MouseUp(sender, null);
            }
        }

        /// <summary>
        /// 保存成模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveTmp_Click(object sender, RoutedEventArgs e)
        {
            // The template view opens only when a record is loaded.
            if (vm.PMMedicalRecordInfo != null)
            {
                this.LayoutRootContent.Children.Clear();
                LayoutRootContent.Children.Add(new FrmRecordSphrase(false,_simple));
            }
        }

        /// <summary>
        /// 种植牙病历
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miPlant_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is sized to this control's current size, and ShowDialog blocks until it
            // closes.
            FrmEmrTemplate frm = new FrmEmrTemplate(1,vm.CurrentPatient);
            frm.Width = this.ActualWidth;
            frm.Height = this.ActualHeight;
            frm.ShowInTaskbar = false;
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frm.ShowDialog();
        }

        /// <summary>
        /// 正畸病历
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
             FrmEmrTemplate frm = new FrmEmrTemplate(2,vm.CurrentPatient);
             frm.Width = this.ActualWidth;
             frm.Height = this.ActualHeight;
             frm.ShowInTaskbar = false;
             frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
             frm.ShowDialog();
        }

        /// <summary>
        /// 特殊字符设置打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // The @0 in the filter takes the first entry of the argument array, which limits the
            // list to the special-character entries.
            FrmBasicList fbl = new FrmBasicList("TmpEmr", "IsActive && UseType = @0",new object[]{ "特殊字符" }, "特殊字符");
            fbl.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            fbl.ShowDialog();

        }

        /// <summary>
        /// 就诊目的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPurpose_Click(object sender,RoutedEventArgs e)
        {
            // This list has no placeholder, so it passes null arguments and filters on IsActive
            // alone.
            FrmBasicList fbl = new FrmBasicList("BsObjective", "IsActive", null,"就诊目的");
            fbl.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            fbl.ShowDialog();
        }

        /// <summary>
        /// 选择牙齿控件关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToothSelectControl_ColsedClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 改变打印按钮的显示状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tabs 1 and 2 hide the print buttons. Hidden keeps their layout space. Every other
            // index, including -1, shows them.
            if ((sender as TabControl).SelectedIndex == 1 || (sender as TabControl).SelectedIndex == 2)
            {
                btnPrint.Visibility = Visibility.Hidden;
                btnRect.Visibility = Visibility.Hidden;
            }
            else
            {
                btnPrint.Visibility = Visibility.Visible;
                btnRect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 是否是当前病人
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserContro_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The check runs only when the control becomes visible, not when it is hidden.
            if (this.IsVisible)
            {
                if (vm.CurrentPatient == null)
                {
                    if (this.Parent is Panel)
                    {
                        (this.Parent as Panel).Children.Remove(this);
                        // The message appears only after the control has already been removed from
                        // its panel.
                        if (_isShowBox)
                        {
                            FrmMessageRemind.Show("请先选择病人！", "系统提示");
                        }
                    }
                }
                // The flag is cleared on every visible pass, even when a patient is present, so
                // later passes never show the message.
                _isShowBox = false;
            }
        }

        /// <summary>
        /// 加载病历模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTmpMain_Click(object sender, RoutedEventArgs e)
        {
            // The parameterless FrmRecordSphrase is used here, unlike the save-template path,
            // which passes false and _simple.
            this.LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmRecordSphrase()); 
        }

        private void JZ_Date_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // When IsExecut is false the handler skips the check, which stops the reset below from
            // triggering it again.
            if (IsExecut)
            {
                DateTime datetimeNow = DBClientService.GetServerTime();
                if (this.JZ_Date != null && this.JZ_Date.Value.HasValue)
                {

                    // An empty minimum date becomes the server's date with no time of day.
                    if (this.JZ_Date.Value == DateTime.MinValue)
                    {
                        this.JZ_Date.Value = datetimeNow.Date;
                    }
                    else
                    {
                        // Days counts whole days from server midnight. A value at 08:00 tomorrow
                        // gives 1 day and 8 hours, so Days is 1 and the date is rejected. A value
                        // at 23:00 today gives 0 and is accepted.
                        int b = (this.JZ_Date.Value.Value - datetimeNow.Date).Days;
                        if (this.JZ_Date.Value != null && b > 0)
                        {
                            FrmMessageRemind.Show("就诊日期不能大于今天！");
                            IsExecut = false;
                            // The reset uses the full server time, not just its date, unlike the
                            // minimum-date branch.
                            this.JZ_Date.Value = datetimeNow;
                            IsExecut = true;
                        }

                    }
                }
            }
        }

    }
}
