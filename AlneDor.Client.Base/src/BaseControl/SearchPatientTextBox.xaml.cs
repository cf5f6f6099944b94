/*
 * A WPF search box for picking a patient: typing in txtFilter filters a cached patient list shown
 * in a popup list, and Enter or a double-click commits the highlighted patient. The full list is
 * loaded by a BackgroundWorker, either from the local cache or from the server for a chosen date
 * range (after which the cache is refreshed), and is then bound through a filtered collection
 * view. Committing a patient fills PatientID, VipCardID and Text before raising two bubbling
 * routed events. A name link in the list can open a patient detail window from an assembly loaded
 * at run time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System;
using System.ComponentModel;
using System.Windows.Documents;
using System.Reflection;

namespace AlneDor.Client.Base.BaseControl
{
    public partial class SearchPatientTextBox
    {
        /// <summary>
        ///     当输入和选择完病人之后回车事件
        /// </summary>
        public static readonly RoutedEvent EnterOrDoubleClickEvent =
            EventManager.RegisterRoutedEvent("EnterOrDoubleClick", RoutingStrategy.Bubble,
                typeof (RoutedPropertyChangedEventHandler<int>), typeof (SearchPatientTextBox));

        /// <summary>
        /// Raised when a patient is committed; the event arguments carry 0 as OldValue and the
        /// chosen patient's ID as NewValue.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> EnterOrDoubleClick
        {
            add { AddHandler(EnterOrDoubleClickEvent, value); }
            remove { RemoveHandler(EnterOrDoubleClickEvent, value); }
        }

        public static readonly RoutedEvent EnterOrDoubleClickEvent2 =
            EventManager.RegisterRoutedEvent("EnterOrDoubleClick2", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<int>), typeof(SearchPatientTextBox));

        /// <summary>
        /// Raised right after EnterOrDoubleClick with the same pattern, but NewValue is the chosen
        /// patient's VipCardID.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> EnterOrDoubleClick2
        {
            add { AddHandler(EnterOrDoubleClickEvent2, value); }
            remove { RemoveHandler(EnterOrDoubleClickEvent2, value); }
        }


        /// <summary>
        /// True only for an exactly empty filter text; a single space or other whitespace counts as
        /// not empty.
        /// </summary>
        public bool IsTextEmpty()
        {
            if (txtFilter.Text == "")
                return true;
            return false;
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (SearchPatientTextBox),
                new FrameworkPropertyMetadata(null, OnTextChanged));

        /// <summary>
        /// When Text becomes non-empty (including null, which is not equal to "") while IsOpen is
        /// false, sets the one-shot IsNotOpened flag so that the next txtFilter_TextChanged call
        /// returns early instead of opening the list.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((d as SearchPatientTextBox).Text != "")
                {
                    if (!(d as SearchPatientTextBox).IsOpen)
                    {
                        (d as SearchPatientTextBox).IsOpen = false;
                        (d as SearchPatientTextBox).IsNotOpened = true;
                    }
                }
            }
            finally
            {
            }
        }

        public string BackgroundText
        {
            get { return (string) GetValue(BackgroundTextProperty); }
            set { SetValue(BackgroundTextProperty, value); }
        }

        public static readonly DependencyProperty BackgroundTextProperty =
            DependencyProperty.Register("BackgroundText", typeof (string), typeof (SearchPatientTextBox), new PropertyMetadata(""));

        public bool IsOpen
        {
            get { return (bool) GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof (bool), typeof (SearchPatientTextBox),
                new PropertyMetadata(false));

        public bool IsDisplayPatientName
        {
            get { return (bool) GetValue(IsDisplayPatientNameProperty); }
            set { SetValue(IsDisplayPatientNameProperty, value); }
        }

        public static readonly DependencyProperty IsDisplayPatientNameProperty =
            DependencyProperty.Register("IsDisplayPatientName", typeof (bool), typeof (SearchPatientTextBox),
                new PropertyMetadata(false));



        public BsPatientCache CurrentPatient
        {
            get { return (BsPatientCache) GetValue(CurrentPatientProperty); }
            set { SetValue(CurrentPatientProperty, value); }
        }

        public static readonly DependencyProperty CurrentPatientProperty =
            DependencyProperty.Register("CurrentPatient", typeof (BsPatientCache), typeof (SearchPatientTextBox),
                new PropertyMetadata(null));


        public int PatientID
        {
            get { return (int) GetValue(PatientIDProperty); }
            set { SetValue(PatientIDProperty, value); }
        }

        public static readonly DependencyProperty PatientIDProperty =
            DependencyProperty.Register("PatientID", typeof (int), typeof (SearchPatientTextBox), new PropertyMetadata(0));


        public int VipCardID
        {
            get { return (int)GetValue(VipCardIDProperty); }
            set { SetValue(VipCardIDProperty, value); }
        }

        public static readonly DependencyProperty VipCardIDProperty =
            DependencyProperty.Register("VipCardID", typeof(int), typeof(SearchPatientTextBox), new PropertyMetadata(0));


        /// <summary>
        /// 全部病人信息
        /// </summary>
        private List<BsPatientCache> LstBsPatient = new List<BsPatientCache>();
        /// <summary>
        /// One-shot flag: txtFilter_TextChanged clears it and skips its open/close logic once.
        /// </summary>
        public bool IsNotOpened = false;
        /// <summary>
        /// Set to true before each background load started by the constructor, Button_Click and
        /// radio_checked; loader_DoWork reads the local cache whenever it is false.
        /// </summary>
        private bool _IsRefresh = false;
        /// <summary>
        /// Chooses the source in loader_DoWork: true reads the local cache, false queries the
        /// server and refreshes the cache. loader_DoWork overwrites it from the worker argument on
        /// the worker thread.
        /// </summary>
        private bool _FromLocal = true;
        public SearchPatientTextBox()
        {
            InitializeComponent();
            IsNotOpened = false;
            // In the designer, returns before the worker is created, so no service call or cache
            // read happens at design time.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            loader = new BackgroundWorker();
            loader.WorkerReportsProgress = true;
            loader.WorkerSupportsCancellation = true;
            loader.DoWork += loader_DoWork;
            loader.RunWorkerCompleted += loader_RunWorkerCompleted;
            if (!loader.IsBusy)
            {
                _IsRefresh = true;
                gridLoading.Visibility = Visibility.Visible;
                // The first load uses range "0" and local source true, so it reads the local
                // cache; the three-month default range is computed but unused on that path.
                loader.RunWorkerAsync(new object[2] { "0",true});
            }
        }
        public void SelectAll()
        {
            txtFilter.Focus();
            txtFilter.SelectAll();
        }

        /// <summary>
        /// 根据输入框文本过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool BsPatientFilter(object item)
        {
            // Filter for the collection view set in ShowPatientList: no source, empty text or a
            // single space lets every item through. Otherwise the trimmed text is matched as a
            // case-insensitive substring of name, card number, ID card number, mobile, the two
            // code fields or VIP card number; for example "13" keeps any patient whose card number
            // or mobile contains "13".
            if (lvBsPatients.ItemsSource == null)
                return true;
            if (string.IsNullOrEmpty(txtFilter.Text) || txtFilter.Text==" ")
                return true;
            var filterStr = txtFilter.Text.Trim();
            var model = item as BsPatientCache;
            if (model == null)
                return true;
            return model.Name.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                   || model.CardNo.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                   || (model.IdCardNo ?? string.Empty).IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0 
                   || (model.Mobile ?? string.Empty).IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                   || model.PyCode.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                   || model.WbCode.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                   || model.VipCardNo.IndexOf(filterStr, StringComparison.OrdinalIgnoreCase) >= 0
                ;
        }


        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refreshing the view first makes HasItems and Items.Count below reflect the new
            // filter text.
            if (lvBsPatients.ItemsSource != null)
                CollectionViewSource.GetDefaultView(lvBsPatients.ItemsSource).Refresh();
            if (IsNotOpened)
            {
                IsNotOpened = false;
                return;
            }
            // Opens by default, then the branches decide: empty text closes and clears Text, a
            // single space shows the whole list, matches keep it open, and no matches close it
            // once a source is bound.
            IsOpen = true;
            if (txtFilter.Text == string.Empty)
            {
                IsOpen = false;
                Text = "";
            }
            else if (txtFilter.Text == " ")
            {
                IsOpen = true;
            }
            else if (lvBsPatients.HasItems)
            {
                IsOpen = true;
            }
            else
            {
                if (lvBsPatients.ItemsSource != null)
                    IsOpen = false;
            }
           
            if (lvBsPatients.ItemsSource != null)
            {
                tbCount.Text = string.Format("病人总数：{0}", lvBsPatients.Items.Count);
                if(IsOpen)
                {
                    // Highlights the first match so Enter with no arrow key commits the top row;
                    // for example typing a name with three matches shows a count of 3 and selects
                    // row 0.
                    lvBsPatients.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Does nothing when no row is selected. Properties and Text are set before the events are
        /// raised so handlers can read PatientID, VipCardID and Text; Text takes the card number
        /// unless IsDisplayPatientName is true, in which case it takes the name.
        /// </summary>
        private void SetSelectedPatient()
        {
            if (lvBsPatients.SelectedItem == null)
                return;
            var model = lvBsPatients.SelectedItem as BsPatientCache;
            PatientID = model.ID;
            VipCardID = model.VipCardID;
            if (!IsDisplayPatientName)
                Text = model.CardNo;
            else
                Text = model.Name;
            // Closes the popup element directly rather than through IsOpen.
            pop.IsOpen = false;
            //触发回车事件
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, PatientID,
                EnterOrDoubleClickEvent);
            RoutedPropertyChangedEventArgs<int> args2 = new RoutedPropertyChangedEventArgs<int>(0, VipCardID,
                EnterOrDoubleClickEvent2);
            RaiseEvent(args);
            RaiseEvent(args2);
        }

        private void txtFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are only intercepted while the popup is open and a row is selected.
            if (!pop.IsOpen || lvBsPatients.SelectedItems.Count == 0)
                return;
            if (e.Key == Key.Down)
            {
                // Stops at the last row: with 5 items and SelectedIndex 4, 4 > 4 is false and the
                // selection stays.
                if (lvBsPatients.Items.Count - 1 > lvBsPatients.SelectedIndex)
                {
                    lvBsPatients.SelectedIndex += 1;
                    lvBsPatients.ScrollIntoView(lvBsPatients.SelectedItem);
                }
            }
            else if (e.Key == Key.Up)
            {
                if (lvBsPatients.SelectedIndex > 0)
                {
                    lvBsPatients.SelectedIndex -= 1;
                    lvBsPatients.ScrollIntoView(lvBsPatients.SelectedItem);
                }
            }
            else if (e.Key == Key.Return)
            {
                SetSelectedPatient();
                // Marks Enter handled so the text box does not process it after the patient is
                // committed.
                e.Handled = true;
            }
        }
        /// <summary>
        ///     选择继续加载病人
        /// </summary>
        private BackgroundWorker loader;
        /// <summary>
        /// Reloads unless a load is running: rb2 checked means a server query, otherwise the local
        /// cache. The range comes from the Tag of the checked rbt button, "0" if none is checked.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!loader.IsBusy)
            {
                if (rb2.IsChecked == true)
                    _FromLocal = false;
                else
                    _FromLocal = true;
                _IsRefresh = true;
                gridLoading.Visibility = Visibility.Visible;
                string caseDate = "0";
                if (rbt1.IsChecked == true)
                    caseDate = rbt1.Tag.ToString();
                else if (rbt2.IsChecked == true)
                    caseDate = rbt2.Tag.ToString();
                else if (rbt3.IsChecked == true)
                    caseDate = rbt3.Tag.ToString();
                else if (rbt4.IsChecked == true)
                    caseDate = rbt4.Tag.ToString();
                // The argument array is [range code, local flag], matching the layout
                // loader_DoWork reads.
                loader.RunWorkerAsync(new object[] {caseDate ,_FromLocal});
            }
        }

        private void control_Loaded(object sender, RoutedEventArgs e)
        {
            // Supplies the default placeholder only when no BackgroundText was set.
            if (BackgroundText == "")
                BackgroundText = "档案编号,姓名,电话,身份证";
        }

        /// <summary>
        /// Runs on the UI thread after loader_DoWork: binds the list on success, shows the error on
        /// failure, and hides the loading overlay in every case.
        /// </summary>
        private void loader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                ShowPatientList();
            }
            else if (e.Error != null)
            {
                FrmShowError.Show(e.Error);
            }
            gridLoading.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs on the worker thread and only fills LstBsPatient; binding happens in
        /// loader_RunWorkerCompleted.
        /// </summary>
        private void loader_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] _object = e.Argument as object[];
            // The server time is truncated to midnight, so the range ends at the start of the
            // server's current day.
            var dtNow = DBClientService.GetServerTime().Date;
            var dtTmp = dtNow.AddMonths(-3);
            _FromLocal = Convert.ToBoolean(_object[1].ToString());
            // Range code "1" goes back six months, "2" one year, "3" removes the lower bound with
            // DateTime.MinValue, and any other code keeps the three-month default.
            switch (_object[0].ToString())
            {
                case "1":
                    dtTmp = dtNow.AddMonths(-6);
                    break;
                case "2":
                    dtTmp = dtNow.AddYears(-1);
                    break;
                case "3":
                    dtTmp = DateTime.MinValue;
                    break;
            }
            // 查询时，隐藏病人的显示
            if (Global.CanSeeIllness)
            {
                // Without the CanSeeIllness right, every branch below drops patients whose
                // IsHideIllness is true; null counts as visible.
                if (!_IsRefresh)
                    LstBsPatient =
                        UtilsLocCache.GetCacheAll<BsPatientCache>("BsPatientCache", true);
                else if(_FromLocal)
                    LstBsPatient = UtilsLocCache.GetCacheAll<BsPatientCache>("BsPatientCache", true);              
                else
                {
                    LstBsPatient = CommonServices.GetAllPatientListCache(0, dtTmp, dtNow,UserProfiles.LocationID);
                    // After a server query, the fetched list is written back to the local cache so
                    // later local loads see it.
                    UtilsLocCache.RefreshCache(LstBsPatient);
                }
            }
            else
            {
                if (!_IsRefresh)
                    LstBsPatient =
                        UtilsLocCache.GetCacheAll<BsPatientCache>("BsPatientCache", true).
                            Where(t => t.IsHideIllness != true).ToList();
                else if (_FromLocal)
                    LstBsPatient =
                        UtilsLocCache.GetCacheAll<BsPatientCache>("BsPatientCache", true).
                            Where(t => t.IsHideIllness != true).ToList();
                else
                {
                    LstBsPatient = CommonServices.GetAllPatientListCache(0, dtTmp, dtNow, UserProfiles.LocationID)
                        .Where(t => t.IsHideIllness != true)
                        .ToList();
                    // Here the cache is refreshed with the list after hidden patients were
                    // removed.
                    UtilsLocCache.RefreshCache(LstBsPatient);
                }
            }
        }

        private void control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Requests cancellation of any running load when the control leaves the tree.
            if (loader != null)
                loader.CancelAsync();
        }

        private void lvBsPatients_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetSelectedPatient();
        }

        /// <summary>
        /// Each time the filter box gains focus and no load is running, the list is reloaded from
        /// the local cache for the checked range. _IsRefresh is not changed here.
        /// </summary>
        private void TxtFilter_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (loader != null)
            {
                if (!loader.IsBusy)
                {
                    gridLoading.Visibility = Visibility.Visible;
                    string caseDate = "0";
                    if (rbt1.IsChecked == true)
                        caseDate = rbt1.Tag.ToString();
                    else if (rbt2.IsChecked == true)
                        caseDate = rbt2.Tag.ToString();
                    else if (rbt3.IsChecked == true)
                        caseDate = rbt3.Tag.ToString();
                    else if (rbt4.IsChecked == true)
                        caseDate = rbt4.Tag.ToString();
                    loader.RunWorkerAsync(new object[] { caseDate, true });
                }
            }
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked name's row becomes the selection: clicking a link does not select its row.
            lvBsPatients.SelectedItem = ((FrameworkContentElement)sender).DataContext;
            if (lvBsPatients.SelectedItem == null)
                return;
            // If a patient detail window is already open, either as a window of that type or as a
            // window whose content is that type, a message is shown and nothing else happens.
            foreach (Window item in Application.Current.Windows)
            {
                if (item.GetType().FullName == "AlneDor.Client.OuPatient.FrmPatientAllInfo_2" ||
                    (item.Content != null &&
                     item.Content.GetType().FullName == "AlneDor.Client.OuPatient.FrmPatientAllInfo_2"))
                {
                    FrmMessageRemind.Show("该窗体已存在当前页面！");

                    return;
                }
            }
            //当前病人
            var m = lvBsPatients.SelectedItem as BsPatientCache;
            // Age is calculated against server time rather than the local clock.
            var dtTmp = DBClientService.GetServerTime();
            // Age in completed years. An unset birth date gives 0.
            int oAge = m.BirthDate == DateTime.MinValue ? 0 : new AlneDor.Utilities.CalBirthday(m.BirthDate, dtTmp).Age;
            // The query object passed to the detail window; the patient type, comments and booking
            // purpose are fixed values, and Mobile falls back to Phone when the mobile is blank or
            // whitespace.
            var _patientSearch = new uspHisOuPatientQry()
            {
                PatId = m.ID,
                CardNo = m.CardNo,
                IdCardNo = m.IdCardNo,
                ID = m.ID,
                Sex = m.Sex,
                PatientName = m.Name,
                Age = oAge,
                AgeString = m.BirthDate == DateTime.MinValue ? oAge + "岁" : new AlneDor.Utilities.CalBirthday(m.BirthDate, dtTmp).AgeString,
                PatTypeName = "自费病人",
                Comments = "",
                CnBookingPurpose = "",
                Mobile = string.IsNullOrWhiteSpace(m.Mobile) ? m.Phone : m.Mobile
            };
            IsOpen = false;
            // The detail window's assembly is loaded from a file path relative to the process, and
            // the type is created with ignoreCase set, passing the query object to its
            // constructor.
            var assembly = Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
            var window =
                (Window)
                assembly.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, BindingFlags.Default, null,
                    new object[] { _patientSearch },
                    null, null);
            // Modal, so this handler does not return until the window closes.
            window.ShowDialog();

        }

        /// <summary>
        /// Fires for each checked range radio button and starts a server load for that range. The
        /// Tag is passed as an object and turned into a string in loader_DoWork.
        /// </summary>
        private void radio_checked(object sender, RoutedEventArgs e)
        {
            var rad = sender as RadioButton;
            if(rad.IsChecked == true)
            {
                if (!loader.IsBusy)
                {
                    _IsRefresh = true;
                    gridLoading.Visibility = Visibility.Visible;
                    // A click while a load is running is dropped; the checked range is only used
                    // by the next load.
                    loader.RunWorkerAsync(new object[2] { rad.Tag, false });
                }
            }
        }

        private void txtFilter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Queries the server for the last year on the UI thread and rebinds; unlike loader_DoWork
        /// it does not refresh the local cache.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var dtNow = DBClientService.GetServerTime().Date;
            var dtTmp = dtNow.AddYears(-1);
            //查询时，隐藏病人的显示
            if (Global.CanSeeIllness)
            {
                LstBsPatient = CommonServices.GetAllPatientListCache(0, dtTmp, dtNow,UserProfiles.LocationID);
            }
            else
            {
                LstBsPatient = CommonServices.GetAllPatientListCache(0, dtTmp, dtNow, UserProfiles.LocationID).Where(t => t.IsHideIllness != true).ToList();
            }
            ShowPatientList();
        }

        /// <summary>
        /// Binds LstBsPatient to the list with the search filter and shows the filtered count.
        /// </summary>
        private void ShowPatientList()
        {
            // Each load puts a new list in LstBsPatient, which gets its own default view, so the
            // filter has to be set again on every rebind.
            lvBsPatients.ItemsSource = LstBsPatient;
            var view = (CollectionView)CollectionViewSource.GetDefaultView(lvBsPatients.ItemsSource);
            view.Filter = BsPatientFilter;
            // view.Count is the number of rows that pass the filter, not the number of loaded
            // patients.
            tbCount.Text = string.Format("病人总数：{0}", view.Count);
        }
    }
}
