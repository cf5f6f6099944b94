using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊排班：构造、字段、属性、命令，各页（0 医生排班、1 专科周排班、2 护士排班、3 咨询师排班）的加载，
    /// 按周排班生成一个月的日排班，护士与咨询师排班的编辑
    /// </summary>
    public partial class SchedulingViewModel
    {
        #region 字段
        private Dictionary<DateTime, IEnumerable> _dictOuDaySchedule = new Dictionary<DateTime, IEnumerable>();
        private Dictionary<DateTime, IEnumerable> _dictNurseSchedule = new Dictionary<DateTime, IEnumerable>();
        private Dictionary<string, object> _roomFilters = new Dictionary<string, object>();
        private LocationSchedule _selectedLocationSchedule;
        private double _progressBarValue;
        private DateTime _adviserScheduleMonth;
        private int _adviserId;
        private Dictionary<DateTime, IEnumerable> _dictAdviserScheduleList = new Dictionary<DateTime, IEnumerable>();
        private ObservableCollection<BsUser> _adviserList = new ObservableCollection<BsUser>();
        private List<BsUser> _currentAdviserList = new List<BsUser>();
        private DateTime _adviserScheduleDate;
        private ObservableCollection<OuAdviserSchedule> _adviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>();
        private bool _canAdvPaste;

        /// <summary>加载当前页的排班（参数为页序号，缺省为当前页）</summary>
        private BackgroundWorker bw;
        /// <summary>按周排班生成一个月的日排班</summary>
        private BackgroundWorker bwGenerateSchedule;

        private int _tabSelectedIndex;
        private int _locationId;
        private DateTime _selectDate;
        private int _doctorId;
        private int _weekDay;
        private bool _isCopy;
        private OuDaySchedule _currentOuDayScheduleInfo;
        private BsDocRegType _bsDocRegTypeInfo;
        private OuDaySchedule _currentNursesScheduleInfo;
        private List<BsRegSpanSub> _lstBsRegSpanSub = new List<BsRegSpanSub>();
        private List<OuDayScheduleDtl> _lstOuDayScheduleDtl = new List<OuDayScheduleDtl>();
        private List<OuDocSpanSub> _lstOuDocSpanSub = new List<OuDocSpanSub>();
        private List<BsUser> _lstBsDoctor = new List<BsUser>();
        private List<BsUser> _lstBsNurses = new List<BsUser>();
        private List<BsUser> _lstCurrentBsNurses = new List<BsUser>();
        private List<BsRegTimeSpan> _lstBsRegTimeSpan = new List<BsRegTimeSpan>();
        private List<BsLocation> _lstBsLocation = new List<BsLocation>();
        private List<BsDiagRoom> _lstBsDiagRoom = new List<BsDiagRoom>();
        private List<BsLocation> _lstNursesLocation = new List<BsLocation>();
        private List<BsRegTimeSpan> _lstNursesTimeSpan = new List<BsRegTimeSpan>();
        private List<BsRegType> _lstBsRegType = new List<BsRegType>();
        private List<EnumStruct> _lstWeekDay = new List<EnumStruct>();
        private List<uspOuDayScheduleQry> _lstDoctorsDaySchedule = new List<uspOuDayScheduleQry>();
        private List<uspBsDocRegTypeQry> _lstWeekDaySchedule = new List<uspBsDocRegTypeQry>();
        private List<LocationSchedule> _lstLocationSchedule = new List<LocationSchedule>();
        private List<OuDaySchedule> _lstOuDaySchedule = new List<OuDaySchedule>();
        private List<OuDaySchedule> _lstNursesOuDaySchedule = new List<OuDaySchedule>();
        private ICommand _timeSpanIdSelectChangeCommand;
        #endregion

        #region 构造
        public SchedulingViewModel()
        {
            DateTime today = DBClientService.GetServerTime().Date;
            _selectDate = today;
            _locationId = UserProfiles.LocationID;
            _adviserScheduleMonth = today;
            _adviserScheduleDate = today;
            _currentOuDayScheduleInfo = new OuDaySchedule { ScheduleDate = today };
            _bsDocRegTypeInfo = new BsDocRegType { LocationId = _locationId, WeekDay = Convert.ToInt32(today.DayOfWeek) };
            _weekDay = _bsDocRegTypeInfo.WeekDay;
            _currentNursesScheduleInfo = new OuDaySchedule { ScheduleDate = today, LocationId = _locationId };

            bw = new BackgroundWorker();
            bw.DoWork += LoadSchedule_DoWork;
            bw.RunWorkerCompleted += LoadSchedule_Completed;

            bwGenerateSchedule = new BackgroundWorker { WorkerReportsProgress = true };
            bwGenerateSchedule.DoWork += GenerateSchedule_DoWork;
            bwGenerateSchedule.ProgressChanged += (s, e) => ProgressBarValue = e.ProgressPercentage;
            bwGenerateSchedule.RunWorkerCompleted += GenerateSchedule_Completed;

            InitCommand();
            InitComboBox();
            GetSchedule();
        }
        #endregion

        #region 属性
        /// <summary>当前页：0 医生排班，1 专科周排班，2 护士排班，3 咨询师排班；换页时加载该页排班</summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                if (SetProperty(ref _tabSelectedIndex, value))
                    GetSchedule();
            }
        }

        /// <summary>诊区（0 为所有诊所）</summary>
        public int LocationId
        {
            get { return _locationId; }
            set { SetProperty(ref _locationId, value); }
        }

        /// <summary>日历所在日期（医生、护士排班按其所在月加载）</summary>
        public DateTime SelectDate
        {
            get { return _selectDate; }
            set { SetProperty(ref _selectDate, value); }
        }

        /// <summary>查询的医生（0 为全部）</summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { SetProperty(ref _doctorId, value); }
        }

        /// <summary>周排班编辑中选中的星期（0 为星期日），同步到正在编辑的周排班</summary>
        public int WeekDay
        {
            get { return _weekDay; }
            set
            {
                if (SetProperty(ref _weekDay, value) && BsDocRegTypeInfo != null)
                    BsDocRegTypeInfo.WeekDay = value;
            }
        }

        /// <summary>当前页是否有可粘贴的复制内容</summary>
        public bool IsCopy
        {
            get { return _isCopy; }
            set { SetProperty(ref _isCopy, value); }
        }

        /// <summary>正在编辑的医生日排班</summary>
        public OuDaySchedule CurrentOuDayScheduleInfo
        {
            get { return _currentOuDayScheduleInfo; }
            set { SetProperty(ref _currentOuDayScheduleInfo, value); }
        }

        /// <summary>正在编辑的医生周排班；换了周排班时，选中的星期随之改为它的星期</summary>
        public BsDocRegType BsDocRegTypeInfo
        {
            get { return _bsDocRegTypeInfo; }
            set
            {
                if (SetProperty(ref _bsDocRegTypeInfo, value) && value != null)
                    WeekDay = value.WeekDay;
            }
        }

        /// <summary>护士排班编辑的条件与输入：诊区、日期、护士（DoctorId）、班次（TimeSpanId，0 为全天）</summary>
        public OuDaySchedule CurrentNursesScheduleInfo
        {
            get { return _currentNursesScheduleInfo; }
            set { SetProperty(ref _currentNursesScheduleInfo, value); }
        }

        /// <summary>班次的时段</summary>
        public List<BsRegSpanSub> LstBsRegSpanSub
        {
            get { return _lstBsRegSpanSub; }
            set { SetProperty(ref _lstBsRegSpanSub, value); }
        }

        /// <summary>日排班的各时段号源</summary>
        public List<OuDayScheduleDtl> LstOuDayScheduleDtl
        {
            get { return _lstOuDayScheduleDtl; }
            set { SetProperty(ref _lstOuDayScheduleDtl, value); }
        }

        /// <summary>周排班的各时段限号</summary>
        public List<OuDocSpanSub> LstOuDocSpanSub
        {
            get { return _lstOuDocSpanSub; }
            set { SetProperty(ref _lstOuDocSpanSub, value); }
        }

        public List<BsUser> LstBsDoctor
        {
            get { return _lstBsDoctor; }
            set { SetProperty(ref _lstBsDoctor, value); }
        }

        public List<BsUser> LstBsNurses
        {
            get { return _lstBsNurses; }
            set { SetProperty(ref _lstBsNurses, value); }
        }

        /// <summary>护士排班编辑中可选的护士（该诊区的）</summary>
        public List<BsUser> LstCurrentBsNurses
        {
            get { return _lstCurrentBsNurses; }
            set { SetProperty(ref _lstCurrentBsNurses, value); }
        }

        public List<BsRegTimeSpan> LstBsRegTimeSpan
        {
            get { return _lstBsRegTimeSpan; }
            set { SetProperty(ref _lstBsRegTimeSpan, value); }
        }

        public List<BsLocation> LstBsLocation
        {
            get { return _lstBsLocation; }
            set { SetProperty(ref _lstBsLocation, value); }
        }

        public List<BsDiagRoom> LstBsDiagRoom
        {
            get { return _lstBsDiagRoom; }
            set { SetProperty(ref _lstBsDiagRoom, value); }
        }

        public List<BsLocation> LstNursesLocation
        {
            get { return _lstNursesLocation; }
            set { SetProperty(ref _lstNursesLocation, value); }
        }

        public List<BsRegTimeSpan> LstNursesTimeSpan
        {
            get { return _lstNursesTimeSpan; }
            set { SetProperty(ref _lstNursesTimeSpan, value); }
        }

        public List<BsRegType> LstBsRegType
        {
            get { return _lstBsRegType; }
            set { SetProperty(ref _lstBsRegType, value); }
        }

        public List<EnumStruct> LstWeekDay
        {
            get { return _lstWeekDay; }
            set { SetProperty(ref _lstWeekDay, value); }
        }

        /// <summary>编辑中那天的医生排班</summary>
        public List<uspOuDayScheduleQry> LstDoctorsDaySchedule
        {
            get { return _lstDoctorsDaySchedule; }
            set { SetProperty(ref _lstDoctorsDaySchedule, value); }
        }

        /// <summary>编辑中那个星期几的医生周排班</summary>
        public List<uspBsDocRegTypeQry> LstWeekDaySchedule
        {
            get { return _lstWeekDaySchedule; }
            set { SetProperty(ref _lstWeekDaySchedule, value); }
        }

        /// <summary>各诊区的周排班表</summary>
        public List<LocationSchedule> LstLocationSchedule
        {
            get { return _lstLocationSchedule; }
            set { SetProperty(ref _lstLocationSchedule, value); }
        }

        /// <summary>最近一次按周排班生成的日排班</summary>
        public List<OuDaySchedule> LstOuDaySchedule
        {
            get { return _lstOuDaySchedule; }
            set { SetProperty(ref _lstOuDaySchedule, value); }
        }

        /// <summary>护士排班编辑中那天该诊区的护士排班（保存时整表保存）</summary>
        public List<OuDaySchedule> LstNursesOuDaySchedule
        {
            get { return _lstNursesOuDaySchedule; }
            set { SetProperty(ref _lstNursesOuDaySchedule, value); }
        }

        /// <summary>粘贴护士排班时逐条保存用的暂存表</summary>
        public List<OuDaySchedule> LstNursesSchedule { get; set; } = new List<OuDaySchedule>();
        /// <summary>粘贴医生排班时逐条保存用的号源暂存表</summary>
        public List<OuDayScheduleDtl> LstDoctorsScheduleDtl { get; set; } = new List<OuDayScheduleDtl>();
        /// <summary>粘贴周排班时逐条保存用的时段暂存表</summary>
        public List<OuDocSpanSub> LstWeekDayScheduleDtl { get; set; } = new List<OuDocSpanSub>();

        /// <summary>复制的医生日排班 ID</summary>
        public string[] CopyDoctorScheduleIDArr { get; set; }
        /// <summary>复制的周排班 ID</summary>
        public string[] CopyWeekDayScheduleIDArr { get; set; }
        /// <summary>复制的护士排班 ID</summary>
        public string[] CopyNurseScheduleIDArr { get; set; }
        /// <summary>复制周排班时所在的诊区（只能粘贴到同一诊区）</summary>
        public int LocationIdOfWeekdaySchedule { get; set; }
        /// <summary>复制的咨询师排班</summary>
        public List<OuAdviserSchedule> CopyAdviserScheduleList { get; set; } = new List<OuAdviserSchedule>();
        /// <summary>咨询师当天排班编辑中删去的已保存排班 ID（保存时一并删除）</summary>
        public List<int> DelAdviserDayScheduleIDs { get; set; } = new List<int>();

        /// <summary>由界面提供：打开医生、周、护士排班的编辑面板</summary>
        public Action OpenScheduleOuDayControl { get; set; }
        /// <summary>由界面提供：打开咨询师当天排班的编辑面板</summary>
        public Action OpenAdviserScheduleControl { get; set; }
        #endregion

        #region 命令
        public ICommand SelectedDateChangedCommand { get; private set; }
        public ICommand SelectedDateChangedExecuteCommand { get; private set; }
        public ICommand AddNurseScheduleCommand { get; private set; }
        public ICommand DeleteNurseScheduleCommand { get; private set; }
        public ICommand StopNurseScheduleCommand { get; private set; }
        public ICommand CancelStopNurseScheduleCommand { get; private set; }
        public ICommand AddNewScheduleCommand { get; private set; }
        public ICommand CreateOuDayScheduleCommand { get; private set; }
        public ICommand SearchScheduleCommand { get; private set; }
        public ICommand SelectedLocationIdChangedCommand { get; private set; }
        public ICommand SelectedLocationChangedCommand { get; private set; }
        /// <summary>班次改变；修改排班载入记录时暂时摘下（置 null），使载入不重算号源</summary>
        public ICommand TimeSpanIdSelectChangeCommand
        {
            get { return _timeSpanIdSelectChangeCommand; }
            set { SetProperty(ref _timeSpanIdSelectChangeCommand, value); }
        }
        public ICommand ModifyScheduleCommand { get; private set; }
        public ICommand SaveScheduleCommand { get; private set; }
        public ICommand DeleteScheduleCommand { get; private set; }
        public ICommand DeleteLWeekDaySchedulOfLocationCommand { get; private set; }
        public ICommand StopOuScheduleCommand { get; private set; }
        public ICommand ReStartOuScheduleCommand { get; private set; }
        public ICommand WeekDaySelectionChangedCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand CopyScheduleCommand { get; private set; }
        public ICommand CanPasteCommand { get; private set; }
        public ICommand PasteScheduleCommand { get; private set; }
        public ICommand ExpandedAllTimeCommand { get; private set; }
        public ICommand ResetAdviserScheduleCommand { get; private set; }
        public ICommand RefreshAdviserScheduleCommand { get; private set; }
        public ICommand AddOrModAdvScheduleCommand { get; private set; }
        public ICommand SelectedAdviserScheduleDateChangedCommand { get; private set; }
        public ICommand AddAdviserDayScheduleCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand StopAdviserDayScheduleCommand { get; private set; }
        public ICommand CancelStopAdviserDayScheduleCommand { get; private set; }
        public ICommand DeleteAdviserDayScheduleCommand { get; private set; }
        public ICommand SaveAdviserScheduleCommand { get; private set; }
        public ICommand DeleteAdviserScheduleCommand { get; private set; }
        public ICommand StopAdviserScheduleCommand { get; private set; }
        public ICommand ReStartAdviserScheduleCommand { get; private set; }
        public ICommand CopyAdviserScheduleCommand { get; private set; }
        public ICommand PasteAdviserScheduleCommand { get; private set; }
        #endregion

        #region 各页排班的加载
        /// <summary>
        /// 后台加载：0 医生排班日历（所在月）、1 各诊区周排班表、2 护士排班日历（所在月）、3 咨询师排班日历（所在月）
        /// </summary>
        private void LoadSchedule_DoWork(object sender, DoWorkEventArgs e)
        {
            int tab = e.Argument is int ? (int)e.Argument : TabSelectedIndex;
            DateTime month = tab == 3 ? AdviserScheduleMonth : SelectDate;
            if (month == DateTime.MinValue) month = DBClientService.GetServerTime().Date;
            DateTime first = new DateTime(month.Year, month.Month, 1);
            DateTime last = first.AddMonths(1).AddDays(-1);
            object data = null;
            switch (tab)
            {
                case 0:
                    data = ByDay(first, last, OuScheduleBusiness.SearchOuDayScheduleQry(first, last, LocationId, DoctorId), t => t.ScheduleDate);
                    break;
                case 1:
                    data = GetLocationSchedules();
                    break;
                case 2:
                    data = ByDay(first, last, GetNursesScheduleQry(first, last, LocationId), t => t.ScheduleDate);
                    break;
                case 3:
                    data = ByDay(first, last, OuScheduleBusiness.SearchAdviserScheduleQry(first, last, AdviserId), t => t.ScheduleDate);
                    break;
            }
            e.Result = new object[] { tab, data };
        }

        private void LoadSchedule_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                FrmShowError.Show("加载排班出错！", e.Error.Message + "\r\n" + e.Error.StackTrace, "系统信息");
                return;
            }
            object[] result = e.Result as object[];
            if (result == null) return;
            // 加载中换了页：这次的结果照样放下，再加载新页（加载中的调用被丢弃了）
            if ((int)result[0] != TabSelectedIndex && (int)result[0] != 3)
                GetSchedule();
            if (result[1] == null) return;
            switch ((int)result[0])
            {
                case 0: DictOuDaySchedule = result[1] as Dictionary<DateTime, IEnumerable>; break;
                case 1: LstLocationSchedule = result[1] as List<LocationSchedule>; break;
                case 2: DictNurseSchedule = result[1] as Dictionary<DateTime, IEnumerable>; break;
                case 3: DictAdviserScheduleList = result[1] as Dictionary<DateTime, IEnumerable>; break;
            }
        }

        /// <summary>
        /// 按日分组：所在月的每一天都有一项（没有排班的为空表）
        /// </summary>
        private static Dictionary<DateTime, IEnumerable> ByDay<T>(DateTime first, DateTime last, IEnumerable<T> rows, Func<T, DateTime> dateOf)
        {
            List<T> all = rows == null ? new List<T>() : rows.ToList();
            Dictionary<DateTime, IEnumerable> dict = new Dictionary<DateTime, IEnumerable>();
            for (DateTime day = first.Date; day <= last.Date; day = day.AddDays(1))
            {
                DateTime d = day;
                dict[d] = all.Where(t => dateOf(t).Date == d).ToList();
            }
            return dict;
        }

        /// <summary>
        /// 周排班表：所选诊区（0 为各有效诊区）每星期几的有效医生周排班
        /// </summary>
        private List<LocationSchedule> GetLocationSchedules()
        {
            List<BsLocation> locations = LocationId != 0
                ? UtilsLocCache.GetCache<BsLocation>(t => t.ID == LocationId, true)
                : UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            List<LocationSchedule> result = new List<LocationSchedule>();
            foreach (BsLocation location in locations)
            {
                WeekSchedule week = new WeekSchedule
                {
                    LstMonday = GetWeekDayRows(location.ID, 1),
                    LstTuesday = GetWeekDayRows(location.ID, 2),
                    LstWednesday = GetWeekDayRows(location.ID, 3),
                    LstThursday = GetWeekDayRows(location.ID, 4),
                    LstFriday = GetWeekDayRows(location.ID, 5),
                    LstSaturday = GetWeekDayRows(location.ID, 6),
                    LstSunday = GetWeekDayRows(location.ID, 0)
                };
                LocationSchedule schedule = new LocationSchedule { LocationID = location.ID, LocationName = location.Name };
                schedule.LstWeekSchedule.Add(week);
                result.Add(schedule);
            }
            return result;
        }

        /// <summary>
        /// 某诊区某星期几的周排班；星期日为 0（星期几下拉表的星期日为 7，同作星期日）
        /// </summary>
        private List<uspBsDocRegTypeQry> GetWeekDayRows(int locationId, int weekDay)
        {
            List<uspBsDocRegTypeQry> rows = OuScheduleBusiness.SearchBsDocRegTypeQry(locationId, DoctorId, weekDay);
            if (weekDay == 0)
                rows.AddRange(OuScheduleBusiness.SearchBsDocRegTypeQry(locationId, DoctorId, 7));
            return rows.OrderBy(t => t.TimeSpanId).ToList();
        }

        private static bool IsWeekDay(int planWeekDay, DayOfWeek day)
        {
            return planWeekDay == (int)day || (day == DayOfWeek.Sunday && planWeekDay == 7);
        }

        /// <summary>
        /// 日期段内的护士排班，带护士与班次名称（班次 0 为全天）
        /// </summary>
        private static List<uspNursesScheduleQry> GetNursesScheduleQry(DateTime first, DateTime last, int locationId)
        {
            List<OuDaySchedule> schedules = OuScheduleBusiness.GetOuDayScheduleByDate(first, last, locationId, 0, 0, 0);
            return schedules.Select(t =>
            {
                BsUser nurse = UtilsLocCache.GetCacheByID<BsUser>(t.DoctorId);
                BsRegTimeSpan span = t.TimeSpanId == 0 ? null : UtilsLocCache.GetCacheByID<BsRegTimeSpan>(t.TimeSpanId);
                return new uspNursesScheduleQry
                {
                    ID = t.ID,
                    IsStop = t.IsStop,
                    LocationId = t.LocationId,
                    NurseName = nurse == null ? "" : nurse.Name,
                    ScheduleDate = t.ScheduleDate,
                    TimeSpanName = t.TimeSpanId == 0 ? "全天" : (span == null ? "" : span.Name)
                };
            }).ToList();
        }
        #endregion

        #region 按周排班生成一个月的日排班
        /// <summary>
        /// 所选月（从今天起）每天按该星期几的有效周排班生成医生日排班及各时段号源；
        /// 该人（医生或非医生）当天该班次已有排班或已不在职的不再生成
        /// </summary>
        private void GenerateSchedule_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime now = DBClientService.GetServerTime();
            DateTime month = SelectDate == DateTime.MinValue ? now.Date : SelectDate;
            DateTime first = new DateTime(month.Year, month.Month, 1);
            DateTime last = first.AddMonths(1).AddDays(-1);
            if (first < now.Date) first = now.Date;
            int locationId = LocationId;

            // 不在职的人的周排班不再生成（挂号各界面只列在职的人）
            List<int> activeUsers = DBClientService.GetList<BsUser>("IsActive").Select(t => t.ID).ToList();
            List<BsDocRegType> plans = DBClientService.GetList<BsDocRegType>("IsActive").FindAll(t => (locationId == 0 || t.LocationId == locationId) && activeUsers.Contains(t.DoctorId));
            List<OuDaySchedule> created = new List<OuDaySchedule>();
            int days = Math.Max(1, (last - first).Days + 1);
            int done = 0;
            for (DateTime day = first; day <= last; day = day.AddDays(1))
            {
                foreach (BsDocRegType plan in plans.Where(t => IsWeekDay(t.WeekDay, day.DayOfWeek)))
                {
                    if (OuScheduleBusiness.GetOuDayScheduleByDate(day, day, 0, plan.DoctorId, plan.TimeSpanId, 1).Count > 0
                        || OuScheduleBusiness.GetOuDayScheduleByDate(day, day, 0, plan.DoctorId, plan.TimeSpanId, 0).Count > 0)
                        continue;
                    List<OuDocSpanSub> spans = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID=@0", plan.ID);
                    OuDaySchedule schedule = new OuDaySchedule
                    {
                        ScheduleDate = day,
                        LocationId = plan.LocationId,
                        DoctorId = plan.DoctorId,
                        TimeSpanId = plan.TimeSpanId,
                        RegTypeId = plan.RegTypeId,
                        WeekPlanID = plan.ID,
                        TotalNum = plan.LimitNum,
                        BookLimitNum = spans.Sum(t => t.SubLimitNum),
                        OperId = UserProfiles.UserID,
                        OperTime = now
                    };
                    List<OuDayScheduleDtl> dtls = spans.Select(t => new OuDayScheduleDtl
                    {
                        TimeSpanSubID = t.TimeSPANSubID,
                        TotalNum = t.SPANLimitNum,
                        BooklimitNum = t.SubLimitNum
                    }).ToList();
                    if (OuScheduleBusiness.SaveOuDayScheduleAndDtl(schedule, dtls).ErrorCode == 0)
                        created.Add(schedule);
                }
                done++;
                bwGenerateSchedule.ReportProgress(done * 100 / days);
            }
            e.Result = created;
        }

        private void GenerateSchedule_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            ProgressBarValue = 0;
            if (e.Error != null)
            {
                FrmShowError.Show("生成过程中出现错误！", e.Error.Message + "\r\n" + e.Error.StackTrace, "系统信息");
                return;
            }
            LstOuDaySchedule = e.Result as List<OuDaySchedule> ?? new List<OuDaySchedule>();
            FrmMessageRemind.Show(string.Format("生成完成，共生成{0}条排班！", LstOuDaySchedule.Count));
            GetSchedule();
        }
        #endregion

        #region 护士排班编辑
        /// <summary>
        /// 护士排班编辑中那天该诊区的护士排班（诊区与日期由调用方写入编辑对象，此处通知界面重读）
        /// </summary>
        private void GetNursesDaySchedule()
        {
            if (CurrentNursesScheduleInfo == null) return;
            RaisePropertyChanged("CurrentNursesScheduleInfo");
            DateTime day = CurrentNursesScheduleInfo.ScheduleDate.Date;
            LstNursesOuDaySchedule = OuScheduleBusiness.GetOuDayScheduleByDate(day, day, CurrentNursesScheduleInfo.LocationId, 0, 0, 0);
        }

        /// <summary>
        /// 加一条护士排班（参数为护士时排该护士，否则排编辑中选的护士）；全天与该护士当天的任何班次相冲突
        /// </summary>
        private void AddNurseSchedule(object param)
        {
            if (CurrentNursesScheduleInfo == null) return;
            int nurseId = param is BsUser ? (param as BsUser).ID : CurrentNursesScheduleInfo.DoctorId;
            if (nurseId == 0)
            {
                FrmMessageRemind.Show("请选择护士！");
                return;
            }
            DateTime now = DBClientService.GetServerTime();
            if (CurrentNursesScheduleInfo.ScheduleDate.Date < now.Date)
            {
                FrmMessageRemind.Show("日期已过期！");
                return;
            }
            int spanId = CurrentNursesScheduleInfo.TimeSpanId;
            List<OuDaySchedule> list = LstNursesOuDaySchedule == null ? new List<OuDaySchedule>() : new List<OuDaySchedule>(LstNursesOuDaySchedule);
            if (list.Any(t => t.DoctorId == nurseId && (spanId == 0 || t.TimeSpanId == 0 || t.TimeSpanId == spanId)))
            {
                FrmMessageRemind.Show("该护士当天已有该班次的排班！");
                return;
            }
            list.Add(new OuDaySchedule
            {
                ScheduleDate = CurrentNursesScheduleInfo.ScheduleDate.Date,
                LocationId = CurrentNursesScheduleInfo.LocationId,
                DoctorId = nurseId,
                TimeSpanId = spanId,
                IsActive = true,
                OperId = UserProfiles.UserID,
                OperTime = now
            });
            LstNursesOuDaySchedule = list;
        }

        /// <summary>
        /// 删去一条护士排班；已保存的（过期的不能删）作废后从表中去掉
        /// </summary>
        private void DeleteNurseSchedule(object param)
        {
            OuDaySchedule item = param as OuDaySchedule;
            if (item == null) return;
            if (item.ID > 0)
            {
                if (!IsCanAccessThisModule("前台咨询", "门诊排班", "删除/作废"))
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                DateTime now = DBClientService.GetServerTime();
                if (item.ScheduleDate.Date < now.Date)
                {
                    FrmMessageRemind.Show("该排班信息已过期不允许删除！", "系统提示");
                    return;
                }
                if (FrmMessageBox.ShowDialog("确定删除该护士的排班？", "系统提示") != true) return;
                item.DeletedOperID = UserProfiles.UserID;
                item.DeleteTime = now;
                item.IsActive = false;
                if (!DBClientService.Update(item))
                {
                    FrmMessageRemind.Show("删除失败！");
                    return;
                }
            }
            LstNursesOuDaySchedule = LstNursesOuDaySchedule.Where(t => t != item).ToList();
        }

        /// <summary>停班</summary>
        private void StopNurseSchedule(object param)
        {
            SetNurseScheduleStop(param as OuDaySchedule, true);
        }

        /// <summary>取消停班</summary>
        private void CancelStopNurseSchedule(object param)
        {
            SetNurseScheduleStop(param as OuDaySchedule, false);
        }

        /// <summary>
        /// 设停班状态；已保存的排班即时更新
        /// </summary>
        private void SetNurseScheduleStop(OuDaySchedule item, bool isStop)
        {
            if (item == null || item.IsStop == isStop) return;
            item.IsStop = isStop;
            item.StopOperID = isStop ? UserProfiles.UserID : 0;
            if (item.ID > 0 && !DBClientService.Update(item))
            {
                item.IsStop = !isStop;
                FrmMessageRemind.Show(isStop ? "停班处理失败！" : "取消停班失败！");
                return;
            }
            LstNursesOuDaySchedule = new List<OuDaySchedule>(LstNursesOuDaySchedule);
        }
        #endregion

        #region 重启（取消停诊、停班）
        /// <summary>
        /// 重启：医生页取消停诊、护士页取消停班；参数为一条排班或一天（该天全部停诊/停班的排班）
        /// </summary>
        private void ReStartOuDaySchedule(object param)
        {
            if (param == null) return;
            if (TabSelectedIndex != 0 && TabSelectedIndex != 2) return;
            DateTime now = DBClientService.GetServerTime();
            bool isDoctor = TabSelectedIndex == 0;
            string who = isDoctor ? "医生" : "护士";
            int scheduleId = 0;
            string name = null, spanName = null;
            DateTime date;
            bool isStop;
            if (param is uspOuDayScheduleQry)
            {
                uspOuDayScheduleQry qry = param as uspOuDayScheduleQry;
                scheduleId = qry.ID; name = qry.DoctorName; spanName = qry.TimeSpanName; date = qry.ScheduleDate; isStop = qry.IsStop;
            }
            else if (param is uspNursesScheduleQry)
            {
                uspNursesScheduleQry qry = param as uspNursesScheduleQry;
                scheduleId = qry.ID; name = qry.NurseName; spanName = qry.TimeSpanName; date = qry.ScheduleDate; isStop = qry.IsStop;
            }
            else if (param is DateTime)
            {
                date = Convert.ToDateTime(param);
                isStop = true;
            }
            else return;

            if (date.Date < now.Date)
            {
                FrmMessageRemind.Show("该排班信息已过期不允许重启！", "系统提示");
                return;
            }
            bool flag;
            if (scheduleId > 0)
            {
                if (!isStop)
                {
                    FrmMessageRemind.Show("该排班信息未停止，不需要重启！", "系统提示");
                    return;
                }
                if (FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】{2}【{3}】的排班进行重启处理？", date.ToShortDateString(), name, who, spanName), "系统提示") != true) return;
                OuDaySchedule schedule = DBClientService.GetModelByID<OuDaySchedule>(scheduleId);
                schedule.IsStop = false;
                schedule.OperId = UserProfiles.UserID;
                schedule.OperTime = now;
                flag = DBClientService.Update(schedule);
            }
            else
            {
                if (FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】这天所有{2}排班进行重启处理？", GetLocationName(LocationId), date.ToShortDateString(), who), "系统提示") != true) return;
                List<OuDaySchedule> models = OuScheduleBusiness.GetOuScheduleByDate(date, LocationId, 0, 0, isDoctor ? 1 : 0, true);
                foreach (OuDaySchedule model in models)
                {
                    model.IsStop = false;
                    model.OperId = UserProfiles.UserID;
                    model.OperTime = now;
                    model.IsModify = true;
                }
                flag = DBClientService.Save(models, true);
            }
            FrmMessageRemind.Show(flag ? "重启成功！" : "重启失败！");
            GetSchedule();
        }
        #endregion

        #region 咨询师排班
        /// <summary>重新加载咨询师排班日历</summary>
        private void RefreshAdviserSchedule()
        {
            if (!bw.IsBusy)
                bw.RunWorkerAsync(3);
        }

        /// <summary>咨询师排班条件复原：全部咨询师、本月，清掉复制内容</summary>
        private void ResetAdviserSchedule()
        {
            AdviserId = 0;
            AdviserScheduleMonth = DBClientService.GetServerTime().Date;
            CopyAdviserScheduleList = new List<OuAdviserSchedule>();
            CanAdvPaste = false;
            RefreshAdviserSchedule();
        }

        /// <summary>
        /// 打开某天（参数为日期或该天的一条排班，缺省为编辑中的那天）的咨询师排班编辑
        /// </summary>
        private void AddOrModAdvSchedule(object param)
        {
            if (!IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            DateTime today = DBClientService.GetServerTime().Date;
            DateTime date;
            if (param is OuAdviserSchedule) date = (param as OuAdviserSchedule).ScheduleDate;
            else if (param is DateTime) date = Convert.ToDateTime(param);
            else date = AdviserScheduleDate == DateTime.MinValue ? today : AdviserScheduleDate;
            if (date.Date < today)
            {
                FrmMessageRemind.Show("所选日期已过期！");
                return;
            }
            LoadAdviserDaySchedule(date);
            if (OpenAdviserScheduleControl != null)
                OpenAdviserScheduleControl();
        }

        /// <summary>编辑中的日期改变：载入那天的咨询师排班</summary>
        private void SelectedAdviserScheduleDateChanged()
        {
            LoadAdviserDaySchedule(AdviserScheduleDate);
        }

        /// <summary>保存后：重新载入编辑中那天的排班和日历</summary>
        private void GetAdviserSchedule()
        {
            LoadAdviserDaySchedule(AdviserScheduleDate);
            RefreshAdviserSchedule();
        }

        private void LoadAdviserDaySchedule(DateTime date)
        {
            if (date == DateTime.MinValue) date = DBClientService.GetServerTime().Date;
            AdviserScheduleDate = date.Date;
            DelAdviserDayScheduleIDs = new List<int>();
            AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(
                OuScheduleBusiness.SearchAdviserScheduleQry(date.Date, date.Date, 0).OrderBy(t => t.SortNO));
            RefreshCurrentAdviserList();
        }

        /// <summary>可加入当天排班的咨询师：当天还没有排班的</summary>
        private void RefreshCurrentAdviserList()
        {
            CurrentAdviserList = (AdviserList ?? new ObservableCollection<BsUser>())
                .Where(u => u.ID != 0 && !AdviserDayScheduleList.Any(s => s.AdviserId == u.ID)).ToList();
        }

        /// <summary>
        /// 把咨询师（参数为咨询师或其 ID）加到当天排班的末尾
        /// </summary>
        private void AddAdviserDaySchedule(object param)
        {
            BsUser user = param as BsUser;
            if (user == null && param is int) user = UtilsLocCache.GetCacheByID<BsUser>((int)param);
            if (user == null || user.ID == 0)
            {
                FrmMessageRemind.Show("请选择咨询师！");
                return;
            }
            if (AdviserDayScheduleList.Any(t => t.AdviserId == user.ID))
            {
                FrmMessageRemind.Show("该咨询师当天已有排班！");
                return;
            }
            List<OuAdviserSchedule> list = AdviserDayScheduleList.OrderBy(t => t.SortNO).ToList();
            list.Add(new OuAdviserSchedule
            {
                AdviserId = user.ID,
                ScheduleDate = AdviserScheduleDate.Date,
                SortNO = list.Count + 1,
                OperId = UserProfiles.UserID
            });
            AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(list);
            RefreshCurrentAdviserList();
        }

        /// <summary>上移一位</summary>
        private void MoveUp(object param)
        {
            MoveAdviserDaySchedule(param as OuAdviserSchedule, -1);
        }

        /// <summary>下移一位</summary>
        private void MoveDown(object param)
        {
            MoveAdviserDaySchedule(param as OuAdviserSchedule, 1);
        }

        private void MoveAdviserDaySchedule(OuAdviserSchedule item, int step)
        {
            if (item == null) return;
            List<OuAdviserSchedule> list = AdviserDayScheduleList.OrderBy(t => t.SortNO).ToList();
            int index = list.IndexOf(item);
            int target = index + step;
            if (index < 0 || target < 0 || target >= list.Count) return;
            list[index] = list[target];
            list[target] = item;
            for (int i = 0; i < list.Count; i++)
                list[i].SortNO = i + 1;
            AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(list);
        }

        /// <summary>当天编辑中把一位咨询师设为休息（保存时生效）</summary>
        private void StopAdviserDaySchedule(object param)
        {
            OuAdviserSchedule item = param as OuAdviserSchedule;
            if (item == null || item.IsStop) return;
            item.IsStop = true;
            item.StopOperId = UserProfiles.UserID;
            AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(AdviserDayScheduleList);
        }

        /// <summary>当天编辑中取消休息（保存时生效）</summary>
        private void CancelStopAdviserDaySchedule(object param)
        {
            OuAdviserSchedule item = param as OuAdviserSchedule;
            if (item == null || !item.IsStop) return;
            item.IsStop = false;
            AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(AdviserDayScheduleList);
        }
        #endregion
    }
}
