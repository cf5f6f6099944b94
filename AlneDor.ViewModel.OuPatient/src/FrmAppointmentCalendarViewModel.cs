/*
 * Backs an appointment calendar screen for one doctor or for all doctors. It loads
 * pre-registration records into a per-day dictionary for the calendar and into a flat list for a
 * time range. It also loads web bookings through the web interface, and it cancels, hides,
 * restores or voids `OuHosInfo` records. Init wires the commands, subscribes to the
 * `BookingViewModel` aggregator, takes the doctor from the user profile and starts a background
 * worker that fills the doctor list. `_SelfFrameworkElement` is set by `ControlLoadedExecute` and
 * read by `OpenFrmEditBooking`, so a screen has to load before any editor action. Changes saved in
 * the booking editor come back as a `bool` message that triggers a reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using DrameTix.API.Models;
using OuHosInfo = AlneDor.Model.OuHosInfo;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmAppointmentCalendarViewModel : ViewModelBase
    {
        #region 字段
        /// <summary>
        /// Bound to `LoadPreRegInfo` in `Init`. `SearchBookingByTimeExecute` runs it with
        /// `BeginInvoke` and passes it as the async state, so the callback can recover it and call
        /// `EndInvoke`.
        /// </summary>
        private Action<DateTime, DateTime,string> preRegInfoLoader;
        /// <summary>
        /// Runs `InitInformation` once, started at the end of `Init`. Its completed handler does
        /// nothing.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();
        /// <summary>
        /// 事件聚合器
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmAppointmentCalendarViewModel));

        /// <summary>
        /// Backing field for `TabControlSelectedItem`. The subscriber in `InitSubscribe` reads it
        /// to decide which list to reload.
        /// </summary>
        object _tabControlSelectedItem;

        /// <summary>
        /// 控件
        /// </summary>
        FrameworkElement _SelfFrameworkElement = null;
        /// <summary>
        /// 载入着的日历界面（模块里的与我的预约里的），后载入的在后
        /// </summary>
        readonly List<FrameworkElement> _loadedScreens = new List<FrameworkElement>();

        /// <summary>
        /// Date the calendar centres on. `SelectedDateChangedExecute` loads about a month and a
        /// half around the month of this date.
        /// </summary>
        DateTime _selectDate = DateTime.Now.Date;

        /// <summary>
        /// Date published to the booking editor when the calendar is double-clicked without a
        /// record, so a new booking starts on that day.
        /// </summary>
        DateTime _newRegTimeSelectDate = DateTime.Now.Date;

        /// <summary>
        /// Keys are dates at midnight. Each value is a `List&lt;KeyValuePair&lt;string,
        /// UspPreRegInfoQry&gt;&gt;` keyed by the record's `TimeBegin`.
        /// </summary>
        Dictionary<DateTime, IEnumerable> _dictWorkRecord;
        /// <summary>
        /// 以前预约的病人
        /// </summary>
        List<UspPreRegInfoQry> _lstOutPreRegInfo;
        /// <summary>
        /// 回收站预约病人
        /// </summary>
        List<UspPreRegInfoQry> _lstPreRegInfo;

        /// <summary>
        /// Defaults to today at 00:00:00. `ControlLoadedExecute` resets it on every load.
        /// </summary>
        DateTime _searchSendTime = DateTime.Today; //搜索起始发送时间

        /// <summary>
        /// Defaults to 23:59:59 today, one second before tomorrow's midnight.
        /// `ControlLoadedExecute` resets it on every load.
        /// </summary>
        DateTime _searchEndSendTime = DateTime.Today.AddDays(1).AddSeconds(-1d);//搜索结束发送时间

        /// <summary>
        /// Doctor filter passed to every query. A value of 0 matches the placeholder entry that
        /// `InitInformation` puts first in the doctor list.
        /// </summary>
        int _doctorID;

        /// <summary>
        /// Doctor choices. The entry at index 0 is a placeholder with ID 0, followed by the cached
        /// doctors sorted by name.
        /// </summary>
        List<BsUser> _lstBsDoctor = new List<BsUser>();

        /// <summary>
        /// Web bookings returned by `UserInterface.GetRegInfoByCondition`. It is replaced on each
        /// search.
        /// </summary>
        List<OuHosAllInfo> _lstOuHosAllInfo = new List<OuHosAllInfo>();
        #endregion

        #region 构造方法
        /// <summary>
        /// The constructor only calls `Init`, so the commands, the subscription and the background
        /// load all start when the instance is created.
        /// </summary>
        internal FrmAppointmentCalendarViewModel()
        {
            Init();
        }
        /// <summary>
        /// Runs on the worker thread, so `LstBsDoctor` is assigned from that thread.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            InitInformation();
        }
        /// <summary>
        /// Nothing runs on completion. The doctor list is already set by `bw_DoWork`.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region 方法
        /// <summary>
        /// The delegate is assigned before the worker starts, and `RunWorkerAsync` comes after both
        /// handlers are attached. This way the worker cannot finish before its handlers exist.
        /// </summary>
        private void Init()
        {

            InitCommand();
            bw.WorkerReportsProgress = false;
            bw.WorkerSupportsCancellation = true;
            InitSubscribe();
            DoctorID = UserProfiles.DoctorID;

            preRegInfoLoader = this.LoadPreRegInfo;

            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Every command wraps one private `Execute` method. Most pass the binding parameter
        /// straight through.
        /// </summary>
        protected override void InitCommand()
        {
            SelectedDateChangedCommand = new ViewModelCommand((parameter) =>
            {
                SelectedDateChangedExecute();
            });
            ControlUnloadedCommand = new ViewModelCommand((parameter) =>
            {
                // Only the calendar screen that hosts the editor clears the shared state; when
                // another calendar screen is still loaded (covered by the one leaving), it takes
                // the editor back instead.
                FrameworkElement screen = parameter as FrameworkElement;
                if (screen != null)
                    _loadedScreens.Remove(screen);
                // A null parameter always clears the shared state. A screen only counts when it is
                // the current host. Example: screens A and B load, the list is [A, B] and B hosts
                // the editor. When B unloads, the list becomes [A] and A becomes the host, so
                // nothing is cleared.
                if (parameter == null || parameter == _SelfFrameworkElement)
                {
                    if (screen != null && _loadedScreens.Count > 0)
                        _SelfFrameworkElement = _loadedScreens[_loadedScreens.Count - 1];
                    else
                        ControlUnloadedExecute();
                }
            });

            // The parameter is the loaded screen element. It becomes the editor host only if it is
            // visible.
            ControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                ControlLoadedExecute(parameter);
            });
            TabSelectionChangedCommand = new ViewModelCommand((parameter) =>
            {
                TabSelectionChangedExecute(parameter);
            });

            // The parameter, if any, is used as the search word for the appointment list.
            SearchBookingByTimeCommand = new ViewModelCommand((parameter) =>
            {
                SearchBookingByTimeExecute(parameter);
            });

            CalendarRefreshClickCommand = new ViewModelCommand((parameter) =>
            {
                CalendarRefreshClickExecute();
            });
            DataGridMouseDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                DataGridMouseDoubleClickExecute(parameter);
            });

            CalendarMouseDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                CalendarMouseDoubleClickExecute(parameter);
            });
            // A `DateTime` parameter starts a new booking on that day. Any other parameter starts
            // a blank booking.
            CalendarNewAddPaitentCommand = new ViewModelCommand((parameter) =>
            {
                CalendarNewAddPaitentExecute(parameter);
            });
            SearchBookingByOtherWayCommand = new ViewModelCommand((parameter) =>
            {
                SearchBookingByOtherWayExecute(parameter);
            });
            CancelBookingCommand = new ViewModelCommand((parameter) =>
            {
                CancelBookingExecute(parameter);
            });

            OpenPatientInfoCommand = new ViewModelCommand((parameter) =>
            {
                OpenPatientInfoExecute(parameter);
            });

            SendShortMessageCommand = new ViewModelCommand((paramater) =>
            {
                SendShortMessageExecute(paramater);
            });

            SendWeChatCommand = new ViewModelCommand((paramater) =>
            {
                SendWeChatExecute(paramater);
            });
            DelectNewPatientCommand = new ViewModelCommand((parameter) =>
            {
                DelectNewPatientExecute(parameter);
            });
            // The parameter is ignored. The recycle-bin list always reloads for the current
            // doctor.
            LoadOutPreRegInfoCommand = new ViewModelCommand((parameter) =>
            {
                LoadOutPreRegInfoExecute();
            });
            RestoreOutPreRegInfoCommand = new ViewModelCommand((parameter) =>
            {
                RestoreOutPreRegInfoExecute(parameter);
            });
            DelectOutPreRegInfoCommand = new ViewModelCommand((parameter) =>
            {
                DelectOutPreRegInfoExecute(parameter);
            });
            DelectAllOutPreRegInfoCommand = new ViewModelCommand((parameter) =>
            {
                DelectAllOutPreRegInfoExecute(parameter);
            });
        }


        /// <summary>
        /// Reads active users whose `IsRecipe` is true from the local cache, sorts them by name and
        /// puts a placeholder with ID 0 in front. Because the placeholder has ID 0, `DoctorID` 0
        /// selects it.
        /// </summary>
        private void InitInformation()
        {
            var lstDoctor = UtilsLocCache.GetCache<BsUser>(t => t.IsActive && t.IsRecipe, true).OrderBy(t => t.Name).ToList();
            lstDoctor.Insert(0, new BsUser { ID = 0, Name = "全部" });
            // The list is set as a deep copy so the screen does not hold the list objects
            // that came from the cache.
            LstBsDoctor = lstDoctor.DeepClone() as List<BsUser>;

        }

        /// <summary>
        /// Subscribes on the aggregator keyed by `BookingViewModel`, which is the channel the
        /// booking editor publishes its `bool` message on.
        /// </summary>
        private void InitSubscribe()
        {

            IEventAggregator eventAgg = AggregateMediator.Instance.GetEventAggregator(typeof(BookingViewModel));

            // When the booking editor publishes true, the open tab is reloaded so saved changes
            // show; the nurse calendar has no tabs (nor a 预约日历 closed earlier a shown one), so
            // its list is reloaded too. This needs the tab header to be a TextBlock.
            eventAgg.Subscribe<bool>(this, (isNewSearch) =>
            {
                var tabSelectedItem = TabControlSelectedItem as TabItem;
                // When there is no tab item, or the tab item is hidden, the appointment list
                // reloads.
                if (isNewSearch && (tabSelectedItem == null || !tabSelectedItem.IsVisible))
                    SearchBookingByTimeExecute(null);
                // This check is separate from the one above. A tab that is loaded but not visible
                // therefore also runs the reload chosen by its header.
                if (isNewSearch && tabSelectedItem != null && tabSelectedItem.IsLoaded)
                {
                    var tabItemName = (tabSelectedItem.Header as TextBlock).Text;
                    switch (tabItemName)
                    {
                        case "预约日历":
                            SelectedDateChangedExecute();
                            break;
                        case "预约列表":
                            SearchBookingByTimeExecute(null);
                            break;
                        case "网站(手机APP)预约列表":
                            SearchBookingByOtherWayExecute(null);
                            break;
                    }
                }
            });
        }
        #endregion

        #region 属性
        /// <summary>
        /// Setting a `TabItem` reloads the data for that tab, chosen by the header text. Any other
        /// value is only stored.
        /// </summary>
        public object TabControlSelectedItem
        {
            get
            {
                return _tabControlSelectedItem;
            }
            set
            {
                if (value != null && value is TabItem)
                {
                    var tabSelectedItem = value as TabItem;
                    var tabItemName = (tabSelectedItem.Header as TextBlock).Text;
                    switch (tabItemName)
                    {
                        case "预约日历":
                            SelectedDateChangedExecute();
                            break;
                        case "预约列表":
                            SearchBookingByTimeExecute(null);
                            break;
                        case "网站(手机APP)预约列表":
                            SearchBookingByOtherWayExecute(null);
                            break;
                    }
                }
                // The value is stored after the reload, so while the reload runs the getter still
                // returns the previous item.
                SetProperty(ref _tabControlSelectedItem, value);
            }
        }

        /// <summary>
        /// If this is `DateTime.MinValue` when a reload starts, `SelectedDateChangedExecute`
        /// replaces it with the server time.
        /// </summary>
        public DateTime SelectDate
        {
            get
            {
                return _selectDate;
            }
            set
            {
                SetProperty(ref _selectDate, value);
            }
        }

        public DateTime NewRegTimeSelectDate
        {
            get
            {
                return _newRegTimeSelectDate;
            }
            set
            {
                SetProperty(ref _newRegTimeSelectDate, value);
            }
        }

        /// <summary>
        /// Each reload assigns a new dictionary instead of changing this one, so the setter always
        /// receives a new reference.
        /// </summary>
        public Dictionary<DateTime, IEnumerable> DictWorkRecord
        {
            get
            {
                return _dictWorkRecord;
            }
            set
            {
                SetProperty(ref _dictWorkRecord, value);
            }
        }

        /// <summary>
        /// Recycle-bin records, newest hide time first. They are filled by
        /// `LoadOutPreRegInfoExecute`.
        /// </summary>
        public List<UspPreRegInfoQry> LstOutPreRegInfo
        {
            get
            {
                return _lstOutPreRegInfo;
            }
            set
            {
                SetProperty(ref _lstOutPreRegInfo, value);
            }
        }

        /// <summary>
        /// Filled by `LoadPreRegInfo` on a thread-pool thread and set to null by
        /// `ControlUnloadedExecute`.
        /// </summary>
        public List<UspPreRegInfoQry> LstPreRegInfo
        {
            get
            {
                return _lstPreRegInfo;
            }
            set
            {
                SetProperty(ref _lstPreRegInfo, value, false);
            }
        }

        public DateTime SearchSendTime
        {
            get
            {
                return _searchSendTime;
            }
            set
            {
                SetProperty(ref _searchSendTime, value);
            }
        }

        public DateTime SearchEndSendTime
        {
            get
            {
                return _searchEndSendTime;
            }
            set
            {
                SetProperty(ref _searchEndSendTime, value);
            }
        }

        /// <summary>
        /// Used by the calendar, list, recycle-bin and web-booking queries. `Init` sets it from
        /// `UserProfiles.DoctorID`.
        /// </summary>
        public int DoctorID
        {
            get
            {
                return _doctorID;
            }
            set
            {
                SetProperty(ref _doctorID, value, false);
            }
        }

        public List<BsUser> LstBsDoctor
        {
            get
            {
                return _lstBsDoctor;
            }
            set
            {
                SetProperty(ref _lstBsDoctor, value, false);
            }
        }

        public List<OuHosAllInfo> LstOuHosAllInfo
        {
            get
            {
                return _lstOuHosAllInfo;
            }
            set
            {
                SetProperty(ref _lstOuHosAllInfo, value, false);
            }
        }
        #endregion

        #region 命令属性

        /// <summary>
        /// Each command property is assigned once in `InitCommand`. The private setters keep views
        /// from replacing them.
        /// </summary>
        public ICommand SelectedDateChangedCommand
        {
            get;
            private set;
        }

        public ICommand ControlUnloadedCommand
        {
            get;
            private set;
        }

        public ICommand ControlLoadedCommand
        {
            get;
            private set;
        }

        public ICommand TabSelectionChangedCommand
        {
            get;
            private set;
        }

        public ICommand SearchBookingByTimeCommand
        {
            get;
            private set;
        }

        public ICommand CalendarRefreshClickCommand
        {
            get;
            private set;
        }

        public ICommand DataGridMouseDoubleClickCommand
        {
            get;
            private set;
        }

        public ICommand CalendarMouseDoubleClickCommand
        {
            get;
            private set;
        }

        public ICommand CalendarNewAddPaitentCommand
        {
            get;
            private set;
        }

        public ICommand SearchBookingByOtherWayCommand
        {
            get;
            private set;
        }

        public ICommand CancelBookingCommand
        {
            get;
            private set;
        }

        public ICommand OpenPatientInfoCommand
        {
            get;
            private set;
        }

        public ICommand SendShortMessageCommand
        {
            get;
            private set;
        }

        public ICommand SendWeChatCommand
        {
            get;
            private set;
        }

        public ICommand DelectNewPatientCommand
        {
            get;
            private set;
        }

        public ICommand LoadOutPreRegInfoCommand
        {
            get;
            private set;
        }

        public ICommand RestoreOutPreRegInfoCommand
        {
            get;
            private set;
        }

        public ICommand DelectOutPreRegInfoCommand
        {
            get;
            private set;
        }

        public ICommand DelectAllOutPreRegInfoCommand
        {
            get;
            private set;
        }
        #endregion

        #region 命令

        /// <summary>
        /// Handles two record types: a local pre-registration and a web booking. The server clock,
        /// not the local one, decides whether a booking is past.
        /// </summary>
        private void CancelBookingExecute(object parameter)
        {
            if (parameter == null) return;
            DateTime tempTime = DBClientService.GetServerTime();
            
            if (parameter is UspPreRegInfoQry)
            {
                var preRegInfo = parameter as UspPreRegInfoQry;

                // Only dates are compared. A booking dated yesterday is refused, while one earlier
                // today can still be cancelled.
                if (preRegInfo.PreRegTime.Date < tempTime.Date)
                {
                    FrmMessageRemind.Show("该预约信息已过期不允许取消！", "系统提示");
                    return;
                }
                // A local booking that has already been registered is refused before the record is
                // loaded.
                if(preRegInfo.IsReg)
                {
                    FrmMessageRemind.Show("该病人已挂号不允许取消！", "系统提示");
                    return;
                }

                // Loads the stored record by the row's ID and marks it cancelled with the server
                // time and the current user, then saves it.
                OuHosInfo regInfo = DBClientService.GetModelByID<OuHosInfo>(preRegInfo.ID);
                regInfo.CancelTime = tempTime;
                regInfo.CancelOperId = UserProfiles.UserID;
                regInfo.IsCancel = 1;
                var result = DBClientService.Update(regInfo);
                if (result)
                {
                    FrmMessageRemind.Show("取消成功！", "系统提示");
                    //重新加载列表
                    this.SearchBookingByTimeCommand.Execute(null);
                }
                else 
                    FrmMessageRemind.Show("取消失败！", "系统提示");
            }
            else if (parameter is OuHosAllInfo)
            {
                // A web booking is cancelled through the web interface by its `Id`. An `ErrorCode`
                // of 0 counts as success, and any other code shows `ErrorMsg`.
                var preRegInfo = parameter as OuHosAllInfo;
                if (preRegInfo.RegTime.Date < tempTime.Date)
                {
                    FrmMessageRemind.Show("该预约信息已过期不允许取消！", "系统提示");
                    return;
                }

                //取消网络挂号的预约数据
                UserInterface uInterface = new UserInterface();
                ReturnValue rValue = uInterface.CancelReservation(preRegInfo.Id);

                if (rValue.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("取消成功！", "系统提示");
                    //重新加载列表
                    this.SearchBookingByOtherWayCommand.Execute(null);
                }
                else
                    FrmMessageRemind.Show(string.Format("取消失败！错误信息：{0}", rValue.ErrorMsg), "系统提示");
            }
        }
        /// <summary>
        /// Runs only when the system setting `IsEnableWebInterface` is "1". Otherwise
        /// `LstOuHosAllInfo` keeps its previous contents.
        /// </summary>
        private void SearchBookingByOtherWayExecute(object parameter)
        {
            string searchWord = "";
            if (parameter != null)
                searchWord = parameter.ToString();
            if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
            {
                string userId = "";
                // Maps `DoctorID` to the doctor's `ThirdUserCode`. When no doctor in the list has
                // that ID, `userId` stays empty.
                var tempUser = LstBsDoctor.Find(t => t.ID == DoctorID);
                if (tempUser != null)
                {
                    userId = tempUser.ThirdUserCode;
                }
                UserInterface uInterface = new UserInterface();
                // The dates go out as culture-formatted short date strings, so any time of day in
                // `SearchSendTime` or `SearchEndSendTime` is dropped.
                LstOuHosAllInfo = uInterface.GetRegInfoByCondition(SearchSendTime.ToShortDateString(), SearchEndSendTime.ToShortDateString(), userId, searchWord);
            }
        }

        /// <summary>
        /// 打开病人预约管理界面
        /// </summary>
        private void OpenFrmEditBooking()
        {
            //添加到消息界面进行显示
            object obj = _SelfFrameworkElement.FindName("LayoutRootContent");
            // Looks for the `LayoutRootContent` panel in the hosting screen. If a child whose type
            // name or full name is `FrmEditBooking` already exists, it is shown again; otherwise a
            // new one is created and added. This keeps to one editor per panel. If the named
            // element is not a `Panel`, nothing opens.
            string frmName = "FrmEditBooking";
            //添加到消息界面进行显示
            if (obj is Panel)
            {
                Panel tempPanel = obj as Panel;
                bool flag = true;
                foreach (UIElement item in tempPanel.Children)
                {
                    //如果已经存在,则显示
                    if (item.GetType().Name == frmName || item.GetType().FullName == frmName)
                    {
                        item.Visibility = Visibility.Visible;
                        flag = false;
                        break;
                    }
                }
                
                // Still true only when no child matched, so a new editor is requested.
                if (flag)
                {
                    FrameworkElement temp = RoleModuleTreeHelper.SelectFrameworkElement(frmName);
                    //打开新的窗体显示
                    if (temp != null)
                    {
                        tempPanel.Children.Add(temp);
                    }

                }
            }
        }

        /// <summary>
        /// Past bookings cannot be edited. Otherwise the editor opens and the record ID is
        /// published on this view model's aggregator, with no target type given.
        /// </summary>
        private void DataGridMouseDoubleClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if ((parameter as UspPreRegInfoQry).PreRegTime < DBClientService.GetServerTime().Date)
                {
                    FrmMessageRemind.Show("该预约信息已过期不允许修改！", "系统提示");
                }
                else
                {
                    OpenFrmEditBooking();
                    SelfEventAggregator.Publish<int>((parameter as UspPreRegInfoQry).ID);
                }

            }
        }
        /// <summary>
        /// A null parameter means the calendar was double-clicked on empty space. In that case a
        /// new booking starts on `NewRegTimeSelectDate`.
        /// </summary>
        private void CalendarMouseDoubleClickExecute(object parameter)
        {

            if (parameter != null) //修改预约
            {
                // `PreRegTime` before today's server midnight counts as past. A booking at any
                // time today can still be edited.
                if ((parameter as UspPreRegInfoQry).PreRegTime < DBClientService.GetServerTime().Date)
                {
                    FrmMessageRemind.Show("该预约信息已过期不允许修改！", "系统提示");
                }
                else
                {
                    OpenFrmEditBooking();
                    // The ID goes to `BookingViewModel` after `OpenFrmEditBooking` has shown or
                    // created the editor.
                    SelfEventAggregator.Publish<int>((parameter as UspPreRegInfoQry).ID, typeof(BookingViewModel));
                }


            }
            else //新增
            {
                OpenFrmEditBooking();
                SelfEventAggregator.Publish<DateTime>(NewRegTimeSelectDate, typeof(BookingViewModel));
            }
        }
        private void CalendarNewAddPaitentExecute(object parameter)
        {
            OpenFrmEditBooking();
            // 双击日历某日：以该日新增预约；"新增预约"按钮不带日期，为空白预约
            if (parameter is DateTime)
            {
                SelfEventAggregator.Publish<DateTime>((DateTime)parameter, typeof(BookingViewModel));
                return;
            }
            // An ID of 0 is published for the blank booking.
            SelfEventAggregator.Publish<int>(0, typeof(BookingViewModel));
        }
        /// <summary>
        /// Rebuilds the calendar dictionary for a window that spans the selected month plus some
        /// margin. Example: for the 15th of a 31-day month that follows a 30-day month, `startDate`
        /// is the 1st minus 10 days, the 21st of the previous month. One month later minus a day is
        /// the 20th, plus 23:59 and 30 days gives the 19th of the next month at 23:59.
        /// </summary>
        private void SelectedDateChangedExecute()
        {

            if (SelectDate == DateTime.MinValue)
                SelectDate = DBClientService.GetServerTime();
            DateTime currSelectTime = SelectDate;
            DateTime startDate = currSelectTime.AddDays(1 - currSelectTime.Day);
            startDate = startDate.AddDays(-10);
            DateTime endDate = startDate.AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59).AddDays(30);

            List<UspPreRegInfoQry> lstPreRegInfo = OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(DoctorID, startDate, endDate);

            // Records are sorted by date and then by start time, so each day's list comes out in
            // start order.
            lstPreRegInfo = lstPreRegInfo.OrderBy(t=>t.PreRegTime).ThenBy(t=>t.TimeBegin).ToList();
            Dictionary<DateTime, IEnumerable> _dictWorkRecord = new Dictionary<DateTime, IEnumerable>();
            foreach (UspPreRegInfoQry preRegInfo in lstPreRegInfo)
            {
                // Records are grouped by the date part of `PreRegTime`. Several records can share
                // a `TimeBegin` key because each day's value is a list, not a dictionary.
                if (!_dictWorkRecord.Keys.Contains(preRegInfo.PreRegTime.Date))
                {
                    _dictWorkRecord.Add(preRegInfo.PreRegTime.Date, new List<KeyValuePair<string, UspPreRegInfoQry>>());
                }
                (_dictWorkRecord.FirstOrDefault(d => d.Key.Date == preRegInfo.PreRegTime.Date).Value as List<KeyValuePair<string, UspPreRegInfoQry>>).Add(new KeyValuePair<string, UspPreRegInfoQry>(preRegInfo.TimeBegin, preRegInfo));
            }
            // Assigning the new dictionary through the property publishes the whole rebuilt
            // calendar at once.
            DictWorkRecord = _dictWorkRecord;
        }

        private void ControlLoadedExecute(object parameter)
        {
            // The two calendar screens share this view model; only the one shown hosts the editor.
            if (parameter is FrameworkElement && (parameter as FrameworkElement).IsVisible)
            {
                _SelfFrameworkElement = parameter as FrameworkElement;
                // Removing before adding keeps each screen in the list once and puts the latest
                // one at the end. The unload command takes the end of the list as the fallback
                // host.
                _loadedScreens.Remove(_SelfFrameworkElement);
                _loadedScreens.Add(_SelfFrameworkElement);
            }
            // Every load resets the list search to today and reloads the recycle bin for the
            // current doctor.
            SearchSendTime = DateTime.Today;
            SearchEndSendTime = DateTime.Today.AddDays(1).AddSeconds(-1d);
            LoadOutPreRegInfoExecute();
        }
        /// <summary>
        /// After this runs, `OpenFrmEditBooking` needs a new screen load before it can find a host.
        /// </summary>
        private void ControlUnloadedExecute()
        {
            LstPreRegInfo = null;
            _SelfFrameworkElement = null;
        }

        /// <summary>
        /// Reads the header with `ToString()` and reloads the matching list. The "预约日历" case does
        /// nothing here.
        /// </summary>
        private void TabSelectionChangedExecute(object parameter)
        {
            if (parameter != null && parameter is TabControl)
            {
                var tabControl = parameter as TabControl;
                var tabItemName = (tabControl.SelectedItem as TabItem).Header.ToString();
                switch (tabItemName)
                {
                    case "预约日历":

                        break;
                    case "预约列表":
                        SearchBookingByTimeExecute(null);
                        break;
                    case "网站(手机APP)预约列表":
                        SearchBookingByOtherWayExecute(null);
                        break;
                }
            }
        }
        /// <summary>
        /// The search covers whole days: the start date at 00:00:00 to the end date at 23:59:59.
        /// Example: a start of 14:30 today becomes 00:00 today. A start left at `DateTime.MinValue`
        /// fails the check and shows a message instead.
        /// </summary>
        private void SearchBookingByTimeExecute(object parameter)
        {
            string searchWord = string.Empty;
            if (parameter != null)
            {
                searchWord = parameter.ToString().Trim();
            }
            DateTime searchSendTime = this.SearchSendTime.Date;
            DateTime endSearchSendTime = this.SearchEndSendTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            if (searchSendTime > DateTime.MinValue && endSearchSendTime > DateTime.MinValue)
            {
                // Loads the list on a thread-pool thread through the delegate's BeginInvoke, so
                // the screen stays responsive. LstPreRegInfo is then set from that thread, and the
                // completion callback ends the call and reports any error.
                preRegInfoLoader.BeginInvoke(searchSendTime, endSearchSendTime, searchWord, ar =>
                {
                    try
                    {
                        ((Action<DateTime, DateTime, string>)ar.AsyncState).EndInvoke(ar);
                    }
                    catch (Exception ex)
                    {
                        // The callback runs on a thread-pool thread, so the error message is sent
                        // to the UI dispatcher.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => FrmMessageRemind.Show(ex.Message, "系统提示")));
                    }
                }, preRegInfoLoader);
            }
            else
            {
                FrmMessageRemind.Show("请输入正确的开始时间和结束时间！", "系统提示");
            }
        }

        /// <summary>
        /// Loads the patient by the row's `PatID` and fills `uspHisOuPatientQry` with `PatId` and
        /// `ID` both set to the patient ID. It then creates `FrmPatientAllInfo_2` by reflection
        /// with that object as the only constructor argument and shows it without blocking. If the
        /// patient is not found, nothing opens.
        /// </summary>
        private void OpenPatientInfoExecute(object parameter)
        {
            if (parameter as UspPreRegInfoQry != null)
            {
                var patInfo = DBClientService.GetModelByID<BsPatient>((parameter as UspPreRegInfoQry).PatID);
                if (patInfo != null)
                {
                    uspHisOuPatientQry patInfo2 = new uspHisOuPatientQry()
                    {
                        PatId = patInfo.ID,
                        CardNo = patInfo.CardNo,
                        ID = patInfo.ID,
                        Sex = patInfo.Sex,
                        PatientName = patInfo.Name,
                        Age = patInfo.Age,
                        AgeString = patInfo.Age + "岁",
                        PatTypeName = "自费病人",
                        Comments = "",
                        CnBookingPurpose = "",
                        Mobile=patInfo.MobileOrPhone
                    };
                    object[] param = new object[] { patInfo2 };
                    Window tempWindow = (Window)Assembly.Load("AlneDor.Client.OuPatient").CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, BindingFlags.Default, null, param, null, null);
                    tempWindow.Show();
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！", "提示");
            }
        }

        /// <summary>
        /// SMS and WeChat both need the system setting `IsEnableWebInterface` to be "1". If it is
        /// not, a message is shown and false is returned.
        /// </summary>
        private bool SendMessageCheck()
        {
            bool result = true;
            if (Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                result = false;
            }
            return result;
        }


        private void SendShortMessageExecute(object parameter)
        {
            if (!SendMessageCheck())
                return;
            //短信提醒                
            if (parameter as UspPreRegInfoQry != null)
            {
                Window tempWindow = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", true);//短信提醒 专用
                if (tempWindow != null)
                {
                    // The record is published before `ShowDialog`, because `ShowDialog` blocks
                    // until the window closes.
                    SelfEventAggregator.Publish<object>(parameter, typeof(FrmSendMessageAndAegisViewModel));
                    tempWindow.ShowDialog();
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人，再发送短信！", "提示");
            }
        }

        private void SendWeChatExecute(object obj)
        {
            if (!SendMessageCheck())
                return;
            //微信发送
            if (obj is UspPreRegInfoQry)
            {
                UspPreRegInfoQry info = obj as UspPreRegInfoQry;
                // The patient's record is checked only when the row is not flagged as bound. If
                // the web interface returns "0", the patient is marked bound and saved, and the
                // window opens. Any other reply stops with a message.
                if (!info.IsWebBinding)//如果没绑定
                {
                    var m = DBClientService.GetModelByID<BsPatient>(info.PatID);
                    if (!m.IsWebBinding)
                    {
                        // Without a `WebUserCode` the binding check cannot be made, so the action
                        // stops here.
                        if (string.IsNullOrWhiteSpace(m.WebUserCode))
                        {
                            FrmMessageRemind.Show("请先正确填写该病人基本信息的手机号码！");
                            return;
                        }
                        UserInterface uInterface = new UserInterface();
                        ReturnValue rValue = uInterface.WxIsBinding(m.WebUserCode);//检测绑定状态
                        if (rValue.ErrorCode != 0)
                        {
                            FrmMessageRemind.Show(rValue.ErrorMsg);
                            return;
                        }
                        if (rValue.Returns.ToString().Trim() == "0")
                        {
                            m.IsWebBinding = true;
                            DBClientService.Update(m); //改变绑定状态
                        }
                        else
                        {
                            FrmMessageRemind.Show("检测结果：该病人没关注诊所微信公众号！");
                            return;
                        }
                    }
                }

                // A parameter that is not a `UspPreRegInfoQry` skips everything and nothing opens.
                Window tempWindow = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", false);
                if (tempWindow != null)
                {
                    SelfEventAggregator.Publish<object>(obj, typeof(FrmSendMessageAndAegisViewModel));
                    tempWindow.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Refreshing reloads the calendar dictionary for the current `SelectDate` and `DoctorID`.
        /// </summary>
        private void CalendarRefreshClickExecute()
        {
            SelectedDateChangedExecute();
        }

        /// <summary>
        /// Past bookings are refused. Otherwise the record and the server time are read before a
        /// dialog asks how to remove the booking. `FrmDelectMessage.ReturnMessage` then picks the
        /// action: "1" hides the booking into the recycle bin, "2" voids it by setting the cancel
        /// fields.
        /// </summary>
        private void DelectNewPatientExecute(object obj)
        {
            if (obj == null) return;
            if (obj is UspPreRegInfoQry)
            {
                UspPreRegInfoQry preRegInfo = obj as UspPreRegInfoQry;
                if (preRegInfo.PreRegTime < DBClientService.GetServerTime().Date)
                {
                    FrmMessageRemind.Show("该预约信息已过期不允许取消预约！", "系统提示");
                }
                else
                {
                    OuHosInfo info = DBClientService.GetModelByID<OuHosInfo>(preRegInfo.ID);
                    DateTime currTime = DBClientService.GetServerTime();
                    var result = FrmDelectMessage.ShowDialog(string.Format("确定删除病人【{0}】{1}【{2}】此次预约记录？", preRegInfo.PatName, Environment.NewLine, preRegInfo.PreRegTime.ToString("yyyy-MM-dd")), "系统提示", false);
                    if (result == true)
                    {
                        //逻辑删除
                        if (FrmDelectMessage.ReturnMessage == "1")
                        {

                            info.IsHide = true;
                            info.HideOperID = UserProfiles.UserID;
                            info.HideOperTime = currTime;
                            if (DBClientService.Update(info))
                            {
                                FrmMessageRemind.Show("取消预约成功！");
                                SelectedDateChangedExecute();
                                // After hiding, the calendar, the list and the recycle bin all
                                // reload so the row moves into the bin.
                                this.SearchBookingByTimeCommand.Execute(null);
                                LoadOutPreRegInfoExecute();
                            }
                            else
                            {
                                FrmMessageRemind.Show("取消预约失败请重试");
                            }
                        }
                        //作废
                        if (FrmDelectMessage.ReturnMessage == "2")
                        {

                            info.IsCancel = 1;
                            info.CancelTime = currTime;
                            info.CancelOperId = UserProfiles.UserID;
                            if (DBClientService.Update(info))
                            {
                                FrmMessageRemind.Show("作废成功！");
                                // Voiding reloads the calendar and the list, but not the recycle
                                // bin.
                                SelectedDateChangedExecute();
                                this.SearchBookingByTimeCommand.Execute(null);
                            }
                            else
                            {
                                FrmMessageRemind.Show("作废失败！");
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reverses the hide: `IsHide` is cleared, the operator becomes 0 and the hide time becomes
        /// `DateTime.MinValue`. The calendar and the recycle bin then reload, so the booking
        /// reappears on its day.
        /// </summary>
        private void RestoreOutPreRegInfoExecute(object param)
        {
            var preRegInfo = param as UspPreRegInfoQry;
            if (preRegInfo == null) return;
            OuHosInfo info = DBClientService.GetModelByID<OuHosInfo>(preRegInfo.ID);
            info.IsHide = false;
            info.HideOperID = 0;
            info.HideOperTime = DateTime.MinValue;
            if (DBClientService.Update(info))
            {
                FrmMessageRemind.Show("还原预约成功！");
                SelectedDateChangedExecute();
                LoadOutPreRegInfoExecute();
            }
            else
            {
                FrmMessageRemind.Show("还原预约失败请重试");
            }
        }
        private void DelectOutPreRegInfoExecute(object param)
        {
            var preRegInfo = param as UspPreRegInfoQry;
            if (preRegInfo == null) return;
            var isok = FrmMessageBox.ShowDialog("确认要彻底删除吗？", "提示");
            // Only an explicit false stops here. True and null both go on to the update.
            if (!isok.GetValueOrDefault() && isok != null) return;
            OuHosInfo info = DBClientService.GetModelByID<OuHosInfo>(preRegInfo.ID);
            DateTime currTime = DBClientService.GetServerTime();
            // Removal from the bin sets the cancel fields and leaves `IsHide` as it is. Afterwards
            // only the bin list reloads.
            info.IsCancel = 1;
            info.CancelTime = currTime;
            info.CancelOperId = UserProfiles.UserID;
            if (DBClientService.Update(info))
            {
                FrmMessageRemind.Show("删除成功！");
                LoadOutPreRegInfoExecute();
            }
            else
            {
                FrmMessageRemind.Show("删除失败请重试！");
            }
        }
        private void DelectAllOutPreRegInfoExecute(object param)
        {
            var isok = FrmMessageBox.ShowDialog("确认要清空预约回收站的病人吗？", "提示");
            if (!isok.GetValueOrDefault() && isok != null) return;
            // After confirmation, nothing is sent when the bin list is empty. The server-side
            // clear then runs with the current user's ID.
            if (!(LstOutPreRegInfo.Count > 0)) return;
            var isAllOk = OuClinicDiagnosis.ClearOutPreRegInfo(UserProfiles.UserID);
            if (isAllOk)
            {
                FrmMessageRemind.Show("全部清空成功！");
                LoadOutPreRegInfoExecute();
            }
            else
            {
                FrmMessageRemind.Show("全部清空失败请重试！");
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread through `preRegInfoLoader`. With a search word, a row is
        /// kept when its name contains the word or its mobile or card number equals it exactly.
        /// Rows are sorted by date, start time and operation time.
        /// </summary>
        private void LoadPreRegInfo(DateTime st, DateTime et,string condition)
        {
            List<UspPreRegInfoQry> lstTemp = OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(DoctorID, st, et);
            if (condition.Trim() != string.Empty)
                LstPreRegInfo = lstTemp.FindAll(t => t.PatName.Contains(condition) || t.Mobile == condition || t.PatCardNo == condition).OrderBy(t => t.PreRegTime).ThenBy(t=>t.TimeBegin).ThenBy(t=>t.OperTime).ToList();
            else
                LstPreRegInfo = lstTemp.OrderBy(t => t.PreRegTime).ThenBy(t => t.TimeBegin).ThenBy(t => t.OperTime).ToList();
        }

        private void LoadOutPreRegInfoExecute()
        {
            // Loads hidden bookings from `DateTime.MinValue` up to today's local midnight and
            // lists the most recently hidden first.
            List<UspPreRegInfoQry> lstTemp = OuClinicDiagnosis.GetOutPreRegInfoByDoctorIDTime(DoctorID, DateTime.MinValue, DateTime.Now.Date);
            LstOutPreRegInfo = lstTemp.OrderByDescending(t => t.HideOperTime).ToList();
        }
        #endregion
    }
}
