/*
 * Runs a follow-up visit screen. It lists follow-up records, loads the patient, registration and
 * visit history of the selected record, and adds, edits, deletes and saves records. List loads go
 * through one BackgroundWorker, whose DoWork picks its query from the selected tab. The per-record
 * detail loads and the pushed "today" list run as tasks that hand their results to the UI thread
 * through DispatcherHelper. Many property setters start work themselves: changing the selected
 * record reloads the detail panes, changing the tab or clearing the name filter reloads the list,
 * and the phrase text boxes append text into the selected record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.EnumDefine;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using AlneDor.Config.Business;
using AlneDor.Framework.Services;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// Holds two groups of filters. FollowStatus and FollowType drive the today tab, and the
    /// Search* properties with the date range drive the all-records tab. PatID and PatName narrow
    /// the query once a patient is picked from the search box, and records also arrive from other
    /// screens through three event aggregator topics.
    /// </summary>
    public class ReciprocalViewModel : ViewModelBase
    {
        /// <summary>
        /// Obtained for this view model's type and used only to hand the selected record to the
        /// send-message dialog. Subscriptions go through the base class's EventAggregatorInstance
        /// instead.
        /// </summary>
        private IEventAggregator SelfEventAggregator;

        /// <summary>
        /// The single worker for list loads. Refresh starts it only when it is idle, so a refresh
        /// requested while a load runs is dropped, not queued.
        /// </summary>
        public System.ComponentModel.BackgroundWorker bw;

        public ReciprocalViewModel()
            : base()
        {
            SelfEventAggregator = AlneDor.MvvmFrame.Auxiliary.AggregateMediator.Instance.GetEventAggregator(typeof(ReciprocalViewModel));
            bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
            // Backing fields are assigned directly so that setter side effects stay off during
            // construction. The SelectedTabIndex setter would refresh, and the SearchPatName
            // setter refreshes on a blank name, both before the worker's handlers are attached.
            _isViewStatus = true;
            _isModifyCanStatus = true;
            _locationID = 0;
            _lstFollowPatient = new List<FollowPatient>();
            _lstRecipPatient = new List<Model.Custom.UspFollowPatientQry>();
            _selectTabIndex = 0;
            // The default range runs from the start of today to the start of tomorrow, both read
            // from the server clock rather than the local machine.
            _startTime = DBClientService.GetServerTime().Date;
            _endTime = DBClientService.GetServerTime().Date.AddDays(1);
            _searchFollowStatus = 3;//未回访
            _searchfollowType = 0;//全部
            _searchPatName = string.Empty;
            _followStatus = 3;
            _followType = 0;
            IsWork = true;
            PatID = 0;
            PatName = string.Empty;
            _currentPatient = new uspHisOuPatientQry();
            _isPatientAllInfoOpenThis = false;
            IsOkToSave = false;
            this._lstBsUser = new List<BsUser>();
            this._lstBsDoctor = new List<BsUser>();
            // Init goes through the IsEditStatus setter, which leaves the view and modify states
            // true, and then fills the combo box lists. The worker handlers and the subscriptions
            // are attached only after this.
            Init();
            InitCommand();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // Subscribing last means a record pushed from another screen finds the commands and
            // the worker handlers already in place.
            SubscribeInit();
        }

        /// <summary>
        /// Runs on the worker thread. Tab 0 queries only the current server date with FollowStatus
        /// and FollowType. Tab 1 queries StartTime to EndTime with the Search* filters. Both pass
        /// the location from the user profile.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The list is reset first, so an unknown tab index or a query that throws leaves it
            // empty.
            this.LstFollowPatient = new List<FollowPatient>();
            if (SelectedTabIndex == 0)
            {
                DateTime date = DBClientService.GetServerTime().Date;
                // PatID is passed here too, so a patient picked through the search box also
                // narrows today's list until the name box is cleared.
                this.LstFollowPatient = OuPatientBusiness.SearchFollowPatientList(date, date, FollowStatus, FollowType, PatID, string.Empty, UserProfiles.LocationID);
            }
            else if (SelectedTabIndex == 1)
            {
                // PatID is used only while the search text still equals the name captured when
                // that patient was picked. Otherwise the query goes by the typed name with patient
                // ID 0. Example: pick a patient while the box shows "AB", then type "ABC", and the
                // name branch runs.
                if (SearchPatName.Trim() != "" && PatID != 0 && PatName.Trim() == SearchPatName.Trim())
                    this.LstFollowPatient = OuPatientBusiness.SearchFollowPatientList(StartTime.Date, EndTime.Date, SearchFollowStatus, SearchFollowType, PatID, string.Empty, UserProfiles.LocationID);
                else
                    this.LstFollowPatient = OuPatientBusiness.SearchFollowPatientList(StartTime.Date, EndTime.Date, SearchFollowStatus, SearchFollowType, 0, SearchPatName.Trim(), UserProfiles.LocationID);
            }
        }

        /// <summary>
        /// Runs after DoWork finishes. A failure shows the error and blocks modification. Otherwise
        /// the first row is selected, which starts its detail load through the SelectFollowPatient
        /// setter, and modification is allowed only when rows came back.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                IsModifyCanStatus = false;
                Client.Base.BaseForm.FrmShowError.Show(e.Error);
                return;
            }
            if (LstFollowPatient.Count > 0)
            {
                IsModifyCanStatus = true;
                SelectFollowPatient = LstFollowPatient[0];
            }
            else IsModifyCanStatus = false;
        }

        #region 命令
        /// <summary>
        /// 窗体Loaded时加载窗体数据
        /// </summary>
        public ICommand LoadViewModelCommand { get; private set; }

        /// <summary>
        /// 修改选择状态值
        /// </summary>
        public ICommand FollowStatusChangedCommand { get; private set; }

        /// <summary>
        /// 选择回访病人
        /// </summary>
        public ICommand SelectItemCommand { get; private set; }

        /// <summary>
        /// 新增
        /// </summary>
        public ICommand AddNewCommand { get; private set; }
        /// <summary>
        /// 搜索数据
        /// </summary>
        public ICommand SearchFollowPatientCommand { get; private set; }
        /// <summary>
        /// 修改回访内容
        /// 选择短语修改回访内容
        /// </summary>
        public ICommand SelectFollowContentCommand { get; private set; }

        /// <summary>
        /// Both send commands need a non-null parameter, and the WeChat one also needs that
        /// parameter to be a BsPatient.
        /// </summary>
        public ICommand SendShortMessageCommand { get; private set; }
        public ICommand SendWeChatCommand { get; private set; }

        /// <summary>
        /// Opens the patient detail window, or closes this follow-up window when a detail window is
        /// already open.
        /// </summary>
        public ICommand OpenPatientInfoCommand { get; private set; }
        /// <summary>
        /// Publishes a refresh of today's follow-ups only when a save succeeded since the last
        /// call.
        /// </summary>
        public ICommand RefreshTodayReturnVisitCommand { get; private set; }

        /// <summary>
        /// These two commands keep StartTime and EndTime in order after the user changes either
        /// picker.
        /// </summary>
        public ICommand SelectedStartDateChangedCommand { get; private set; }
        public ICommand SelectedEndDateChangedCommand { get; private set; }
        #endregion



        #region --属性

        /// <summary>
        /// 访问内容
        /// </summary>
        public string TextFollowContent
        {
            get { return _textFollowContent; }
            set
            {
                SetProperty(ref _textFollowContent, value, true);
                // Each assignment appends the new text to the selected record's FollowContent, so
                // this property acts as phrase input rather than storing the content. Setting it
                // to an empty string still re-clones the selected record.
                SelectFollowContent(value);
            }
        }
        private string _textFollowContent;

        /// <summary>
        /// 访问结果
        /// </summary>
        public string TextResult
        {
            get { return _textResult; }
            set
            {
                SetProperty(ref _textResult, value, true);
                // Same append pattern as TextFollowContent, but into FeedBackContent.
                SelectFollowBack(value);
            }
        }
        private string _textResult;

        /// <summary>
        /// 窗体是否处于编辑状态
        /// </summary>
        public bool IsEditStatus
        {
            get { return _isEditStatus; }
            set
            {
                // Entering edit mode switches off both the view state and the modify state, and
                // leaving it switches both back on. A later list load can still turn the modify
                // state off when no rows come back.
                SetProperty(ref _isEditStatus, value, true);
                IsViewStatus = !value;
                IsModifyCanStatus = !value;
            }
        }
        private bool _isEditStatus;

        /// <summary>
        ///窗体是否处于查看状态
        /// </summary>
        public bool IsViewStatus
        {
            get { return _isViewStatus; }
            set { SetProperty(ref _isViewStatus, value, true); }
        }
        private bool _isViewStatus;
        /// <summary>
        ///窗体是否能修改
        /// </summary>
        public bool IsModifyCanStatus
        {
            get { return _isModifyCanStatus; }
            set { SetProperty(ref _isModifyCanStatus, value, true); }
        }
        private bool _isModifyCanStatus;
        /// <summary>
        ///当前选择的科室ID
        /// </summary>
        public int LocationID
        {
            get { return _locationID; }
            set { SetProperty(ref _locationID, value, true); }
        }
        private int _locationID;
        /// <summary>
        ///复诊病人列表
        /// </summary>
        public List<FollowPatient> LstFollowPatient
        {
            get { return _lstFollowPatient; }
            set { SetProperty(ref _lstFollowPatient, value, true); }
        }
        private List<FollowPatient> _lstFollowPatient;
        /// <summary>
        ///回访记录列表
        /// </summary>
        public List<Model.Custom.UspFollowPatientQry> LstRecipPatient
        {
            get { return _lstRecipPatient; }
            set { SetProperty(ref _lstRecipPatient, value, true); }
        }
        private List<Model.Custom.UspFollowPatientQry> _lstRecipPatient;
        /// <summary>
        ///选中的的复诊内容
        /// </summary>
        public FollowPatient SelectFollowPatient
        {
            get { return _followPatient; }
            set
            {
                SetProperty(ref _followPatient, value, true);
                // Every new selection clears and reloads the patient, registration and history
                // panes through SelectItem. This includes the deep clones made by the phrase
                // setters.
                SelectItem();
            }
        }
        private FollowPatient _followPatient;
        /// <summary>
        ///当前（复诊病人）病人信息
        /// </summary>
        public BsPatient RecipBsPatient
        {
            get { return _recipBsPatient; }
            set { SetProperty(ref _recipBsPatient, value, true); }
        }
        private BsPatient _recipBsPatient;
        /// <summary>
        ///当前挂号信息
        /// </summary>
        public OuHosInfo SelectOuHosInfo
        {
            get { return _ouHosInfo; }
            set { SetProperty(ref _ouHosInfo, value, true); }
        }
        private OuHosInfo _ouHosInfo;
        /// <summary>
        ///tab切换序号，0为今日回访，1为全部病人
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectTabIndex; }
            set
            {
                SetProperty(ref _selectTabIndex, value, true);
                // A tab switch reloads the list and leaves edit mode unless IsWork is false.
                // SetSelectedTodayFollowPatient uses that to switch tabs without starting a second
                // load.
                TabSelectionChanged();
            }
        }
        private int _selectTabIndex;
        /// <summary>
        ///病人记录开始日期
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
            // Date changes alone do not reload the list. The picker commands only reorder the
            // range, and the new dates are used on the next refresh.
            set { SetProperty(ref _startTime, value, true); }
        }
        private DateTime _startTime;
        /// <summary>
        ///病人记录结束日期
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, value, true); }
        }
        private DateTime _endTime;
        /// <summary>
        ///查询条件回访状态
        /// </summary>
        public int SearchFollowStatus
        {
            get { return _searchFollowStatus; }
            // Search filters are read only when the worker runs, so a change here waits for the
            // next Refresh or Search.
            set { SetProperty(ref _searchFollowStatus, value, true); }
        }
        private int _searchFollowStatus;
        /// <summary>
        ///查询条件回访类型
        /// </summary>
        public int SearchFollowType
        {
            get { return _searchfollowType; }
            set { SetProperty(ref _searchfollowType, value, true); }
        }
        private int _searchfollowType;
        /// <summary>
        ///查询条件病人姓名
        /// </summary>
        public string SearchPatName
        {
            get { return _searchPatName; }
            set
            {
                SetProperty(ref _searchPatName, value, true);
                // Clearing the name box, even to whitespace only, drops the picked patient and
                // reloads. A non-blank name does not reload by itself.
                if (_searchPatName.Trim() == "")
                {
                    PatID = 0;
                    Refresh();
                }
            }
        }
        private string _searchPatName;
        /// <summary>
        ///回访状态
        /// </summary>
        public int FollowStatus
        {
            get { return _followStatus; }
            // FollowStatus and FollowType filter the today tab. SearchFollowPatient resets them
            // together with the search pair.
            set { SetProperty(ref _followStatus, value, true); }
        }
        private int _followStatus;
        /// <summary>
        ///回访类型
        /// </summary>
        public int FollowType
        {
            get { return _followType; }
            set { SetProperty(ref _followType, value, true); }
        }
        private int _followType;

        /// <summary>
        ///是否工作
        /// </summary>
        private bool IsWork { get; set; }
        /// <summary>
        ///病人ID
        /// </summary>
        private int PatID { get; set; }
        /// <summary>
        ///病人姓名
        /// </summary>
        private string PatName { get; set; }

        /// <summary>
        ///选择当前病人信息
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value, true); }
        }
        private uspHisOuPatientQry _currentPatient;

        /// <summary>
        ///在病人详情模块中打开随访模块
        /// </summary>
        public bool IsPatientAllInfoOpenThis
        {
            get { return _isPatientAllInfoOpenThis; }
            set
            {
                SetProperty(ref _isPatientAllInfoOpenThis, value, true);
                // Setting it back to false reloads the list, because saves made while opened from
                // the patient detail view reload only the history pane.
                if (!value)
                    Refresh();
            }
        }
        private bool _isPatientAllInfoOpenThis;
      
        /// <summary>
        ///保存操作是否成功
       /// </summary>
        private bool IsOkToSave { get; set; }

        /// <summary>
        ///随访类型
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowType { get; set; }
        /// <summary>
        ///查询条件随访类型
        /// </summary>
        public List<KeyValuePair<int, string>> LstSearchFollowType { get; set; }
        /// <summary>
        ///随访状态
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowStatus { get; set; }
        /// <summary>
        ///查询条件随访状态
        /// </summary>
        public List<KeyValuePair<int, string>> LstSearchFollowStatus { get; set; }
        /// <summary>
        ///病人分类
        /// </summary>
        public List<KeyValuePair<int, string>> LstRaiseType { get; set; }
        /// <summary>
        ///随访方式
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowWay { get; set; }
        /// <summary>
        ///用户列表
        /// </summary>
        public List<BsUser> LstBsUser { get { return _lstBsUser; } set { SetProperty(ref _lstBsUser, value, true); } }
        private List<BsUser> _lstBsUser;

        public List<BsUser> LstBsDoctor { get { return _lstBsDoctor; } set { SetProperty(ref _lstBsDoctor, value, true); } }
        private List<BsUser> _lstBsDoctor;
        #endregion

        #region 方法

        /// <summary>
        /// 初始化列表
        /// </summary>
        public void InitComboBox()
        {
            // The enums are named by full type-name strings, so renaming those types is not caught
            // at compile time.
            LstFollowType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowType");
            LstFollowStatus = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowStatus");
            LstFollowWay = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowWay");
            // The search lists are deep clones, so inserting the extra entries leaves the edit
            // lists unchanged.
            var chkFollowState = Extension.DeepClone(LstFollowStatus) as List<KeyValuePair<int, string>>;
            if (chkFollowState.Count > 0)
            {
                // The status search list gets an extra entry with key 3 at position 3, matching
                // the default search status of 3. The insert is skipped when the list is empty.
                int index = 3;
                chkFollowState.Insert(index, new KeyValuePair<int, string>(index, "全部"));
            }
            LstSearchFollowStatus = chkFollowState;
            var chkFollowType = Extension.DeepClone(LstFollowType) as List<KeyValuePair<int, string>>;
            if (chkFollowType.Count > 0)
            {
                // The type search list gets its extra entry with key 0 at the front, matching the
                // default search type of 0.
                int index = 0;
                chkFollowType.Insert(index, new KeyValuePair<int, string>(index, "全部"));
            }
            LstSearchFollowType = chkFollowType;
            // Only active users from the local cache are offered.
            LstBsUser = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.IsActive);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void Init()
        {
            IsEditStatus = false;
            InitComboBox();
        }

        /// <summary>
        /// 消息事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            //订阅病人详情
            this.EventAggregatorInstance.Subscribe<FollowPatient>
                (
                this,
                "BookingViewModel-followPatient",
                ((FollowPatient followPatient) =>
                {
                    // Records pushed by the booking view go through the background reload of
                    // today's list instead of being selected directly.
                    SetSelectedTodayFollowPatient(followPatient);
                })
                );

            //病人详情打开随访模块传来病人信息
            this.EventAggregatorInstance.Subscribe<FollowPatient>
                (
                this,
                "HomePageViewModel-FollowPatient",
                ((FollowPatient info) =>
                {
                    if (info != null)
                    {
                        // A null message is ignored. A non-null record is selected as it is,
                        // without reloading the list, so it need not appear in LstFollowPatient.
                        SelectFollowPatient = info;
                    }
                })
                );

            //病人详情打开随访模块传来病人信息（新增）
            Action<FollowPatient> action = (FollowPatient info) =>
            {
                if (info != null)
                {
                    //添加新增随访病人
                    IsEditStatus = true;

                    // This calls the base AddNew, not the override, so the registration picker
                    // dialog is skipped and the pushed record becomes the new entry.
                    base.AddNew();

                    SelectFollowPatient = info;
                }
            };
            this.EventAggregatorInstance.Subscribe<FollowPatient>
                (
                this,
                "ReciprocalViewModel-NewFollowInfo",
                action
                );

        }

        /// <summary>
        /// 重写命令初始化，增加调用者
        /// </summary>
        protected override void InitCommand()
        {
            // Assigns the base commands Save, Refresh, Delete, Modify, Cancel and Search to this
            // class's overrides, and creates the screen's own commands.
            LoadViewModelCommand = new ViewModelCommand((obj) =>
            {
                LoadViewModel();
            });

            FollowStatusChangedCommand = new ViewModelCommand((obj) =>
            {
                FollowStatusChanged();
            });

            SaveCommand = new ViewModelCommand((obj) =>
            {
                Save();
            });

            RefreshCommand = new ViewModelCommand((obj) =>
            {
                Refresh();
            });

            DeleteCommand = new ViewModelCommand((obj) =>
            {
                Delete();
            });

            AddNewCommand = new ViewModelCommand((obj) =>
            {
                AddNew();
            });

            ModifyCommand = new ViewModelCommand((obj) =>
            {
                Modify();
            });

            CancelCommand = new ViewModelCommand((obj) =>
            {
                Cancel();
            });

            SearchCommand = new ViewModelCommand((obj) =>
            {
                Search();
            });

            SearchFollowPatientCommand = new ViewModelCommand(obj =>
            {
                // A parameter that is not an EventInformation<EventArgs> arrives as null and is
                // ignored by SearchFollowPatient.
                SearchFollowPatient(obj as EventInformation<EventArgs>);
            });

            SendShortMessageCommand = new ViewModelCommand(obj => SendShortMessageExecute(obj));
            SendWeChatCommand = new ViewModelCommand(obj => SendWeChatExecute(obj));
            OpenPatientInfoCommand = new ViewModelCommand(obj => OpenPatientInfo(obj));
            RefreshTodayReturnVisitCommand = new ViewModelCommand(obj => RefreshTodayReturnVisit());
            SelectedStartDateChangedCommand = new ViewModelCommand(obj => SelectedStartDateChanged());
            SelectedEndDateChangedCommand = new ViewModelCommand(obj => SelectedEndDateChanged());
        }


        /// <summary>
        /// 接收病人详情打开随访模块
        /// </summary>
        private void SetSelectedTodayFollowPatient(object param)
        {
            if (param != null)
            {
                // Only FollowPatient parameters are handled. Anything else is ignored without a
                // message.
                if (param is FollowPatient)
                {
                    //初始化tasks
                    DispatcherHelper.Initialize();

                    //线程刷新
                    Task task = Task.Factory.StartNew((Follow) =>
                    {
                        try
                        {
                            // The status command is set to null while the load runs and recreated
                            // in finally, so it is back even when the query throws. The finally
                            // runs once the UI callback is queued, not after that callback has
                            // run.
                            FollowStatusChangedCommand = null;
                            try
                            {
                                FollowPatient follow = Follow as FollowPatient;

                                DateTime date = DBClientService.GetServerTime().Date;
                                // The query runs off the UI thread for today's server date. It is
                                // filtered by the pushed record's own FollowStatus, with type 0
                                // and no patient.
                                List<FollowPatient> List = OuPatientBusiness.SearchFollowPatientList(date, date, follow.FollowStatus, 0, 0, string.Empty, Config.UserProfiles.LocationID);

                                //访问ui线程
                                DispatcherHelper.CheckBeginInvokeOnUI<FollowPatient, List<FollowPatient>>((SelectItem, list) =>
                                {
                                    // IsWork stays false while the tab is forced to 0, so
                                    // TabSelectionChanged does not start the worker over this
                                    // list.
                                    IsWork = false;
                                    if (SelectedTabIndex != 0)
                                        SelectedTabIndex = 0;
                                    LstFollowPatient = list;
                                    if (list.Count > 0)
                                    {
                                        // The pushed record is matched by ID. When it is not in
                                        // today's list, the first row is selected instead.
                                        FollowPatient fp = list.Find(t => t.ID == follow.ID);
                                        if (fp != null)
                                            SelectFollowPatient = fp;
                                        else
                                            SelectFollowPatient = list[0];
                                        // The registration is loaded here on the UI thread right
                                        // after the selection. SelectItem, triggered by that
                                        // selection, also loads it in the background and sets it
                                        // again if the record is still selected.
                                        var ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(SelectFollowPatient.MzRegID);
                                        if (ouHosInfo != null)
                                        {
                                            SelectOuHosInfo = ouHosInfo;
                                        }
                                        IsModifyCanStatus = true;
                                    }
                                    else
                                        IsModifyCanStatus = false;
                                    IsWork = true;
                                }, follow, List);
                            }
                            finally
                            {
                                //恢复为空时的状态显示
                                FollowStatusChangedCommand = new ViewModelCommand((obj) =>
                                {
                                    FollowStatusChanged();
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors from the query are shown here instead of staying unobserved
                            // on the task.
                            Client.Base.BaseForm.FrmShowError.Show(ex);
                        }
                    }, param);
                }
            }
        }
        /// <summary>
        /// 窗体Loaded时执行
        /// </summary>
        private void LoadViewModel()
        {
        }

        /// <summary>
        /// 编辑回访内容
        /// </summary>
        /// <param name="txtPhrases">符合条件的回访内容</param>
        private void SelectFollowContent(string txtPhrases)
        {
            // Without a selection, the phrase is dropped.
            if (SelectFollowPatient == null) return;
            SelectFollowPatient.FollowContent = SelectFollowPatient.FollowContent + txtPhrases;
            SelectFollowPatient.FollowContent = SelectFollowPatient.FollowContent.Trim();
            // The appended text is trimmed, and the record is then replaced by a deep clone so the
            // SelectFollowPatient setter receives a new object, which also restarts the detail
            // load. Example: content "A " plus phrase "B " becomes "A B".
            SelectFollowPatient = Extension.DeepClone(SelectFollowPatient) as FollowPatient;
        }

        /// <summary>
        /// 编辑回访结果
        /// </summary>
        /// <param name="txtPhrases">符合条件的回访内容</param>
        private void SelectFollowBack(string txtPhrases)
        {
            if (SelectFollowPatient == null) return;
            // Same append, trim and re-clone pattern as SelectFollowContent, applied to the
            // feedback text.
            string str = SelectFollowPatient.FeedBackContent + txtPhrases;
            SelectFollowPatient.FeedBackContent = str.Trim();
            SelectFollowPatient = Extension.DeepClone(SelectFollowPatient) as FollowPatient;
        }

        /// <summary>
        /// 改变标记即改变状态
        /// </summary>
        private void FollowStatusChanged()
        {
            // The reload selects the first row when rows come back, so unsaved edits shown on
            // screen are lost.
            Refresh();
            IsEditStatus = false;
        }

        /// <summary>
        /// 标签切换，刷新form
        /// </summary>
        private void TabSelectionChanged()
        {
            // IsWork is false when the tab was switched in code, and then nothing is reloaded
            // here.
            if (IsWork)
            {
                Refresh();
                IsEditStatus = false;
            }
        }


        /// <summary>
        /// 选择列表项(把其它自动关联病人信息代码放在这里)
        /// </summary>
        private void SelectItem()
        {
            // The panes are cleared at once so the previous record's patient, registration and
            // history are not shown while the new ones load. With a null selection, they stay
            // empty.
            RecipBsPatient = null;
            SelectOuHosInfo = null;
            LstRecipPatient = new List<Model.Custom.UspFollowPatientQry>();
            if (SelectFollowPatient != null)
            {

                // The selected record is passed in as the task state, so the loads use the record
                // that was selected when the task started, even if the selection changes
                // meanwhile. Results are applied on the UI thread, and only the task for the record
                // still selected sets the panes.
                Task task = Task.Factory.StartNew((obj) =>
                {
                    try
                    {
                        //获取复诊病人
                        FollowPatient followPatient = obj as FollowPatient;
                        //病人
                        var patinfo = DBClientService.GetModelByID<BsPatient>(followPatient.PatID);
                        if (patinfo != null)
                        {
                            // When Mobile is blank, Phone is shown in its place. The change is
                            // made only on the loaded object and is not saved here.
                            if (string.IsNullOrWhiteSpace(patinfo.Mobile))
                            {
                                patinfo.Mobile = patinfo.Phone;
                            }

                            // The patient is cloned after the change. The registration below is
                            // cloned only when its time is patched.
                            patinfo = Extension.DeepClone(patinfo) as BsPatient;
                        }
                        //挂号信息
                        var outsd = DBClientService.GetModelByID<OuHosInfo>(followPatient.MzRegID);
                        if (outsd != null)
                        {
                            // A registration without a RegTime (DateTime.MinValue) shows
                            // PRERegTime instead.
                            if (outsd.RegTime == DateTime.MinValue)
                            {
                                outsd.RegTime = outsd.PRERegTime;

                                outsd = Extension.DeepClone(outsd) as OuHosInfo;
                            }
                        }
                        //复诊病人的回访记录
                        List<UspFollowPatientQry> qryFPL = OuClinicDiagnosis.GetFollowPatientQry(followPatient.PatID);

                        //访问UI线程
                        DispatcherHelper.CheckBeginInvokeOnUI<BsPatient, OuHosInfo, List<UspFollowPatientQry>>((PatInfo, OuhosInfo, RecordList) =>
                        {
                            if (!ReferenceEquals(SelectFollowPatient, followPatient)) return;
                            RecipBsPatient = PatInfo;
                            SelectOuHosInfo = OuhosInfo;
                            LstRecipPatient = RecordList;
                        }, patinfo, outsd, qryFPL);
                    }
                    catch (Exception exp)
                    {
                        // Any failure in the three loads is shown, and the panes stay as cleared.
                        Client.Base.BaseForm.FrmShowError.Show(exp);
                    }
                }, SelectFollowPatient);
            }
        }

        /// <summary>
        /// 添加新的随访信息
        /// </summary>
        protected override void AddNew()
        {
            // Edit mode is entered before the picker opens and is left again when the picker
            // returns null, so a cancel does not leave the screen in edit state.
            IsEditStatus = true;
            base.AddNew();
            // Registrations for the current location are listed for the picker.
            var pats = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, "");
            var splist = Client.Base.BaseForm.FrmSelectOuHosInfo.SelectShow(pats);
            if (splist != null)
            {
                SelectOuHosInfo = splist;
                // The new record takes patient, name and registration from the chosen
                // registration, today's server date as follow time, and the current user as
                // operator. Save copies the patient fields again from SelectOuHosInfo.
                SelectFollowPatient = new FollowPatient()
                {
                    FollowTime = DBClientService.GetServerTime().Date,
                    PatID = SelectOuHosInfo.PatId,
                    PatientName = SelectOuHosInfo.Name,
                    MzRegID = SelectOuHosInfo.ID,
                    OperID = UserProfiles.UserID,
                    OperTime = DBClientService.GetServerTime()
                };
            }
            else
            {
                IsEditStatus = false;
            }
        }

        /// <summary>
        /// 修改随访信息
        /// </summary>
        protected override void Modify()
        {
            // Modify does nothing until a registration is set. SelectItem loads it in the
            // background, so a click right after selecting, or on a record whose registration is
            // not found, is ignored.
            if (SelectOuHosInfo == null) return;
            IsEditStatus = true;
            base.Modify();
        }

        /// <summary>
        /// 取消修改
        /// </summary>
        protected override void Cancel()
        {
            // Leaves edit mode, reloads the list to drop unsaved changes, then clears the phrase
            // boxes. Clearing them goes through the setters, which append an empty string and
            // re-clone the selected record.
            IsEditStatus = false;
            base.Cancel();
            Refresh();
            //选择短语
            TextFollowContent = string.Empty;
            TextResult = string.Empty;
        }

        /// <summary>
        /// 删除事件
        /// </summary>
        protected override void Delete()
        {
            if (SelectFollowPatient == null) return;
            DateTime now = DBClientService.GetServerTime().Date;

            // Deletion needs a selection and a confirmed dialog. The list reloads only when at
            // least one row was removed, and a zero result shows no message.
            if (FrmMessageBox.ShowDialog("删除后无法恢复，确定删除当前项?", "系统提示") == true)
            {
                if (DBClientService.DeleteModelByID<FollowPatient>(SelectFollowPatient.ID) > 0)
                {
                    FrmMessageRemind.Show("删除成功！");
                    IsEditStatus = false;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// 保存事件的检查
        /// </summary>
        private bool SaveCheck()
        {
            // Checks run in order and stop at the first failure, each showing its own message. A
            // missing selection fails without a message. FollowTime is compared by date only, so
            // any time on that minimum date fails.
            bool bl = true;
            if (SelectFollowPatient == null)
            {
                bl = false;
            }
            else if (SelectFollowPatient.FollowTime.Date == DateTime.MinValue.Date)
            {
                FrmMessageRemind.Show("回访日期不能为0001-01-01！");
                bl = false;
            }
            else if (!(SelectFollowPatient.OperID > 0))
            {
                FrmMessageRemind.Show("回访人不能为空！");
                bl = false;
            }
            else if (string.IsNullOrEmpty(SelectFollowPatient.TimeQuantum.Trim()))
            {
                FrmMessageRemind.Show("回访时段不能为空！");
                bl = false;
            }
            else if (!(SelectFollowPatient.FollowType > 0))
            {
                FrmMessageRemind.Show("回访类别不能为空！");
                bl = false;
            }
            return bl;
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
            if (!SaveCheck()) return false;
            // ID 0 marks a record that has not been saved yet. Its patient and registration
            // fields are copied from SelectOuHosInfo just before the insert; while that is still
            // null (loading or not found) the record keeps the values it was created with.
            if (SelectFollowPatient.ID == 0)//新增
            {
                if (SelectOuHosInfo != null)
                {
                    SelectFollowPatient.PatID = SelectOuHosInfo.PatId;
                    SelectFollowPatient.PatientName = SelectOuHosInfo.Name;
                    SelectFollowPatient.MzRegID = SelectOuHosInfo.ID;
                }
                // On insert, the operator and operator time are always reset to the current user
                // and server time. The update branch keeps whatever the record holds.
                SelectFollowPatient.OperID = UserProfiles.UserID;
                SelectFollowPatient.OperTime = DBClientService.GetServerTime();

                int retID = DBClientService.Add<FollowPatient>(SelectFollowPatient);
                // A positive ID from Add means success. It is written back so that a second save
                // of the same record takes the update branch.
                if (retID > 0)
                {
                    SelectFollowPatient.ID = retID;
                    FrmMessageRemind.Show("保存成功！");
                    // IsOkToSave is read once by RefreshTodayReturnVisit.
                    IsOkToSave = true;
                    TextFollowContent = string.Empty;
                    TextResult = string.Empty;
                    IsEditStatus = false;
                    //是否在病人详情模块打开了查看随访记录
                    if (!IsPatientAllInfoOpenThis)
                        Refresh();
                    else
                    {
                        // When opened from patient detail, only this patient's history is
                        // reloaded, synchronously, and the detail module is told to refresh. The
                        // update branch below reloads the history but publishes nothing.
                        LstRecipPatient = new List<UspFollowPatientQry>();
                        if (SelectFollowPatient != null)
                            LstRecipPatient = OuClinicDiagnosis.GetFollowPatientQry(SelectFollowPatient.PatID);
                        EventAggregatorInstance.Publish<string>("", "FrmPatientAllInfoViewModel-保存后刷新病人详情模块");
                    }
                    return true;
                }
                else
                {
                    FrmMessageRemind.Show("保存失败！");
                    return false;
                }

            }
            else//修改
            {
                if (DBClientService.Update(SelectFollowPatient))
                {
                    IsEditStatus = false;
                    FrmMessageRemind.Show("保存成功！");
                    IsOkToSave = true;
                    TextFollowContent = string.Empty;
                    TextResult = string.Empty;
                    //是否在病人详情模块打开了查看随访记录
                    if (!IsPatientAllInfoOpenThis)
                        Refresh();
                    else
                    {
                        LstRecipPatient = new List<UspFollowPatientQry>();
                        if (SelectFollowPatient != null)
                            LstRecipPatient = OuClinicDiagnosis.GetFollowPatientQry(SelectFollowPatient.PatID);
                    }
                    return true;
                }
                FrmMessageRemind.Show("保存失败！");
                return false;
            }
        }

        /// <summary>
        /// 内容区域搜索事件
        /// </summary>
        protected override void Search()
        {
            Refresh();
        }


        /// <summary>
        /// 选择病人
        /// </summary>
        private void SearchFollowPatient(EventInformation<EventArgs> eventInformation)
        {

            // The patient picker reports its choice as a RoutedPropertyChangedEventArgs<int>, and
            // its NewValue is taken as the patient ID. Other events are ignored.
            if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                var routedPropertyEventArgs = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;

                PatID = routedPropertyEventArgs.NewValue;

                // The current search text is kept so bw_DoWork can later tell whether the text
                // still names this patient.
                PatName = SearchPatName;

                // Both filter pairs go back to status 3 and type 0, the same defaults the
                // constructor sets, before the reload.
                FollowStatus = SearchFollowStatus = 3;
                FollowType = SearchFollowType = 0;
                Refresh();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void Refresh()
        {
            // The IsBusy check avoids the InvalidOperationException that RunWorkerAsync throws on
            // a worker that is already running.
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
        }

        /// <summary>
        /// 发送短信，微信之前的校验
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool SendMessageCheck(object obj)
        {
            bool bIsCan = true;
            // The feature switch is checked before the parameter and the selection, and the
            // setting must be exactly "1". When it is off, only the first message appears.
            if (Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                bIsCan = false;
            }
            else if (obj == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                bIsCan = false;
            }
            else if (SelectFollowPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                bIsCan = false;
            }
            return bIsCan;
        }
        /// <summary>
        /// 短信按钮事件
        /// </summary>
        private void SendShortMessageExecute(object obj)
        {
            if (!SendMessageCheck(obj))
                return;
            // The true argument here and false in SendWeChatExecute are the only difference in how
            // the shared dialog is opened.
            Window win = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", new object[] { true });
            if (win != null)
            {
                // The record is published before ShowDialog, because ShowDialog blocks until the
                // dialog closes.
                SelfEventAggregator.Publish<FollowPatient>(SelectFollowPatient, typeof(FrmSendMessageAndAegisViewModel));
                win.ShowDialog();
            }
        }

        /// <summary>
        /// 微信按钮事件
        /// </summary>
        private void SendWeChatExecute(object obj)
        {
            if (!SendMessageCheck(obj))
                return;
            // A non-null parameter that is not a BsPatient passes the check but opens nothing.
            if (obj is BsPatient)
            {
                var patinfo = obj as BsPatient;

                Window win = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", new object[] { false });

                if (win != null)
                {
                    SelfEventAggregator.Publish<FollowPatient>(SelectFollowPatient, typeof(FrmSendMessageAndAegisViewModel));
                    win.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 打开病人详情
        /// </summary>
        private void OpenPatientInfo(object obj)
        {

            if (SelectFollowPatient != null)
            {
                // The patient is reloaded by ID. If no row is found, nothing happens and no
                // message is shown.
                var patInfo = DBClientService.GetModelByID<BsPatient>(SelectFollowPatient.PatID);
                if (patInfo != null)
                {
                    //防止重复打开浪费资源(如果已经打开了，只能有一个)
                    WindowCollection wind = Application.Current.Windows;
                    // First pass: when a FrmPatientAllInfo_VeldaLix window is open, any
                    // FrmElereCord_1 window whose DataContext is a ReciprocalViewModel is closed
                    // and the method returns. In that case no second detail window is opened.
                    foreach (var item in wind)
                    {
                        Window OpendWin = null;
                        var win = (item as Window);
                        //打开病人详情模块
                        if (win.GetType().ToString() == "AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix")
                        {
                            //打开随访模块
                            foreach (var win1 in wind)
                            {
                                if (win1.GetType().ToString() == "AlneDor.Client.FrontDesk.FrmElereCord_1")
                                {
                                    OpendWin = win1 as Window;
                                    //通过viewmodel的type判断
                                    if (OpendWin.DataContext.GetType() == typeof(ReciprocalViewModel))
                                    {
                                        // break leaves only the inner loop, with the match kept. A
                                        // non-matching window resets OpendWin, so a later
                                        // candidate can still match.
                                        break;
                                    }
                                    else OpendWin = null;
                                }
                            }
                            if (OpendWin != null)
                            {
                                OpendWin.Close();
                                return;
                            }
                        }
                    }
                    // A null result here ends the method without opening anything.
                    var frmtt = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmPatientAllInfo", new object[] { });
                    if (frmtt != null)
                    {
                        // Second pass: a follow-up window using this view model type is closed
                        // even when the first pass found no detail window, and the method returns.
                        foreach (var win in wind)
                        {
                            //打开随访模块
                            if (win.GetType().ToString() == "AlneDor.Client.FrontDesk.FrmElereCord_1")
                            {
                                var window = win as Window;
                                //通过viewmodel的type判断
                                if (window.DataContext.GetType() == typeof(ReciprocalViewModel))
                                {
                                    window.Close();
                                    return;
                                }
                            }
                        }

                        // The detail window takes a uspHisOuPatientQry, so one is built from the
                        // patient row. The row's ID fills both PatId and ID, AgeString appends the
                        // age unit, and the patient type name and the blank fields are fixed
                        // values.
                        uspHisOuPatientQry pat = new uspHisOuPatientQry()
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
                            Mobile = patInfo.Phone
                        };
                        // The window is shown modally, so this call returns only after the detail
                        // window closes.
                        var Frm = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix", new object[] { pat }) as Window;
                        Frm.ShowDialog();
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！", "提示");
            }
        }


        /// <summary>
        /// 在病人详情模块刷新今日回访
        /// </summary>
        private void RefreshTodayReturnVisit()
        {
            // The flag is cleared whether or not a message was sent, so each successful save
            // triggers at most one refresh.
            if (IsOkToSave)
            {
                EventAggregatorInstance.Publish<string>("", "HomePageViewModel-刷新今日回访");
            }
            //一次性使用
            IsOkToSave = false;
        }
        /// <summary>
        /// 起始时间改变
        /// </summary>
        private void SelectedStartDateChanged()
        {
            // When StartTime moves past EndTime, EndTime follows it if the new start is after
            // today, and becomes today otherwise. Example, with server date the 10th and EndTime
            // the 5th: a start of the 8th gives an end of the 10th, and a start of the 12th gives
            // an end of the 12th.
            if (
                StartTime.Date > EndTime.Date &&
                StartTime.Date > DBClientService.GetServerTime().Date
                )
            {
                EndTime = StartTime;
            }
            else if (
                StartTime.Date > EndTime.Date &&
                StartTime.Date <= DBClientService.GetServerTime().Date
                )
            {
                EndTime = DBClientService.GetServerTime().Date;
            }
        }

        /// <summary>
        /// 结束时间改变
        /// </summary>
        private void SelectedEndDateChanged()
        {
            // When EndTime moves before StartTime, StartTime becomes today if the new end is after
            // today, and follows the end otherwise. Example, with server date the 10th and
            // StartTime the 15th: an end of the 12th gives a start of the 10th, and an end of the
            // 8th gives a start of the 8th.
            if (
                EndTime.Date < StartTime.Date &&
                EndTime.Date > DBClientService.GetServerTime().Date
                )
            {
                StartTime = DBClientService.GetServerTime().Date;
            }
            else if (
                EndTime.Date < StartTime.Date &&
                EndTime.Date <= DBClientService.GetServerTime().Date
                )
            {
                StartTime = EndTime;
            }
        }

        #endregion
    }
}
