/*
 * Code-behind for a case-record view that takes a shared view model from either the normal or the
 * simple-version manager and swaps child views into LayoutRootContent for terminology, record
 * templates and history records. One input-memory popup follows whichever tagged TextBox has
 * focus. That box's tag and text go into the view model's search properties, and arrow keys and
 * Enter pick a suggestion from the popup list. The return-visit date picker and the day-count
 * combo are kept in step: a day count sets the date, and editing the date writes the day
 * difference back. A past return date is reset to today, as is a visit date later than today. The
 * control removes itself from its parent panel when it becomes visible with no patient selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using AlneDor.ViewModel.OuPatient;

using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Utilities;
using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.OuPatient.ElereCordes;
using AlneDor.Model.Parameter;
using Telemedicine.Core;
using System.Drawing.Imaging;
using System.Windows.Markup;
using AlneDor.Client.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmElereCord.xaml 的交互逻辑
    /// </summary>
    public partial class FrmElereCord : UserControl
    {
        /// <summary>
        /// Both constructors assign this before any handler can run, so every handler uses it
        /// without a null check.
        /// </summary>
        FrmElereCordViewModel vm;
        /// <summary>
        /// True only when built through the int overload; it is forwarded to FrmRecordTemplate.
        /// </summary>
        bool _simple = false;

        private Border b = new Border();

        /// <summary>
        /// 构造普通版实例
        /// </summary>
        public FrmElereCord()
        {
            InitializeComponent();
            // The view model calls this delegate to ask the control to show the history record
            // view; each new instance overwrites it, so the last one constructed receives the
            // calls.
            ViewModelManager.Instance.FrmElereCordViewModel.OpenFrmHistoryMedicalRecord = new Action(OpenFrmHistoryMedicalRecord);
            this.DataContext = vm = ViewModelManager.Instance.FrmElereCordViewModel;
            this.Loaded += new RoutedEventHandler(FrmElereCord_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(FrmElereCord_SizeChanged);
        }
        /// <summary>
        /// 构造简版实例
        /// </summary>
        public FrmElereCord(int simple)
        {
            // The int argument's value is never read; choosing this overload is what selects
            // simple mode.
            _simple = true;
            InitializeComponent();
            SimpleVersionManager.Instance.FrmElereCordViewModel.OpenFrmHistoryMedicalRecord = new Action(OpenFrmHistoryMedicalRecord);
            this.DataContext = vm = SimpleVersionManager.Instance.FrmElereCordViewModel;
            this.Loaded += new RoutedEventHandler(FrmElereCord_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(FrmElereCord_SizeChanged);
        }

        /// <summary>
        /// 关闭牙位日期框出现的窗口
        /// </summary>
        private void calendar1_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing a capture still held by a CalendarItem lets the next mouse click reach
            // other controls instead of the calendar.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        } 
        private void FrmElereCord_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window mw = Application.Current.MainWindow;

            // Expands the tab only when the main window is maximized and taller than 768 units; a
            // maximized window 720 units tall collapses it.
            if (mw.WindowState == WindowState.Maximized && mw.ActualHeight > 768)
            {
                this.expTab.IsExpanded = true;
            }
            else
                this.expTab.IsExpanded = false;
        }
        private void FrmElereCord_Loaded(object sender, RoutedEventArgs e)
        {
            // The @0 placeholder in Where takes the first element of WhereArgs.
            FollowContentControl.Where = "UseType = @0";
            FollowContentControl.WhereArgs = new object[] { "回访内容" };

            // Sets the current time as well as the date; later handlers compare using
            // DateTime.Now.Date.
            dpVisitDate.SelectedDate = DateTime.Now;
        }
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing first keeps exactly one child view in LayoutRootContent; the other
            // view-swapping handlers follow the same order.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new ToothTerminology());
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing means detaching from the parent panel; under any other kind of parent the
            // click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void DevTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the focused box updates the search text, so code-set text such as the popup
            // pick below does not start a new search.
            if ((sender as TextBox).IsFocused)
                vm.SharchText = (sender as TextBox).Text;
        }

        private void popuplb1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The placement target is the box bound in DevTextBox_GotFocus, and it receives the
            // chosen value.
            TextBox tb = enterMemoryPopup.PlacementTarget as TextBox;
            if (popuplb1.SelectedValue == null)
                return;
            tb.Text = popuplb1.SelectedValue.ToString();
            enterMemoryPopup.IsOpen = false;
        }

        private void popuplb1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter reuses the mouse-up path; passing null is harmless because that handler
                // never reads its event args.
                popuplb1_MouseUp(sender, null);
            }
        }

        private void DevTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                popuplb1.Focus();
                if (popuplb1.Items.Count > 0)
                {
                    // Down focuses the first item and Up the last; with 5 items Up gives index 4.
                    // The container can be null if it has not been generated yet, hence the check.
                    int index = e.Key == Key.Down ? 0 : popuplb1.Items.Count - 1;
                    ListBoxItem item = popuplb1.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
                    if (item != null)
                        item.Focus();
                }
            }
        }

        private void DevTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = sender as TextBox;

            // Every TextBox wired to this handler needs a Tag, or ToString throws.
            vm.SharchType = txt.Tag.ToString();
            vm.SharchText = txt.Text;

            // Binding the placement target and width to the focused box moves the single shared
            // popup under it and keeps the widths equal.
            Binding b = new Binding();
            b.Source = txt;
            enterMemoryPopup.SetBinding(Popup.PlacementTargetProperty, b);
            enterMemoryPopup.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = txt });
        }
        
        private void BtnViewPacs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exact patient-name matches choose the number, with later checks overriding
                // earlier ones; with no match nothing is written. CurrentPatient must be non-null.
                string studyNo = "";
                if (vm.CurrentPatient.PatientName == "牙测试")
                {
                    studyNo = "1479";
                }
                if (vm.CurrentPatient.PatientName == "牙科测试")
                {
                    studyNo = "1480";
                }
                if (vm.CurrentPatient.PatientName == "张明")
                {
                    studyNo = "1482";
                }
                if (studyNo != "")
                {
                    AlneDor.Utilities.Document doc = new AlneDor.Utilities.Document();
                    doc.SaveLog(studyNo, @"D:\GalnoVel\OpeExamine.txt");
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void btnSaveTmp_Click(object sender, RoutedEventArgs e)
        {
            // The template view opens only when a case record exists, and it is passed the simple
            // flag.
            if (vm.ToothCaseHistoryInfo != null)
            {
                LayoutRootContent.Children.Clear();
                LayoutRootContent.Children.Add(new AlneDor.Client.SystemMaintenance.FrmRecordTemplate(true, _simple));
            }
        }
        /// <summary>
        /// 打开历史病历查看按钮
        /// </summary>
        private void OpenFrmHistoryMedicalRecord()
        {
            LayoutRootContent.Children.Clear();
            FrmHistotyMedicalRecord fhmr = new FrmHistotyMedicalRecord();
            LayoutRootContent.Children.Add(fhmr);
        }
        /// <summary>
        /// 复制种植手术
        /// </summary>
        private void miPlant_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the window closes; the orthodontic handler differs only in
            // passing 2 instead of 1.
            FrmEmrTemplate FrmEmrTemp = new FrmEmrTemplate(1, vm.CurrentPatient);
            FrmEmrTemp.ShowInTaskbar = false;
            FrmEmrTemp.WindowStartupLocation = WindowStartupLocation.CenterScreen;                    
            FrmEmrTemp.ShowDialog();
        }
        /// <summary>
        /// 复制正畸手术
        /// </summary>
        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
           FrmEmrTemplate FrmEmrTemp = new FrmEmrTemplate(2, vm.CurrentPatient);
           FrmEmrTemp.ShowInTaskbar = false;
           FrmEmrTemp.WindowStartupLocation = WindowStartupLocation.CenterScreen;                   
           FrmEmrTemp.ShowDialog();
        }

        private void cbxVisitAfterDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item content must be an integer string, or Convert.ToInt32 throws; "7" gives
            // midnight seven days ahead. Typed text with no selected item is left to
            // cbxVisitAfterDay_LostFocus.
            if (cbxVisitAfterDay.SelectedItem != null)
                dpVisitDate.SelectedDate = DateTime.Now.AddDays(Convert.ToInt32((cbxVisitAfterDay.SelectedItem as ComboBoxItem).Content)).Date;
        }

        private void JZ_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (JZ_Date != null && JZ_Date.SelectedDate != null)
            {
                // A MinValue date is treated as unset and replaced with today.
                if (JZ_Date.SelectedDate == DateTime.MinValue)
                    JZ_Date.SelectedDate = DateTime.Now.Date;
                else
                {
                    // Whole days from today: tomorrow gives 1 and is reset with a message, while
                    // today gives 0 and is kept.
                    int m = (JZ_Date.SelectedDate.Value - DateTime.Now.Date).Days;
                    if (m > 0)
                    {
                        FrmMessageRemind.Show("就诊日期不能大于今天！");
                        JZ_Date.SelectedDate = DateTime.Now.Date;
                    }
                }   
            }
        }

        private void dpVisitDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same MinValue guard as the visit date above.
            if (dpVisitDate.SelectedDate == DateTime.MinValue)
                dpVisitDate.SelectedDate = DateTime.Now.Date;

        }
        private void LostFocusSelectedDateChanged(object sender, RoutedEventArgs e)
        {
            if (dpVisitDate.SelectedDate == null)
                return;

            // A date three days ahead gives m = 3 and the combo shows "3"; yesterday gives -1,
            // which shows a message and resets the date to today.
            int m = (dpVisitDate.SelectedDate.Value - DateTime.Now.Date).Days;
            if (m < 0)
            {
                FrmMessageRemind.Show("复诊日期不能少于今天！");
                dpVisitDate.SelectedDate = DateTime.Now.Date;
            }
            else
                cbxVisitAfterDay.Text = m.ToString();
        }

        /// <summary>
        /// Same check as LostFocusSelectedDateChanged, run on key-up so the combo updates while
        /// typing.
        /// </summary>
        private void KeyUpSelectedDateChanged(object sender, RoutedEventArgs e)
        {
            if (dpVisitDate.SelectedDate == null)
                return;

            int m = (dpVisitDate.SelectedDate.Value - DateTime.Now.Date).Days;
            if (m < 0)
            {
                FrmMessageRemind.Show("复诊日期不能少于今天！");
                dpVisitDate.SelectedDate = DateTime.Now.Date;
            }
            else
                cbxVisitAfterDay.Text = m.ToString();
        }

        private void cbxVisitAfterDay_LostFocus(object sender, RoutedEventArgs e)
        {
            // Blank text becomes "0" but leaves the date unchanged, since only the else branch
            // sets it.
            int j = 0;
            if (string.IsNullOrWhiteSpace(cbxVisitAfterDay.Text))
            {
                j = 0;
                cbxVisitAfterDay.Text = "0";
            }
            else
            {
                // Non-integer text such as "abc" becomes 0 with a message, so the date is set to
                // today.
                if (!int.TryParse(cbxVisitAfterDay.Text, out j ))
                {
                    j = 0;
                    cbxVisitAfterDay.Text = "0";
                    FrmMessageRemind.Show("请输入一个整数！");
                    
                }
                // "10" sets the date ten days from today at midnight.
                dpVisitDate.SelectedDate = DateTime.Now.AddDays(j).Date;
            }  
            
        }

        //标记牙图片双击事件
        private void lbimage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void uControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // With no patient, the control detaches itself before prompting, so it cannot stay
                // visible without a patient.
                if (vm.CurrentPatient == null)
                {
                    if (this.Parent is Panel)
                    {
                        (this.Parent as Panel).Children.Remove(this);
                    }
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    return;
                }
            }
        }

        private void cbxIsClearTooths_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking replaces the case history and tooth image list with new empty objects,
            // discarding the current entries.
            vm.ToothCaseHistoryInfo = new ToothCaseHistory();
            vm.LstToothImageSource = new List<ToothImageSource>();
        }
    }
}
