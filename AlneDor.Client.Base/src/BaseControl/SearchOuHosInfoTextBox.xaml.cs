/*
 * Provides a search box over registration records (OuHosInfo): a BackgroundWorker loads the
 * records off the UI thread, and typing filters them in a popup list. Choosing a row with Enter or
 * a double-click raises the bubbling EnterOrDoubleClick event with the row's ID. The hyperlink
 * handlers open a detail window for the selected row, or register a new visit copied from it and
 * raise AddNewOuHosInfoClick. State is shared through LstOuHosInfo, which loader_DoWork fills and
 * loader_RunWorkerCompleted binds. Button_Click sets _IsRefresh and _FromLocal before a load
 * starts, and those flags choose the data source for that load and every later one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.EnumDefine;
using System.Reflection;


namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// SearchOuHosInfoTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class SearchOuHosInfoTextBox
    {
        /// <summary>
        /// Bubbling routed event raised only from SetSelectedPatient; OldValue is always 0 and
        /// NewValue is the confirmed record's ID.
        /// </summary>
        public static readonly RoutedEvent EnterOrDoubleClickEvent =
            EventManager.RegisterRoutedEvent("EnterOrDoubleClick", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(SearchOuHosInfoTextBox));

        /// <summary>
        /// 确认选择病历触发事件
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> EnterOrDoubleClick
        {
            add { AddHandler(EnterOrDoubleClickEvent, value); }
            remove { RemoveHandler(EnterOrDoubleClickEvent, value); }
        }

        /// <summary>
        /// Raised only by Hyperlink2_OnClick after DBClientService.Add returns a non-zero ID, which
        /// is passed as NewValue.
        /// </summary>
        public static readonly RoutedEvent AddNewOuHosInfoEvent =
            EventManager.RegisterRoutedEvent("AddNewOuHosInfoClick", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(SearchOuHosInfoTextBox));

        /// <summary>
        /// 快速挂号成功后触发事件
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> AddNewOuHosInfoClick
        {
            add { AddHandler(AddNewOuHosInfoEvent, value); }
            remove { RemoveHandler(AddNewOuHosInfoEvent, value); }
        }

        /// <summary>
        /// Defaults to an empty string; SetSelectedPatient and Hyperlink2_OnClick set it to a
        /// pipe-joined summary of the chosen record, and btnClear_Click resets it to empty.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SearchOuHosInfoTextBox), new PropertyMetadata(""));

        /// <summary>
        /// 获取或设置 Search TextBox 文本
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Raised or cleared by txtFilter_TextChanged, which uses it to decide whether to preselect
        /// the first row; Hyperlink_OnClick clears it before opening the detail window.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(SearchOuHosInfoTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 是否打开弹框
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// 获取当前病人信息
        /// </summary>
        public static readonly DependencyProperty CurrentPatientProperty =
             DependencyProperty.Register("CurrentPatient", typeof(OuHosInfo), typeof(SearchOuHosInfoTextBox), new PropertyMetadata(null));

        /// <summary>
        /// 当前病人信息
        /// </summary>
        public OuHosInfo CurrentPatient
        {
            get { return (OuHosInfo)GetValue(CurrentPatientProperty); }
            set { SetValue(CurrentPatientProperty, value); }
        }

        /// <summary>
        /// 获取当前挂号ID
        /// </summary>
        public static readonly DependencyProperty MzRegIDProperty =
             DependencyProperty.Register("MzRegID", typeof(int), typeof(SearchOuHosInfoTextBox), new PropertyMetadata(0));

        /// <summary>
        /// 当前挂号ID
        /// </summary>
        public int MzRegID
        {
            // Holds the ID of the record last confirmed in SetSelectedPatient or created in
            // Hyperlink2_OnClick; it stays 0 until one of them runs.
            get { return (int)GetValue(MzRegIDProperty); }
            set { SetValue(MzRegIDProperty, value); }
        }

        #region 私有变量

        /// <summary>
        /// Created only outside design mode, so it is null in the designer; that is why the
        /// Unloaded and GotFocus handlers test it first.
        /// </summary>
        private BackgroundWorker loader;
        /// <summary>
        /// Replaced as a whole on the worker thread in loader_DoWork and read on the UI thread in
        /// loader_RunWorkerCompleted only after the worker has finished.
        /// </summary>
        List<OuHosInfo> LstOuHosInfo = new List<OuHosInfo>();
        /// <summary>
        /// While false, every load reads the local cache; Button_Click sets it to true and nothing
        /// sets it back, so later focus-triggered loads use the source chosen by _FromLocal.
        /// </summary>
        bool _IsRefresh = false;
        /// <summary>
        /// True reads UtilsLocCache, false reads the full list from DBClientService; Button_Click
        /// takes the value from rb2.
        /// </summary>
        bool _FromLocal = true;
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SearchOuHosInfoTextBox()
        {
            InitializeComponent();

            // Skips creating the worker in the designer, so no data access runs there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            loader = new BackgroundWorker();
            loader.WorkerReportsProgress = true;
            loader.WorkerSupportsCancellation = true;
            loader.DoWork += new DoWorkEventHandler(loader_DoWork);
            loader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loader_RunWorkerCompleted);
            // A freshly created worker is never busy, so the first load always starts here with
            // the loading overlay shown; loader_RunWorkerCompleted hides it again.
            if (!loader.IsBusy)
            {
                this.gridLoading.Visibility = System.Windows.Visibility.Visible;
                loader.RunWorkerAsync();
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 全选当前搜索框文本
        /// </summary>
        public void SelectAll()
        {
            // Focus comes first so the selection lands in the box that receives keyboard input.
            txtFilter.Focus();
            txtFilter.SelectAll();
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool OuHosInfoFilter(object item)
        {
            // Before the first load is bound, every item passes.
            if (lvOuHosInfos.ItemsSource == null)
                return true;
            // A single space means "show all patients", matching txtFilter_TextChanged; other
            // all-whitespace input trims to an empty key, and IndexOf with an empty key returns 0,
            // so everything matches then too.
            if (string.IsNullOrEmpty(txtFilter.Text) || txtFilter.Text == " ")
                return true;

            string key = txtFilter.Text.Trim();

            // Case-insensitive substring match over the name, MzRegNo and CardNo, plus BookingTel,
            // PyCode and WbCode when they are non-null; && binds tighter than ||, so each null
            // check guards only its own field. Example: the key "13" keeps any record whose CardNo
            // contains "13".
            return (item as OuHosInfo).Name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        (item as OuHosInfo).MzRegNo.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                       (item as OuHosInfo).CardNo.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                       (item as OuHosInfo).BookingTel != null &&
                       (item as OuHosInfo).BookingTel.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                       (item as OuHosInfo).PyCode != null &&
                       (item as OuHosInfo).PyCode.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        (item as OuHosInfo).WbCode != null &&
                       (item as OuHosInfo).WbCode.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// 查询文本框内文本改变时事件
        /// </summary>
        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the clear button and opens the popup by default; only an empty box reverses
            // both.
            btnClear.Visibility = Visibility.Visible;
            IsOpen = true;
            if (txtFilter.Text == string.Empty)
            {
                IsOpen = false;
                btnClear.Visibility = Visibility.Hidden;
            }
            else if (txtFilter.Text == " ")
            {
                IsOpen = true;//查询全部病人
            }
            else if (lvOuHosInfos.HasItems)
            {
                IsOpen = true;
            }
            // Refresh re-runs OuHosInfoFilter on every record, so Items.Count counts only the
            // matches; 200 records with 3 matches gives "病人总数：3".
            if (lvOuHosInfos.ItemsSource != null)
            {
                System.Windows.Data.CollectionViewSource.GetDefaultView(lvOuHosInfos.ItemsSource).Refresh();
                tbCount.Text = string.Format("病人总数：{0}", lvOuHosInfos.Items.Count);
                if (IsOpen)
                {
                    // Preselects the first match so Enter can confirm at once, since
                    // txtFilter_PreviewKeyDown ignores keys when nothing is selected.
                    lvOuHosInfos.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Shared by the Enter key and the double-click; it does nothing when no row is selected.
        /// </summary>
        private void SetSelectedPatient()
        {
            OuHosInfo selectedPatient = lvOuHosInfos.SelectedItem as OuHosInfo;
            if (selectedPatient == null)
                return;
            MzRegID = selectedPatient.ID;
            // "M" maps to 男, "F" to 女, and any other value, including null, to 未填.
            string sex = selectedPatient.Sex == "M" ? "男" : (selectedPatient.Sex == "F" ? "女" : "未填");
            // Builds "long date|name|sex|age|phone"; a null BookingTel concatenates as empty,
            // leaving a trailing pipe.
            Text = selectedPatient.RegTime.ToLongDateString().ToString() + "|" + selectedPatient.Name + "|" + sex + "|" + selectedPatient.AgeString + "|" +
                   selectedPatient.BookingTel;
            txtFilter.SelectAll();
            pop.IsOpen = false;
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(
              0, MzRegID, SearchOuHosInfoTextBox.EnterOrDoubleClickEvent);
            // Raised last, so handlers already see the updated MzRegID and Text.
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 在查询文本框按键时事件
        /// </summary>
        private void txtFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Arrow and Enter handling applies only while the popup is open and a row is selected;
            // otherwise keys reach the text box unchanged.
            if (!pop.IsOpen || lvOuHosInfos.SelectedItems.Count == 0)
                return;

            if (e.Key == Key.Down)
            {
                // Down stops at the last row and Up stops at the first, with no wrap-around;
                // ScrollIntoView keeps the new row visible.
                if (lvOuHosInfos.Items.Count - 1 > lvOuHosInfos.SelectedIndex)
                {
                    lvOuHosInfos.SelectedIndex += 1;
                    lvOuHosInfos.ScrollIntoView(lvOuHosInfos.SelectedItem);
                }
            }
            else if (e.Key == Key.Up)
            {
                if (lvOuHosInfos.SelectedIndex > 0)
                {
                    lvOuHosInfos.SelectedIndex -= 1;
                    lvOuHosInfos.ScrollIntoView(lvOuHosInfos.SelectedItem);
                }
            }
            else if (e.Key == Key.Return)
            {
                SetSelectedPatient();
                // Marks Enter as handled so it stops routing after the selection is confirmed.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reload button: it picks the source from rb2 and marks later loads as refreshes, and a
        /// click during a running load is ignored.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!loader.IsBusy)
            {
                if (this.rb2.IsChecked == true) this._FromLocal = false;
                else this._FromLocal = true;
                this._IsRefresh = true;
                this.gridLoading.Visibility = System.Windows.Visibility.Visible;
                loader.RunWorkerAsync();
            }
        }

        private void control_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void loader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a successful, uncancelled run replaces ItemsSource, sorted by descending ID;
            // the filter is attached to the new list's default view, which also makes the count
            // reflect the current filter text.
            if ((e.Error == null) && (!e.Cancelled))
            {
                lvOuHosInfos.ItemsSource = LstOuHosInfo.OrderByDescending(t=>t.ID).ToList();
                System.Windows.Data.CollectionView view = (System.Windows.Data.CollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(lvOuHosInfos.ItemsSource);
                view.Filter = OuHosInfoFilter;

                tbCount.Text = string.Format("就诊总人次：{0}", view.Count);

            }
            else if (e.Error != null)
            {
                // Errors are shown to the user; in every case the loading overlay is hidden.
                FrmShowError.Show(e.Error);
            }

            gridLoading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on the worker thread. Every path keeps only records with IsCancel 0, not hidden,
        /// and with RegTime set; the server path fetches the full list and filters it on the
        /// client.
        /// </summary>
        private void loader_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this._IsRefresh)
            {
                if (this._FromLocal)
                    LstOuHosInfo = UtilsLocCache.GetCache<OuHosInfo>(p => p.IsCancel == 0 && !p.IsHide && p.RegTime != DateTime.MinValue, true);
                else
                    LstOuHosInfo = DBClientService.GetAllList<AlneDor.Model.OuHosInfo>().FindAll(t => t.IsCancel == 0 && !t.IsHide && t.RegTime != DateTime.MinValue);
            }
            else
                LstOuHosInfo = UtilsLocCache.GetCache<OuHosInfo>(p => p.IsCancel == 0 && !p.IsHide && p.RegTime != DateTime.MinValue, true);
        }

        /// <summary>
        /// The null check covers design mode, where no worker is created.
        /// </summary>
        private void control_Unloaded(object sender, RoutedEventArgs e)
        {
            if (loader != null)
                loader.CancelAsync();
        }

        private void lvOuHosInfos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetSelectedPatient();
        }

        /// <summary>
        /// Each time the box gains focus while idle, the list is reloaded using the current
        /// _IsRefresh and _FromLocal.
        /// </summary>
        private void TxtFilter_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (loader != null)
            {
                if (!loader.IsBusy)
                {
                    gridLoading.Visibility = Visibility.Visible;
                    loader.RunWorkerAsync();
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds a uspHisOuPatientQry from the selected row, with PatTypeName fixed to 自费病人, and
        /// passes it to a window created by name from another assembly.
        /// </summary>
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            if (lvOuHosInfos.SelectedItem == null)
                return;
            OuHosInfo selectedPatient = lvOuHosInfos.SelectedItem as OuHosInfo;
            //填报卡
            uspHisOuPatientQry pat = new uspHisOuPatientQry
            {
                PatId = selectedPatient.PatId,
                CardNo = selectedPatient.CardNo,
                ID = selectedPatient.ID,
                Sex = selectedPatient.Sex,
                PatientName = selectedPatient.Name,
                Age = selectedPatient.Age,
                AgeString = selectedPatient.AgeString,
                PatTypeName = "自费病人",
                Comments = selectedPatient.Comments,
                CnBookingPurpose = selectedPatient.CnBookingPurpose,
                Mobile = selectedPatient.BookingTel
            };
            IsOpen = false;
            // The type name is matched ignoring case, and pat is its only constructor argument;
            // ShowDialog blocks this handler until the window closes.
            Assembly asm = System.Reflection.Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
            Window frm =
                (Window)
                    asm.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true,
                        System.Reflection.BindingFlags.Default, null, new object[] { pat }, null, null);
            frm.ShowDialog();
        }

        /// <summary>
        /// Quick registration: the selected row serves as a template for a new visit record.
        /// </summary>
        private void Hyperlink2_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                int NewId = 0;
                if (lvOuHosInfos.SelectedItem == null)
                    return;
                OuHosInfo selectedPatient = lvOuHosInfos.SelectedItem as OuHosInfo;
                // The fields are overwritten on the object the list itself holds, so the bound row
                // changes too; the ID is set to 0 before Add.
                selectedPatient.ID = 0;
                selectedPatient.MzRegNo =
                    CommonServices.GetSequenceNum(EnumSequenceNumType.门诊挂号).ToString();
                selectedPatient.IsPreReg = false;
                selectedPatient.PRERegTime = DateTime.MinValue;
                selectedPatient.IsReturnVisit = false;
                selectedPatient.BookingPurpose = "";
                selectedPatient.CnBookingPurpose = "";
                selectedPatient.Comments = "";
                selectedPatient.MainInform = "";
                selectedPatient.VisitContent = "";
                // RegTime takes only the server date, while OperTime keeps the full server time
                // from a separate call.
                selectedPatient.RegTime = DBClientService.GetServerTime().Date;
                selectedPatient.OperId = UserProfiles.UserID;
                selectedPatient.OperTime = DBClientService.GetServerTime();
                selectedPatient.LastOuHosInfoId = 0;
                //挂号是否已经收费
                selectedPatient.IsCharge = false;
                selectedPatient.CallDoctorId = 0;
                selectedPatient.DiagnDept = 0;
                selectedPatient.DiagnoFee = 0;
                selectedPatient.DoctorId = UserProfiles.DoctorID;
                selectedPatient.RegDept = UserProfiles.LocationID;
                selectedPatient.NurseID = 0;
                selectedPatient.RoomNo = "";
                // The time-span ID is derived from OperTime, so it must be set after OperTime.
                selectedPatient.TimeSpanId = Utils.GetTimeSpanID(selectedPatient.OperTime);
                selectedPatient.TimeSpanSubId = 0;
                selectedPatient.TimeSpanSubName = "";
                // A returned ID of 0 counts as failure: nothing is updated and no event is raised.
                selectedPatient.ID = NewId = DBClientService.Add<OuHosInfo>(selectedPatient);

                if (NewId != 0)
                {
                    MzRegID = NewId;
                    string sex = selectedPatient.Sex == "M" ? "男" : (selectedPatient.Sex == "F" ? "女" : "未填");
                    Text = selectedPatient.RegTime.ToLongDateString().ToString() + "|" + selectedPatient.Name + "|" +
                           sex + "|" + selectedPatient.AgeString + "|" +
                           selectedPatient.BookingTel;
                    txtFilter.SelectAll();
                    pop.IsOpen = false;
                    RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(
                        0, NewId, SearchOuHosInfoTextBox.AddNewOuHosInfoEvent);
                    this.RaiseEvent(args);
                }
            }
            catch (Exception err)
            {
                // Any exception, from the sequence number, the server time or Add, is shown with
                // its stack trace, and no event is raised.
                FrmShowError.Show("新挂号异常", "快速挂号失败\r\n" + err.Message + "\r\n" + err.StackTrace, "系统信息");
            }
        }

        /// <summary>
        /// Empties Text and returns focus to the search box.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            this.Text = "";
            this.txtFilter.Focus();
        }
    }
}
