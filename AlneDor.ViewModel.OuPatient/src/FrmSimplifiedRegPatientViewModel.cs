/*
 * Drives a simplified outpatient registration screen around one patient record (BsPatientInfo) and
 * one visit record (Ouhosinfo). Construction runs Init, which reads settings, loads doctors and
 * nurses on a background task, and then creates a blank patient and visit and fills the combo
 * lists; commands and event subscriptions are wired straight away. A patient is loaded by search
 * id, card number, phone, name or a message from another screen, and then today's visit is
 * reopened or a new one is prefilled from the last visit. SavePatientExcute copies screen fields
 * back, classifies the date as booking, past or same-day, validates, saves and resets.
 */
using AlneDor.MvvmFrame.Auxiliary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Framework.Services;
using AlneDor.Config.Business;
using System.Linq.Expressions;
using System.Xml;
using System.IO;
using System.Threading.Tasks;
using AlneDor.Utilities;
using System.ComponentModel;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Model.Parameter;
using ESFramework;
using AlneDor.Model.Custom;
using System.Data;
using DrameTix.Tool;


namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 设置患者详细信息的ViewModel
    /// </summary>
    public class FrmSimplifiedRegPatientViewModel : ViewModelBase
    {
        #region 属性及变量
        #region 私有属性及变量

        /// <summary>
        /// Static, so the unfiltered scheduled-doctor list fetched last by GetOuDoctorList is
        /// shared by every instance of this view model. It holds rows for all clinics and shifts on
        /// the requested date; LstuspOuDoctorQry is the filtered copy shown in the combo.
        /// </summary>
        private static List<uspOuDoctorQry> _LstOuDoctor;
        /// <summary>
        /// Week-plan id of the schedule row matched in DoctorSelectChanged when scheduling is
        /// enabled; it is overwritten each time a scheduled doctor is matched.
        /// </summary>
        private int _weekPlanId;
        /// <summary>
        /// Server date taken once at construction. SaveCheck, CheckTelephone and
        /// SearchPatientByName compare against this value, while most other methods read the server
        /// time again. A screen left open past midnight therefore still uses the construction day
        /// for those checks.
        /// </summary>
        private DateTime _CurrentDate = DBClientService.GetServerTime().Date;

        /// <summary>
        /// Result of the last business-layer save. SavePatientExcute reads its ErrorCode, Returns
        /// and ErrorMsg after either save branch, and CancelFrmSimplifiedRegPatient uses it to
        /// judge the branch that cancels a visit.
        /// </summary>
        private Model.Parameter.ReturnValue _ReturnValue;

        /// <summary>
        /// Male, Female and Other are kept mutually exclusive by SetSex, which clears all three and
        /// then sets one. GetSex reads them in the order Male, Female, and falls back to Other.
        /// </summary>
        private bool _male;
        private bool _female;
        private int _age;
        private int _months;
        private int _days;

        /// <summary>
        /// Optional callback run after a patient's age data has been loaded and after a reset. It
        /// may be null, and every call site tests it before invoking.
        /// </summary>
        public Action SetBabyClick { get; set; }
        /// <summary>
        /// 是否启用排班
        /// </summary>
        private bool IsEnableSchedule = true;
        /// <summary>
        /// Stays true until the continuation in Init has built the blank records and lists.
        /// RegTimeSpanSelectChanged and LocationSelectChanged return early while it is set, so
        /// selection events raised while the combos are first filled don't start reloads. If that
        /// continuation throws before clearing it, the flag stays true.
        /// </summary>
        private bool _isLoading = true;

        /// <summary>
        /// Shift id for the server time at initialisation, set by InitDoctorAndNurse. InitComboBox
        /// filters the time-slot list by it, so the doctor/nurse task must finish first; Init keeps
        /// that order by running InitComboBox in the task continuation.
        /// </summary>
        private int _timeSpanID = 0;
        /// <summary>
        /// Aggregator keyed by this class's type. After a save, a cancelled visit or a voided
        /// patient it is used to publish the patient id, addressed to the front-desk index view
        /// model type.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmSimplifiedRegPatientViewModel));
        #endregion

        #region 公开属性及变量
        private BsPatient _bsPatientInfo;
        private OuHosInfo _ouHosInfo;
        private BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        /// <summary>
        /// Lookup gate. While true, CheckCardNo, CheckTelephone and SearchPatientByName may offer
        /// to load an existing record. Most load paths set it false, so editing the loaded
        /// patient's card, phone or name does not prompt again. ResetCommandClick sets it back to
        /// true.
        /// </summary>
        private bool _CanLoadExistPatient = true;
        /// <summary>
        /// Starts false but is set true by Init. Nothing in this class ever sets it to false.
        /// </summary>
        private bool _togetherReg = false;
        private string _searchCondition = string.Empty;
        private bool _other = true;
        /// <summary>
        /// DateTime.MinValue means no birth date has been entered. AgeChangedEvent and SaveCheck
        /// treat that value as unset.
        /// </summary>
        private DateTime _birthDate = DateTime.MinValue;
        /// <summary>
        /// Date chosen for the visit. In SavePatientExcute a later date than today makes a booking,
        /// an earlier one is allowed only for an existing visit, and today makes an immediate
        /// registration.
        /// </summary>
        private DateTime _regTime = DBClientService.GetServerTime().Date;
        private string _bookingPurpose = string.Empty;
        /// <summary>
        /// Single phone field shown to the user. Load paths fill it from Mobile when that is
        /// non-blank, otherwise from Phone. SavePatientExcute writes it back to one of the two
        /// fields and also copies it into the visit's BookingTel.
        /// </summary>
        private string _temMobileOrPhone = "";
        /// <summary>
        /// Arrears of the loaded patient from GetCurrentArrears; 0 for a new patient and after a
        /// reset.
        /// </summary>
        private double _currentArrears = 0;
        public ICommand HelpShadeCommand { get; private set; }
        public ICommand SavePatientCommand { get; private set; }
        public ICommand LoadViewModelCommand { get; private set; }
        public ICommand BirthDateSelectionChangedCommand { get; private set; }
        public ICommand AgeChangedCommand { get; private set; }
        public ICommand BsRegTimeSpanChangeCommand { get; private set; }
        public ICommand BsLocationgSelectionChangedCommand { get; private set; }
        public ICommand BsDoctorSelectionChangedCommand { get; private set; }
        public ICommand SearchPatientCommand { get; private set; }
        public ICommand BookingCommand { get; private set; }
        public ICommand CancelFrmSimplifiedRegPatientComamnd { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand SearchBookingCommand { get; private set; }
        public ICommand CheckCardNoCommand { get; private set; }
        public ICommand SearchPatientNameCommand { get; private set; }
        public ICommand CheckTelephoneCommand { get; private set; }
        /// <summary>
        /// Set in Init: the phone is required unless the system setting PhoneNotMustInput equals
        /// "1". SaveCheck uses it for both the patient's phones and the visit's BookingTel.
        /// </summary>
        public bool PhoneMustInput { get; set; }
        /// <summary>
        /// Set in Init from the IsEnableBirthDateInput setting. When true, SaveCheck rejects a
        /// patient whose birth date is still DateTime.MinValue.
        /// </summary>
        public bool AgeMustInput { get; set; }
        /// <summary>
        /// 当前页面是否登记医生信息
        /// </summary>
        public bool TogetherReg
        {
            // When true, saving also validates and writes Ouhosinfo through SaveRegPatient. When
            // false, only the patient record is saved through SaveBsPatient2.
            get
            {
                return this._togetherReg;
            }
            set
            {
                SetProperty(ref this._togetherReg, value);
            }
        }
        /// <summary>
        /// 当前页面查找条件
        /// </summary>
        public string SearchCondition
        {
            // Free search text bound to the view; ResetCommandClick clears it.
            get
            {
                return this._searchCondition;
            }
            set
            {
                SetProperty(ref this._searchCondition, value);
            }
        }
        /// <summary>
        /// 性别为男
        /// </summary>
        public bool Male
        {
            get
            {
                // Written through SetSex and by the view's radio selection; GetSex turns the three
                // flags into "M", "F" or "O" on save.
                return this._male;
            }
            set
            {
                SetProperty(ref this._male, value);
            }
        }
        /// <summary>
        /// 性别为女
        /// </summary>
        public bool Female
        {
            get
            {
                return this._female;
            }
            set
            {
                SetProperty(ref this._female, value);
            }
        }
        /// <summary>
        /// 性别为其他
        /// </summary>
        public bool Other
        {
            get
            {
                return this._other;
            }
            set
            {
                SetProperty(ref this._other, value);
            }
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {

        }

        /// <summary>
        /// Clears the busy indicator only when the work ended without an error and without
        /// cancellation. After a failure or a cancel, ProgressIsBusy keeps its current value.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                ProgressIsBusy = false;
            }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate
        {
            get
            {
                return this._birthDate;
            }
            // Setting BirthDate does not recompute Age, Months or Days. SetBirthDate derives the
            // parts from a date, and AgeChangedEvent derives the date from the parts, which keeps
            // the two in step.
            set
            {
                SetProperty(ref this._birthDate, value, false);
            }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age
        {
            get
            {
                return this._age;
            }
            // Age in whole years. Together with Months and Days it is the input to GetBirthDate
            // and the output of SetBirthDate. SavePatientExcute copies it to both the patient and
            // the visit.
            set
            {
                SetProperty(ref this._age, value);
            }
        }
        /// <summary>
        /// 月
        /// </summary>
        public int Months
        {
            get
            {
                return this._months;
            }
            set
            {
                SetProperty(ref this._months, value);
            }
        }
        /// <summary>
        /// 天
        /// </summary>
        public int Days
        {
            get
            {
                return this._days;
            }
            set
            {
                SetProperty(ref this._days, value);
            }
        }

        /// <summary>
        /// 年龄字符串
        /// </summary>
        private string AgeString { get; set; }
        /// <summary>
        /// 病人基本信息
        /// </summary>
        public BsPatient BsPatientInfo
        {
            get
            {
                return this._bsPatientInfo;
            }
            // The patient is replaced wholesale by the load paths and by AddNewPatient. Many
            // methods call Trim on its Name, Mobile, Phone, CardNo and MedicareNo, so those
            // strings are expected to be non-null.
            set
            {
                SetProperty(ref this._bsPatientInfo, value);
            }
        }
        /// <summary>
        /// 门诊病患信息
        /// </summary>
        public OuHosInfo Ouhosinfo
        {
            get
            {
                return this._ouHosInfo;
            }
            // Visit record being edited. Several methods change its fields in place and then
            // assign a DeepClone back, so the edited object goes through this setter as a new
            // instance.
            set
            {
                SetProperty(ref this._ouHosInfo, value);
            }
        }
        /// <summary>
        /// 挂号时间
        /// </summary>
        public DateTime RegTime
        {
            get
            {
                return this._regTime;
            }
            // AddOuHosInfo resets it to today's server date. The load paths set it from the
            // visit's RegTime, or from PRERegTime for a booking.
            set
            {
                SetProperty(ref this._regTime, value);
            }
        }
        /// <summary>
        /// 挂号时可选择的就诊目的
        /// </summary>
        public string BookingPurpose
        {
            get
            {
                return this._bookingPurpose;
            }
            // SaveCheck rejects a value longer than 100 characters. SavePatientExcute copies it to
            // Ouhosinfo.BookingPurpose, and the load paths either restore it from the reopened
            // visit or clear it.
            set
            {
                SetProperty(ref this._bookingPurpose, value);
            }
        }
        /// <summary>
        /// 当前展示的手机或固定电话
        /// </summary>
        public string TemMobileOrPhone
        {
            // Getter and setter work on the field directly; the value may hold a mobile or a
            // landline number.
            get { return _temMobileOrPhone; }
            set
            {
                SetProperty(ref _temMobileOrPhone, value);
            }
        }
        /// <summary>
        /// 当前欠费金额
        /// </summary>
        public double CurrentArrears
        {
            get { return _currentArrears; }
            set
            {
                SetProperty(ref _currentArrears, value);
            }
        }

        /// <summary>
        /// Active registration types from the local cache, filled by InitComboBox.
        /// </summary>
        private List<BsRegType> _lstBsRegType = new List<BsRegType>();
        /// <summary>
        /// 号别列表
        /// </summary>
        public List<BsRegType> LstBsRegType
        {
            get { return _lstBsRegType; }
            set { SetProperty(ref _lstBsRegType, value); }
        }
        /// <summary>
        /// Active clinics, with a default-constructed entry first. RefreshMZLocation rebuilds it
        /// when a base-table update for BsLocation is announced.
        /// </summary>
        private List<BsLocation> _lstBsLocation = new List<BsLocation>();
        /// <summary>
        /// 门诊诊所列表
        /// </summary>
        public List<BsLocation> LstBsLocation
        {
            get { return _lstBsLocation; }
            set { SetProperty(ref _lstBsLocation, value); }
        }
        #region 医生列表
        /// <summary>
        /// 医生列表
        /// </summary>
        private List<uspOuDoctorQry> _lstuspOuDoctorQry = new List<uspOuDoctorQry>();
        /// <summary>
        /// 医生列表
        /// </summary>
        public List<uspOuDoctorQry> LstuspOuDoctorQry
        {
            // Doctors for the current clinic and shift. It comes from schedule rows when
            // scheduling is enabled, otherwise from prescribing users via GetAllDoctor; a blank
            // entry always comes first.
            get { return _lstuspOuDoctorQry; }
            set { SetProperty(ref _lstuspOuDoctorQry, value); }
        }
        /// <summary>
        /// 护士列表
        /// </summary>
        private List<BsUser> _lstBsUserNurse = new List<BsUser>();
        /// <summary>
        /// 护士列表
        /// </summary>
        public List<BsUser> LstBsUserNurse
        {
            get
            {
                // Active non-prescribing users for the clinic, rebuilt by GetAllNursesList with a
                // blank entry first.
                return _lstBsUserNurse;
            }
            set
            {
                SetProperty(ref _lstBsUserNurse, value);
            }
        }
        #endregion

        private List<BsRegSpanSub> _lstBsRegSpanSub = new List<BsRegSpanSub>();
        /// <summary>
        /// 时间段列表
        /// </summary>
        public List<BsRegSpanSub> LstBsRegSpanSub
        {
            // Time slots of the selected shift. InitComboBox builds it for the initial shift and
            // RegTimeSpanSelectChanged for later changes.
            get { return _lstBsRegSpanSub; }
            set { SetProperty(ref _lstBsRegSpanSub, value); }
        }
        private List<BsRegTimeSpan> _lstBsRegTimeSpan = new List<BsRegTimeSpan>();
        /// <summary>
        /// 时间班次列表
        /// </summary>
        public List<BsRegTimeSpan> LstBsRegTimeSpan
        {
            // Active shifts from the local cache, without a blank entry.
            get { return _lstBsRegTimeSpan; }
            set { SetProperty(ref _lstBsRegTimeSpan, value); }
        }

        private bool _progressIsBusy = false;
        /// <summary>
        /// Set true at the start of Init. It is cleared on the UI dispatcher in the finally block
        /// of the initialisation continuation, so it clears even when loading threw.
        /// </summary>
        public bool ProgressIsBusy
        {
            get
            {
                return _progressIsBusy;
            }
            set
            {
                SetProperty(ref _progressIsBusy, value);
            }
        }
        /// <summary>
        /// ConfigFiles folder under the application base directory; LoadViewModel creates it and
        /// the default XML inside it when missing.
        /// </summary>
        readonly string skinFolderPath = string.Format("{0}/{1}", AppDomain.CurrentDomain.BaseDirectory, "ConfigFiles");

        #endregion

        #region 私有方法

        #endregion
        #endregion

        /// <summary>
        /// Init starts a background load and returns before it completes, so the lists and the
        /// blank patient and visit appear shortly after construction rather than when the
        /// constructor returns.
        /// </summary>
        public FrmSimplifiedRegPatientViewModel()
        {
            _isLoading = true;
            Init();
        }

        /// <summary>
        /// Registers handlers on three aggregators: this view model's own, the one named after the
        /// front-desk index view, and the one for NewRegViewModel. Delete and reset messages clear
        /// the screen when they match the record shown. Patient and visit messages load data pushed
        /// from another screen.
        /// </summary>
        private void SubscribeInit()
        {
            // 删除患者通知关闭当前页面
            EventAggregatorInstance.Subscribe<int>(this, "FrmSimplifiedRegPatientViewModel-删除病人",
                delId =>
                {
                    // The deleted id is compared with both the visit id and its patient id, so
                    // deleting either clears the screen. Nothing happens while no visit record
                    // exists yet.
                    if (Ouhosinfo != null)
                    {
                        if (Ouhosinfo.ID == delId || Ouhosinfo.PatId == delId)
                        {
                            ResetCommandClick(null);
                        }
                    }
                });
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人",
             PatId =>
             {
                 if (Ouhosinfo != null)
                 {
                     if (Ouhosinfo.PatId == PatId)
                     {
                         ResetCommandClick(null);
                     }
                 }
             });
            // This aggregator is looked up by the full type name as a string, so it only matches
            // if the publisher registers under exactly that name.
            IEventAggregator hisEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel");
            // 过号病人挂号通知，调阅信息
            hisEventAggregator.Subscribe<uspHisOuPatientQry>(this, currentPatient =>
            {
                if (currentPatient.ID != 0)
                {
                    SetOuHosInfo(currentPatient.ID);
                    TogetherReg = true;
                    _CanLoadExistPatient = false;
                }
            });
            // 重置当前页面内容
            hisEventAggregator.Subscribe<int>(this, "重置", patID =>
            {
                // Resets only when the id matches the patient currently shown. Other patients'
                // reset messages are ignored.
                if (BsPatientInfo.ID == patID)
                    ResetCommandClick(null);
            });
            IEventAggregator sighEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(NewRegViewModel));
            // 当前挂号病人发生变化时读取患者信息
            sighEventAggregator.Subscribe<int>(this, mzRegId =>
            {
                #region 添加到挂号界面时需要的属性
                BsPatientInfo = DBClientService.GetModelByID<BsPatient>(mzRegId);
                // Mobile is preferred: Phone is shown only when Mobile is blank after trimming.
                // Every load path repeats this choice.
                if (BsPatientInfo.Mobile.Trim() != string.Empty)
                {
                    TemMobileOrPhone = BsPatientInfo.Mobile;
                }
                else
                {
                    TemMobileOrPhone = BsPatientInfo.Phone;
                }
                CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                SetBirthDate(BsPatientInfo.BirthDate.Date);
                SetSex();
                #endregion
            });
            // 就诊人发生变化（不清空挂号信息）
            hisEventAggregator.Subscribe<int>(this, patID =>
            {
                if (patID != 0)
                {
                    BsPatientInfo = DBClientService.GetModelByID<BsPatient>(patID);
                    if (BsPatientInfo.Mobile.Trim() != string.Empty)
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                    SetBirthDate(BsPatientInfo.BirthDate.Date);
                    SetSex();
                    if (SetBabyClick != null)
                        SetBabyClick();
                    TogetherReg = true;
                    _CanLoadExistPatient = false;
                    AddOuHosInfo();
                    BookingPurpose = "";
                }
            });
            // Only the table name "BsLocation" triggers a reload of the clinic list; other
            // base-table notifications are ignored.
            EventAggregatorInstance.Subscribe<string>(this, "基本表更新通知", model =>
             {
                 if (model == "BsLocation")
                 {
                     RefreshMZLocation();
                 }
             });
        }

        /// <summary>
        /// 初始化下拉框值
        /// </summary>
        public void InitComboBox()
        {
            // Each GetCache call filters cached rows by the predicate; all three lists keep active
            // rows only.
            LstBsRegType = UtilsLocCache.GetCache<BsRegType>(t => t.IsActive, true);
            LstBsRegTimeSpan = UtilsLocCache.GetCache<BsRegTimeSpan>(t => t.IsActive, true);
            // Time slots are limited to _timeSpanID, the shift computed from the server time in
            // InitDoctorAndNurse; this method must therefore run after that call.
            var subSpan = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.IsActive && t.TimeSpanId == _timeSpanID, true);
            // Rows with ID 0 are dropped from the cache result, and then a default-constructed
            // slot is put first as the blank choice.
            subSpan = subSpan.FindAll(t => t.ID != 0);
            subSpan.Insert(0, new BsRegSpanSub());
            LstBsRegSpanSub = subSpan;

            RefreshMZLocation();

        }

        private void RefreshMZLocation()
        {
            // Rebuilt from the cache on each call, with a default-constructed clinic as the first,
            // blank entry.
            var listMZLocation = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            listMZLocation.Insert(0, new BsLocation());
            LstBsLocation = listMZLocation;
        }

        /// <summary>
        /// 帮助（功能指导）
        /// </summary>
        private void HelpShadeExcute()
        {
            // Looks up a named element of the main window. The overlay is added only when that
            // element exists and is a Panel, but the window is maximised in every case.
            var panel = System.Windows.Application.Current.MainWindow.FindName("LayoutRootContent1");

            if (panel != null && panel is Panel)
            {
                (panel as Panel).Children.Add(AlneDor.Config.RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmSimplifiedRegPatient_shade"));
            }
            System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
        }


        /// <summary>
        /// Init
        /// </summary>
        private void Init()
        {
            // Settings are read once here; later changes take effect only for a newly constructed
            // view model.
            PhoneMustInput = Utils.GetSystemSettingEx("PhoneNotMustInput") != "1";
            IsEnableSchedule = AlneDor.Config.Common.Utils.GetSystemSetting("IsEnableSchedule") == "1";
            AgeMustInput = AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableBirthDateInput") == "1";
            TogetherReg = true;
            _isLoading = true;
            ProgressIsBusy = true;
            // The dispatcher helper is initialised on the constructing thread before the task
            // starts, so the continuation can queue the busy-flag update back onto the UI thread.
            DispatcherHelper.Initialize();
            // The first task loads doctors and nurses and shows and swallows any error. Its
            // continuation then runs either way: blank patient, blank visit, combo lists, and
            // finally _isLoading is cleared. AddNewPatient must come before AddOuHosInfo because
            // the visit copies the patient's Name.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    InitDoctorAndNurse();
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            }).ContinueWith(task1 =>
            {
                try
                {
                    AddNewPatient();
                    AddOuHosInfo();
                    InitComboBox();
                    _isLoading = false;
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
                finally
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ProgressIsBusy = false;
                    });
                }
            });
            // Commands and subscriptions are set up straight after the task is started, without
            // waiting for it to complete.
            InitCommand();
            SubscribeInit();
        }

        private void InitDoctorAndNurse()
        {
            // The shift id comes from the current server time and is stored in _timeSpanID for
            // InitComboBox. Doctors are then listed for the user's clinic on RegTime and that
            // shift.
            DateTime dt = DBClientService.GetServerTime();
            _timeSpanID = AlneDor.Config.Common.Utils.GetTimeSpanID(dt);
            GetOuDoctorList(UserProfiles.LocationID, RegTime, _timeSpanID);
            GetAllNursesList(UserProfiles.LocationID);
        }

        /// <summary>
        /// 新增病人
        /// </summary>
        private void AddNewPatient()
        {
            // Starts a blank patient. BirthDate set to DateTime.MinValue marks the date as not
            // entered, and the age parts are zeroed to match.
            DateTime today_time = DBClientService.GetServerTime();
            BsPatientInfo = new BsPatient();
            BirthDate = DateTime.MinValue;
            // SetSex reads the new record's Sex. Unless the model's default is "M" or "F", Other
            // ends up selected.
            SetSex();
            Age = 0;
            Months = 0;
            Days = 0;
        }

        /// <summary>
        /// 新增一个门诊登记信息
        /// </summary>
        private void AddOuHosInfo()
        {
            // Builds a visit for today at the logged-in clinic and doctor, with the shift taken
            // from the current server time and not pre-registered. The name comes from
            // BsPatientInfo, so a patient must already be assigned. RegTime is reset to today as
            // well.
            DateTime now_time = DBClientService.GetServerTime();
            Ouhosinfo = new OuHosInfo
            {
                Name = BsPatientInfo.Name.Trim(),
                RegTime = now_time.Date,
                IsPreReg = false,
                RegDept = UserProfiles.LocationID,
                DoctorId = UserProfiles.DoctorID,
                TimeSpanId = AlneDor.Config.Common.Utils.GetTimeSpanID(now_time),
                PatTypeId = 116,//116 其他
            };

            RegTime = now_time.Date;
        }

        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitCommand()
        {
            // Each command forwards to one private method. SearchPatientCommand passes its
            // parameter through an "as" cast, so a parameter of another type arrives as null and
            // SearchPatient ignores it.
            HelpShadeCommand = new ViewModelCommand(parameter =>
            {
                HelpShadeExcute();
            });

            SearchPatientCommand = new ViewModelCommand(obj =>
            {
                SearchPatient(obj as EventInformation<EventArgs>);
            });

            BirthDateSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                BirthDateSelectionChangedCommandEvent();
            });
            AgeChangedCommand = new ViewModelCommand(obj =>
            {
                AgeChangedEvent();
            });
            BsRegTimeSpanChangeCommand = new ViewModelCommand(obj =>
            {
                RegTimeSpanSelectChanged();
            });
            BsLocationgSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                LocationSelectChanged();
            });
            BsDoctorSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                DoctorSelectChanged();
            });
            SavePatientCommand = new ViewModelCommand(obj =>
            {
                SavePatientExcute();
            });
            ResetCommand = new ViewModelCommand(obj =>
            {
                ResetCommandClick(obj);
            });
            CheckCardNoCommand = new ViewModelCommand(obj =>
            {
                CheckCardNo(obj);
            });
            SearchPatientNameCommand = new ViewModelCommand(obj =>
            {
                SearchPatientByName(obj);
            });
            CancelFrmSimplifiedRegPatientComamnd = new ViewModelCommand(obj =>
            {
                CancelFrmSimplifiedRegPatient(obj);
            });
            // Replaces the base class's CancelCommand, so the inherited cancel action cancels the
            // current visit instead.
            base.CancelCommand = new ViewModelCommand(obj =>
            {
                CancelCommandClick(obj);
            });
            CheckTelephoneCommand = new ViewModelCommand(obj =>
            {
                CheckTelephone(obj);
            });
        }
        /// <summary>
        /// 获取当前病人的欠费金额
        /// </summary>
        /// <param name="patID"></param>
        /// <returns></returns>
        private double GetCurrentArrears(int patID)
        {
            double currentArrears = 0;
            if (patID != 0)
            {
                var invoice = DBClientService.GetList<OuInvoice>("PatId=@0", patID);
                if (invoice.Count > 0)
                {
                    var ouInvoice = invoice.FindAll(t => !t.IsCancel).OrderByDescending(t => t.ID).FirstOrDefault();
                    if (ouInvoice != null)
                        currentArrears = ouInvoice.CurrentArrears;
                }

            }
            return currentArrears;
        }
        /// <summary>
        /// 获取病人的门诊登记信息
        /// </summary>
        /// <param name="patID"></param>
        /// <returns></returns>
        private OuHosInfo GetPatientLastOuHosInfo(int patID)
        {
            var lsthosinfo = DBClientService.GetList<OuHosInfo>("PatId = @0", patID);
            if (lsthosinfo != null && lsthosinfo.Count > 0)
            {
                lsthosinfo = lsthosinfo.OrderByDescending(t => t.RegTime).ToList();
                return lsthosinfo[0];
            }
            return null;
        }

        /// <summary>
        /// 到新建患者界面
        /// </summary>
        /// <param name="obj"></param>
        private void LoadViewModel(object obj)
        {
            if (!Directory.Exists(skinFolderPath))
            {
                Directory.CreateDirectory(skinFolderPath);
            }
            string configFilePath = string.Format("{0}/{1}", skinFolderPath, "CoverCourse.xml");
            if (!File.Exists(configFilePath))
            {
                XmlDocument doc = new XmlDocument();

                //创建根节点  
                XmlElement root = doc.CreateElement("Config");
                //将根节点加入到文档中  
                doc.AppendChild(root);

                // 创建子节点(功能节点)  
                XmlElement element1 = doc.CreateElement("path");
                element1.InnerText = "打开遮盖指导功能";
                root.AppendChild(element1);

                // 创建子节点(二级菜单)  
                XmlElement element2 = doc.CreateElement("regex");
                // InnerText escapes markup, so the saved file contains the CDATA markers as
                // escaped text rather than a real CDATA section.
                element2.InnerText = "<![CDATA[@'abc$]]>";
                root.AppendChild(element2);

                // 创建子节点(二级菜单)  
                XmlElement element3 = doc.CreateElement("ini");
                XmlAttribute attr = doc.CreateAttribute("timeout");// 创建属性
                attr.InnerText = "200";// 给属性赋值
                element3.InnerText = "time";
                element3.Attributes.Append(attr); //将属性添加到节点  
                root.AppendChild(element3);

                // 保存创建好的XML文档  
                doc.Save(configFilePath);
            }
        }

        /// <summary>
        /// 出生日期改变事件
        /// </summary>
        private void BirthDateSelectionChangedCommandEvent()
        {
            SetBirthDate(BirthDate.Date);
            BsPatientInfo.BirthDate = BirthDate.Date;
        }

        /// <summary>
        /// 年龄改变事件
        /// </summary>
        private void AgeChangedEvent()
        {
            if (BirthDate == DateTime.MinValue && Age != 0)
            {
                DateTime dt = DateTime.Now.Date;
                Days = dt.Day - 1;
                Months = dt.Month - 1;
            }
            BirthDate = GetBirthDate().Date;
        }
        /// <summary>
        /// 获取性别
        /// </summary>
        /// <returns></returns>
        private string GetSex()
        {
            if (Male) return "M";
            else if (Female) return "F";
            else
                return "O";
        }
        /// <summary>
        /// 设置性别
        /// </summary>
        private void SetSex()
        {
            Male = false;
            Female = false;
            Other = false;
            if (BsPatientInfo.Sex == "M") Male = true;
            else if (BsPatientInfo.Sex == "F") Female = true;
            else Other = true;
        }

        /// <summary>
        /// 设置生日
        /// </summary>
        /// <param name="birdate"></param>
        private void SetBirthDate(DateTime birdate)
        {
            DateTime now_time = DBClientService.GetServerTime();
            if (birdate.Date > now_time.Date)
            {
                FrmMessageRemind.Show("出生日期不能大于今天！");
                return;
            }
            CalBirthday cb = new CalBirthday(birdate, now_time);
            BirthDate = birdate.Date;
            Age = cb.Age;
            Months = cb.Months;
            Days = cb.Days;
            AgeString = cb.AgeString;
        }

        /// <summary>
        /// 计算生日日期
        /// </summary>
        /// <returns></returns>
        private DateTime GetBirthDate()
        {
            DateTime now_date = DBClientService.GetServerTime().Date;
            return CalBirthday.CalculateBirthday(Age.ToString(), Months.ToString(), Days.ToString(), now_date);
        }
        /// <summary>
        /// 设置是否婴儿
        /// </summary>
        /// <returns></returns>
        private bool SetIsBaby()
        {
            return Age == 0;
        }

        /// <summary>
        /// 获取医生列表
        /// </summary>
        /// <param name="locationID">门诊ID</param>
        private void GetOuDoctorList(int locationID, DateTime preDateTime, int timeSpanID)
        {

            if (IsEnableSchedule)
            {
                _LstOuDoctor = new List<uspOuDoctorQry>();

                _LstOuDoctor = AlneDor.Config.Service.OuPatient.GetOuDoctorList(0, preDateTime, 0);
                var doctorList = _LstOuDoctor.FindAll(t => t.LocationId == locationID && t.TimeSpanId == timeSpanID && !t.IsCancel).Distinct().ToList();
                doctorList.Insert(0, new uspOuDoctorQry());
                LstuspOuDoctorQry = doctorList;
            }
            else
            {
                GetAllDoctor(locationID);
            }
        }

        /// <summary>
        /// 获取所有护士列表
        /// </summary>
        /// <param name="locationId">门诊ID</param>
        private void GetAllNursesList(int locationId)
        {
            List<BsUser> list = new List<BsUser>();
            if (locationId != 0)
            {
                var listLocationID = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == locationId, true);
                // IDs holds the linked OperId values and is compared against each user's ID
                // converted to a string.
                string[] IDs = listLocationID.CopyTo("OperId");
                list = UtilsLocCache.GetCacheAll<BsUser>(true).OrderBy(t => t.Name).ToList().Where(t => IDs.Contains(t.ID.ToString()) && !t.IsRecipe && t.IsActive).ToList();
            }
            else
                list = UtilsLocCache.GetCacheAll<BsUser>(true).Where(t => !t.IsRecipe && t.IsActive).OrderBy(t => t.Name).ToList();
            list.Insert(0, new BsUser());
            LstBsUserNurse = list;
        }
        /// <summary>
        /// 作废病人建档信息
        /// </summary>
        /// <param name="param"></param>
        private void CancelFrmSimplifiedRegPatient(object param)
        {
            bool result = false;
            // Nothing happens for a patient that has never been saved.
            if (BsPatientInfo.ID == 0) return;
            var bsPatient = DBClientService.GetModelByID<BsPatient>(BsPatientInfo.ID);
            bool isOk = FrmMessageBox.ShowDialog(string.Format("是否作废病人【{0}】的档案资料？", bsPatient.Name), "系统提示") ?? false;
            if (isOk)
            {
                bsPatient.IsActive = false;
                bsPatient.OperID = UserProfiles.UserID;
                bsPatient.ModiOperId = UserProfiles.UserID;
                // Ouhosinfo.ID 0 means the visit on screen has not been saved, so only the patient
                // row changes.
                if (Ouhosinfo.ID == 0)
                {
                    result = DBClientService.Update(bsPatient);
                    UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(bsPatient.ID);
                    SelfEventAggregator.Publish<int>(bsPatient.ID, Type.GetType("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel, AlneDor.ViewModel.FrontDesk"));
                }
                else
                {
                    var oldOuHosInfo = DBClientService.GetModelByID<OuHosInfo>(Ouhosinfo.ID);
                    oldOuHosInfo.IsCancel = 1;
                    oldOuHosInfo.CancelTime = DBClientService.GetServerTime();
                    oldOuHosInfo.CancelOperId = UserProfiles.UserID;
                    _ReturnValue = AlneDor.Config.Business.OuPatientBusiness.SaveRegPatient(bsPatient, oldOuHosInfo);
                    UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(bsPatient.ID);
                    SelfEventAggregator.Publish<int>(bsPatient.ID, Type.GetType("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel, AlneDor.ViewModel.FrontDesk"));
                }
                // Each branch is judged by its own outcome: result for the patient-only update,
                // _ReturnValue for the visit branch.
                if (Ouhosinfo.ID == 0 ? result : (_ReturnValue != null && _ReturnValue.ErrorCode == 0))
                {
                    FrmMessageRemind.Show("作废成功！");
                }
                else
                {
                    FrmMessageRemind.Show("作废失败！");
                }
                ResetCommandClick(param);
            }
        }
        /// <summary>
        /// 取消挂号
        /// </summary>
        /// <param name="param"></param>
        private void CancelCommandClick(object param)
        {
            // An unsaved visit (ID 0) has nothing to cancel.
            if (Ouhosinfo.ID == 0) return;
            var oldOuHosInfo = DBClientService.GetModelByID<OuHosInfo>(Ouhosinfo.ID);
            bool isOk = FrmMessageBox.ShowDialog(string.Format("是否对病人【{0}】取消挂号？", oldOuHosInfo.Name), "系统提示") ?? false;
            if (isOk)
            {
                oldOuHosInfo.IsCancel = 1;
                oldOuHosInfo.CancelTime = DBClientService.GetServerTime();
                oldOuHosInfo.CancelOperId = UserProfiles.UserID;
                if (DBClientService.Update(oldOuHosInfo))
                {
                    SelfEventAggregator.Publish<int>(BsPatientInfo.ID, Type.GetType("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel, AlneDor.ViewModel.FrontDesk"));
                    FrmMessageRemind.Show("取消成功！");
                }
                else
                {
                    FrmMessageRemind.Show("取消失败，请重试！");
                }
                ResetCommandClick(param);
            }
        }

        /// <summary>
        /// 不启用排版时 获取所有医生列表
        /// </summary>
        private void GetAllDoctor(int locationID)
        {
            LstuspOuDoctorQry = new List<uspOuDoctorQry>();
            List<uspOuDoctorQry> list = new List<uspOuDoctorQry>();
            List<BsUser> doctorlist = new List<BsUser>();
            if (locationID != 0)
            {
                var listLocationID = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == locationID, true);
                string[] IDs = listLocationID.CopyTo("OperId");

                doctorlist = UtilsLocCache.GetCacheAll<BsUser>(true).OrderBy(t => t.Name).ToList().Where(t => IDs.Contains(t.ID.ToString()) && t.IsRecipe && t.IsActive).ToList();
            }
            else
                doctorlist = UtilsLocCache.GetCacheAll<BsUser>(true).Where(t => t.IsRecipe && t.IsActive).OrderBy(t => t.Name).ToList();
            // Only the four copied fields are filled; schedule-only fields such as TimeSpanId and
            // WeekPlanID keep their defaults.
            foreach (BsUser i in doctorlist)
            {
                uspOuDoctorQry t = new uspOuDoctorQry();
                t.Name = i.Name;
                t.ID = i.ID;
                t.RegTypeId = i.RegTypeId;
                t.LocationId = i.LocationId;
                list.Add(t);
            }

            list.Insert(0, new uspOuDoctorQry());
            LstuspOuDoctorQry = list;
            // A selected doctor who is not in the new list is cleared to 0, so the visit never
            // keeps a doctor the combo cannot show.
            if (Ouhosinfo != null)
            {
                if (Ouhosinfo.DoctorId != 0)
                {
                    if (LstuspOuDoctorQry.FindAll(t => t.ID == Ouhosinfo.DoctorId).Count == 0)
                        Ouhosinfo.DoctorId = 0;
                }
            }
        }
        /// <summary>
        /// 挂号时间班次 选择改变时
        /// </summary>
        private void RegTimeSpanSelectChanged()
        {
            // Runs on a pool thread. The time slots are rebuilt for the visit's shift, and doctors
            // and nurses are reloaded for its clinic and RegTime. A slot not in the new list is
            // cleared; for example, slot 12 of a morning shift becomes 0 after switching to the
            // afternoon shift.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Does nothing until Init has finished building the initial lists.
                    if (_isLoading) return;
                    var subSpan = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.IsActive && t.TimeSpanId == Ouhosinfo.TimeSpanId, true);
                    subSpan = subSpan.FindAll(t => t.ID != 0);
                    subSpan.Insert(0, new BsRegSpanSub());
                    LstBsRegSpanSub = subSpan;

                    GetOuDoctorList(Ouhosinfo.RegDept, RegTime, Ouhosinfo.TimeSpanId);

                    GetAllNursesList(Ouhosinfo.RegDept);

                    if (LstBsRegSpanSub.FindAll(t => t.ID == Ouhosinfo.TimeSpanSubId).Count == 0)
                        Ouhosinfo.TimeSpanSubId = 0;
                }

                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });

        }
        /// <summary>
        /// 设置就诊专科
        /// </summary>
        private void LocationSelectChanged()
        {
            // Runs on a pool thread and reloads doctors and nurses for the newly selected clinic.
            // It is skipped while _isLoading is true.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (_isLoading) return;
                    GetOuDoctorList(Ouhosinfo.RegDept, RegTime, Ouhosinfo.TimeSpanId);
                    GetAllNursesList(Ouhosinfo.RegDept);
                }

                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });

        }
        /// <summary>
        /// 医生选择改变时从排班赋值看诊类型
        /// </summary>
        private void DoctorSelectChanged()
        {
            // With scheduling enabled, the schedule row matching clinic, shift and doctor supplies
            // the registration type and week plan. No match, for example the blank entry, returns
            // without changes. Without scheduling, the registration type comes from the cached
            // user, and ID 0 returns.
            if (IsEnableSchedule)//启用排版
            {
                var tmpUspOuDoctorQry = LstuspOuDoctorQry.Find(t => t.LocationId == Ouhosinfo.RegDept && t.TimeSpanId == Ouhosinfo.TimeSpanId
                && t.ID == Ouhosinfo.DoctorId);
                if (tmpUspOuDoctorQry == null)
                    return;
                _weekPlanId = tmpUspOuDoctorQry.WeekPlanID;
                Ouhosinfo.RegTypeId = tmpUspOuDoctorQry.RegTypeId;
                // The registration type was set in place; assigning a clone sends the edited visit
                // through the Ouhosinfo setter.
                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
            }
            else
            {
                var usr = UtilsLocCache.GetCacheByID<BsUser>(Ouhosinfo.DoctorId);
                if (usr.ID == 0) return;
                Ouhosinfo.RegTypeId = usr.RegTypeId;
                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
            }
        }
        /// <summary>
        /// 从过号病人列表中选择病人时设置Ouhosinfo
        /// </summary>
        /// <param name="mzRegID"></param>
        private void SetOuHosInfo(int mzRegID)
        {
            // Loads a visit by id and its patient, copies the patient's name and sex into the
            // visit, and fills the phone, arrears, age and sex fields. It ends by reloading the
            // clinic's doctor and nurse lists through LocationSelectChanged.
            try
            {
                DateTime now_date = DBClientService.GetServerTime().Date;
                Ouhosinfo = DBClientService.GetModelByID<OuHosInfo>(mzRegID);
                BookingPurpose = Ouhosinfo.BookingPurpose;
                BsPatientInfo = DBClientService.GetModelByID<BsPatient>(Ouhosinfo.PatId);
                if (BsPatientInfo.Mobile.Trim() != string.Empty)
                {
                    TemMobileOrPhone = BsPatientInfo.Mobile;
                }
                else
                {
                    TemMobileOrPhone = BsPatientInfo.Phone;
                }
                CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                Ouhosinfo.Name = BsPatientInfo.Name;
                Ouhosinfo.Sex = BsPatientInfo.Sex;
                // SetBirthDate returns early for a future date, so BirthDate is assigned again
                // afterwards to always show the stored date.
                SetBirthDate(BsPatientInfo.BirthDate.Date);
                BirthDate = BsPatientInfo.BirthDate.Date;
                SetSex();
                if (SetBabyClick != null)
                    SetBabyClick();
                // A registered visit dated up to today sets RegTime from its own date. A booking
                // (RegTime equal to DateTime.MinValue) uses PRERegTime instead. A RegTime later
                // than today leaves the screen date unchanged.
                if (Ouhosinfo.RegTime.Date <= now_date && Ouhosinfo.RegTime.Date > DateTime.MinValue)
                    RegTime = Ouhosinfo.RegTime.Date;
                else if (Ouhosinfo.RegTime.Date == DateTime.MinValue)
                    RegTime = Ouhosinfo.PRERegTime.Date;
                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                LocationSelectChanged();
            }
            finally
            {

            }
        }

        /// <summary>
        /// 查找病人
        /// </summary>
        /// <param name="eventInformation"></param>
        private void SearchPatient(EventInformation<EventArgs> eventInformation)
        {
            // Acts only when the event carries RoutedPropertyChangedEventArgs<int>, whose NewValue
            // is taken as the patient id. Any other event or a null argument is ignored.
            if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                DateTime now_date = DBClientService.GetServerTime().Date;
                RoutedPropertyChangedEventArgs<int> eventArgs = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int newValue = eventArgs.NewValue;
                BsPatient bspattient = DBClientService.GetModelByID<BsPatient>(newValue);
                // Inactive or hidden patients are refused before anything on screen changes.
                if (!bspattient.IsActive || bspattient.IsHide)
                {
                    FrmMessageRemind.Show("该病人已被删除，无法调阅");
                    return;
                }
                else
                {
                    BsPatientInfo = bspattient;
                    if (BsPatientInfo.Mobile.Trim() != string.Empty)
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                    SetBirthDate(BsPatientInfo.BirthDate.Date);
                    SetSex();
                    if (SetBabyClick != null)
                        SetBabyClick();
                    _CanLoadExistPatient = false;

                    // Today's visits are offered only when the screen date is today or later. For
                    // a past date a new visit is always prepared.
                    if (RegTime.Date >= now_date)
                    {
                        List<OuHosInfo> hosInfoLst = AlneDor.Config.Business.OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, now_date);

                        if (hosInfoLst.Count > 0)
                        {
                            bool isok = FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？", "系统提示") ?? false;
                            if (isok)
                            {
                                // The first row returned is reopened. GetAllDoctor then rebuilds
                                // the doctor list for its clinic and clears its doctor if that
                                // user is not an active prescriber there.
                                Ouhosinfo = hosInfoLst[0];
                                RegTime = Ouhosinfo.RegTime;
                                GetAllDoctor(Ouhosinfo.RegDept);
                                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                BookingPurpose = Ouhosinfo.BookingPurpose;
                                TogetherReg = true;
                                return;
                            }
                        }
                    }

                    // A new visit is started and prefilled from the latest earlier visit, which is
                    // then marked as a return visit. Without any earlier visit, the patient's own
                    // doctor is used, but only when that doctor is linked to the logged-in clinic.
                    AddOuHosInfo();
                    var hosInfo = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                    if (hosInfo != null)
                    {
                        Ouhosinfo.RegDept = hosInfo.RegDept;
                        Ouhosinfo.DoctorId = hosInfo.DoctorId;
                        Ouhosinfo.RegTypeId = hosInfo.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else//如果没有挂号信息就设置为选中的门诊和当前用户
                    {
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            var tempDoctor = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                            var tempDoctorLocation = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1", BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            if (tempDoctorLocation != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                Ouhosinfo.DoctorId = BsPatientInfo.DoctorId;
                                if (tempDoctor != null)
                                    Ouhosinfo.RegTypeId = tempDoctor.RegTypeId;
                            }
                        }
                    }

                    BookingPurpose = "";
                    // The clone sends the prefilled fields through the Ouhosinfo setter.
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }
            }
        }
        /// <summary>
        /// 是否可以挂号(如果是启用排班且医生未排班时不让挂号)
        /// </summary>
        /// <returns></returns>
        private bool CheckCanOuhosinfo()
        {
            bool isCanSave = true;
            // DayOfWeek formatted with "d" gives its number, Sunday 0 to Saturday 6, so Wednesday
            // gives 3. This is today's server weekday; the only caller checks quota for same-day
            // visits, where it equals the visit's weekday.
            int dt = int.Parse(DBClientService.GetServerTime().DayOfWeek.ToString("d"));
            var lstDocREgType = AlneDor.Config.Business.OuPatientBusiness.GetDocLimitNum(Ouhosinfo.DoctorId, Ouhosinfo.TimeSpanId, dt);
            var lsthosRegInfo = AlneDor.Config.Business.OuPatientBusiness.GetRegOuHosInfoLst(Ouhosinfo.RegTime, Ouhosinfo.TimeSpanId, Ouhosinfo.RegDept, Ouhosinfo.DoctorId);
            int result;
            if (lstDocREgType.Count > 0)
            {
                // LimitNum is compared with the visits already counted for the same date, shift,
                // clinic and doctor, not counting the visit being saved. For example, with a limit
                // of 20 and 20 other visits, result is 0 and saving is blocked; only fewer visits
                // give a positive result and allow it. If no limit row is returned, saving is allowed.
                result = lstDocREgType[0].LimitNum - lsthosRegInfo.Count(t => t.ID != Ouhosinfo.ID);
                if (result <= 0)
                    isCanSave = false;
            }
            return isCanSave;
        }
        /// <summary>
        /// 检查必填信息，注意！ 任何想在数据库体现的EF必须验证，就算必填符号在前端。
        /// </summary>
        /// <returns></returns>
        private bool SaveCheck()
        {
            bool result = true;
            DateTime nowTime = DBClientService.GetServerTime().Date;
            // Only an exactly empty name fails here; the visit check further down trims its copy.
            if (BsPatientInfo.Name == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                result = false;
            }
            else if (BsPatientInfo.Mobile.Trim() == "" && BsPatientInfo.Phone.Trim() == "" && PhoneMustInput)
            {
                FrmMessageRemind.Show("手机号码和固定电话其中一个不能为空，请选填一个！");
                result = false;
            }
            else if (BsPatientInfo.BirthDate.Date > _CurrentDate)
            {
                FrmMessageRemind.Show("出生日期不能大于或等于今天！");
                result = false;
            }
            else if ((BsPatientInfo.BirthDate.Date == DateTime.MinValue) && AgeMustInput)
            {
                FrmMessageRemind.Show("请填写出生日期或年龄！");
                result = false;
            }
            else
            {
                if (TogetherReg)
                {
                    // Uses PRERegTime as SavePatientExcute has just set it: a future date for a
                    // booking, DateTime.MinValue for a new same-day visit.
                    bool isBooking = Ouhosinfo.PRERegTime > nowTime;
                    if (Ouhosinfo.Name.Trim() == "")
                    {
                        FrmMessageRemind.Show("姓名不能为空！");
                        result = false;
                    }
                    else if (Ouhosinfo.BookingTel.Trim() == "" && PhoneMustInput)
                    {
                        FrmMessageRemind.Show("电话号码不能为空！");
                        result = false;
                    }
                    else if (Ouhosinfo.TimeSpanId == 0)
                    {
                        FrmMessageRemind.Show("班次不能为空！");
                        result = false;
                    }
                    else if (Ouhosinfo.DoctorId == 0 && isBooking)//如果没有选医生则无法预约
                    {
                        FrmMessageRemind.Show("医生不能为空！");
                        result = false;
                    }
                    else if (Ouhosinfo.RegDept == 0)
                    {
                        FrmMessageRemind.Show("诊所不能为空！");
                        result = false;
                    }
                    else if (Ouhosinfo.TimeSpanSubId == 0 && isBooking)
                    {
                        FrmMessageRemind.Show("时间段不能为空！");
                        result = false;
                    }
                    else if (BookingPurpose != null && BookingPurpose.Length > 100)
                    {
                        FrmMessageRemind.Show("就诊目的选择的数量过多，请重新选择！");
                        result = false;
                    }
                    else if (Ouhosinfo.CnBookingPurpose != null && Ouhosinfo.CnBookingPurpose.Length > 100)
                    {
                        FrmMessageRemind.Show("就诊目的选择的数量过多，请重新选择！");
                        result = false;
                    }
                    // 已就诊（或已收费）的记录不允许忽略更改为预约
                    else if (((Ouhosinfo.DiagnDept != 0) || Ouhosinfo.IsCharge) && RegTime.Date > nowTime && Ouhosinfo.ID > 0)
                    {
                        FrmMessageRemind.Show("此次挂号已就诊（或已收费），不允许更改为预约！");
                        result = false;
                    }
                }
            }
            return result;
        }

        private string GetWebUserCode(String name, String sex, String birtdate, String phone)
        {
            // Registers the patient with the web interface and returns the code from Returns when
            // ErrorCode is 0. Any other outcome returns an empty string.
            string webUserCode = string.Empty;
            var returnValue = new Model.Parameter.ReturnValue();
            AlneDor.WebInterface.UserInterface userInterface = new AlneDor.WebInterface.UserInterface();
            returnValue = userInterface.UserRegister(name, sex, birtdate, phone);
            if (returnValue.ErrorCode == 0)
            {
                webUserCode = returnValue.Returns.ToString();
            }
            return webUserCode;
        }

        /// <summary>
        /// 保存门诊登记的病人
        /// </summary>
        private void SavePatientExcute()
        {
            // Copies the screen values into the patient first (sex from the flags, birth date,
            // age, patient type, editing operator) so that validation and saving see them.
            DateTime now = DBClientService.GetServerTime();
            BsPatientInfo.Sex = GetSex();
            BsPatientInfo.BirthDate = BirthDate.Date;
            BsPatientInfo.PatTypeId = 116;
            BsPatientInfo.Age = Age;
            BsPatientInfo.ModiOperId = UserProfiles.UserID;
            DateTime now_date = DBClientService.GetServerTime().Date;

            // Blank MedicareNo and a null or blank WebUserCode become a single space. The later
            // Trim checks still treat that space as empty.
            if (BsPatientInfo.MedicareNo.Trim() == string.Empty)
                BsPatientInfo.MedicareNo = " ";
            if (BsPatientInfo.WebUserCode == null || BsPatientInfo.WebUserCode.Trim() == string.Empty)
                BsPatientInfo.WebUserCode = " ";

            // An 11-character value whose first character is "1" is stored as the mobile;
            // anything else goes to the landline. Only the field chosen here is overwritten, so
            // the other one keeps its loaded value.
            if (this.TemMobileOrPhone.Length == 11 && this.TemMobileOrPhone.Trim().Length == 11 && this.TemMobileOrPhone.Substring(0, 1) == "1")
                BsPatientInfo.Mobile = this.TemMobileOrPhone;
            else
                BsPatientInfo.Phone = this.TemMobileOrPhone;
            // A new patient (ID 0) also gets its creating operator and time.
            if (BsPatientInfo.ID == 0)
            {
                BsPatientInfo.OperID = UserProfiles.UserID;
                BsPatientInfo.OperTime = now;
            }
            //微信用户代码
            if (UserProfiles.IsProcessTestMode)//数据整理
            {
                BsPatientInfo.WebUserCode = string.Empty;
            }
            // Web registration runs only when no code exists, the IsEnableWebInterface setting is
            // "1", a mobile is present and the patient is not yet bound. After a code is obtained,
            // the binding is queried, and a trimmed return of "0" sets IsWebBinding.
            if (BsPatientInfo.WebUserCode.Trim() == string.Empty)
            {
                if (AlneDor.Config.Common.Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                {
                    if (BsPatientInfo.Mobile.Trim() != string.Empty)
                    {
                        if (BsPatientInfo.IsWebBinding == false)
                        {
                            BsPatientInfo.WebUserCode = GetWebUserCode(BsPatientInfo.Name.Trim(), BsPatientInfo.Sex, BsPatientInfo.BirthDate.ToShortDateString(), BsPatientInfo.Mobile.Trim());

                            //再次判断是否存在了微信绑定
                            if (BsPatientInfo.IsWebBinding == false)
                            {
                                if (string.IsNullOrEmpty(BsPatientInfo.WebUserCode) == false)
                                {
                                    AlneDor.WebInterface.UserInterface userInterface = new AlneDor.WebInterface.UserInterface();
                                    var returnValue = userInterface.WxIsBinding(BsPatientInfo.WebUserCode);
                                    if (returnValue.ErrorCode == 0)
                                    {
                                        if (returnValue.Returns.ToString().Trim() == "0")
                                            BsPatientInfo.IsWebBinding = true;
                                    }
                                }

                            }
                        }
                    }
                }
            }

            if (TogetherReg)
            {
                // A new visit gets its creating operator and time. An existing pre-registered
                // visit has its OperTime refreshed.
                if (Ouhosinfo.ID == 0)
                {
                    Ouhosinfo.OperId = AlneDor.Config.UserProfiles.UserID;
                    Ouhosinfo.OperTime = now;
                }
                else if (Ouhosinfo.ID > 0 && Ouhosinfo.IsPreReg)
                    Ouhosinfo.OperTime = now;
                // The visit copies the patient's name and sex and the screen's age, phone and
                // purpose, so the two records agree when saved.
                Ouhosinfo.Name = BsPatientInfo.Name;
                Ouhosinfo.Sex = BsPatientInfo.Sex;
                Ouhosinfo.AgeString = this.AgeString;
                Ouhosinfo.Age = this.Age;
                Ouhosinfo.BookingTel = this.TemMobileOrPhone;
                Ouhosinfo.BookingPurpose = this.BookingPurpose;
                Ouhosinfo.OperId = UserProfiles.UserID;

                // Example with today on the 10th: RegTime on the 12th becomes a booking with
                // PRERegTime 12th, RegTime MinValue and IsPreReg true. The 8th is accepted only
                // for an existing visit. The 10th makes a registration, and a new visit has its
                // booking fields cleared.
                if (this.RegTime.Date > now_date)
                {
                    Ouhosinfo.PRERegTime = RegTime.Date;
                    Ouhosinfo.RegTime = DateTime.MinValue;
                    Ouhosinfo.IsPreReg = true;
                    // A positive id that differs from this visit means another booking already
                    // exists for the same patient, shift, doctor and date. Re-saving the same
                    // booking returns its own id and passes.
                    int b = AlneDor.Config.Service.OuPatient.CheckPatientRepeatBooking(BsPatientInfo.ID, Ouhosinfo.TimeSpanId, Ouhosinfo.DoctorId, Ouhosinfo.PRERegTime);
                    if (b > 0 && b != Ouhosinfo.ID)
                    {
                        FrmMessageRemind.Show("该病人在这天预约了同一班次的同一个医生！");
                        return;
                    }
                }
                else if (this.RegTime.Date < now_date)
                {
                    if (Ouhosinfo.ID == 0)
                    {
                        FrmMessageRemind.Show("挂号日期不能小于今天！");
                        return;
                    }
                    Ouhosinfo.RegTime = RegTime.Date;
                }
                else if (this.RegTime.Date == now_date)
                {
                    Ouhosinfo.RegTime = RegTime.Date;
                    if (Ouhosinfo.ID == 0)
                    {
                        Ouhosinfo.IsPreReg = false;
                        Ouhosinfo.PRERegTime = DateTime.MinValue;
                    }
                    // A same-day visit without a clinic falls back to the logged-in clinic before
                    // validation.
                    if (Ouhosinfo.RegDept == 0)
                    {
                        Ouhosinfo.RegDept = UserProfiles.LocationID;
                    }

                    // Quota is checked only with scheduling enabled, for a same-day visit with a
                    // doctor selected. Bookings and doctorless visits skip it.
                    if (IsEnableSchedule)//启用排班
                    {
                        if (Ouhosinfo.DoctorId != 0)//启用排班，医生为空时可以挂号
                        {
                            //判断医生是否启用排班，然后判断剩余是否小于0
                            if (CheckCanOuhosinfo() == false)
                            {
                                FrmMessageRemind.Show("当前医生剩余号为0，无法挂号！");
                                return;
                            }
                        }
                    }
                }
                // Validation runs after the date fields above are set, so its booking rules see
                // the final PRERegTime.
                if (SaveCheck() == false)
                {
                    return;
                }
                _ReturnValue = AlneDor.Config.Business.OuPatientBusiness.SaveRegPatient(BsPatientInfo, Ouhosinfo);
                if (_ReturnValue.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功！");
                    // After a successful save the saved visit id is passed to Remove with the "ID"
                    // key on the shared list of today's pre-registered visits.
                    if (Global.LstTodayPreOuhosInfo.Count > 0)
                    {
                        Global.LstTodayPreOuhosInfo.Remove("ID", Ouhosinfo.ID.ToString());
                    }
                }
            }
            else
            {
                // The patient-only save runs inside try. Any exception is shown as its message,
                // and the method returns before the success handling.
                try
                {
                    if (SaveCheck() == false)
                    {
                        return;
                    }
                    _ReturnValue = AlneDor.Config.Business.OuPatientBusiness.SaveBsPatient2(BsPatientInfo);
                    if (_ReturnValue.ErrorCode == 0)
                    {
                        FrmMessageRemind.Show("保存成功！");
                    }
                }

                catch (Exception ex)
                {
                    FrmMessageRemind.Show(ex.Message);
                    return;
                }

            }
            // Both branches meet here. On success the welcome SMS is queued and the returned
            // values are read. Returns may be a string array or its JSON text: element 0 becomes
            // the patient ID, element 1 the card number, and element 2 the id published to the
            // front desk.
            if (_ReturnValue.ErrorCode == 0)
            {
                PushWelcomeTextToPatien(RegTime.Date, BsPatientInfo, Ouhosinfo.BookingTel);
                string[] returnVal = null;
                if (_ReturnValue.Returns is string[]) returnVal = _ReturnValue.Returns as string[];
                else returnVal = new DrameTix.Tool.SerializerReverse().Json<string[]>(_ReturnValue.Returns.ToString());
                BsPatientInfo.ID = Convert.ToInt32(returnVal[0]);
                BsPatientInfo.CardNo = returnVal[1];
                int patid = Convert.ToInt32(returnVal[2]);
                
                // The patient cache entry is renewed from the saved values, including the ID and
                // card number just returned.
                AlneDor.Config.Common.UtilsLocCache.RenewCacheEntity<AlneDor.Model.Custom.BsPatientCache>(AlneDor.Config.Common.Utils.BsPatientConvertToCache(BsPatientInfo));
                // Only same-day saves are announced to the front desk; bookings are not.
                if (RegTime.Date == now_date)
                    SelfEventAggregator.Publish<int>(patid, Type.GetType("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel, AlneDor.ViewModel.FrontDesk"));
                // Reset happens only after a successful save; after a failure the entered data
                // stays on screen.
                ResetCommandClick(null);
            }
            else
            {
                // An error message mentioning the index IX_BA_PATIENT_2 is shown as a duplicate
                // card number. Any other message is shown as it is.
                if (_ReturnValue.ErrorMsg.Contains("IX_BA_PATIENT_2"))
                    FrmMessageRemind.Show("卡号重复，请核对卡号或重新保存试试！");
                else
                    FrmMessageRemind.Show(_ReturnValue.ErrorMsg);
            }
        }


        /// <summary>
        /// Runs on a pool thread. It sends only when the registration date equals the local date,
        /// the IsBookingSendMessage setting is the string "true", and the phone has 11 characters.
        /// Every failure along the way is reported with its own message.
        /// </summary>
        private void PushWelcomeTextToPatien(DateTime regTime, BsPatient patientInfo, String phone)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (regTime == DateTime.Now.Date)
                    {
                        if (AlneDor.Config.Common.Utils.GetSystemSetting("IsBookingSendMessage") == "true")
                        {
                            if (phone.Length == 11)
                            {
                                // The first stored template with Type 7 is used, and the sent
                                // message is logged with the same Type.
                                var message = DBClientService.GetList<BsInformationTmp>("Type=@0", 7).FirstOrDefault();
                                if (message != null)
                                {
                                    // Splitting on the brackets removes them. For "A【诊所名称】B" the
                                    // parts are "A", "诊所名称" and "B"; the middle part becomes the
                                    // clinic name or empty, and joining gives "A" + name + "B".
                                    // Other bracketed words stay in the text without their
                                    // brackets.
                                    var contents = message.Content.Split('【', '】');
                                    for (int i = 0; i < contents.Count(); i++)
                                    {
                                        switch (contents[i])
                                        {
                                            case "诊所名称":
                                                if (!string.IsNullOrWhiteSpace(UserProfiles.LocationName))
                                                {
                                                    contents[i] = UserProfiles.LocationName;
                                                }
                                                else
                                                {
                                                    contents[i] = "";
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    var content = string.Join("", contents);
                                    if (!string.IsNullOrWhiteSpace(content))
                                    {
                                        AlneDor.WebInterface.UserInterface userInterface = new AlneDor.WebInterface.UserInterface();
                                        // Returns is converted to an int, and sending goes ahead
                                        // only when it is positive.
                                        var coReturnValue0 = userInterface.EnableSmgNum();
                                        if (Convert.ToInt32(coReturnValue0.Returns) > 0)
                                        {
                                            var coReturnValue1 = AlneDor.Config.Service.CommonServices.SendMessage(phone, content, UserProfiles.LocationName);
                                            if (coReturnValue1.ErrorCode == 0)
                                            {
                                                // The log entry is written only after the send
                                                // reports ErrorCode 0.
                                                var coLog = new OuCommunicateLog();
                                                coLog.OperId = AlneDor.Config.UserProfiles.UserID;
                                                coLog.OperTime = DBClientService.GetServerTime();
                                                coLog.NotifyType = (int)NotifyType.SMS;
                                                coLog.Type = 7;
                                                coLog.Name = patientInfo.Name;
                                                coLog.PatID = patientInfo.ID;
                                                coLog.Phone = phone;
                                                coLog.Comments = content;
                                                AlneDor.Config.Business.OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(coLog);
                                                FrmMessageRemind.Show("欢迎用语短信推送成功！", "提示");
                                            }
                                            else
                                                FrmMessageRemind.Show("欢迎用语短信推送失败！", "提示");
                                        }
                                        else
                                            FrmMessageRemind.Show("剩余短信数量不足，欢迎用语推送失败！", "提示");
                                    }
                                    else
                                        FrmMessageRemind.Show("您还没有设置推送到病人手机的欢迎用语，推送失败！", "提示");
                                }
                                else
                                    FrmMessageRemind.Show("获取推送到病人手机的欢迎用语失败！", "提示");
                            }
                            else
                                FrmMessageRemind.Show("要推送的病人手机号码格式不正确，欢迎用语推送失败！", "提示");
                        }
                    }
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="param"></param>
        private void ResetCommandClick(object param)
        {
            // Reopens the lookup gate and clears the search, purpose, phone and arrears.
            // AddNewPatient must come before AddOuHosInfo because the new visit copies the blank
            // patient's name; AddOuHosInfo also resets RegTime to today.
            _CanLoadExistPatient = true;
            SearchCondition = "";
            BookingPurpose = "";
            TogetherReg = true;
            TemMobileOrPhone = "";
            CurrentArrears = 0;
            AddNewPatient();
            AddOuHosInfo();
            if (SetBabyClick != null)
                SetBabyClick();
        }

        /// <summary>
        /// 判断病人卡号是否存在
        /// </summary>
        /// <param name="param"></param>
        private void CheckCardNo(object param)
        {
            // Works only while the lookup gate is open and the trimmed card number is not empty.
            // The existence query excludes hidden patients, and also patients with hidden illness
            // unless Global.CanSeeIllness is set.
            if (!_CanLoadExistPatient) return;
            string cardNo = BsPatientInfo.CardNo.Trim();
            if (cardNo != string.Empty)
                //需求变更 编辑权限看到已隐藏的病人可以挂号
                if (AlneDor.Config.Global.CanSeeIllness ?
                    DBClientService.GetList<BsPatient>("CardNo = @0 and !IsHide", cardNo).Count > 0 :
                    DBClientService.GetList<BsPatient>("CardNo = @0 and !IsHide and !IsHideIllness", cardNo).Count > 0)
                {
                    bool isOk = FrmMessageBox.ShowDialog("该卡号已存在，是否调阅病人的建档信息？", "系统提示") ?? false;
                    if (isOk)
                    {
                        _CanLoadExistPatient = false;
                        // The record is fetched again by card number without those filters, and an
                        // inactive or hidden one is refused with the gate reopened. A loaded
                        // patient keeps the current visit record; no new visit is built here.
                        var lstbsPatient = DBClientService.GetList<BsPatient>("CardNo = @0", cardNo);
                        if (lstbsPatient.Count > 0)
                        {
                            if (!lstbsPatient[0].IsActive || lstbsPatient[0].IsHide)
                            {
                                _CanLoadExistPatient = true;
                                FrmMessageRemind.Show("该病人档案信息已作废，无法调阅！");
                                return;
                            }
                            BsPatientInfo = lstbsPatient[0];
                            if (BsPatientInfo.Mobile.Trim() != string.Empty)
                            {
                                TemMobileOrPhone = BsPatientInfo.Mobile;
                            }
                            else
                            {
                                TemMobileOrPhone = BsPatientInfo.Phone;
                            }
                            CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                            SetSex();
                            SetBirthDate(BsPatientInfo.BirthDate.Date);
                            if (SetBabyClick != null)
                                SetBabyClick();
                            BirthDate = BsPatientInfo.BirthDate.Date;
                        }
                    }
                    else
                    {
                        // Declining clears the entered card number, and the clone sends the change
                        // through the BsPatientInfo setter so the view shows it.
                        BsPatientInfo.CardNo = string.Empty;
                        BsPatientInfo = BsPatientInfo.DeepClone() as BsPatient;
                    }
                }
        }

        /// <summary>
        /// 判断病人手机号码是否存在
        /// </summary>
        /// <param name="param"></param>
        private void CheckTelephone(object param)
        {
            // Nothing happens for a null or blank value or while the gate is closed. Matches are
            // active, non-hidden patients whose Mobile or Phone equals the trimmed value.
            if (param == null || param.ToString().Trim() == "") return;
            if (!_CanLoadExistPatient) return;
            string phone = param.ToString().Trim();
            var lstbsPatient = DBClientService.GetList<BsPatient>("(Mobile = @0 or Phone =@1) and IsActive and !IsHide", phone, phone);
            if (lstbsPatient.Count > 0)
            {
                bool isOk = FrmMessageBox.ShowDialog("该病人有建档记录，是否调阅？", "系统提示") ?? false;
                if (isOk)
                {
                    // Several matches open a picker; cancelling it returns with nothing changed
                    // and the gate still open.
                    if (lstbsPatient.Count > 1)
                    {
                        var temp = FrmSelectPatient.SelectShow(lstbsPatient);
                        if (temp != null)
                        {
                            BsPatientInfo = temp;
                            _CanLoadExistPatient = false;
                        }
                        else
                            return;
                    }
                    else
                    {
                        BsPatientInfo = lstbsPatient[0];
                        _CanLoadExistPatient = false;
                    }

                    SetSex();
                    SetBirthDate(BsPatientInfo.BirthDate.Date);
                    if (SetBabyClick != null)
                        SetBabyClick();
                    BirthDate = BsPatientInfo.BirthDate.Date;
                    if (BsPatientInfo.Mobile.Trim() != string.Empty)
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                    // From here the flow matches SearchPatient, except that dates are compared
                    // with _CurrentDate, the construction-time server date.
                    if (RegTime.Date >= _CurrentDate)
                    {
                        var lstHosInfo = AlneDor.Config.Business.OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, _CurrentDate);
                        if (lstHosInfo.Count > 0)
                        {
                            isOk = FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？", "系统提示") ?? false;
                            if (isOk)
                            {
                                Ouhosinfo = lstHosInfo[0];
                                RegTime = Ouhosinfo.RegTime;
                                GetAllDoctor(Ouhosinfo.RegDept);
                                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                BookingPurpose = Ouhosinfo.BookingPurpose;
                                TogetherReg = true;
                                return;
                            }
                        }
                    }
                    AddOuHosInfo();
                    var hosInfo = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                    if (hosInfo != null)
                    {
                        Ouhosinfo.RegDept = hosInfo.RegDept;
                        Ouhosinfo.DoctorId = hosInfo.DoctorId;
                        Ouhosinfo.RegTypeId = hosInfo.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else//如果没有挂号信息就设置为选中的门诊和当前用户
                    {
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            var tempDoctor = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                            var tempDoctorLocation = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1", BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            if (tempDoctorLocation != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                Ouhosinfo.DoctorId = BsPatientInfo.DoctorId;
                                if (tempDoctor != null)
                                    Ouhosinfo.RegTypeId = tempDoctor.RegTypeId;
                            }
                        }
                    }

                    BookingPurpose = "";
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }
            }
        }

        /// <summary>
        /// 判断病人姓名是否存在
        /// </summary>
        private void SearchPatientByName(object param)
        {
            // Matches an exact name among active, non-hidden patients, and only while the lookup
            // gate is open. The loading steps are the same as in CheckTelephone.
            if (param == null) return;
            if (!_CanLoadExistPatient) return;
            string Name = param.ToString();
            var lstbsPatient = DBClientService.GetList<BsPatient>("Name = @0 and IsActive and !IsHide", Name);

            if (lstbsPatient.Count > 0)
            {
                bool isOk = FrmMessageBox.ShowDialog("该病人有建档记录，是否调阅？", "系统提示") ?? false;
                if (isOk)
                {
                    if (lstbsPatient.Count > 1)
                    {
                        var temp = FrmSelectPatient.SelectShow(lstbsPatient);
                        if (temp != null)
                        {
                            BsPatientInfo = temp;
                            _CanLoadExistPatient = false;
                        }
                        else
                            return;
                    }
                    else
                    {
                        BsPatientInfo = lstbsPatient[0];
                        _CanLoadExistPatient = false;
                    }
                    SetSex();
                    SetBirthDate(BsPatientInfo.BirthDate.Date);
                    if (SetBabyClick != null)
                        SetBabyClick();
                    BirthDate = BsPatientInfo.BirthDate.Date;
                    if (BsPatientInfo.Mobile.Trim() != string.Empty)
                    {
                        TemMobileOrPhone = BsPatientInfo.Mobile;
                    }
                    else
                    {
                        TemMobileOrPhone = BsPatientInfo.Phone;
                    }
                    CurrentArrears = GetCurrentArrears(BsPatientInfo.ID);
                    // Same-day visits are looked up only when the screen date is on or after
                    // _CurrentDate; otherwise a new visit is prefilled.
                    if (RegTime.Date >= _CurrentDate)
                    {
                        var lstHosInfo = AlneDor.Config.Business.OuPatientBusiness.GetOuHosInfoLstByPatID(BsPatientInfo.ID, _CurrentDate);
                        if (lstHosInfo.Count > 0)
                        {
                            isOk = FrmMessageBox.ShowDialog("该病人今天已挂过号，是否调阅最近一次挂号信息？", "系统提示") ?? false;
                            if (isOk)
                            {
                                Ouhosinfo = lstHosInfo[0];
                                RegTime = Ouhosinfo.RegTime;
                                GetAllDoctor(Ouhosinfo.RegDept);
                                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                                BookingPurpose = Ouhosinfo.BookingPurpose;
                                TogetherReg = true;
                                return;
                            }
                        }
                    }
                    AddOuHosInfo();
                    var hosInfo = GetPatientLastOuHosInfo(BsPatientInfo.ID);
                    if (hosInfo != null)
                    {
                        Ouhosinfo.RegDept = hosInfo.RegDept;
                        Ouhosinfo.DoctorId = hosInfo.DoctorId;
                        Ouhosinfo.RegTypeId = hosInfo.RegTypeId;
                        Ouhosinfo.IsReturnVisit = true;
                    }
                    else
                    {
                        if (BsPatientInfo.DoctorId != 0)
                        {
                            var tempDoctor = UtilsLocCache.GetCacheByID<BsUser>(BsPatientInfo.DoctorId);
                            var tempDoctorLocation = DBClientService.Get<BsUserLocation>("OperId =@0 and LocationId = @1", BsPatientInfo.DoctorId, UserProfiles.LocationID);
                            if (tempDoctorLocation != null)
                            {
                                Ouhosinfo.RegDept = UserProfiles.LocationID;
                                Ouhosinfo.DoctorId = BsPatientInfo.DoctorId;
                                if (tempDoctor != null)
                                    Ouhosinfo.RegTypeId = tempDoctor.RegTypeId;
                            }
                        }
                    }

                    BookingPurpose = "";
                    Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
                }
            }
        }

        #region override
        /// <summary>
        /// 保存功能
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            // The base save hook always reports success without doing anything; records are saved
            // through SavePatientCommand instead.
            return true;

        }
        /// <summary>
        /// 取消功能
        /// </summary>
        protected override void Cancel()
        {

        }
        #endregion
    }
}
