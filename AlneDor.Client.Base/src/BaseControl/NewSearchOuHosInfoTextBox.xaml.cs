/*
 * Provides a patient lookup box: a text field that filters a popup list of registration records
 * and reports the record the user picks. A BackgroundWorker loads records for a date range, either
 * from the local cache or from the service. When it completes, the results are limited to the
 * current location and bound to lvOuHosInfo with OrganizationFilter as the view filter. Typing in
 * txtFilter refreshes that filter and opens the popup; arrow keys, Enter or a double click choose
 * a record through SetSelectedPatient. The date pickers and radio buttons choose the range, and
 * their handlers correct invalid ranges before starting a reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// NewSearchOuHosInfoTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class NewSearchOuHosInfoTextBox : UserControl
    {
        /// <summary>
        /// Shared by the constructor, Refresh and the date handlers; it stays null in design mode,
        /// which is why later callers check for null before using it.
        /// </summary>
        private BackgroundWorker loader;
        /// <summary>
        /// Set to true in the constructor and cleared by the first non-blank text change, which is
        /// swallowed without opening the popup.
        /// </summary>
        private bool IsFirstOpen = true;
        /// <summary>
        /// Holds the display text of the last confirmed selection; txtFilter_LostFocus reverts the
        /// box to it, so unconfirmed typing is discarded.
        /// </summary>
        private string OldText = string.Empty;

        public NewSearchOuHosInfoTextBox()
        {
            InitializeComponent();


            //在设计模式中立即返回,不执行加载数据
            IsFirstOpen = true;
            // Returns before any date setup or worker creation, so in the designer loader remains
            // null and no data is loaded.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            #region 绑定日期初始化

            // Uses only the date part, so the pickers start at midnight: the single-date picker at
            // three days ago and the range at the last seven days through today.
            DateTime dd = DateTime.Now.Date;
            dpDate.SelectedDate = dd.AddDays(-3);
            dpStart.SelectedDate = dd.AddDays(-7);
            dpEnd.SelectedDate = dd;

            //绑定事件
            dpDate.SelectedDateChanged += this.dpDate_SelectedDateChanged;
            // The handlers are attached after the initial dates are assigned, so setting those
            // dates does not trigger validation or a reload.
            dpStart.SelectedDateChanged += this.dpStart_SelectedDateChanged;
            dpEnd.SelectedDateChanged += this.dpEnd_SelectedDateChanged;
            #endregion

            #region 异步加载病人最近挂号 线程初始化
            loader = new BackgroundWorker();
            // Progress is enabled but loader_DoWork never reports any; WorkerSupportsCancellation
            // lets loader_CancelAsync request cancellation.
            loader.WorkerReportsProgress = true;
            loader.WorkerSupportsCancellation = true;
            loader.DoWork += loader_DoWork;
            loader.RunWorkerCompleted += loader_RunWorkerCompleted;
            #endregion

            //异步加载病人最近挂号
            if (!loader.IsBusy)
            {
                gdLoading.Visibility = System.Windows.Visibility.Visible;
                // The initial load reads the local cache (true) with both ends set to now, so only
                // records registered today are shown.
                loader.RunWorkerAsync(new object[] { true, DateTime.Now, DateTime.Now });                          //异步加载病人最近挂号
            }
        }

        #region 依赖属性 绑定事件

        /// <summary>
        /// 依赖属性 绑定内容
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(NewSearchOuHosInfoTextBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 依赖属性 绑定水印
        /// </summary>
        public string BackgroundText
        {
            get { return (string)GetValue(BackgroundTextProperty); }
            set { SetValue(BackgroundTextProperty, value); }
        }
        public static readonly DependencyProperty BackgroundTextProperty =
            DependencyProperty.Register("BackgroundText", typeof(string), typeof(NewSearchOuHosInfoTextBox), new PropertyMetadata("门诊流水号,档案编号,姓名,电话,拼音五笔码"));


        /// <summary>
        /// 绑定依赖属性是否只显示编号和名称   false:只显示编号       true:显示编号和姓名   
        /// </summary>
        public bool IsDisplayNoAndName
        {
            get { return (bool)GetValue(IsDisplayNoAndNameProperty); }
            set { SetValue(IsDisplayNoAndNameProperty, value); }
        }
        public static readonly DependencyProperty IsDisplayNoAndNameProperty =
            DependencyProperty.Register("IsDisplayNoAndName", typeof(bool), typeof(NewSearchOuHosInfoTextBox), new PropertyMetadata(true));

        /// <summary>
        /// 绑定事件：回车 或 双击列表 之后
        /// </summary>
        public event RoutedPropertyChangedEventHandler<OuHosInfoCache> EnterOrDoubleClick
        {
            add { this.AddHandler(EnterOrDoubleClickEvent, value); }
            remove { this.RemoveHandler(EnterOrDoubleClickEvent, value); }
        }
        public static readonly RoutedEvent EnterOrDoubleClickEvent = EventManager.RegisterRoutedEvent("EnterOrDoubleClick", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<OuHosInfoCache>), typeof(NewSearchOuHosInfoTextBox));

        /// <summary>
        /// 绑定事件：输入框失去焦点事件通知
        /// </summary>
        public event RoutedPropertyChangedEventHandler<bool> TextBoxLostFocus
        {
            add { this.AddHandler(TextBoxLostFocusEvent, value); }
            remove { this.RemoveHandler(TextBoxLostFocusEvent, value); }
        }
        public static readonly RoutedEvent TextBoxLostFocusEvent = EventManager.RegisterRoutedEvent("TextBoxLostFocus", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(NewSearchOuHosInfoTextBox));
        #endregion


        #region 线程事件

        /// <summary>
        /// 异步加载病人最近挂号
        /// </summary>
        private void loader_DoWork(object sender, DoWorkEventArgs e)
        {
            // Expects an array of a bool local flag followed by start and end dates; any other
            // shape leaves e.Result null, and the completed handler then just hides the loading
            // overlay.
            if (e.Argument is object[])
            {
                object[] o = e.Argument as object[];   //参数组1:是否为本地查询 、2：开始日期  、 3：结束日期
                // A nullable IsChecked value passed by Refresh or a date handler is boxed as a
                // plain bool only when it has a value, so a null check state fails this test and
                // nothing is loaded.
                if (o.Count() > 2 && o[0] is bool && o[1] is DateTime && o[2] is DateTime)
                {
                    bool isLoca;
                    isLoca = Convert.ToBoolean(o[0].ToString());
                    DateTime StartDate = DateTime.Parse(o[1].ToString());
                    DateTime EndDate = DateTime.Parse(o[2].ToString());
                    if (isLoca)
                    {
                        // Compares only dates, so both ends are inclusive whole days; for example,
                        // start and end on the 9th keep every record registered at any time on the
                        // 9th.
                        e.Result = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<OuHosInfoCache>("OuHosInfoCache", true).FindAll(t => t.RegTime.Date >= StartDate.Date && t.RegTime.Date <= EndDate.Date);
                    }
                    else
                    {
                        List<OuHosInfoCache> result;
                        result = CommonServices.SearchOuHosInfoByDate(StartDate, EndDate);
                        // Server results are written back into the local cache, so a later local
                        // query can see them.
                        UtilsLocCache.RefreshCache<OuHosInfoCache>(result);
                        e.Result = result;
                    }
                }
            }

        }
        /// <summary>
        /// 异步加载病人最近挂号 完成
        /// </summary>
        private void loader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a successful, uncancelled list replaces the items; on an error the error dialog
            // is shown and the previous list stays bound.
            if (e.Error == null && !e.Cancelled && e.Result is List<OuHosInfoCache>)
            {
                // Keeps only records whose LocationId equals the current user's location before
                // binding.
                lvOuHosInfo.ItemsSource = (e.Result as List<OuHosInfoCache>).FindAll(t => t.LocationId == UserProfiles.LocationID);
                CollectionView organizeView = (CollectionView)CollectionViewSource.GetDefaultView(lvOuHosInfo.ItemsSource);
                // Installs the text filter on the default view of the new list, so later calls to
                // Refresh on that view re-run OrganizationFilter.
                organizeView.Filter = OrganizationFilter;
            }
            else if (e.Error != null)
                FrmShowError.Show(e.Error);

            gdLoading.Visibility = System.Windows.Visibility.Collapsed;                //异步加载完成显示  隐藏

        }
        /// <summary>
        /// 异步取消按钮事件
        /// </summary>
        private void loader_CancelAsync(object sender, RoutedEventArgs e)
        {
            // Only requests cancellation; the worker stays busy until DoWork returns, so a caller
            // that checks IsBusy right afterwards may find it still running and skip its new load.
            if (loader != null && loader.IsBusy)
                loader.CancelAsync();
        }
        #endregion

        #region 支持搜索功能
        /// <summary>
        /// DataGrid或TreeView 增加搜索功能
        /// </summary>
        private bool OrganizationFilter(object item)
        {
            // Returns true for every item when there is no list or the box is blank, so an empty
            // search shows all records.
            if (lvOuHosInfo.ItemsSource == null)
                return true;
            else if (string.IsNullOrWhiteSpace(txtFilter.Text))
                return true;
            else
            {
                string _searchValue = txtFilter.Text.Trim();
                // An item passes when the trimmed text appears, ignoring case, in any one of the
                // six fields; for example "ab" matches a record whose PyCode contains "AB" even if
                // no other field matches. BookingTel is the only field guarded against null.
                return !(
                    (item as OuHosInfoCache).MzRegNo.IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0 &&
                    (item as OuHosInfoCache).CardNo.IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0 &&
                    (item as OuHosInfoCache).PatName.IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0 &&
                    ((item as OuHosInfoCache).BookingTel ?? string.Empty).IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0 &&
                    (item as OuHosInfoCache).PyCode.IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0 &&
                    (item as OuHosInfoCache).WbCode.IndexOf(_searchValue, StringComparison.OrdinalIgnoreCase) < 0
                    );
            }
        }
        #endregion

        #region 日期查询条件
        /// <summary>
        /// 获取日期
        /// </summary>
        private KeyValuePair<DateTime, DateTime> GetDateQuantum()
        {
            // Falls back to now for both ends when no radio button is checked.
            KeyValuePair<DateTime, DateTime> dtSECache = new KeyValuePair<DateTime, DateTime>(DateTime.Now, DateTime.Now);
            // The one-day and two-day options give a single day, not a range: with today on the
            // 10th, the two-day option yields the 8th to the 8th.
            if ((bool)rb1d.IsChecked) //近1天  开始日期 结束日期
                dtSECache = new KeyValuePair<DateTime, DateTime>(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(-1));
            else if ((bool)rb2d.IsChecked)  //近2天  开始日期 结束日期
                dtSECache = new KeyValuePair<DateTime, DateTime>(DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-2));
            else if ((bool)rbDate.IsChecked) //按日期
                dtSECache = new KeyValuePair<DateTime, DateTime>(dpDate.SelectedDate.Value, dpDate.SelectedDate.Value);
            else if ((bool)rbQuantum.IsChecked) //按周期
                dtSECache = new KeyValuePair<DateTime, DateTime>(dpStart.SelectedDate.Value, dpEnd.SelectedDate.Value);

            return dtSECache;
        }
        /// <summary>
        /// 刷新病人最近挂号重新查询
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e)
        {
            // Requests cancellation first; the new load starts only if the worker is already idle,
            // and rblocad decides between the local cache and the service.
            loader_CancelAsync(null, null);
            if (loader != null && !loader.IsBusy)
            {
                KeyValuePair<DateTime, DateTime> dtSECache = GetDateQuantum();
                gdLoading.Visibility = System.Windows.Visibility.Visible;
                loader.RunWorkerAsync(new object[] { rblocad.IsChecked, dtSECache.Key, dtSECache.Value });
            }
        }
        #endregion

        #region 病人查找框相关事件

        /// <summary>
        /// 当前文本框获得焦点
        /// </summary>
        private void txtFilter_GotFocus(object sender, RoutedEventArgs e)
        {

            // SelectAll followed by moving SelectionStart to the end leaves the caret after the
            // text.
            txtFilter.SelectAll();
            txtFilter.SelectionStart = txtFilter.Text.Length;
        }

        /// <summary>
        /// 输入框文本输入事件
        /// </summary>
        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (this.IsEnabled)
            {
                // Detached on every change and reattached only when the list has items, so the key
                // handler is never attached twice and arrow keys do nothing while the popup is
                // empty.
                txtFilter.PreviewKeyDown -= new KeyEventHandler(txtFilter_KeyDown);
                // Clearing the box closes the popup without filtering.
                if (string.IsNullOrEmpty(txtFilter.Text))
                {
                    popupMenu.IsOpen = false;
                    return;
                }
                // The first non-blank change after construction is consumed here and does not open
                // the popup.
                if (!string.IsNullOrWhiteSpace(txtFilter.Text) && IsFirstOpen)
                {
                    IsFirstOpen = false;
                    return;
                }
                popupMenu.IsOpen = true;
                // While a load is running or before any list is bound, the popup opens without
                // filtering or a selection.
                if (!loader.IsBusy && lvOuHosInfo.ItemsSource != null)
                {
                    // Re-runs OrganizationFilter with the current text, then selects the first
                    // match so Enter can confirm it immediately.
                    CollectionViewSource.GetDefaultView(lvOuHosInfo.ItemsSource).Refresh();
                    if (lvOuHosInfo.HasItems)
                    {
                        lvOuHosInfo.SelectedIndex = 0;
                        txtFilter.PreviewKeyDown += new KeyEventHandler(txtFilter_KeyDown);
                    }
                    else
                        popupMenu.IsOpen = false;
                }
            }

        }

        /// <summary>
        /// 输入框失去焦点事件
        /// </summary>
        private void txtFilter_LostFocus(object sender, RoutedEventArgs e)
        {
            // Reverts any unconfirmed typing to the last selected text before telling listeners
            // that focus left the box.
            if (txtFilter.Text != OldText)
                txtFilter.Text = OldText;
            // Raised with false as the old value and true as the new value.
            RoutedPropertyChangedEventArgs<bool> args = new RoutedPropertyChangedEventArgs<bool>(false, true, TextBoxLostFocusEvent);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// 设置已选择病人信息
        /// </summary>
        private void SetSelectedPatient()
        {
            if (lvOuHosInfo.SelectedItem is OuHosInfoCache)
            {
                OuHosInfoCache sPatinfo = lvOuHosInfo.SelectedItem as OuHosInfoCache;
                // With IsDisplayNoAndName true the box shows "MzRegNo(PatName)", for example
                // "A001(name)"; otherwise only MzRegNo.
                if (IsDisplayNoAndName)
                    OldText = string.Format("{0}({1})", sPatinfo.MzRegNo, sPatinfo.PatName);
                else
                    OldText = sPatinfo.MzRegNo;
                // Assigning the text raises txtFilter_TextChanged, which may reopen the popup, so
                // it is closed afterwards.
                txtFilter.Text = OldText;
                popupMenu.IsOpen = false;

                // Listeners receive a new empty OuHosInfoCache as the old value and the chosen
                // record as the new value.
                RoutedPropertyChangedEventArgs<OuHosInfoCache> args = new RoutedPropertyChangedEventArgs<OuHosInfoCache>(new OuHosInfoCache(), sPatinfo, EnterOrDoubleClickEvent);
                this.RaiseEvent(args);
            }
        }

        /// <summary>
        /// 输入框输入上、下、回车键
        /// </summary>
        private void txtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Acts only while the popup is open and a row is selected.
            if (popupMenu.IsOpen && lvOuHosInfo.SelectedItems.Count > 0)
            {
                if (e.Key == Key.Down)
                {
                    // Moving down stops at the last row, and moving up stops at the first row, so
                    // the index always stays in range.
                    if (lvOuHosInfo.Items.Count - 1 > lvOuHosInfo.SelectedIndex)
                    {
                        lvOuHosInfo.SelectedIndex += 1;
                        lvOuHosInfo.ScrollIntoView(lvOuHosInfo.SelectedItem);
                    }
                }
                else if (e.Key == Key.Up)
                {
                    if (lvOuHosInfo.SelectedIndex > 0)
                    {
                        lvOuHosInfo.SelectedIndex -= 1;
                        lvOuHosInfo.ScrollIntoView(lvOuHosInfo.SelectedItem);
                    }
                }
                else if (e.Key == Key.Return)
                {
                    SetSelectedPatient();
                    // Marks Enter as handled so it does not reach other handlers after a
                    // selection.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 双击选择病人信息触发
        /// </summary>
        private void lvOuHosInfo_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetSelectedPatient();
        }

        /// <summary>
        /// 鼠标点击事件显示POP
        /// </summary>
        private void tbMouseDown_Click(object sender, RoutedEventArgs e)
        {
            popupMenu.IsOpen = true;
        }

        #endregion


        #region 窗体 Opened Closed
        /// <summary>
        /// POP 打开事件
        /// </summary>
        private void popupMenu_Opened(object sender, EventArgs e)
        {
            // While the popup is open the lost-focus handler is detached, so moving focus into the
            // list does not revert the typed text.
            txtFilter.LostFocus -= new RoutedEventHandler(txtFilter_LostFocus);
        }

        /// <summary>
        /// POP 关闭事件
        /// </summary>
        private void popupMenu_Closed(object sender, EventArgs e)
        {
            // Reattached when the popup closes, so focus leaving the box reverts it to OldText
            // again.
            txtFilter.LostFocus += new RoutedEventHandler(txtFilter_LostFocus);
        }

        #endregion

        #region  按日期查询

        #region 按日期查询
        /// <summary>
        /// 按日期查询不能选择今天之后的日期
        /// </summary>
        private void dpDate_CalendarOpened(object sender, RoutedEventArgs e)
        {
            //日期控件不能选择今天之后的日期
            dpDate.BlackoutDates.Add(new CalendarDateRange(DateTime.Now.Date.AddDays(1), DateTime.MaxValue));
        }

        /// <summary>
        /// 日期选择事件
        /// </summary>
        private void dpDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Compares against the current time, so any date up to and including today is
            // accepted.
            if (!dpDate.SelectedDate.HasValue)
                return;
            //选择的日期晚于当前时间时，日期重置为4天前的日期
            if (dpDate.SelectedDate.Value > DateTime.Now)
            {
                // A future date is replaced with the date four days ago; that assignment raises
                // this handler again, and because the new date is valid it reloads when rbDate is
                // checked.
                dpDate.SelectedDate = DateTime.Now.Date.AddDays(-4);
            }
            else
            {
                //查询
                if ((bool)rbDate.IsChecked)
                {
                    // A new load starts only if no load is running.
                    if (loader != null && !loader.IsBusy)
                    {
                        gdLoading.Visibility = System.Windows.Visibility.Visible;
                        loader.RunWorkerAsync(new object[] { rblocad.IsChecked, dpDate.SelectedDate.Value, dpDate.SelectedDate.Value });
                    }
                }
            }
        }
        #endregion


        #region 按周期查询
        /// <summary>
        /// 设置开始日期
        /// </summary>
        private void SetdpStartValue(DateTime date)
        {
            // The handler is detached while the date is set, so this assignment skips validation
            // and does not start a reload.
            dpStart.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(dpStart_SelectedDateChanged);
            dpStart.SelectedDate = date;
            dpStart.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(dpStart_SelectedDateChanged);
        }
        /// <summary>
        /// 设置结束日期
        /// </summary>
        private void SetdpEndValue(DateTime date)
        {
            // Same pattern as SetdpStartValue: changing the end date here does not run
            // dpEnd_SelectedDateChanged.
            dpEnd.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(dpEnd_SelectedDateChanged);
            dpEnd.SelectedDate = date;
            dpEnd.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(dpEnd_SelectedDateChanged);
        }
        /// <summary>
        /// 开始日期不能选择今天之后的日期
        /// </summary>
        private void dpStart_CalendarOpened(object sender, RoutedEventArgs e)
        {
            // Blocks every date from tomorrow onward.
            dpStart.BlackoutDates.Add(new CalendarDateRange(DateTime.Now.Date.AddDays(1), DateTime.MaxValue));
        }
        /// <summary>
        /// 结束日期不能选择今天之后的日期
        /// </summary>
        private void dpEnd_CalendarOpened(object sender, RoutedEventArgs e)
        {
            dpEnd.BlackoutDates.Add(new CalendarDateRange(DateTime.Now.Date.AddDays(1), DateTime.MaxValue));
        }

        /// <summary>
        /// 开始日期选择事件
        /// </summary>
        private void dpStart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each correction below assigns dpStart.SelectedDate and so raises this handler again;
            // the reload happens on that second pass, once the range is valid.
            if (!dpStart.SelectedDate.HasValue || !dpEnd.SelectedDate.HasValue)
                return;
            //开始日期晚于今天时，开始日期设为结束日期的前7天
            if (dpStart.SelectedDate.Value.Date > DateTime.Now.Date)
            {
                // With today on the 10th and the end date on the 10th, choosing the 12th as the
                // start resets the start to the 3rd.
                dpStart.SelectedDate = dpEnd.SelectedDate.Value.AddDays(-7);
            }
            else if (dpStart.SelectedDate.Value > dpEnd.SelectedDate.Value)
            {
                if (dpEnd.SelectedDate.Value.Date == DateTime.Now.Date)    //结束日期是今天时不变更结束日期只变更开始日期
                {
                    dpStart.SelectedDate = dpEnd.SelectedDate.Value.AddDays(-7);
                }
                else if (dpEnd.SelectedDate.Value.Date < DateTime.Now.Date)  //结束日期是今天之前的日期时，结束日期变更为今天，开始日期变更为原结束日期
                {
                    // With today on the 10th, an end date of the 5th and a chosen start of the
                    // 8th, the end date silently becomes now and the start becomes the 5th, giving
                    // the 5th through today.
                    DateTime t = dpEnd.SelectedDate.Value;
                    SetdpEndValue(DateTime.Now);
                    dpStart.SelectedDate = t;
                }
                else                       //结束日期变更为今天，开始日期变更为今天前7天
                {
                    // Reached only when the end date lies after today; the end date becomes now
                    // and the start date becomes seven days earlier.
                    SetdpEndValue(DateTime.Now);
                    dpStart.SelectedDate = DateTime.Now.AddDays(-7);
                }
            }
            else
            {
                if ((bool)rbQuantum.IsChecked)
                {
                    // Range changes cancel any running load first, but the new load starts only if
                    // the worker is already idle.
                    loader_CancelAsync(null, null);
                    if (loader != null && !loader.IsBusy)
                    {
                        gdLoading.Visibility = System.Windows.Visibility.Visible;
                        loader.RunWorkerAsync(new object[] { rblocad.IsChecked, dpStart.SelectedDate.Value, dpEnd.SelectedDate.Value });
                    }
                }
            }
        }
        /// <summary>
        /// 结束日期选择事件
        /// </summary>
        private void dpEnd_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each correction below assigns a date and so raises a date handler again, so the
            // reload happens once the range is valid.
            if (!dpEnd.SelectedDate.HasValue || !dpStart.SelectedDate.HasValue)
                return;
            //结束日期晚于今天时，结束日期设为今天
            if (dpEnd.SelectedDate.Value.Date > DateTime.Now.Date)
            {
                // The reassignment raises this handler again with today's date, which then passes
                // on to the range check.
                dpEnd.SelectedDate = DateTime.Now;
            }
            else if (dpEnd.SelectedDate.Value < dpStart.SelectedDate.Value)
            {
                //结束日期不变，变更开始日期
                dpStart.SelectedDate = dpEnd.SelectedDate.Value.AddDays(-7);
            }
            else
            {
                // Reloads only when the range option is selected; otherwise the new end date is
                // just kept for later queries.
                if ((bool)rbQuantum.IsChecked)
                {
                    loader_CancelAsync(null, null);
                    if (loader != null && !loader.IsBusy)
                    {
                        gdLoading.Visibility = System.Windows.Visibility.Visible;
                        loader.RunWorkerAsync(new object[] { rblocad.IsChecked, dpStart.SelectedDate.Value, dpEnd.SelectedDate.Value });
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
