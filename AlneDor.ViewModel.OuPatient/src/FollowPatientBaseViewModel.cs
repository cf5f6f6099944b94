/*
 * Drives a patient follow-up screen. It searches follow-up records and visit records in the
 * background, then loads the chosen registration's follow-up entries as editable cards through
 * SetLstFollowPatient. That method is reached from list clicks and from three event-aggregator
 * messages, and it sets the shared CurrentPatient used by AddNew, the side-tab history loaders and
 * recording playback. Cards are saved or soft-deleted through DBClientService, and RefreshLstData
 * then patches the two search lists in place. A save or delete raises IsOkToSave, which the
 * refresh command turns into one home-page refresh message. The constructor must run Init before
 * InitCommand and SubscribeInit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using FrmShowError = AlneDor.Client.Base.BaseForm.FrmShowError;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// State and commands for one follow-up screen; every instance shares the four static combo-box
    /// lists.
    /// </summary>
    public class FollowPatientBaseViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Date range of the follow-up search (tab 0); Init sets both ends to the server's current
        /// date.
        /// </summary>
        private DateTime _endDate;
        private DateTime _beginDate = DateTime.MinValue;

        /// <summary>
        /// Date range of the visit-record search (tab 1); Init also sets both ends to the server's
        /// date.
        /// </summary>
        private DateTime _endDate1;
        private DateTime _beginDate1 = DateTime.MinValue;

        private string _searchName = string.Empty;
        private string _searchCnBookingPurpose = string.Empty;
        private int _searchDoctorId;
        private int _searchAdviserId;
        /// <summary>
        /// -1 matches the "--全部--" entry that InitComboBox adds to SearchFollowStatusList, so the
        /// search starts on "all".
        /// </summary>
        private int _searchFollowStatus = -1;
        private int _searchFollowState = -1;
        /// <summary>
        /// 0 matches the "--全部--" entry that InitComboBox puts at the head of SearchFollowTypeList.
        /// </summary>
        private int _searchfollowType = 0;

        /// <summary>
        /// Static, so they are built once while null and then reused by every later instance of
        /// this view model.
        /// </summary>
        private static List<KeyValuePair<int, string>> _followTypeList;
        private static List<KeyValuePair<int, string>> _searchFollowTypeList;

        private static List<KeyValuePair<int, string>> _followStatusList;
        private static List<KeyValuePair<int, string>> _searchFollowStatusList;

        /// <summary>
        /// Assigned from the background task in SetLstFollowPatient and assigned again on the UI
        /// thread by the latest load.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        /// <summary>
        /// Counts the follow-up card loads started by SetLstFollowPatient; only the latest one
        /// shows its cards and patient.
        /// </summary>
        private int _cfpLoadID;

        public ICommand FollowPatientControlUnLoadedCommand { get; private set; }

        private IEventAggregator _selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FollowPatientBaseViewModel));

        /// <summary>
        /// Root of per-patient files; recordings are read from PatientFile\&lt;PatId&gt;\RecordFile
        /// under the application base directory.
        /// </summary>
        private string _patientFile = AppDomain.CurrentDomain.BaseDirectory + "PatientFile";

        /// <summary>
        /// Each command is created in InitCommand and passes its parameter to the matching Execute
        /// method.
        /// </summary>
        public ICommand DeleteFollowPatientCommand { get; private set; }
        public ICommand BtnSaveSaveCurrentFollowClickCommand { get; private set; }
        public ICommand BtnSearchFollowPatientClickCommand { get; private set; }
        public ICommand BtnSearchVisitRecordClickCommand { get; private set; }
        public ICommand SetVisitRecordSelectionChangedCommand { get; private set; }
        public ICommand FollowPatientSelectChangedCommand { get; private set; }
        public ICommand BtnOpenPatientInfoClickCommand { get; private set; }
        public ICommand BtnOpenNewBookingClickCommand { get; private set; }
        public ICommand BtnSendShortMessageClickCommand { get; private set; }
        public ICommand BtnRefreshTodayReturnVisitClickCommand { get; private set; }
        public ICommand DtpBeginDateSelectedDateChangedCommand { get; private set; }
        public ICommand DtpEndDateSelectedDateChangedCommand { get; private set; }
        public ICommand BtnPlayRecordFileClickCommand { get; private set; }
        public ICommand GetTJItemResultDetailsCommand { get; private set; }

        /// <summary>
        /// 回访开始时间
        /// </summary>
        public DateTime BeginDate
        {
            get { return this._beginDate; }
            set { SetProperty(ref this._beginDate, value); }
        }

        /// <summary>
        /// 回访结束时间
        /// </summary>
        public DateTime EndDate
        {
            get { return this._endDate; }
            set { SetProperty(ref this._endDate, value); }
        }

        /// <summary>
        /// 就诊记录开始时间
        /// </summary>
        public DateTime BeginDate1
        {
            get { return this._beginDate1; }
            set { SetProperty(ref this._beginDate1, value); }
        }

        /// <summary>
        /// 就诊记录结束时间
        /// </summary>
        public DateTime EndDate1
        {
            get { return this._endDate1; }
            set { SetProperty(ref this._endDate1, value); }
        }

        /// <summary>
        /// 搜索姓名
        /// </summary>
        public string SearchName
        {
            get { return this._searchName; }
            set { SetProperty(ref this._searchName, value); }
        }

        /// <summary>
        /// 搜索预约目的
        /// </summary>
        public string SearchCnBookingPurpose
        {
            get { return this._searchCnBookingPurpose; }
            set { SetProperty(ref this._searchCnBookingPurpose, value); }
        }

        /// <summary>
        /// 搜索医师
        /// </summary>
        public int SearchDoctorId
        {
            get { return this._searchDoctorId; }
            set { SetProperty(ref this._searchDoctorId, value); }
        }

        /// <summary>
        /// 搜索咨询师
        /// </summary>
        public int SearchAdviserId
        {
            get { return this._searchAdviserId; }
            set { SetProperty(ref this._searchAdviserId, value); }
        }

        /// <summary>
        /// 搜索反馈状态
        /// </summary>
        public int SearchFollowStatus
        {
            get { return this._searchFollowStatus; }
            set { SetProperty(ref this._searchFollowStatus, value); }
        }

        /// <summary>
        /// 搜索回访状态
        /// </summary>
        public int SearchFollowState
        {
            get { return this._searchFollowState; }
            set { SetProperty(ref this._searchFollowState, value); }
        }

        /// <summary>
        /// 搜索回访方式
        /// </summary>
        public int SearchFollowType
        {
            get { return this._searchfollowType; }
            set { SetProperty(ref this._searchfollowType, value); }
        }

        /// <summary>
        /// 回访方式列表
        /// </summary>
        public List<KeyValuePair<int, string>> FollowTypeList
        {
            get { return _followTypeList; }
            // The setter writes the static field, so setting the list on one instance changes it
            // for every instance.
            set { SetProperty(ref _followTypeList, value); }
        }

        /// <summary>
        /// 询问回访方式列表
        /// </summary>
        public List<KeyValuePair<int, string>> SearchFollowTypeList
        {
            get { return _searchFollowTypeList; }
            set { SetProperty(ref _searchFollowTypeList, value); }
        }

        /// <summary>
        /// 回访结果列表
        /// </summary>
        public List<KeyValuePair<int, string>> FollowStatusList
        {
            get { return _followStatusList; }
            set { SetProperty(ref _followStatusList, value); }
        }

        /// <summary>
        /// 询问回访结果列表
        /// </summary>
        public List<KeyValuePair<int, string>> SearchFollowStatusList
        {
            get { return _searchFollowStatusList; }
            set { SetProperty(ref _searchFollowStatusList, value); }
        }

        /// <summary>
        /// 左侧隔离项索引
        /// </summary>
        private int _leftTabIndex = 0;
        public int LeftTabIndex
        {
            get { return this._leftTabIndex; }
            set
            {
                // The value is stored before the load, so GetLstHistoryByTabIndex sees the new
                // tab; tab 0 loads nothing, and only tabs 1 to 4 have loaders.
                SetProperty(ref this._leftTabIndex, value);
                if (_leftTabIndex != 0)
                    GetLstHistoryByTabIndex(_leftTabIndex);
            }
        }

        /// <summary>
        /// 回访记录列表默认选择项
        /// </summary>
        private int _defaultSeletedIndex = 0;
        /// <summary>
        /// Set by SetLstFollowPatient to the last card's index and read by the SMS command to pick
        /// a card.
        /// </summary>
        public int DefaultFollowInfoSeletedIndex
        {
            get { return this._defaultSeletedIndex; }
            set { SetProperty(ref this._defaultSeletedIndex, value); }
        }

        /// <summary>
        /// 当前正在编辑的病历ID
        /// </summary>
        private int _currentEmrID = 0;
        /// <summary>
        /// Passed as the toothCaseID of cards made by AddNew; SetLstFollowPatient resets it to 0
        /// for each new patient.
        /// </summary>
        public int CurrentEmrID
        {
            get { return this._currentEmrID; }
            set { SetProperty(ref this._currentEmrID, value); }
        }

        /// <summary>
        /// 当前选择的客户
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return this._currentPatient; }
            set
            {
                SetProperty(ref this._currentPatient, value);
            }
        }

        /// <summary>
        /// 回访病人列表
        /// </summary>
        private List<uspFollowPatient> _uspFollowPatientList = new List<uspFollowPatient>();
        /// <summary>
        /// A search replaces the whole list; RefreshLstData edits it and then assigns a deep copy,
        /// so the property gets a new object.
        /// </summary>
        public List<uspFollowPatient> UspFollowPatientList
        {
            get { return this._uspFollowPatientList; }
            set { SetProperty(ref this._uspFollowPatientList, value); }
        }

        /// <summary>
        /// 当前病人的就诊记录
        /// </summary>
        private ObservableCollection<PatVisitRecord> _patVisitRecordObservableCollection = new ObservableCollection<PatVisitRecord>();
        public ObservableCollection<PatVisitRecord> PatVisitRecordObservableCollection
        {
            get { return this._patVisitRecordObservableCollection; }
            set { SetProperty(ref this._patVisitRecordObservableCollection, value); }
        }

        /// <summary>
        /// 当前选中病人的回访情况列表
        /// </summary>
        private ObservableCollection<FollowPatientEx> _currentFollowPatientObservableCollection = new ObservableCollection<FollowPatientEx>();
        public ObservableCollection<FollowPatientEx> CurrentFollowPatientObservableCollection
        {
            get { return this._currentFollowPatientObservableCollection; }
            set { SetProperty(ref this._currentFollowPatientObservableCollection, value); }
        }

        /// <summary>
        /// 历史就诊记录
        /// </summary>
        private List<uspPatVisitRecord> _uspPatVisitRecordList = new List<uspPatVisitRecord>();
        public List<uspPatVisitRecord> UspPatVisitRecordList
        {
            get { return this._uspPatVisitRecordList; }
            set { SetProperty(ref this._uspPatVisitRecordList, value); }
        }

        /// <summary>
        /// 历史回访诊症记录
        /// </summary>
        private List<uspFollowPatient> _historyFollowPatientList = new List<uspFollowPatient>();
        public List<uspFollowPatient> HistoryFollowPatientList
        {
            get { return this._historyFollowPatientList; }
            set { SetProperty(ref this._historyFollowPatientList, value); }
        }

        /// <summary>
        /// 回访列表等待按钮是否显示
        /// </summary>
        private Visibility _isFPLoading = Visibility.Collapsed;

        public Visibility IsFPLoading
        {
            get { return this._isFPLoading; }
            set { SetProperty(ref this._isFPLoading, value); }
        }

        /// <summary>
        /// 就诊记录等待按钮是否显示
        /// </summary>
        private Visibility _isMRLoading = Visibility.Collapsed;
        public Visibility IsMRLoading
        {
            get { return this._isMRLoading; }
            set { SetProperty(ref this._isMRLoading, value); }
        }

        /// <summary>
        /// 当前选择的TabIndex
        /// </summary>
        private int _selectTabIndex = 0;
        public int SelectedTabIndex
        {
            get { return this._selectTabIndex; }
            set { SetProperty(ref this._selectTabIndex, value); }
        }
        #endregion

        /// <summary>
        /// 回访详细列表等待按钮是否显示
        /// </summary>
        private Visibility _isCFPLoading = Visibility.Collapsed;
        public Visibility IsCFPLoading
        {
            get { return this._isCFPLoading; }
            set
            {
                SetProperty(ref this._isCFPLoading, value);

                // Clearing the flag re-enables both lists, as the tab may have changed during the
                // load.
                if (value == Visibility.Visible)
                {
                    // Showing the flag disables only the list on the visible tab: the follow-up
                    // list on tab 0, the visit-record list on any other tab.
                    if (SelectedTabIndex == 0)
                        IsFPEnabled = false;
                    else
                        IsMREnabled = false;
                }
                else
                {
                    IsFPEnabled = true;
                    IsMREnabled = true;
                }
            }
        }

        /// <summary>
        /// 回访列表是否可用
        /// </summary>
        private bool _isFPEnabled = true;
        public bool IsFPEnabled
        {
            get { return this._isFPEnabled; }
            set { SetProperty(ref this._isFPEnabled, value); }
        }

        /// <summary>
        /// 就诊记录列表是否可用
        /// </summary>
        private bool _isMREnabled = true;
        public bool IsMREnabled
        {
            get { return this._isMREnabled; }
            set { SetProperty(ref this._isMREnabled, value); }
        }

        /// <summary>
        /// 当前是否有回访记录保存或删除成功
        /// </summary>
        private bool IsOkToSave = false;

        /// <summary>
        /// 回访客户所有录音文件列表
        /// </summary>
        private List<FileInfo> _recordFileList = new List<FileInfo>();
        public List<FileInfo> RecordFileList
        {
            get { return _recordFileList; }
            set { SetProperty(ref _recordFileList, value); }
        }

        /// <summary>
        /// 回访客户所有通话记录列表
        /// </summary>
        private List<OuCommunicateLog> _ouCommunicateLogList = new List<OuCommunicateLog>();
        public List<OuCommunicateLog> OuCommunicateLogList
        {
            get { return _ouCommunicateLogList; }
            set { SetProperty(ref _ouCommunicateLogList, value); }
        }

        /// <summary>
        /// 客户体检记录
        /// </summary>
        private ObservableCollection<TJRecordsInfo> _tJRecordsInfo = new ObservableCollection<TJRecordsInfo>();
        public ObservableCollection<TJRecordsInfo> TJRecordsInfo
        {
            get { return this._tJRecordsInfo; }
            set { SetProperty(ref this._tJRecordsInfo, value); }
        }

        /// <summary>
        /// 版本次实现方式 1.诊所版实现方式 2.全科体检实现方式
        /// </summary>
        private int _edition;
        /// <summary>
        /// Read by GetLstHistoryByTabIndex: on tab 2 the value 1 loads medical records, and any
        /// other value loads visit records.
        /// </summary>
        public int Edition
        {
            get { return _edition; }
            set { SetProperty(ref _edition, value); }
        }

        /// <summary>
        /// 历史病历
        /// </summary>
        private List<UspMedicalRecord> _pMMedicalRecordList;
        public List<UspMedicalRecord> PMMedicalRecordList
        {
            get { return _pMMedicalRecordList; }
            set { SetProperty(ref _pMMedicalRecordList, value); }
        }
        #region 方法
        /// <summary>
        /// 构造
        /// </summary>
        public FollowPatientBaseViewModel()
        {
            // Init reads the server date for the date filters and starts the combo-box load;
            // Edition is copied from the user profile after the subscriptions are made.
            Init();
            InitCommand();
            SubscribeInit();
            Edition = UserProfiles.Edition;
        }

        /// <summary>
        /// 订阅初始化
        /// </summary>
        private void SubscribeInit()
        {
            // Both of the first two messages open the cards of one follow-up record: a nonzero ID
            // limits the load to that record of the registration.
            EventAggregatorInstance.Subscribe<FollowPatient>(this, "BookingViewModel-followPatient", followPatient =>
            {
                SetLstFollowPatient(followPatient.MzRegID, followPatient.ID);
            });

            EventAggregatorInstance.Subscribe<FollowPatient>(this, "HomePageViewModel-FollowPatient", followPatient =>
            {
                SetLstFollowPatient(followPatient.MzRegID, followPatient.ID);
            });

            // The same load with addNew set, so a blank unsaved card is appended after the loaded
            // ones.
            EventAggregatorInstance.Subscribe<FollowPatient>(this, "ReciprocalViewModel-NewFollowInfo", followPatient =>
            {
                SetLstFollowPatient(followPatient.MzRegID, followPatient.ID, true);
            });
        }
        /// <summary>
        /// Runs on a worker task; any failure shows the error form, and the lists stay as they
        /// were.
        /// </summary>
        public void InitComboBox()
        {
            Task t = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Built only while the static field is still null, so later instances skip the
                    // conversion.
                    if (_followTypeList == null)
                    {
                        FollowTypeList = AlneDor.Model.EnumDefine.EumConvertor.ConvertToKeyValueList(typeof(EnumFollowType).ToString());

                        // Copied before the "all" entry is inserted, so FollowTypeList itself
                        // keeps only the enum entries.
                        List<KeyValuePair<int, string>> Tlist = FollowTypeList.DeepClone() as List<KeyValuePair<int, string>>;
                        // The "all" entry has key 0, which matches the starting value of
                        // _searchfollowType; an empty list gets no such entry.
                        if (Tlist.Count > 0)
                            Tlist.Insert(0, new KeyValuePair<int, string>(0, "--全部--"));
                        SearchFollowTypeList = Tlist;
                    }
                    if (_followStatusList == null)
                    {
                        FollowStatusList = AlneDor.Model.EnumDefine.EumConvertor.ConvertToKeyValueList(typeof(EnumFollowStatus).ToString());

                        List<KeyValuePair<int, string>> Tlist = FollowStatusList.DeepClone() as List<KeyValuePair<int, string>>;
                        if (Tlist.Count > 0)
                        {
                            // Order matters: "all" goes in at index 1 first, then the blank -2
                            // entry at index 0. For statuses [A, B] the result is [(-2, blank), A,
                            // (-1, all), B].
                            Tlist.Insert(1, new KeyValuePair<int, string>(-1, "--全部--"));
                            Tlist.Insert(0, new KeyValuePair<int, string>(-2, "           "));
                        }
                        SearchFollowStatusList = Tlist;
                    }
                }
                catch (Exception ex)
                {

                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // AddCommand comes from the base class and is routed to the override of AddNew below.
            base.AddCommand = new ViewModelCommand(parameter => AddNew());

            DeleteFollowPatientCommand = new ViewModelCommand(parameter => DeleteFollowPatient(parameter));

            BtnSaveSaveCurrentFollowClickCommand = new ViewModelCommand(parameter => BtnSaveSaveCurrentFollowClickExecute(parameter));

            BtnSearchFollowPatientClickCommand = new ViewModelCommand(parameter => BtnSearchFollowPatientClickExecute());

            BtnSearchVisitRecordClickCommand = new ViewModelCommand(parameter => BtnSearchVisitRecordClickExecute(parameter));

            FollowPatientSelectChangedCommand = new ViewModelCommand(parameter => FollowPatientSelectChangedExecute(parameter));

            SetVisitRecordSelectionChangedCommand = new ViewModelCommand(parameter => SetVisitRecordSelectionChangedExecute(parameter));

            BtnOpenPatientInfoClickCommand = new ViewModelCommand(parameter => BtnOpenPatientInfoClickExecute(parameter));

            BtnOpenNewBookingClickCommand = new ViewModelCommand(parameter => BtnOpenNewBookingClickExecute(parameter));

            BtnSendShortMessageClickCommand = new ViewModelCommand(parameter => BtnSendShortMessageClickExecute(parameter));

            BtnRefreshTodayReturnVisitClickCommand = new ViewModelCommand(parameter => BtnRefreshTodayReturnVisitClickExecute());

            DtpBeginDateSelectedDateChangedCommand = new ViewModelCommand(parameter => DtpBeginDateSelectedDateChangedExecute());

            DtpEndDateSelectedDateChangedCommand = new ViewModelCommand(parameter => DtpEndDateSelectedDateChangedExecute());

            BtnPlayRecordFileClickCommand = new ViewModelCommand(parameter => BtnPlayRecordFileClickExecute(parameter));

            // The parameter is the index of the clicked exam record, and GetTJItemRecordResultList
            // checks it against TJRecordsInfo.
            GetTJItemResultDetailsCommand = new ViewModelCommand((parameter) => GetTJItemRecordResultList(parameter));

            // Unloading the control calls the base class Cleanup.
            FollowPatientControlUnLoadedCommand = new ViewModelCommand(parameter => Cleanup());

        }

        /// <summary>
        /// 发送短信
        /// </summary>
        private void BtnSendShortMessageClickExecute(object parameter)
        {
            // SendMessageCheck looks at the SMS system setting first, then at whether a patient is
            // selected; each failure shows its own prompt.
            if (!SendMessageCheck(CurrentPatient)) return;

            // An index at or past Count (with 2 entries, an index of 2) gets the same prompt as an
            // empty list.
            if (CurrentFollowPatientObservableCollection.Count == 0 || CurrentFollowPatientObservableCollection.Count <= DefaultFollowInfoSeletedIndex)
            {
                FrmMessageRemind.Show("请先新增回访记录！");
                return;
            }
            FollowPatientEx followPatientEx = CurrentFollowPatientObservableCollection[DefaultFollowInfoSeletedIndex];

            // The send window is opened as a modal dialog only if the role/module lookup returns
            // one.
            Window childWindow = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", true);
            if (childWindow != null)
            {
                childWindow.ShowDialog();
            }
        }

        /// <summary>
        /// 打开客户信息
        /// </summary>
        private void BtnOpenPatientInfoClickExecute(object parameter)
        {
            // A null parameter means no row was selected, so only a prompt is shown.
            if (parameter == null)
            {
                FrmMessageRemind.Show("请选择客人！", "提示");
                return;
            }

            uspHisOuPatientQry pMOuHosInfo = null;
            // Both row types lead to a registration ID: UspOuHosInfoQry passes its ID,
            // uspFollowPatient passes its MzRegID. Any other type leaves pMOuHosInfo null, and the
            // window is still requested with null.
            if (parameter is UspOuHosInfoQry)
            {
                pMOuHosInfo = OuClinicDiagnosis.GetOuPatientQry((parameter as UspOuHosInfoQry).ID);
            }
            else if (parameter is uspFollowPatient)
            {
                pMOuHosInfo = OuClinicDiagnosis.GetOuPatientQry((parameter as uspFollowPatient).MzRegID);
            }

            var window = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", pMOuHosInfo);
            (window as Window).Show();
        }

        /// <summary>
        ///打开一个新的预约记录
        /// </summary>
        private void BtnOpenNewBookingClickExecute(object parameter)
        {
            // Only a uspHisOuPatientQry parameter opens the booking dialog; anything else does
            // nothing.
            if (parameter is uspHisOuPatientQry)
            {
                Window window = RoleModuleTreeHelper.SelectWindow("FrmNewEditBooking", true);
                if (window != null)
                {
                    // Published before ShowDialog, which blocks until the dialog closes, so the
                    // booking form receives the patient ID while it is open.
                    this.EventAggregatorInstance.Publish<int>((parameter as uspHisOuPatientQry).PatId, "新增复诊预约");
                    window.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 点击客户就诊记录
        /// </summary>
        private void SetVisitRecordSelectionChangedExecute(object parameter)
        {
            // The view sends a boxed int index; int.Parse(ToString()) converts it back, and a
            // non-int parameter is ignored.
            if (!(parameter is int)) return;

            int currentIndex = int.Parse(parameter.ToString());
            // An index of -1 (no selection) or one past the end of the list does nothing.
            if (PatVisitRecordObservableCollection.Count <= currentIndex || currentIndex < 0) return;


            PatVisitRecord currentPatVisitRecord = PatVisitRecordObservableCollection[currentIndex];
            // Passing 0 as the follow-up ID loads every follow-up record of this visit's
            // registration.
            SetLstFollowPatient(currentPatVisitRecord.PatOuHosInfo.ID, 0);

            // Prescription details load on a worker task and are assigned on the UI thread; on
            // failure the record's busy flag is cleared and the error shown.
            Task t = Task.Factory.StartNew((obj) =>
            {
                try
                {
                    List<OuRecipeDtl> ouRecipeDtlList = OuClinicDiagnosis.GetVisitOuRecipeDtl(currentPatVisitRecord.PatOuHosInfo.ID);

                    DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action<List<OuRecipeDtl>>((lstouRecipeDtl) =>
                        {
                            currentPatVisitRecord.OuRecipeDtlList = lstouRecipeDtl;
                        }), ouRecipeDtlList);

                }
                catch (Exception ex)
                {
                    currentPatVisitRecord.ProgressIsBusy = false;
                    FrmShowError.Show(ex);
                }
            }, currentPatVisitRecord);
        }

        /// <summary>
        /// 点击客户回访记录
        /// </summary>
        private void FollowPatientSelectChangedExecute(object parameter)
        {
            if (parameter == null)
                return;

            // Only a uspFollowPatient row reloads the cards, limited to that one record of its
            // registration.
            if (parameter is uspFollowPatient)
            {
                uspFollowPatient selectFollowPatient = parameter as uspFollowPatient;
                SetLstFollowPatient(selectFollowPatient.MzRegID, selectFollowPatient.ID);
            }
        }

        /// <summary>
        /// 搜索就诊记录
        /// </summary>
        private void BtnSearchVisitRecordClickExecute(object parameter)
        {
            // SetPMPatientQuery also shows the visit-record loading indicator, so both exits of
            // the task must collapse it.
            PMPatientQuery pmPatientQuery = SetPMPatientQuery();

            Task t = Task.Factory.StartNew(obj =>
            {
                try
                {
                    List<UspOuHosInfoQry> LstUspOuHosInfoQry = new List<UspOuHosInfoQry>();

                    // Global.CanSeeIllness is passed to the query, so filtering of hidden illness
                    // records happens in the business layer here.
                    LstUspOuHosInfoQry= OuPatientBusiness.GetVisitRecordList(pmPatientQuery, Global.CanSeeIllness);

                    // Each result row is wrapped in a PatVisitRecord, whose prescription list is
                    // filled later when the row is clicked.
                    ObservableCollection<PatVisitRecord> Tlist = new ObservableCollection<PatVisitRecord>();
                    foreach (var p in LstUspOuHosInfoQry)
                    {
                        PatVisitRecord pr = new PatVisitRecord();
                        pr.PatOuHosInfo = p;
                        Tlist.Add(pr);
                    }

                    // The bound collection is replaced as a whole rather than filled item by item.
                    PatVisitRecordObservableCollection = Tlist;

                    IsMRLoading = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    IsMRLoading = Visibility.Collapsed;
                    FrmShowError.Show(ex);
                }
            }, pmPatientQuery);
        }

        /// <summary>
        /// 设置按条件查询病人实体
        /// </summary>
        /// <returns></returns>
        private PMPatientQuery SetPMPatientQuery()
        {
            // Trim needs non-null text; both search strings start as string.Empty.
            PMPatientQuery pmPatientQuery = new PMPatientQuery();
            pmPatientQuery.Name = SearchName.Trim();
            pmPatientQuery.StartTime = BeginDate1;
            pmPatientQuery.EndTime = EndDate1;
            pmPatientQuery.CnBookingPurpose = SearchCnBookingPurpose.Trim();
            pmPatientQuery.DoctorId = SearchDoctorId;
            pmPatientQuery.AdviserId = SearchAdviserId;
            pmPatientQuery.LocationId = UserProfiles.LocationID;
            // The query's FollowStatus comes from SearchFollowState; SearchFollowStatus is used by
            // the follow-up search instead.
            pmPatientQuery.FollowStatus = SearchFollowState;
            IsMRLoading = Visibility.Visible;
            return pmPatientQuery;
        }

        /// <summary>
        /// 搜索回访记录
        /// </summary>
        private void BtnSearchFollowPatientClickExecute()
        {
            // Shown before the task starts and collapsed on both the success and the error path.
            IsFPLoading = Visibility.Visible;

            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Without CanSeeIllness the same query is run and rows flagged IsHideIllness
                    // are removed on the client after the fetch.
                    if (Global.CanSeeIllness)
                    {
                        UspFollowPatientList = OuPatientBusiness.GetFollowPatientList(BeginDate, EndDate, SearchFollowStatus, SearchFollowType, SearchName, UserProfiles.LocationID);
                    }
                    else
                    {
                        UspFollowPatientList = OuPatientBusiness.GetFollowPatientList(BeginDate, EndDate, SearchFollowStatus, SearchFollowType, SearchName, UserProfiles.LocationID).Where(t => !t.IsHideIllness).ToList();
                    }

                    IsFPLoading = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    IsFPLoading = Visibility.Collapsed;
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 保存本次回访记录
        /// </summary>
        private void BtnSaveSaveCurrentFollowClickExecute(object parameter)
        {
            // Any parameter that is not a FollowPatient is ignored.
            if (parameter is FollowPatient)
            {
                FollowPatient followPatient = parameter as FollowPatient;

                // The operation time is taken from the server clock, not the local machine.
                followPatient.OperTime = DBClientService.GetServerTime();
                // An appointment that already has non-blank feedback is saved as Backfeed. For
                // example, Appointment with feedback "ok" becomes Backfeed, while feedback of only
                // spaces leaves it as Appointment.
                if (followPatient.FollowStatus == (int)EnumFollowStatus.Appointment
                    && !string.IsNullOrWhiteSpace(followPatient.FeedBackContent))
                {
                    followPatient.FollowStatus = (int)EnumFollowStatus.Backfeed;
                }

                bool isDone = false;

                // An ID above 0 means the record is already stored and is updated. Otherwise it is
                // added, and a positive new ID counts as success and is written back, so the next
                // save on this card updates instead of adding again.
                if (followPatient.ID > 0)
                {
                    isDone = DBClientService.Update(followPatient);
                }
                else
                {
                    int newID = DBClientService.Add(followPatient);

                    isDone = newID > 0;
                    if (isDone)
                    {
                        followPatient.ID = newID;
                    }
                }

                if (isDone)
                {
                    // Marks a change so the refresh command later tells the home page to reload
                    // today's follow-ups.
                    IsOkToSave = true;
                    FrmMessageRemind.Show("保存成功！");

                    // For each index, a card whose record ID equals the saved ID is removed and
                    // put back at the same position with the saved record. Failing that, a card
                    // whose record ID is 0 is removed and re-added at the end. The loop stops at
                    // the first hit.
                    for (int i = 0; i < CurrentFollowPatientObservableCollection.Count; i++)
                    {
                        if (CurrentFollowPatientObservableCollection[i].FollowPatientInfo.ID == followPatient.ID)
                        {
                            FollowPatientEx t = CurrentFollowPatientObservableCollection[i];
                            CurrentFollowPatientObservableCollection.Remove(CurrentFollowPatientObservableCollection[i]);
                            t.FollowPatientInfo = followPatient;
                            CurrentFollowPatientObservableCollection.Insert(i, t);
                            break;
                        }
                        if (CurrentFollowPatientObservableCollection[i].FollowPatientInfo.ID == 0)
                        {
                            FollowPatientEx t = CurrentFollowPatientObservableCollection[i];
                            CurrentFollowPatientObservableCollection.Remove(CurrentFollowPatientObservableCollection[i]);
                            t.FollowPatientInfo = followPatient;
                            CurrentFollowPatientObservableCollection.Add(t);
                            break;
                        }
                    }

                    // Patches the search result list and the visit-record list so they show the
                    // saved row without a new search.
                    RefreshLstData(followPatient);
                }
                else
                    FrmMessageRemind.Show("保存失败！请重试。");
            }
        }

        /// <summary>
        /// 删除回访记录
        /// </summary>
        private void DeleteFollowPatient(object parameter)
        {
            if (parameter is FollowPatient)
            {
                FollowPatient followPatient = parameter as FollowPatient;

                // Deletion is soft: IsDeleted is set and the row is updated. Entries never saved
                // (ID 0) are left alone. Its card, saved or not, is taken off the screen.
                if (followPatient.ID > 0)
                {
                    followPatient.IsDeleted = true;
                    DBClientService.Update(followPatient);
                    RefreshLstData(followPatient, true);
                    // 同保存：关闭时首页的今日复诊要刷新
                    IsOkToSave = true;
                }
                // Cards are matched by reference to the same FollowPatient object; if none
                // matches, FirstOrDefault gives null and Remove removes nothing.
                CurrentFollowPatientObservableCollection.Remove(CurrentFollowPatientObservableCollection.FirstOrDefault(t => t.FollowPatientInfo == followPatient));
            }
        }

        /// <summary>
        /// 新增回访记录
        /// </summary>
        protected override void AddNew()
        {
            // Cards belong to CurrentPatient, so nothing is added until a patient has been loaded.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请选择客人！", "提示");
                return;
            }
            // Only the last card is checked: a blank card is always appended at the end, so an ID
            // of 0 there means one is still unsaved.
            if (CurrentFollowPatientObservableCollection.Count() > 0)
            {
                FollowPatientEx fp = CurrentFollowPatientObservableCollection.LastOrDefault();
                if (fp.FollowPatientInfo.ID == 0)
                {
                    FrmMessageRemind.Show("有新增的回访信息未保存，请先保存！", "提示");
                    return;
                }
            }

            // The new card carries CurrentEmrID as its toothCaseID and the defaults set by
            // AddNewFollowPatient.
            FollowPatientEx followPatientEx = new FollowPatientEx()
            {
                FollowPatientInfo = AddNewFollowPatient(CurrentPatient, CurrentEmrID),
                TextFollowContent = string.Empty,
                TextResult = string.Empty,
            };
            CurrentFollowPatientObservableCollection.Add(followPatientEx);
        }

        /// <summary>
        /// 刷新今日回访
        /// </summary>
        private void BtnRefreshTodayReturnVisitClickExecute()
        {
            // Publishes the refresh only if a save or delete happened since the last call, then resets the
            // flag either way.
            if (IsOkToSave)
            {
                EventAggregatorInstance.Publish(string.Empty, "HomePageViewModel-刷新今日回访");
            }
            IsOkToSave = false;
        }

        /// <summary>
        /// 回访列表开始日期改变
        /// </summary>
        private void DtpBeginDateSelectedDateChangedExecute()
        {
            // On tab 0, with the server date on the 10th: begin 12th and end 11th moves the end to
            // the 12th; begin 9th and end 8th moves the end to the 10th. A begin on or before the
            // end changes nothing, and other tabs are not checked.
            DateTime serviceTime = DBClientService.GetServerTime().Date;

            if (SelectedTabIndex == 0)
            {
                if (BeginDate.Date > EndDate.Date && BeginDate.Date > serviceTime)
                    EndDate = BeginDate;
                else if (BeginDate.Date > EndDate.Date && BeginDate.Date <= serviceTime)
                    EndDate = serviceTime;
            }
            else if (SelectedTabIndex == 1)
            {

                // The same rule applied to the visit-record range on tab 1.
                if (BeginDate1.Date > EndDate1.Date && BeginDate1.Date > serviceTime)
                    EndDate1 = BeginDate1;
                else if (BeginDate1.Date > EndDate1.Date && BeginDate1.Date <= serviceTime)
                    EndDate1 = serviceTime;
            }
        }

        /// <summary>
        /// 回访列表结束日期改变
        /// </summary>
        private void DtpEndDateSelectedDateChangedExecute()
        {
            // On tab 0, with the server date on the 10th: end 8th and begin 9th moves the begin to
            // the 8th; end 12th and begin 13th moves the begin to the 10th, today. An end on or
            // after the begin changes nothing.
            DateTime serviceTime = DBClientService.GetServerTime().Date;
            if (SelectedTabIndex == 0)
            {
                if (EndDate.Date < BeginDate.Date && EndDate.Date > serviceTime)
                    BeginDate = serviceTime;
                else if (EndDate.Date < BeginDate.Date && EndDate.Date <= serviceTime)
                    BeginDate = EndDate;
            }
            else if (SelectedTabIndex == 1)
            {
                // The same rule applied to the visit-record range on tab 1.
                if (EndDate1.Date < BeginDate1.Date && EndDate1.Date > serviceTime)
                    BeginDate1 = serviceTime;
                else if (EndDate1.Date < BeginDate1.Date && EndDate1.Date <= serviceTime)
                    BeginDate1 = EndDate1;
            }
        }

        /// <summary>
        /// 客户体检项目检查明细
        /// </summary>
        private void GetTJItemRecordResultList(object selectIndex)
        {
            // The parameter is the boxed index of the clicked exam record; non-int values and
            // indices out of range are ignored.
            if (!(selectIndex is int)) return;
            int index = int.Parse(selectIndex.ToString());
            if (TJRecordsInfo.Count <= index || index < 0) return;

            TJRecordsInfo currentTJRecordsInfo = TJRecordsInfo[index];

            // Details that are already loaded are kept, so each exam record hits the service only
            // once.
            if (currentTJRecordsInfo.TJItemRecordResultList.Count > 0) return;

            // Shows the record's busy indicator; in this method only the error path resets it.
            currentTJRecordsInfo.ProgressIsBusy = true;
            DispatcherHelper.Initialize();
            Task task = Task.Factory.StartNew((parameter) =>
            {
                try
                {
                    TJRecordsInfo recordsInfo = parameter as TJRecordsInfo;

                    // Fetches every item result of the exam registration in one call, and the rows
                    // are then grouped by location on the client.
                    List<uspTjItemRecordResult> lstItem = OuPatientBusiness.GetTjItemRecordResult(recordsInfo.TJTotalSummaryInfo.MZRegID);

                    List<TjItemResultInfo> lstITemResult = new List<TjItemResultInfo>();


                    // Distinct location IDs come back as strings and are parsed back to int to
                    // select each group's rows.
                    List<string> lstTjLocationId = lstItem.CopyTo("TjLocationID").Distinct().ToList();
                    foreach (var item in lstTjLocationId)
                    {
                        List<uspTjItemRecordResult> lstUspTjItemRecordResult = lstItem.FindAll(t => t.TjLocationID == int.Parse(item));

                        TjItemResultInfo tjItemResultInfo = new TjItemResultInfo();

                        // Each group comes from a distinct ID found in the list, so it has at
                        // least one row; the location-level fields are copied from its first row.
                        var itemResult = lstUspTjItemRecordResult.FirstOrDefault();

                        tjItemResultInfo.TjLocationName = itemResult.TjLocationName;
                        tjItemResultInfo.Summary = itemResult.Summary;
                        tjItemResultInfo.Suggestion = itemResult.Suggestion;
                        tjItemResultInfo.DoctorName = itemResult.DoctorName;
                        tjItemResultInfo.IsCheckLocation = itemResult.IsCheckLocation;
                        tjItemResultInfo.SummaryOperTime = itemResult.SummaryOperTime;
                        tjItemResultInfo.IsOver = itemResult.IsOver;

                        // Within a location, item rows are ordered by ID.
                        tjItemResultInfo.TJItemRecordResultInfo = lstUspTjItemRecordResult.OrderBy(t => t.ID).ToList();
                        lstITemResult.Add(tjItemResultInfo);
                    }
                    // The grouped results are assigned to the record on the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action<TJRecordsInfo, List<TjItemResultInfo>>((PMTJRecordsInfo, List) =>
                        {
                            PMTJRecordsInfo.TJItemRecordResultList = List;

                        }), recordsInfo, lstITemResult);

                }
                catch (Exception ex)
                {
                    currentTJRecordsInfo.ProgressIsBusy = false;
                    FrmShowError.Show(ex);
                }
            }, currentTJRecordsInfo);
        }

        /// <summary>
        /// 播放录音文件
        /// </summary>
        private void BtnPlayRecordFileClickExecute(object parameter)
        {
            FileInfo file = parameter as FileInfo;
            // The path is rebuilt from CurrentPatient's ID and the file's name, not from the
            // FileInfo's own directory, and is then handed to Process.Start.
            string fullPathName = _patientFile + "\\" + CurrentPatient.PatId.ToString() + "\\RecordFile\\" + file.Name;
            Process.Start(fullPathName);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // All four dates are set to the server's date with no time part, so both searches
            // start on today.
            DateTime serviceTime = DBClientService.GetServerTime().Date;

            BeginDate = serviceTime;
            EndDate = serviceTime;
            BeginDate1 = serviceTime;
            EndDate1 = serviceTime;
            // The follow-up search starts filtered to the logged-in user's doctor ID.
            SearchDoctorId = UserProfiles.DoctorID;

            InitComboBox();
        }

        /// <summary>
        /// 刷新本地列表数据
        /// </summary>
        /// <param name="followPatient"></param>
        private void RefreshLstData(FollowPatient followPatient, bool isDeleted = false)
        {
            // Only runs when the saved record appears in the current search results. It is removed
            // at its index, fetched again and put back at the same index unless it was deleted.
            if (UspFollowPatientList.Count > 0)
            {
                uspFollowPatient findFollowPatient = UspFollowPatientList.Find(t => t.ID == followPatient.ID);
                if (findFollowPatient != null)
                {
                    int index = UspFollowPatientList.IndexOf(findFollowPatient);
                    UspFollowPatientList.RemoveAt(index);
                    if (!isDeleted)
                    {
                        uspFollowPatient newFollowPatient = OuPatientBusiness.GetFollowPatientByID(followPatient.ID);
                        UspFollowPatientList.Insert(index, newFollowPatient);
                    }
                    // Assigning a deep copy gives the property a different list object from the
                    // one edited above.
                    UspFollowPatientList = UspFollowPatientList.DeepClone() as List<uspFollowPatient>;
                }
            }
            if (PatVisitRecordObservableCollection.Count() > 0)
            {
                int index = 0;
                // The visit row is matched by registration ID, and its header info is fetched
                // again so changes from the follow-up show up.
                PatVisitRecord findPatVisitRecord = PatVisitRecordObservableCollection.Where(t => t.PatOuHosInfo.ID == followPatient.MzRegID).FirstOrDefault();
                if (findPatVisitRecord != null)
                {
                    index = PatVisitRecordObservableCollection.IndexOf(findPatVisitRecord);

                    UspOuHosInfoQry newPMOuHosInfo = OuPatientBusiness.GetUspOuHosInfoByID(followPatient.MzRegID);


                    PatVisitRecordObservableCollection[index].PatOuHosInfo = newPMOuHosInfo;
                }
            }
        }

        /// <summary>
        /// 获取回访记录列表
        /// </summary>
        private List<FollowPatient> GetLstFollowPatient(uspHisOuPatientQry currentPatient, int followPatientID = 0)
        {
            // Loads the registration's records that are not soft-deleted; @0 is bound to the
            // patient row's ID, which is the registration ID.
            List<FollowPatient> followPatientlist = DBClientService.GetList<FollowPatient>("MzRegId=@0 and !IsDeleted", currentPatient.ID);
            // A nonzero ID narrows the list to that one record; if no record has that ID the list
            // ends up empty.
            if (followPatientID != 0 && followPatientlist.Count > 0)
            {
                followPatientlist = followPatientlist.FindAll(t => t.ID == followPatientID);
            }
            // Oldest follow-up first, so the newest card ends up last, where
            // DefaultFollowInfoSeletedIndex points.
            return followPatientlist.OrderBy(t => t.FollowTime).ToList();
        }

        /// <summary>
        /// 设置当前回访记录列表
        /// </summary>
        private void SetLstFollowPatient( int mzRegID, int followPatientID, bool addNew=false)//adddNew用于云接待“视频回访“新增切换过来的回访情况
        {
            // Shows the loading flag, takes a new load number and clears the cards at once, before
            // any data arrives.
            IsCFPLoading = Visibility.Visible;
            int loadID = ++_cfpLoadID;

            CurrentFollowPatientObservableCollection.Clear();

            Task t = Task.Factory.StartNew(() =>
            {
                try
                {
                    // The patient is fetched and stored in CurrentPatient on the worker, so the
                    // side-tab loader below already sees the new patient.
                    uspHisOuPatientQry patient = CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(mzRegID);
                    CurrentEmrID = 0;
                    // Reloads whichever side history tab is open for the newly loaded patient.
                    GetLstHistoryByTabIndex(LeftTabIndex);

                    List<FollowPatient> lstFollowPatient = GetLstFollowPatient(CurrentPatient, followPatientID);

                    DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action<List<FollowPatient>>((followPatientlist) =>
                        {
                            // A load overtaken by a later selection adds nothing, so two patients'
                            // cards never mix; the latest load sets its own patient again, since
                            // an earlier load may have set CurrentPatient after it.
                            if (loadID != _cfpLoadID) return;
                            CurrentPatient = patient;
                            // With stored records, the cards follow FollowTime order, plus a
                            // trailing blank card when addNew is set. Three records select index
                            // 2; three records with addNew give four cards and select index 3.
                            if (followPatientlist.Count > 0)
                            {
                                if (addNew)//adddNew用于云接待“视频回访“新增切换过来的回访情况
                                {
                                    followPatientlist.Add(AddNewFollowPatient(CurrentPatient, 0));
                                }
                                foreach (FollowPatient fp in followPatientlist)
                                {
                                    FollowPatientEx fpEx = new FollowPatientEx();
                                    fpEx.FollowPatientInfo = fp;
                                    fpEx.TextResult = string.Empty;
                                    fpEx.TextFollowContent = string.Empty;
                                    CurrentFollowPatientObservableCollection.Add(fpEx);
                                }
                                if (followPatientlist.Count > 1)
                                    DefaultFollowInfoSeletedIndex = followPatientlist.Count - 1;
                                else
                                    DefaultFollowInfoSeletedIndex = 0;
                            }
                            else
                            {
                                // A registration with no records gets one blank card, and
                                // DefaultFollowInfoSeletedIndex keeps its previous value.
                                FollowPatientEx followPatientEx = new FollowPatientEx()
                                {
                                    FollowPatientInfo = AddNewFollowPatient(CurrentPatient, 0),
                                    TextFollowContent = string.Empty,
                                    TextResult = string.Empty,
                                };

                                CurrentFollowPatientObservableCollection.Add(followPatientEx);
                            }

                            // Only the latest load gets here, because a stale one returned
                            // earlier; it clears the flag and re-enables both lists.
                            IsCFPLoading = Visibility.Collapsed;
                        }), lstFollowPatient);
                }
                catch (Exception ex)
                {
                    IsCFPLoading = Visibility.Collapsed;
                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 新增客户回访记录情况
        /// </summary>
        private FollowPatient AddNewFollowPatient(uspHisOuPatientQry currentPatient, int toothCaseID)
        {
            // The ID is not assigned here; AddNew and the save path treat an ID of 0 as not yet
            // stored.
            FollowPatient followPatient = new FollowPatient();
            followPatient.MzRegID = currentPatient.ID;
            followPatient.PatID = currentPatient.PatId;
            followPatient.PatientName = currentPatient.PatientName;
            followPatient.OperID = UserProfiles.UserID;
            followPatient.IsFeedBack = false;
            followPatient.IsAutoCreate = false;
            followPatient.IsDeleted = false;
            followPatient.FollowStatus = (int)EnumFollowStatus.Appointment;
            followPatient.FollowType = (int)EnumFollowType.Other;
            followPatient.AppraiseType = (int)EnumAppraiseType.None;
            // Follow-up time is the server's date with the time part dropped.
            followPatient.FollowTime = DBClientService.GetServerTime().Date;
            followPatient.FollowWay = (int)EnumFollowWay.Phone;
            followPatient.TimeQuantum = " ";
            followPatient.ToothCaseID = toothCaseID;
            return followPatient;
        }

        /// <summary>
        /// 检查是否可以发送短信
        /// </summary>
        private bool SendMessageCheck(object parameter)
        {
            bool ischecked = true;

            // The SMS setting must be exactly "1". When it is not, the patient check is skipped,
            // since only one prompt is shown.
            if (Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                ischecked = false;

            } else if (parameter == null)
            {
                FrmMessageRemind.Show("请先选择客人！");
                ischecked = false;
            }
            return ischecked;
        }

        /// <summary>
        /// 获取病人就诊记录
        /// </summary>
        private void GetLstHistoryVisitRecord(int patId)
        {
            // Cleared first so the previous patient's rows disappear while the new ones load.
            UspPatVisitRecordList = new List<uspPatVisitRecord>();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Newest registration time first.
                    UspPatVisitRecordList = OuPatientBusiness.GetLstVistRecordByPatID(patId).OrderByDescending(t => t.PatOuHosInfo.RegTime).ToList();
                }
                catch (Exception ex)
                {

                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 获取病人历史就诊病历
        /// </summary>
        public void LoadHistoryRecord()
        {
            // Runs on the calling thread; a PatId of 0 or less gives an empty list instead of a
            // query.
            if (CurrentPatient.PatId > 0)
            {
                PMMedicalRecordList = OuCharge.GetMyMedicalRecord(CurrentPatient.PatId);
            }
            else
            {
                PMMedicalRecordList = new List<UspMedicalRecord>();
            }
        }

        /// <summary>
        /// 获取历史回访记录
        /// </summary>
        private void GetLstHistoryFollowPatient(int patId)
        {
            // Cleared first, then loaded on a worker with the newest follow-up time first.
            HistoryFollowPatientList = new List<uspFollowPatient>();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    HistoryFollowPatientList = OuPatientBusiness.GetLstFollowPatient(patId).OrderByDescending(t => t.FollowTime).ToList();
                }
                catch (Exception ex)
                {

                    FrmShowError.Show(ex);
                }
            });
        }

        /// <summary>
        /// 获取通话记录
        /// </summary>
        private void GetLstOuCommunicateLog(int patId)
        {
            // Runs on the calling thread. Call logs are listed newest ID first.
            OuCommunicateLogList = OuCharge.GetPatientCommunicateLog(patId).OrderByDescending(t => t.ID).ToList();

            // Recordings are listed newest creation time first, and files whose names contain
            // ".tmpe$" are left out.
            RecordFileList = FileHelper.GetFileList(_patientFile + "\\" + patId.ToString() + "\\RecordFile").OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));
        }

        /// <summary>
        /// 根据索引获取列表
        /// </summary>
        /// <param name="index"></param>
        private void GetLstHistoryByTabIndex(int index)
        {
            // Nothing loads until a patient is set, since every tab needs CurrentPatient.PatId.
            if (CurrentPatient == null) return;

            // Tab 1 loads history follow-ups, tab 2 records by Edition, tab 3 exam records and tab
            // 4 call logs; any other index does nothing.
            switch (index)
            {
                case 1:
                    GetLstHistoryFollowPatient(CurrentPatient.PatId);
                    break;
                case 2:

                    if (Edition == 1)
                    {
                        LoadHistoryRecord();
                    }
                    else
                    {
                        GetLstHistoryVisitRecord(CurrentPatient.PatId);
                    }

                    break;
                case 3:
                    GetTJRecords(CurrentPatient.PatId);
                    break;
                case 4:
                    GetLstOuCommunicateLog(CurrentPatient.PatId);
                    break;
            }
        }

        private void GetTJRecords(int patId)
        {
            // A PatId of 0 loads nothing and keeps the current exam list.
            if (patId == 0) return;

            DispatcherHelper.Initialize();

            Task task = Task.Factory.StartNew((parameter) =>
            {
                try
                {
                    // The patient ID travels as the task's state object and is parsed back to int.
                    List<uspTjTotalSummary> lstTjTotalSummary = OuPatientBusiness.GetTJRecordsByPatID(int.Parse(parameter.ToString()));

                    ObservableCollection<TJRecordsInfo> Tlist = new ObservableCollection<TJRecordsInfo>();
                    foreach (var p in lstTjTotalSummary)
                    {
                        TJRecordsInfo pr = new TJRecordsInfo();
                        pr.TJTotalSummaryInfo = p;

                        Tlist.Add(pr);
                    }

                    // The new collection is assigned on the UI thread, replacing the previous
                    // patient's exam records.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                        new Action<ObservableCollection<TJRecordsInfo>>((List) =>
                        {
                            this.TJRecordsInfo = List;
                        }), Tlist);
                }
                catch (Exception ex)
                {

                    FrmShowError.Show(ex);
                }
            }, patId);
        }

        #endregion
    }
}
