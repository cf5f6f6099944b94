/*
 * Drives an outpatient registration form: a patient is found by card number or by a scanned QR
 * code, a clinic, time slot and doctor are chosen, fees are filled from a fee table, and the
 * registration is saved together with the patient. The constructor reads the schedule setting,
 * fills the pick lists from the local cache, starts a blank registration and binds the commands. A
 * BackgroundWorker then loads the fee table, the doctor schedule and today's registrations.
 * Selection changes cascade: a slot or clinic change rebuilds the doctor list, and a doctor choice
 * sets RegTypeID, remembers the doctor's clinic in _TempRegDept and calls SetFee. Ouhosinfo and
 * BsPatientInfo are the shared working state; saving copies patient fields into Ouhosinfo, and a
 * successful save resets both through Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Utilities;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.WebInterface;
using OuPatientService = AlneDor.Config.Service.OuPatient;

namespace AlneDor.ViewModel.OuPatient
{
    public class RegisterViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled by the background load with the day's doctor schedule and rebuilt by
        /// GetBsDoctorList; the list bound to the view is LstuspOuDoctorQry, not this field.
        /// </summary>
        private List<uspOuDoctorQry> _lstOuDoctor = new List<uspOuDoctorQry>();
        /// <summary>
        /// Static, so the fee table is shared by every instance; each constructor's background load
        /// replaces it. SetFee and GetRegFee take the first row matching a patient type and a
        /// registration type.
        /// </summary>
        private static List<uspBsRegPatAmountQry> _lstRegPatAmount;

        /// <summary>
        /// Schedule row of the last doctor found by DoctorSelectChanged in schedule mode.
        /// </summary>
        private int _weekPlanID;
        /// <summary>
        /// Weekday number of the server date, refreshed by each quota check before the limits are
        /// queried.
        /// </summary>
        private int _weekdaynum;
        /// <summary>
        /// Clinic of the doctor last chosen. DoctorSelectChanged clears it to 0 before its lookup,
        /// and the save uses it when no clinic was picked, so a doctor who is not found leaves 0
        /// and SaveCheck then refuses the save.
        /// </summary>
        private int _TempRegDept;

        /// <summary>
        /// Holds the result of the latest service call (patient save, web booking query or
        /// registration save); the code treats ErrorCode 0 as success.
        /// </summary>
        ReturnValue _returnValue = new ReturnValue();
        /// <summary>
        /// Result of the last QR lookup; GetPatientByQRCode reads the user's code, name, birth
        /// date, sex and phone from it.
        /// </summary>
        ReturnUserIntf _returnUserIntf = new ReturnUserIntf();
        /// <summary>
        /// Runs the startup loads off the UI thread; no progress is reported and the completion
        /// handler does nothing.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// Schedule mode: when true, the doctor list comes from the server schedule and saves are
        /// checked against daily limits; when false, it comes from the cached users.
        /// </summary>
        private bool IsEnableSchedule = true;

        public RegisterViewModel()
        {
            // Read before Init, because Init builds the doctor list and GetOuDoctorList branches
            // on this flag.
            IsEnableSchedule = Utils.GetSystemSetting("IsEnableSchedule") == "1";
            // Init runs synchronously, so the pick lists, a blank registration and the first
            // doctor list exist before the background load starts.
            Init();
            InitCommand();
            
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // Started after the handlers are attached; the fee table that SetFee reads is in place
            // only once bw_DoWork has finished.
            bw.RunWorkerAsync();
        }

        #region 事件
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The server's clock, not the local one, sets the date for the schedule query.
                DateTime serverTime = DBClientService.GetServerTime();
                _lstRegPatAmount = OuPatientService.GetBsRegPatAmount();
                if (IsEnableSchedule)
                    _lstOuDoctor = OuPatientService.GetOuDoctorList(0, serverTime,0);
                // Fills LstOuHosInfo with today's registrations for the grid.
                GetRegToday();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion

        #region Command
        public ICommand OnLoadCommand
        {
            get;
            private set;
        }

        public ICommand SearchPatientCommand
        {
            get;
            private set;
        }
        public ICommand BsTallyGroupSelectionChangedCommand
        {
            get;
            private set;
        }
        public ICommand BsTallyTypeSelectionChangedCommand
        {
            get;
            private set;
        }
        public ICommand BsLocationgSelectionChangedCommand
        {
            get;
            private set;
        }
        public ICommand BsDoctorSelectionChangedCommand
        {
            get;
            private set;
        }

        public ICommand BsRegTimeSpanChangeCommand
        {
            get;
            private set;
        }
        public ICommand RegisterCommitCommand
        {
            get;
            private set;
        }

        public ICommand AgeChangedCommand
        {
            get;
            private set;
        }

        public ICommand CheckCardNoCommand
        {
            get;
            private set;
        }
        #endregion

        #region 属性
        /// <summary>
        /// Set by OnLoadCommand when the view passes its own UserControl.
        /// </summary>
        private UserControl CurrentUserControl
        {
            get;
            set;
        }

        /// <summary>
        /// 是否处于编辑状态
        /// </summary>
        private bool _isEditStatus;

        /// <summary>
        /// True once a patient has been loaded by card search or QR code; Cancel sets it back to
        /// false.
        /// </summary>
        public bool IsEditStatus
        {
            get { return _isEditStatus; }
            set
            {
                SetProperty<bool>(ref this._isEditStatus, value);
            }
        }
        /// <summary>
        /// 查询条件（卡号）
        /// </summary>
        private string _searchCondition;

        public string SearchCondition
        {
            get { return _searchCondition; }
            set
            {
                SetProperty<string>(ref this._searchCondition, value);
            }
        }
        /// <summary>
        /// 病人信息
        /// </summary>
        private BsPatient _bsPatientInfo;

        public BsPatient BsPatientInfo
        {
            get { return _bsPatientInfo; }
            set
            {
                SetProperty<BsPatient>(ref this._bsPatientInfo, value);
            }
        }

        /// <summary>
        /// 挂号信息
        /// </summary>
        private OuHosInfo _ouHosInfo;

        public OuHosInfo Ouhosinfo
        {
            get { return _ouHosInfo; }
            set
            {
                SetProperty<OuHosInfo>(ref this._ouHosInfo, value);
            }
        }
        private int _tallyGroupID;

        public int TallyGroupID
        {
            get { return _tallyGroupID; }
            set
            {
                SetProperty<int>(ref this._tallyGroupID, value);
            }
        }
        private int _tallyTypeID;

        public int TallyTypeID
        {
            get { return _tallyTypeID; }
            set
            {
                SetProperty<int>(ref this._tallyTypeID, value);
            }
        }

        /// <summary>
        /// Male, Female and Other mirror the sex choice. Other starts true; SetSex clears all three
        /// and sets one from BsPatientInfo.Sex, and GetSex turns them back into a code.
        /// </summary>
        private bool _male;

        public bool Male
        {
            get { return _male; }
            set
            {
                SetProperty<bool>(ref this._male, value);
            }
        }

        private bool _female;

        public bool Female
        {
            get { return _female; }
            set
            {
                SetProperty<bool>(ref this._female, value);
            }
        }

        private bool _other = true;

        public bool Other
        {
            get { return _other; }
            set
            {
                SetProperty<bool>(ref this._other, value);
            }
        }

        /// <summary>
        /// Age, Months and Days come from SetBirthDate and are turned back into a birth date by
        /// GetBirthDate at save time, so editing them changes the saved birth date.
        /// </summary>
        private int _age;

        /// <summary>
        /// 年龄
        /// </summary>
        public int Age
        {
            get { return _age; }
            set
            {
                SetProperty<int>(ref this._age, value);
            }
        }
        private int _months;

        /// <summary>
        /// 月龄
        /// </summary>
        public int Months
        {
            get { return _months; }
            set
            {
                SetProperty<int>(ref this._months, value);
            }
        }
        private int _days;

        /// <summary>
        /// 日龄
        /// </summary>
        public int Days
        {
            get { return _days; }
            set
            {
                SetProperty<int>(ref this._days, value);
            }
        }

        /// <summary>
        /// Age text produced by SetBirthDate and copied into Ouhosinfo.AgeString on save; Cancel
        /// does not clear it.
        /// </summary>
        private string AgeString { get; set; }

        private int _regTypeId;

        public int RegTypeID
        {
            get
            {
                return _regTypeId;
            }
            set
            {
                SetProperty<int>(ref this._regTypeId, value);
            }
        }

        private int _spanSubID;
        public int SpanSubID
        {
            get { return _spanSubID; }
            set
            {
                SetProperty<int>(ref this._spanSubID, value);
            }
        }
        /// <summary>
        /// 诊断费
        /// </summary>
        private double _totalDiagnoFee;

        /// <summary>
        /// Set by SetFee to the fee row's total plus Ouhosinfo.TallyDiag, and reset to 0 by
        /// AddOuHosInfo.
        /// </summary>
        public double TotalDiagnoFee
        {
            get { return _totalDiagnoFee; }
            set
            {
                SetProperty<double>(ref this._totalDiagnoFee, value);
            }
        }

        /// <summary>
        /// 当日挂号列表
        /// </summary>
        private List<OuHosInfo> _lstOuHosInfo = new List<OuHosInfo>();

        /// <summary>
        /// Replaced by GetRegToday after startup and after each save attempt, with sex codes
        /// already converted to display text.
        /// </summary>
        public List<OuHosInfo> LstOuHosInfo
        {
            get { return _lstOuHosInfo; }
            set
            {
                SetProperty<List<OuHosInfo>>(ref this._lstOuHosInfo, value);
            }
        }
        private string _qrcode;

        public string QRCode
        {
            get
            {
                return _qrcode;
            }
            set
            {
                SetProperty<string>(ref this._qrcode, value);
                // The lookup runs on every assignment while IsEnableWebInterface is "1", after the
                // value has been stored.
                if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                    GetPatientByQRCode(value);
            }
        }

        private List<BsTallyGroup> _lstBsTallyGroup = new List<BsTallyGroup>();

        public List<BsTallyGroup> LstBsTallyGroup
        {
            get { return _lstBsTallyGroup; }
            set
            {
                SetProperty<List<BsTallyGroup>>(ref this._lstBsTallyGroup, value);
            }
        }

        private List<BsTallyType> _lstBsTallyType = new List<BsTallyType>();

        public List<BsTallyType> LstBsTallyType
        {
            get { return _lstBsTallyType; }
            set
            {
                SetProperty<List<BsTallyType>>(ref this._lstBsTallyType, value);
            }
        }
        private List<BsPatType> _lstBsPatType = new List<BsPatType>();

        public List<BsPatType> LstBsPatType
        {
            get { return _lstBsPatType; }
            set
            {
                SetProperty<List<BsPatType>>(ref this._lstBsPatType, value);
            }
        }

        private List<BsRegTimeSpan> _lstBsRegTimeSpan = new List<BsRegTimeSpan>();

        public List<BsRegTimeSpan> LstBsRegTimeSpan
        {
            get { return _lstBsRegTimeSpan; }
            set
            {
                SetProperty<List<BsRegTimeSpan>>(ref this._lstBsRegTimeSpan, value);
            }
        }


        private List<BsRegSpanSub> _lstBsRegSpanSub = new List<BsRegSpanSub>();

        public List<BsRegSpanSub> LstBsRegSpanSub
        {
            get { return _lstBsRegSpanSub; }
            set
            {
                SetProperty<List<BsRegSpanSub>>(ref this._lstBsRegSpanSub, value);
            }
        }

        private List<BsLocation> _lstBsLocation = new List<BsLocation>();

        public List<BsLocation> LstBsLocation
        {
            get { return _lstBsLocation; }
            set
            {
                SetProperty<List<BsLocation>>(ref this._lstBsLocation, value);
            }
        }

        private List<uspOuDoctorQry> _lstuspOuDoctorQry = new List<uspOuDoctorQry>();

        public List<uspOuDoctorQry> LstuspOuDoctorQry
        {
            get { return _lstuspOuDoctorQry; }
            set
            {
                SetProperty<List<uspOuDoctorQry>>(ref this._lstuspOuDoctorQry, value);
            }
        }

        private List<BsRegType> _lstBsRegType = new List<BsRegType>();

        public List<BsRegType> LstBsRegType
        {
            get { return _lstBsRegType; }
            set
            {
                SetProperty<List<BsRegType>>(ref this._lstBsRegType, value);
            }
        }
        #endregion

        #region 方法

        public void InitComboBox()
        {
            DateTime serverTime = DBClientService.GetServerTime();
            
            // Each list holds only active cache entries; the tally type and patient type lists are
            // narrowed later by the selection-change handlers.
            LstBsTallyGroup =UtilsLocCache.GetCache<BsTallyGroup>(t => t.IsActive == true);
            LstBsTallyType = UtilsLocCache.GetCache<BsTallyType>(t => t.IsActive == true);
            LstBsPatType =UtilsLocCache.GetCache<BsPatType>(t => t.IsActive == true);
            LstBsRegTimeSpan =UtilsLocCache.GetCache<BsRegTimeSpan>(t => t.IsActive == true);
            LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.IsActive == true);
            List<BsLocation> lstBsLocation = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive == true);
            // A default BsLocation is put at index 0 only when locations exist, giving the clinic
            // box an empty first choice; an empty or null list is bound as it is.
            if (lstBsLocation != null && lstBsLocation.Count > 0)
            {
                lstBsLocation.Insert(0, new BsLocation());
            }
            LstBsLocation = lstBsLocation;
            LstBsRegType =UtilsLocCache.GetCache<BsRegType>(t => t.IsActive == true);
        }
        #endregion

        #region 命令

        /// <summary>
        /// Order matters: AddOuHosInfo creates Ouhosinfo, whose current time slot GetOuDoctorList
        /// then reads; clinic 0 means all clinics.
        /// </summary>
        private void Init()
        {
            InitComboBox();
            AddOuHosInfo();
            GetOuDoctorList(0, Ouhosinfo.TimeSpanId);
        }
        /// <summary>
        /// Binds each command to its handler; CancelCommand is declared in the base class and runs
        /// this class's Cancel override.
        /// </summary>
        protected override void InitCommand()
        {
            this.OnLoadCommand = new ViewModelCommand(obj =>
            {
                OnLoadViewModel(obj);
            });
            this.CancelCommand = new ViewModelCommand(obj =>
            {
                Cancel();
            });
            this.SearchPatientCommand = new ViewModelCommand(obj =>
            {
                SearchPatient();
            });
            this.BsTallyGroupSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                TallyGroupSelectChanged();
            });
            this.BsTallyTypeSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                TallyTypeSelectChanged();
            });

            this.BsRegTimeSpanChangeCommand = new ViewModelCommand(obj =>
            {
                RegTimeSpanSelectChanged();
            });
            this.BsLocationgSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                LocationSelectChanged();
            });
            this.BsDoctorSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                DoctorSelectChanged();
            });
            this.RegisterCommitCommand = new ViewModelCommand(obj =>
            {
                SaveCommitCommandClickEvent();
            });
        }

        /// <summary>
        /// 控件加载完成
        /// </summary>
        /// <param name="obj"></param>
        void OnLoadViewModel(object obj)
        {
            // Any other argument type is ignored and the previous control is kept.
            if (obj is UserControl)
                CurrentUserControl = obj as UserControl;

        }

        /// <summary>
        /// Loads or creates the patient for a scanned QR code. The web user code is looked up among
        /// active local patients; when none is found, a new patient is built from the web profile,
        /// saved, and read back by the returned ID. A failed automatic save shows the error, resets
        /// the form and stops. Afterwards the age and sex fields are filled and today's web
        /// bookings are offered.
        /// </summary>
        void GetPatientByQRCode(string QRCode)
        {
            DateTime serverTime = DBClientService.GetServerTime();
            UserInterface itfWeb = new UserInterface();
            _returnUserIntf = itfWeb.GetUserInfoByQR(QRCode);
            if (_returnUserIntf.ErrorCode == 0)
            {
                // Replaced below by the found or newly saved patient; on a failed save, Cancel
                // replaces it again.
                BsPatientInfo = new BsPatient();
                var lstBsPatient = DBClientService.GetList<BsPatient>("WebUserCode =@0 and IsActive", _returnUserIntf.UserInfo.UserCode);
                if (lstBsPatient.Count > 0)
                {
                    // When several active patients share the web user code, the first is used, and
                    // the form then edits the DeepClone result instead of that list element.
                    BsPatientInfo = lstBsPatient.FirstOrDefault();
                    BsPatientInfo = BsPatientInfo.DeepClone() as BsPatient;
                    SearchCondition = BsPatientInfo.CardNo;
                }
                else
                {
                    // New patients get the patient type whose code is "01", the operator's
                    // location, and the server time as both creation and modification time.
                    BsPatient patientInfo = new BsPatient
                    {
                        LsMarriage = 0,
                        OperTime = serverTime,
                        OperID = UserProfiles.UserID,
                        IsActive = true,
                        IconIndex = 0,
                        ModiTime = serverTime,
                        Name = _returnUserIntf.UserInfo.Name,
                        BirthDate = _returnUserIntf.UserInfo.BirthDate.LocalDateTime.Date,
                        Sex = _returnUserIntf.UserInfo.Sex,
                        Mobile = _returnUserIntf.UserInfo.Phone,
                        PatTypeId = UtilsLocCache.GetCacheEntity<BsPatType>(t => t.Code == "01").ID,
                        LocationId = UserProfiles.LocationID,
                        WebUserCode = _returnUserIntf.UserInfo.UserCode
                    };
                    _returnValue = OuPatientBusiness.SaveBsPatient(patientInfo);
                    if (_returnValue.ErrorCode == 0)
                    {
                        // The service returns the new ID in Returns, and the patient is re-read by
                        // that ID so BsPatientInfo holds the stored record.
                        BsPatientInfo = DBClientService.GetModelByID<BsPatient>(Convert.ToInt32(_returnValue.Returns));
                    }
                    else
                    {
                        FrmMessageRemind.Show("病人自动建档失败！错误信息：" + _returnValue.ErrorMsg);
                        Cancel();
                        return;
                    }
                }
                // The phone box binds to Phone, so it is seeded with the mobile number or, failing
                // that, the phone number.
                BsPatientInfo.Phone = BsPatientInfo.MobileOrPhone;
                // Changing a property of BsPatientInfo does not go through its setter, so the
                // change is announced by name.
                RaisePropertyChanged("BsPatientInfo");
                SetBirthDate();
                SetSex();
                SearchCondition = BsPatientInfo.CardNo;
                IsEditStatus = true;
                DateTime serverTime1 = DBClientService.GetServerTime().Date;
                // Only the date part is passed, so the booking query covers the whole server day.
                GetWebBooking(_returnUserIntf.UserInfo.UserCode, serverTime1);
            }
            else
            {
                FrmMessageRemind.Show(_returnUserIntf.ErrorMsg);
            }
        }

        void GetWebBooking(string usercode,DateTime preregtime)
        {
            UserInterface itfWeb = new UserInterface();
            // The date is sent as text from ToShortDateString, which follows the current culture's
            // short date pattern.
            _returnValue = itfWeb.GetOuRegHosInfo(usercode, preregtime.ToShortDateString());
            List<DrameTix.API.Models.OuHosInfo> lstOuHosInfo = _returnValue.Returns as List<DrameTix.API.Models.OuHosInfo>;
            OuHosInfo ouhosinfo = Ouhosinfo;
            // Only the first booking is used, and only after the user answers Yes; otherwise
            // Ouhosinfo is left as it is.
            if (lstOuHosInfo.Count > 0)
            {
                if (MessageBox.Show("该病人有预约号，是否挂预约号", "标题", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    // The booking's doctor is matched to a cached user by ThirdUserCode; that
                    // user's clinic and registration type are taken.
                    var locationInfo = UtilsLocCache.GetCacheEntity<BsUser>(t => t.ThirdUserCode == lstOuHosInfo[0].DocCode);
                    // RegTime becomes the day passed in, which is the server date.
                    ouhosinfo.RegTime = preregtime;
                    // The clinic is written to the form's Ouhosinfo, so the registration keeps
                    // it; the doctor list, RegTypeID and the fees follow it.
                    ouhosinfo.RegDept = locationInfo.LocationId;
                    GetOuDoctorList(ouhosinfo.RegDept, lstOuHosInfo[0].TimeSpanId);
                    RegTypeID = locationInfo.RegTypeId;
                    SetFee();
                }
            }
        }



        /// <summary>
        /// Loads the registrations for the server date into LstOuHosInfo; it is called from the
        /// background load and after each save.
        /// </summary>
        void GetRegToday()
        {
            DateTime serverTime = DBClientService.GetServerTime().Date;

            LstOuHosInfo = OuPatientBusiness.GetOuHosInfo(serverTime);
            // Sex codes become display text: "M" to 男, "F" to 女, and anything else, including
            // null, to 其它.
            LstOuHosInfo.ForEach(t => t.Sex = t.Sex == "M" ? "男" : (t.Sex == "F" ? "女" : "其它"));
        }

        /// <summary>
        /// 专科类别变化
        /// </summary>
        void TallyGroupSelectChanged()
        {
            // Narrows the tally types to the chosen group and clears TallyTypeID, so a type from
            // the previous group does not stay selected.
            LstBsTallyType = UtilsLocCache.GetCache<BsTallyType>(t => t.IsActive == true && t.TallyGroupId == TallyGroupID);
            TallyTypeID = 0;
        }
        /// <summary>
        /// 专科变化
        /// </summary>
        void TallyTypeSelectChanged()
        {
            // Narrows the patient types to the chosen tally type and clears Ouhosinfo.PatTypeId;
            // on save, PatTypeId is overwritten with the patient's own type.
            LstBsPatType = UtilsLocCache.GetCache<BsPatType>(t => t.IsActive == true && t.TallyTypeId == TallyTypeID);
            Ouhosinfo.PatTypeId = 0;
        }
        /// <summary>
        /// 时段变化
        /// </summary>
        void RegTimeSpanSelectChanged()
        {
            // Sub-slots follow the slot; then the doctor list is rebuilt for the current clinic
            // and slot.
            LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.IsActive == true && t.TimeSpanId == Ouhosinfo.TimeSpanId);
            
            GetOuDoctorList(Ouhosinfo.RegDept, Ouhosinfo.TimeSpanId);

        }
        /// <summary>
        /// 诊台变化
        /// </summary>
        void LocationSelectChanged()
        {
            // A clinic change rebuilds the doctor list; RegDept 0 lists the doctors of all
            // clinics.
            GetOuDoctorList(Ouhosinfo.RegDept, Ouhosinfo.TimeSpanId);

        }
        /// <summary>
        /// 医生变化
        /// </summary>
        void DoctorSelectChanged()
        {
            // Cleared first, so a doctor who cannot be resolved leaves no clinic from an earlier
            // choice.
            _TempRegDept = 0;
            if (IsEnableSchedule)
            {
                uspOuDoctorQry ouDoctorQryInfo;
                // With no clinic chosen, the doctor is matched by ID alone, so the first schedule
                // row for that doctor wins, whatever its clinic or slot.
                if (Ouhosinfo.RegDept == 0)
                {
                    ouDoctorQryInfo = LstuspOuDoctorQry.Find(t => t.ID == Ouhosinfo.DoctorId);
                }
                else
                {
                    ouDoctorQryInfo = LstuspOuDoctorQry.Find(t => t.LocationId == Ouhosinfo.RegDept && t.TimeSpanId == Ouhosinfo.TimeSpanId && t.ID == Ouhosinfo.DoctorId);
                }
                // No match leaves RegTypeID and the fees unchanged.
                if (ouDoctorQryInfo == null)
                    return;
                RegTypeID = ouDoctorQryInfo.RegTypeId;
                _weekPlanID = ouDoctorQryInfo.WeekPlanID;
                _TempRegDept = ouDoctorQryInfo.LocationId;
            }
            else
            {
                BsUser bsUserInfo = null;
                if (Ouhosinfo.RegDept == 0)
                {
                    // Without a clinic, the user is read from the database by ID; with a clinic,
                    // the cached users are searched for that clinic and ID.
                    bsUserInfo = DBClientService.GetModelByID<BsUser>(Ouhosinfo.DoctorId);
                }
                else
                {
                    var userList = UtilsLocCache.GetCache<BsUser>(t => t.LocationId == this.Ouhosinfo.RegDept && t.ID == this.Ouhosinfo.DoctorId);
                    if (userList.Count() > 0) bsUserInfo = userList[0];
                }
                if (bsUserInfo == null)
                    return;
                RegTypeID = bsUserInfo.RegTypeId;
                _TempRegDept = bsUserInfo.LocationId;
            }
            // Reached only when a doctor was found, so the fees follow that doctor's registration
            // type.
            SetFee();
        }
        void SetFee()
        {
            // The row is chosen by the patient's type and RegTypeID; the first match is used.
            var q = _lstRegPatAmount.Where(t => t.PatTypeID == BsPatientInfo.PatTypeId && t.RegTypeID == RegTypeID).FirstOrDefault();
            if (q != null)
            {
                Ouhosinfo.RegFee = q.RegFee;
                Ouhosinfo.OtherFee1 = q.OtherFee1;
                Ouhosinfo.OtherFee2 = q.OtherFee2;
                Ouhosinfo.DiagnoFee = q.DiagnoFee;
                // Example: a row total of 15 with TallyDiag 5 gives TotalDiagnoFee 20.
                TotalDiagnoFee = q.TotalDiagnoFee + Ouhosinfo.TallyDiag;
            }
            // Assigned through the setter even when no row matched, so SetProperty receives the
            // DeepClone result in place of the edited object.
            Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
        }

        /// <summary>
        /// Returns the registration fee of the first fee row matching both types, or 0 when none
        /// matches. For example, a row with RegFee 10 for patient type 2 and registration type 3
        /// gives GetRegFee(2, 3) = 10.
        /// </summary>
        private double GetRegFee(int patTypeID, int regTypeID)
        {
            double regFee = 0;
            var q = _lstRegPatAmount.Where(t => t.PatTypeID == patTypeID && t.RegTypeID == regTypeID).FirstOrDefault();
            if (q != null)
                regFee = q.RegFee;
            return regFee;
        }

        /// <summary>
        /// Rebuilds the doctor list with a blank first entry of ID 0. In schedule mode the slot's
        /// schedule is queried from the server, and a chosen clinic filters that result.
        /// </summary>
        void GetOuDoctorList(int locationID, int timeSpanID)
        {
            List<uspOuDoctorQry> lstOuDoctorInfo = new List<uspOuDoctorQry>();
            if (!IsEnableSchedule)
            {
                List<BsUser> lstBsUser = new List<BsUser>();
                // GetCacheAll with true is used when no clinic is given, otherwise only the users
                // of that clinic; each user becomes a doctor row carrying name, ID, registration
                // type and clinic.
                if (locationID == 0)
                    lstBsUser =UtilsLocCache.GetCacheAll<BsUser>(true);
                else
                    lstBsUser =UtilsLocCache.GetCache<BsUser>(t => t.LocationId == locationID);
                foreach (var item in lstBsUser)
                {
                    uspOuDoctorQry ouDoctorQryInfo = new uspOuDoctorQry();
                    ouDoctorQryInfo.Name = item.Name;
                    ouDoctorQryInfo.ID = item.ID;
                    ouDoctorQryInfo.RegTypeId = item.RegTypeId;
                    ouDoctorQryInfo.LocationId = item.LocationId;
                    lstOuDoctorInfo.Add(ouDoctorQryInfo);
                }
                // The blank row goes in after the list is built, so it always sits first.
                lstOuDoctorInfo.Insert(0, new uspOuDoctorQry());
                LstuspOuDoctorQry = lstOuDoctorInfo;
            }
            else
            {
                var serverTime = DBClientService.GetServerTime();
                lstOuDoctorInfo = OuPatientService.GetOuDoctorList(0, serverTime, timeSpanID);
                // Without a clinic, the server list is used as returned; with one, rows must match
                // the clinic and slot and must not be cancelled.
                if (locationID != 0)
                    lstOuDoctorInfo = lstOuDoctorInfo.FindAll(t => t.LocationId == locationID && t.TimeSpanId == timeSpanID && t.IsCancel == false).Distinct().ToList();
                // Inserted after filtering, so the blank row stays first and is never filtered
                // out.
                lstOuDoctorInfo.Insert(0, new uspOuDoctorQry());
                LstuspOuDoctorQry = lstOuDoctorInfo;
            }
        }

        /// <summary>
        /// 医生
        /// </summary>
        /// <param name="locationID"></param>
        void GetBsDoctorList(int locationID)
        {
            List<BsUser> lstBsUser = new List<BsUser>();
            if (locationID == 0)
                lstBsUser =UtilsLocCache.GetCacheAll<BsUser>(true);
            else
                lstBsUser =UtilsLocCache.GetCache<BsUser>(t => t.LocationId == locationID);
            _lstOuDoctor.Clear();
            foreach (var item in lstBsUser)
            {
                uspOuDoctorQry ouDoctorQryInfo = new uspOuDoctorQry();
                ouDoctorQryInfo.Name = item.Name;
                ouDoctorQryInfo.ID = item.ID;
                ouDoctorQryInfo.RegTypeId = item.RegTypeId;
                ouDoctorQryInfo.LocationId = item.LocationId;
                _lstOuDoctor.Add(ouDoctorQryInfo);
            }
            _lstOuDoctor.Insert(0, new uspOuDoctorQry());
            // Null is set first, so the setter receives a different value even when _lstOuDoctor
            // is already the bound instance.
            LstuspOuDoctorQry = null;
            LstuspOuDoctorQry = _lstOuDoctor;
        }

        /// <summary>
        /// Resets the form after base.Cancel: search text, edit state, age fields, sex back to
        /// Other, an empty doctor list, a new patient and a new registration. It also runs after a
        /// successful save and after a failed automatic patient creation.
        /// </summary>
        protected override void Cancel()
        {
            base.Cancel();
            IsEditStatus = false;
            SearchCondition = "";

            Age = 0;
            Months = 0;
            Days = 0;

            Male = false;
            Female = false;
            Other = true;

            LstuspOuDoctorQry = new List<uspOuDoctorQry>();

            // AddOuHosInfo also clears the tally group, tally type, registration type and fee
            // total.
            AddNewPatient();
            AddOuHosInfo();
        }

        void AddNewPatient()
        {
            DateTime serverTime = DBClientService.GetServerTime();
            BsPatientInfo = new BsPatient();
        }

        /// <summary>
        /// Starts a blank registration for the server date, in the slot that Utils.GetTimeSpanID
        /// gives for the current server time, and zeroes the selections the fees depend on.
        /// </summary>
        void AddOuHosInfo()
        {
            TotalDiagnoFee = 0;
            TallyGroupID = 0;
            TallyTypeID = 0;
            RegTypeID = 0;
            DateTime serverTime = DBClientService.GetServerTime();
            Ouhosinfo = new OuHosInfo
            {
                RegTime = serverTime.Date,
                TimeSpanId = Utils.GetTimeSpanID(serverTime)
            };

        }

        /// <summary>
        /// Looks for today's pre-registrations for the patient's card; without
        /// Global.CanSeeIllness, rows marked IsHideIllness are dropped. Only the first row decides.
        /// Returns true when Ouhosinfo has been set here, either to the accepted booking or to a
        /// blank registration, so the caller must not reset it.
        /// </summary>
        bool CheckBookingPatient()
        {
            List<OuHosInfo> q;
            if (Global.CanSeeIllness)
                q = OuPatientBusiness.GetPreOuHosInfoList(DBClientService.GetServerTime().Date, BsPatientInfo.CardNo);
            else
                q = OuPatientBusiness.GetPreOuHosInfoList(DBClientService.GetServerTime().Date, BsPatientInfo.CardNo).Where(t => !t.IsHideIllness).ToList();
            // A RegTime still equal to MinValue means the booking has not been registered yet, so
            // the user may adopt it.
            if (q.Count > 0 && q[0].RegTime == DateTime.MinValue)
            {
                if (MessageBox.Show("该病人有预约号，是否挂预约号", "标题", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                {
                    // The booking row becomes the working registration, dated by its PRERegTime,
                    // and the doctor list, registration type and fees are rebuilt from it.
                    Ouhosinfo = q.FirstOrDefault();
                    Ouhosinfo.RegTime = q.FirstOrDefault().PRERegTime;
                    GetOuDoctorList(Ouhosinfo.RegDept, Ouhosinfo.TimeSpanId);
                    RegTypeID = Ouhosinfo.RegTypeId;
                    SetFee();
                    return true;
                }
            }
            else if (q.Count > 0 && q[0].RegTime != DateTime.MinValue)
            {
                // An already registered booking is reported and a blank registration is started.
                FrmMessageRemind.Show("该预约病人已挂号");
                AddOuHosInfo();
                return true;
            }
            // Reached when there is no booking or the user answered No.
            return false;
        }

        /// <summary>
        /// Looks the patient up by the card text. Empty text does nothing and no match shows a
        /// message; otherwise the first match fills the form, age and sex, and then a booking is
        /// offered or a blank registration started.
        /// </summary>
        void SearchPatient()
        {
            if (SearchCondition != string.Empty)
            {
                var lstBsPatient = OuPatientService.SelectByCardNo(SearchCondition);
                if (lstBsPatient == null || lstBsPatient.Count == 0)
                {
                    FrmMessageRemind.Show("查询不到该病人！");
                }
                else
                {
                    IsEditStatus = true;
                    SearchCondition = lstBsPatient[0].CardNo;
                    // Same phone seeding as for QR patients: the box shows the mobile number or,
                    // failing that, the phone number.
                    lstBsPatient[0].Phone = lstBsPatient[0].MobileOrPhone;
                    BsPatientInfo = lstBsPatient[0];
                    SetBirthDate();
                    SetSex();
                    if (!CheckBookingPatient())
                    {
                        AddOuHosInfo();
                    }
                }
            }
        }

        bool SearchPatientBookingInfo()
        {
            Ouhosinfo = new OuHosInfo();
            return false;
        }

        /// <summary>
        /// Male is checked before Female, so both set gives "M"; neither set gives "O".
        /// </summary>
        string GetSex()
        {
            if (Male)
                return "M";
            else if (Female)
                return "F";
            else
                return "O";
        }

        /// <summary>
        /// Any code other than "M" or "F", null included, selects Other.
        /// </summary>
        void SetSex()
        {
            Male = false;
            Female = false;
            Other = false;
            if (BsPatientInfo.Sex == "M")
                Male = true;
            else if (BsPatientInfo.Sex == "F")
                Female = true;
            else
                Other = true;
        }

        /// <summary>
        /// The age parts are measured from the birth date to the server time; AgeString is kept for
        /// the save.
        /// </summary>
        void SetBirthDate()
        {
            DateTime serverTime = DBClientService.GetServerTime();
            CalBirthday calBirthday = new CalBirthday(BsPatientInfo.BirthDate, serverTime);
            Age = calBirthday.Age;
            Months = calBirthday.Months;
            Days = calBirthday.Days;
            AgeString = calBirthday.AgeString.ToString();
        }

        /// <summary>
        /// Reverses SetBirthDate by counting back Age years, Months months and Days days from the
        /// server time.
        /// </summary>
        DateTime GetBirthDate()
        {
            DateTime serverTime = DBClientService.GetServerTime();
            return CalBirthday.CalculateBirthday(Age.ToString(), Months.ToString(), Days.ToString(), serverTime);
        }

        /// <summary>
        /// Example: 0 years 8 months counts as a baby; 1 year 0 months does not.
        /// </summary>
        bool SetIsBaby()
        {
            return Age == 0;
        }

        /// <summary>
        /// Checks clinic, name, card number and telephone in that order and shows only the first
        /// failure. It runs after the patient fields are copied into Ouhosinfo, so the name and
        /// card come from the patient.
        /// </summary>
        bool SaveCheck()
        {
            bool blCheck = true;
            if (Ouhosinfo.RegDept == 0)
            {
                FrmMessageRemind.Show("诊所不能为空！");
                blCheck = false;
            }
            else if (Ouhosinfo.Name.Trim() == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                blCheck = false;
            }
            else if (Ouhosinfo.CardNo.Trim() == "")
            {
                FrmMessageRemind.Show("卡号不能为空！");
                blCheck = false;
            }
            else if (Ouhosinfo.BookingTel.Trim() == "")
            {
                FrmMessageRemind.Show("电话号码不能为空！");
                blCheck = false;
            }
            return blCheck;
        }

        /// <summary>
        /// The slot is full when the count already registered for this doctor, date, slot and
        /// clinic reaches the day's limit. Example: limit 20 with 20 saved gives 0, which is
        /// refused, so no 21st is accepted. The weekday uses Sunday=0. An empty limit list
        /// throws at the index.
        /// </summary>
        bool CheckCanOuhosinfo()
        {
            bool iscanouhosinfo = true;
            
            // ToString("d") gives the enum's number; for example, Wednesday gives "3", which is
            // parsed to 3.
            _weekdaynum = int.Parse(DBClientService.GetServerTime().DayOfWeek.ToString("d"));
            // Limits for this doctor, slot and weekday; only the first row's LimitNum is used.
            List<BsDocRegType > bsDocRegType = OuPatientBusiness.GetDocLimitNum(Ouhosinfo.DoctorId, Ouhosinfo.TimeSpanId, _weekdaynum);
            List<OuHosInfo> lstOuHosInfo = OuPatientBusiness.GetRegOuHosInfoLst(Ouhosinfo.RegTime, Ouhosinfo.TimeSpanId, Ouhosinfo.RegDept, Ouhosinfo.DoctorId);
            // 到诊的预约（或改存的挂号）不算占了自己的号
            int iLastNum = bsDocRegType[0].LimitNum - lstOuHosInfo.Count(t => t.ID != Ouhosinfo.ID);
            
            // Example: a limit of 20 with 20 saved rows, one of them this same registration,
            // counts 19, leaves 1 and is accepted.
            if (iLastNum <= 0) iscanouhosinfo = false;
            return iscanouhosinfo;
        }

        /// <summary>
        /// Saves the patient and the registration together. The clinic falls back to the chosen
        /// doctor's clinic, schedule mode checks the doctor's quota, the patient fields are copied
        /// into Ouhosinfo, and then SaveCheck runs and the save is sent. Success resets the form;
        /// either way, today's list is reloaded.
        /// </summary>
        void SaveCommitCommandClickEvent()
        {

            // Takes the chosen doctor's clinic when none was picked; if that is also 0, SaveCheck
            // stops the save.
            if(Ouhosinfo.RegDept==0)
                Ouhosinfo.RegDept = _TempRegDept;
            if (IsEnableSchedule)
            {
                // The quota is checked only for a chosen doctor in schedule mode, and before
                // SaveCheck runs.
                if (Ouhosinfo.DoctorId != 0)
                {
                    if (!CheckCanOuhosinfo())
                    {
                        MessageBox.Show("当前医生没号可挂！");
                        return;
                    }
                }
            }
            try
            {


                BsPatientInfo.Sex = GetSex();
                // The birth date is rebuilt from the age fields, dropping the time of day.
                BsPatientInfo.BirthDate = GetBirthDate().Date;
                // The 电话 box shows the stored mobile (or else phone) and is saved back as the mobile.
                BsPatientInfo.Mobile = BsPatientInfo.Phone;
                Ouhosinfo.PatId = BsPatientInfo.ID;

                Ouhosinfo.CardNo = BsPatientInfo.CardNo;
                Ouhosinfo.Name = BsPatientInfo.Name;
                Ouhosinfo.Sex = BsPatientInfo.Sex;
                Ouhosinfo.PatTypeId = BsPatientInfo.PatTypeId;

                Ouhosinfo.IsBaby = SetIsBaby();
                Ouhosinfo.RegTypeId = RegTypeID;

                Ouhosinfo.OperId = UserProfiles.UserID;
                Ouhosinfo.AgeString = AgeString;
                Ouhosinfo.OperTime = DBClientService.GetServerTime();

                // Filled from the patient's phone before SaveCheck, so the telephone check fails
                // only when both are empty.
                if (string.IsNullOrWhiteSpace(Ouhosinfo.BookingTel))
                    Ouhosinfo.BookingTel = BsPatientInfo.Phone;
                if (!SaveCheck())
                    return;
                
                _returnValue = OuPatientBusiness.SaveOuHosInfo(BsPatientInfo,Ouhosinfo);
                if (_returnValue.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功！");
                    // 病人搜索框取本机缓存：新建的病人加入（同挂号(预约)）
                    Config.Common.UtilsLocCache.RenewCacheEntity(Config.Common.Utils.BsPatientConvertToCache(BsPatientInfo));
                    // The form is reset only on success; a failed save keeps the entries for
                    // correction.
                    Cancel();
                }
                else
                    FrmMessageRemind.Show(_returnValue.ErrorMsg);

                // Runs after both outcomes, so the grid shows the current day's registrations.
                GetRegToday();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
