/*
 * Drives an outpatient booking screen: the constructor reads system settings that switch features
 * on or off, sets up commands and event subscriptions, and trims the front-desk module list it
 * shows according to the user's authority. Three BackgroundWorkers load data away from the UI
 * thread. One loads doctors plus follow-up and first-visit patients, one loads today's registered
 * patients, and one loads past patients for the date range chosen by SearchSelectedIndex. The
 * DoWork handlers only fill private fields. The completed handlers then filter and sort those
 * fields, copy them into bound properties, and publish the overdue subset of today's patients
 * under "TodayPatient-OutOfTime".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using AlneDor.Config;
using AlneDor.Model.Parameter;
using AlneDor.Config.Common;
using AlneDor.Utilities;
using AlneDor.Client.Base.BaseForm;
using System.ComponentModel;
using AlneDor.ViewModel.Presenter;


namespace AlneDor.ViewModel.OuPatient
{
    public partial class BookingViewModel : ViewModelBase
    {
        public Action CloseFrmEditBooking;
        /// <summary>
        /// 医生数据集
        /// </summary>
        private static List<uspOuDoctorQry> _lstOuDoctor;
        public ReturnValue _returnValue = new ReturnValue();
        private ReturnUserIntf _returnUserIntf = new ReturnUserIntf();

        /// <summary>
        /// 患者集合
        /// </summary>
        private List<uspHisOuPatientQry> _LstHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// After today's patients load, this holds the same list object as _LstHisOuPatientQry,
        /// already filtered and sorted, not a separate copy.
        /// </summary>
        private List<uspHisOuPatientQry> _TempHisOuPatientQry = new List<uspHisOuPatientQry>();
        private List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        // 近一周旧患者集合
        private List<uspHisOuPatientQry> _LstOneWeekOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        // 近一月旧患者集合
        private List<uspHisOuPatientQry> _LstOneMonthOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        private DispatcherTimer loadPatientInfoTimer = new DispatcherTimer();
        private int _weekPlanId;
        private int _TempRegDept;

        private bool IsEnableSchedule = true;
        private bool _isLoading = true;
        private int _timeSpanID = 0;

        /// <summary>
        /// Obtained from the AggregateMediator singleton, keyed by this view model's type.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(BookingViewModel));
        /// <summary>
        /// Runs bw_DoWork to load doctors, follow-up patients and first-visit patients; its
        /// completed handler does nothing because the results stay in fields.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker
        {
            //通知后台操作是否支持进度报告 
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true,
        };
        /// <summary>
        /// Runs bwTodayPatient_DoWork; its completed handler filters the result, sorts it and shows
        /// it.
        /// </summary>
        private BackgroundWorker bwTodayPatient = new BackgroundWorker
        {
            //通知后台操作是否支持进度报告 
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true,
        };
        /// <summary>
        /// Runs bwGetOldPatientList_DoWork; the search text is passed as the worker argument and
        /// comes back unchanged as the result.
        /// </summary>
        private BackgroundWorker bwGetOldPatientList = new BackgroundWorker
        {
            //通知后台操作是否支持进度报告 
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true,
        };
        private ICommand _bsLocationgSelectionChangedCommand;
        private bool _isNotGetlastOuHosInfoDoctorId;
        private bool _isEnableNewBooking;
        private Visibility _bookedContentVisibility;
        private bool _isOpenNewBooking = false;

        private bool _OldReg;

        private bool _isEditStatus;
        public string ErrorString { get; set; }
        public bool IsActive { get; set; }
        public ICommand BsRegTimeSpanChangeCommand { get; set; }
        public ICommand BsLocationgSelectionChangedCommand
        {
            get { return _bsLocationgSelectionChangedCommand; }
            set { SetProperty<ICommand>(ref _bsLocationgSelectionChangedCommand, value); }
        }

        /// <summary>
        /// 刷新预约界面（医生更换科室）
        /// </summary>
        public ICommand BsDoctorSelectionChangedCommand { get; private set; }
        public ICommand SearchPatientCommand { get; private set; }
        public ICommand BookingCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand SearchFollowPatientCommand { get; private set; }
        public ICommand SearchNewAddPatientCommand { get; private set; }
        public ICommand BookingListDoubleClickCommand { get; private set; }
        public ICommand CancelBookingComamnd { get; private set; }
        public Action SetBabyClick { get; set; }//设置生份信息回调

        private string _qrcode;
        private string _searchCondition = string.Empty;
        private string _searchConditionOldReg = string.Empty;
        /// <summary>
        /// Starts from the server clock rather than the local clock, so building the view model
        /// makes a server call.
        /// </summary>
        private DateTime _calendarSelectDate = DBClientService.GetServerTime();
        /// <summary>
        /// Of the three gender flags, only _other starts true, so a new entry begins with the third
        /// option selected.
        /// </summary>
        private bool _male = false;
        private bool _female = false;
        private bool _other = true;
        private int _age;
        private int _months;
        private int _days;
        public bool AgeMustInput { get; set; }
        private BsPatient _bsPatientInfo;
        private FollowPatient _followPatient;
        private OuHosInfo _ouHosInfo;
        private int _spanSubID;
        private int _regTypeId;
        private string _bookingPurpose = string.Empty;

        public Action OpenFollowPatientControl { get; set; }
        private List<FollowPatient> _lstFollowPatient = new List<FollowPatient>();//复诊信息
        private List<BsPatient> _lstNewAddBspatient = new List<BsPatient>();//初诊信息
        private List<DisplayModule> _lstDisplayModule;
        private DateTime _regTime = DateTime.Now;

        private int _caseHistoryType = 0;//病例类型
        private Dictionary<string, object> _caseHistoryTypeFilters = new Dictionary<string, object>();

        /// <summary>
        /// 今日患者列表
        /// </summary>
        private ObservableCollection<uspHisOuPatientQry> _LstOuHosPatientQry;
        /// <summary>
        /// 旧患者搜索
        /// </summary>
        private List<uspHisOuPatientQry> _LstOldOuHosPatient;
        /// <summary>
        /// 数据加载状态
        /// </summary>
        private bool _getPatientsProgressIsBusy = false;
        /// <summary>
        /// 默认搜索的选项
        /// </summary>
        private int _searchSelectedIndex = 1;
        /// <summary>
        /// 患者展示类型
        /// 0 全部，1 未收费
        /// </summary>
        private int _patShowTypeIndex = 1;

        private uspHisOuPatientQry m_CurrentPatient;
        private string _temMobileOrPhone = "";

        #region Private Members

        ///查询条件的符合的预约患者信息
        private List<uspHisOuPatientQry> _lstSearchPatient = new List<uspHisOuPatientQry>();
        /// <summary>
        /// 快速搜索的文本框文本
        /// </summary>
        private string _quickSearchText = string.Empty;
        private DateTime _birthDate = DateTime.MinValue;

        // 患者列表
        private object _layoutDisplayContent = null;
        private List<BsRegTimeSpan> _lstBsRegTimeSpan = new List<BsRegTimeSpan>();
        private List<BsRegSpanSub> _lstBsRegSpanSub = new List<BsRegSpanSub>();
        private List<BsLocation> _lstBsLocation = new List<BsLocation>();
        private List<uspOuDoctorQry> _lstuspOuDoctorQry = new List<uspOuDoctorQry>();
        private List<BsUser> _lstBsUserNurse = new List<BsUser>();
        private List<BsRegType> _lstBsRegType = new List<BsRegType>();
        private List<BsPatType> _lstBsPatType = new List<BsPatType>();
        private List<ToothCaseHistoryType> _lstToothCaseHistoryType;
        private double _currentArrears = 0;
        private bool _CanLoadExistPatient = true;

        #endregion
        /// <summary>
        /// 初始化数据
        /// </summary>
        public BookingViewModel()
        {
            try
            {
                // Each setting must match the literal "true" or "1" exactly; any other value,
                // including a missing one, gives false. PhoneMustInput is inverted, so it stays
                // true unless PhoneNotMustInput is "1".
                IsNotGetlastOuHosInfoDoctorId = Utils.GetSystemSettingEx("IsNotGetlastOuHosInfoDoctorId") == "true" ? true : false;
                IsEnableNewBooking = Utils.GetSystemSettingEx("IsEnableNewBooking") == "true" ? true : false;
                IsEnableSchedule = Utils.GetSystemSetting("IsEnableSchedule") == "1" ? true : false;
                AgeMustInput = Utils.GetSystemSettingEx("IsEnableBirthDateInput") == "1" ? true : false;
                PhoneMustInput = Utils.GetSystemSettingEx("PhoneNotMustInput") == "1" ? false : true;

                _isLoading = true;
                // Init runs only when the new booking mode is off; with it on, construction goes
                // on to commands and subscriptions without it.
                if (!IsEnableNewBooking)
                {
                    Init();
                }
                InitCommand();
                SubscribeInit();

                // The worker handlers are attached after InitCommand and SubscribeInit, and a
                // worker runs only the handlers attached to it when it starts.
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bwTodayPatient.DoWork += new DoWorkEventHandler(bwTodayPatient_DoWork);
                bwTodayPatient.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwTodayPatient_RunWorkerCompleted);
                bwGetOldPatientList.DoWork += new DoWorkEventHandler(bwGetOldPatientList_DoWork);
                bwGetOldPatientList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetOldPatientList_RunWorkerCompleted);
                // With no authority loaded, LstDisplayModule is never assigned and keeps its
                // previous value.
                if (UserProfiles.CurrentAuthority != null)
                {
                    //模块授权
                    var _clinicreceptionModule = UserProfiles.CurrentAuthority.FirstOrDefault(u => u.Key.ID == "A3" || u.Key.Title == "前台咨询" || u.Key.Title == "前台业务");
                    if (_clinicreceptionModule != null)
                    {
                        // The B16 entry is removed only when scheduling is disabled, while B19 is
                        // removed in every case.
                        if (!IsEnableSchedule)
                        {
                            //排班管理
                            for (int i = 0; i < _clinicreceptionModule.Value.Count; i++)
                            {
                                if (_clinicreceptionModule.Value[i].Key.ID == "B16")
                                {
                                    // The removal edits the collection stored in
                                    // UserProfiles.CurrentAuthority itself, so any code reading
                                    // that authority afterwards also sees the entry gone.
                                    _clinicreceptionModule.Value.Remove(_clinicreceptionModule.Value[i]);
                                }
                            }
                        }
                        for (int i = 0; i < _clinicreceptionModule.Value.Count; i++)
                        {
                            if (_clinicreceptionModule.Value[i].Key.ID == "B19")
                            {
                                _clinicreceptionModule.Value.Remove(_clinicreceptionModule.Value[i]);
                            }
                        }
                    }
                    // Passes null when no front-desk module was found; otherwise passes a copy of
                    // the remaining entries.
                    LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(_clinicreceptionModule == null ? null : _clinicreceptionModule.Value.ToList());
                }

                // Reached only if nothing above throws; after an exception the error is shown and
                // IsActive keeps its default of false.
                this.IsActive = true;
            }
            catch (Exception ex) { FrmShowError.Show(ex); }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime serTime = DBClientService.GetServerTime();
            // Asks for doctors as of tomorrow on the server calendar; the zeros are passed as they
            // stand.
            _lstOuDoctor = AlneDor.Config.Service.OuPatient.GetOuDoctorList(0, serTime.AddDays(1), 0);
            // These two loads run one after the other on the worker thread after the doctor list,
            // and each one fills its own field.
            GetLstFollowPatient();
            GetListNewAddBsPastient();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        { }

        private void bwTodayPatient_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime serTime = DBClientService.GetServerTime();
            // Replaces the field from the worker thread for the current location, passing
            // Global.CanSeeIllness; the completed handler reads the field afterwards.
            _LstHisOuPatientQry = AlneDor.Config.Service.OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, "");
        }

        private void bwTodayPatient_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error or cancel, the shown list, _TempHisOuPatientQry and the published
            // overdue list are left as they were.
            if (e.Error == null && !e.Cancelled)
            {
                // A query that returns nothing goes through the same steps as an empty list, so
                // the shown list, _TempHisOuPatientQry and the published overdue list all become
                // empty.
                if (_LstHisOuPatientQry == null)
                    _LstHisOuPatientQry = new List<uspHisOuPatientQry>();
                // Index 1 shows only unpaid patients. A row with status 停诊 is dropped, and so is a
                // row whose IsCharge is true; a row whose IsCharge is false or null is kept.
                if (PatShowTypeIndex == 1)
                {
                    _LstHisOuPatientQry = _LstHisOuPatientQry.FindAll(t => t.PatientStatus != (int)PatientFlowStatusEnum.停诊
                    && t.IsCharge != true);
                }
                _LstHisOuPatientQry = TodayPatientSort(_LstHisOuPatientQry);
                // A new ObservableCollection is created on each load, so the binding gets a fresh
                // collection instead of having an existing one edited.
                LstOuHosPatientQry = new ObservableCollection<uspHisOuPatientQry>(_LstHisOuPatientQry);
                _TempHisOuPatientQry = _LstHisOuPatientQry;

                // The overdue subset is taken after filtering, so under index 1 patients who are
                // already charged or stopped are never published as overdue.
                List<uspHisOuPatientQry> LstOverTimeOuHosPatientQry = _LstHisOuPatientQry.FindAll(t => t.BookedPatientStatus == (int)BookedPatientStatusEnum.OutOfTime);
                EventAggregatorInstance.Publish<List<uspHisOuPatientQry>>(LstOverTimeOuHosPatientQry, "TodayPatient-OutOfTime");
            }

        }

        private void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime now = DBClientService.GetServerTime();
            // Set to true from the worker thread; the completed handler sets it back to false
            // whatever the outcome.
            GetPatientsProgressIsBusy = true;

            // Default range runs from yesterday 00:00 to today 00:00 in server time; each case
            // below changes only the begin date.
            DateTime BeginDate = now.AddDays(-1).Date;
            DateTime EndDate = now.Date;

            // Only the one-week and one-month cases query the server, and each fills its own
            // cached list, so switching between them keeps both lists.
            switch (SearchSelectedIndex)
            {
                case 0: // 全部
                    BeginDate = DateTime.MinValue;
                    break;
                case 1: // 近一周
                    // The begin and end dates both come from the server date at midnight.
                    // For example, on the 10th the range runs from the 3rd 00:00
                    // to the 10th 00:00.
                    BeginDate = now.AddDays(-7).Date;
                    if (Global.CanSeeIllness)
                    {
                        // Users who may see hidden illnesses get every row; the else branch drops
                        // rows flagged IsHideIllness.
                        _LstOneWeekOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(BeginDate, EndDate, 0, UserProfiles.LocationID, UserProfiles.UserName);
                    }
                    else
                    {
                        _LstOneWeekOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(BeginDate, EndDate, 0, UserProfiles.LocationID, UserProfiles.UserName).Where(t => !t.IsHideIllness).ToList();
                    }
                    break;
                case 2: // 近一月
                    // One month is counted as 31 days; for example, on the 10th the range starts
                    // on the 10th of the previous month when that month has 30 days.
                    BeginDate = now.AddDays(-31).Date;
                    if (Global.CanSeeIllness)
                    {
                        _LstOneMonthOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(BeginDate, EndDate, 0, UserProfiles.LocationID, UserProfiles.UserName);
                    }
                    else
                    {
                        _LstOneMonthOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(BeginDate, EndDate, 0, UserProfiles.LocationID, UserProfiles.UserName).Where(t => !t.IsHideIllness).ToList();
                    }
                    break;
                case 3: // 近三月
                    BeginDate = DateTime.Now.AddDays(-93).Date;
                    break;
                case 4: // 近一年
                    BeginDate = DateTime.Now.AddDays(-365).Date;
                    break;
            }

            // Hands the search text through unchanged so the completed handler can filter the
            // cached list with it.
            e.Result = e.Argument;
        }

        private void bwGetOldPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error or cancel, LstOldOuHosPatient keeps its previous contents, although the
            // busy flag is still cleared below.
            if (e.Error == null && !e.Cancelled)
            {
                // Only indexes 1 and 2 update the shown list; any other index leaves it as it was.
                if (SearchSelectedIndex == 1)
                {
                    // A null argument shows the whole cached list; otherwise the text is trimmed
                    // and passed to FilterOldPatientQry, so " Li " filters the same as "Li".
                    if (e.Result != null)
                        LstOldOuHosPatient = FilterOldPatientQry(_LstOneWeekOldHisOuPatientQry, e.Result.ToString().Trim());
                    else
                        LstOldOuHosPatient = _LstOneWeekOldHisOuPatientQry;
                }
                else if (SearchSelectedIndex == 2)
                {
                    if (e.Result != null)
                        LstOldOuHosPatient = FilterOldPatientQry(_LstOneMonthOldHisOuPatientQry, e.Result.ToString().Trim());
                    else
                        LstOldOuHosPatient = _LstOneMonthOldHisOuPatientQry;
                }
            }

            // Cleared in all cases, so the busy indicator stops even when the load fails or is
            // cancelled.
            GetPatientsProgressIsBusy = false;
        }
    }
}
