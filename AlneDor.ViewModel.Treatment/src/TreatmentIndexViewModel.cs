/*
 * Runs the outpatient treatment page: it loads today's registered patients and earlier registered
 * patients on background tasks, keeps both lists current through a timer and a
 * "RefreshTreatmentPatient" message, and exposes them through change-notifying properties.
 * Double-clicking a patient first lets another screen cancel the switch, then broadcasts that
 * patient to the other treatment screens through the event aggregator. Module buttons come from
 * the user's authority entry keyed "A2", and clicking one places its element in
 * LayoutDisplayContent. Other commands call a patient, open the chat window, send a text message,
 * and delete or cancel a registration before refreshing the list. Each load task is rebuilt before
 * it is started, because a Task object can be started only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Media;

using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;

using AlneDor.MvvmFrame.Auxiliary;
using System.Threading.Tasks;
using System.Windows.Threading;

using JALBEREX.BPOffline.ParaComponents.Client;
using AlneDor.Model.Custom;
using AlneDor.Config;
using AlneDor.Model;

using AlneDor.ViewModel.Presenter;
using AlneDor.Framework.Services;
using System.Windows.Controls;
using System.Timers;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊进入病人页面-ViewModel
    /// </summary> 
    public class TreatmentIndexViewModel : ViewModelBase
    {
        #region [属性变更通知]

        /// <summary>
        /// 当前选择的病人
        /// </summary>
        private uspHisOuPatientQry m_CurrentPatient;

        // 声明一个DispatcherTimer，用于定时执行操作
        private DispatcherTimer _loadPatientInfoTimer = new DispatcherTimer();
        /// <summary>
        /// 定时监控的时间
        /// </summary>
        private long _timerInterval = 180;

        /// <summary>
        /// 显示模块字典
        /// </summary>
        private Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>> _dictDisplayModule;

        /// <summary>
        /// 显示模块
        /// </summary>
        private List<DisplayModule> _displayModuleList;

        /// <summary>
        /// 显示窗口内容
        /// </summary>
        private object _layoutDisplayContent;

        /// <summary>
        /// 自动展开按钮
        /// </summary>
        private bool _tryExpandedSidebar = true;

        /// <summary>
        /// 显示模块列表
        /// </summary>
        private List<DisplayImportInfo> _lstDisplayImportInfo = new List<DisplayImportInfo>();

        /// <summary>
        /// 门诊病人列表
        /// </summary>
        private List<uspHisOuPatientQry> _hisOuPatientList = new List<uspHisOuPatientQry>();
        /// <summary>
        /// 门诊病人列表
        /// </summary>
        private List<uspHisOuPatientQry> _lstOuHosPatient = new List<uspHisOuPatientQry>();
        /// <summary>
        /// 门诊病人列表
        /// </summary>
        private List<uspHisOuPatientQry> _lstSearchPatient = new List<uspHisOuPatientQry>();
        /// <summary>
        /// 门诊病人列表
        /// </summary>
        private List<uspHisOuPatientQry> _lstOldOuHosPatient = new List<uspHisOuPatientQry>();

        /// <summary>
        /// 临时储存已之前登记过的病人列表
        /// </summary>
        /// 已登记病人选定时间段的病人
        private List<uspHisOuPatientQry> _oldHisOuPatientList = new List<uspHisOuPatientQry>();

        /// <summary>
        /// 查询已登记病人选择的日期
        /// </summary>
        private int _searchSelectedIndex = 0;

        /// <summary>
        /// 病人显示的类型（0,显示全部；1,不显示未就诊病人）
        /// </summary>
        private int _patShowTypeIndex = 1;

        ///<summary>
        /// 刷新病人列表进度标志(今日病人)
        ///</summary>
        private bool _loadTodayPatientsProgress = false;

        ///<summary>
        /// 刷新病人列表进度标志(以往病人)
        ///</summary>
        private bool _loadOldPatientsProgress = false;

        /// <summary>
        /// Aggregator looked up for this type; here it is used only to hand a chat person to the
        /// conversation view model, while the other messages go through EventAggregatorInstance.
        /// </summary>
        private IEventAggregator _selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(TreatmentIndexViewModel));

        /// <summary>
        /// Stays false until the first today-load finishes, so the first load raises no new-patient
        /// reminders. SearchRegisterPatientList sets it back to false, so the load after a filtered
        /// search also stays silent.
        /// </summary>
        bool _isExec = false;

        /// <summary>
        /// A cold task built by LoadTodayPatientInitialization. GetTodayPatientList replaces and
        /// starts it only once IsCompleted is true, so at most one today-load runs at a time.
        /// </summary>
        Task _loadTodayPatientTask;

        /// <summary>
        /// Same pattern as the today task, for the earlier-patient list; GetOldPatientList restarts
        /// it only after it has completed.
        /// </summary>
        Task _loadOldPatientTask;

        #endregion

        #region [构造函数]


        /// <summary>
        /// 构造函数
        /// </summary>
        public TreatmentIndexViewModel()
        {
            // Init runs in the constructor, so both patient loads start when the view model is
            // created, before LoadCommand fires.
            Init();
        }

        #region [初始化]

        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
            _isExec = false;
            // Creates both task fields and starts them; this has to come first, because every
            // refresh path reads IsCompleted on these fields and would fail on a null task.
            LoadPatientInitialization();
            InitCommand();
            // Registers the aggregator handlers that other screens use to read the selected
            // patient and to ask for a refresh.
            SubscribeInit();
            // Called without the flag, so construction fills the module list but opens no default
            // module.
            GetRoleModule();
        }
        #endregion

        #region [命令方法实现]
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // LoadCommand starts the refresh timer and UnloadedCommand stops it, so periodic
            // reloads run only while the page is loaded.
            LoadCommand = new ViewModelCommand(LoadExecute);
            UnloadedCommand = new ViewModelCommand(parameter => UnloadedExecute());
            VoiceClickCommand = new ViewModelCommand(VoiceClickExecute);
            ChatCommand = new ViewModelCommand(OpenChatWindow);
            TodayPatientListDoubleClickCommand = new ViewModelCommand(PatientAssignmentMouseDoubleClickExecute);
            SearchOldRegisterPatientListCommand = new ViewModelCommand(SearchOldRegisterPatientList);
            SendShortMessageCommand = new ViewModelCommand(SendShortMessageExecute);
            DelectNewPatientCommand = new ViewModelCommand(DelectNewPatientExecute);
            // The raw parameter is cast with "as"; any other type arrives as null, and
            // SearchPatient then returns at once.
            SearchPatientCommand = new ViewModelCommand(obj => SearchPatient(obj as EventInformation<EventArgs>));
            OpenBoundaryClickCommand = new ViewModelCommand(parameter => OpenBoundaryClickExecute(parameter as DisplayModule));
        }

        /// <summary>
        /// 初始化窗口间交互逻辑
        /// </summary>
        void SubscribeInit()
        {
            //刷新当前登记的患者
            EventAggregatorInstance.Subscribe<string, uspHisOuPatientQry>(this, "GetTreatmentSelectedPatient", token =>
            {
                // Answers another screen's request for the selected patient; the answer is null
                // while none is selected.
                return CurrentPatient;
            });
            EventAggregatorInstance.Subscribe<string>(this, "RefreshTreatmentPatient", token =>
            {
                // A refresh request reloads both lists; a list whose load is still running is
                // skipped, not queued.
                GetHisOuPatientList(true);
            });
        }
        /// <summary>
        /// 获取角色模块信息
        /// </summary>
        void GetRoleModule(bool isOperDefaultWindow = false)
        {
            // Finds the authority entry whose key ID is "A2"; when there is none, null is passed
            // on to the helper.
            TreeClass<DisplayModule> TreeClassA2 = UserProfiles.CurrentAuthority.FirstOrDefault(u => u.Key.ID == "A2");
            // Modules are ordered by MenuId ascending, which sets the order of the module buttons.
            DisplayModuleList = RoleModuleTreeHelper.GetListDisplayModule(TreeClassA2 == null ? null : TreeClassA2.Value.ToList()).OrderBy(t => t.MenuId).ToList();
            if (isOperDefaultWindow && DisplayModuleList.Count > 0)
            {
                // Only with isOperDefaultWindow set: the module with ID "B10" is looked up, and
                // its element is shown only if it exists.
                DisplayModule defaultModule = DisplayModuleList.Find(t => t.ID == "B10");
                if (defaultModule != null)
                {
                    LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement(defaultModule.EntityName);
                }
            }
        }
        /// <summary>
        /// 数据初始化
        /// </summary>
        void LoadPatientInitialization()
        {
            LoadTodayPatientInitialization();
            LoadOldPatientInitialization();
            // The two tasks run at the same time on the thread pool; each one sets and clears its
            // own progress flag.
            _loadTodayPatientTask.Start();
            _loadOldPatientTask.Start();
        }
        /// <summary>
        /// 加载今日病人数据
        /// </summary>

        void LoadTodayPatientInitialization()
        {
            Action act = () =>
            {
                // Set inside the task body. The continuation clears it, and ContinueWith without
                // options runs after success and after failure alike, so the flag never stays on
                // after a fault.
                LoadTodayPatientsProgress = true;
                DateTime serverDateTime = DBClientService.GetServerTime();

                //医生看诊，查询出此医生所有病人
                if (UserProfiles.UserID == 9)
                {
                    _hisOuPatientList = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, string.Empty);
                }
                else
                {
                    if (UserProfiles.DoctorID != 0)
                        _hisOuPatientList = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, Global.CanSeeIllness, UserProfiles.UserName);
                    else
                        _hisOuPatientList = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, UserProfiles.UserName);
                }

                // Reminders are considered only when the fetched list is longer than the one shown
                // and a first load has already finished. Example: 10 shown and 12 fetched enters
                // the loop; 12 shown and 12 fetched does not.
                if (TodayPatientList.Count < _hisOuPatientList.Count && _isExec)
                {
                    int i = 1;
                    // Walks uncharged patients whose status is not 4, in the order the query
                    // returned them, counting with i from 1.
                    foreach (var hisOuPatient in _hisOuPatientList.Where(t => t.IsCharge == false && t.PatientStatus != 4))
                    {
                        // Stops at the first patient already on screen, unless the counter equals
                        // the shown count. With an empty screen list it never stops, so every
                        // matching patient is announced. Example: 3 shown, and the first fetched
                        // patient is already listed with i=1, so no reminder is raised.
                        if (TodayPatientList.Count != 0 && TodayPatientList.Any(t => t.ID == hisOuPatient.ID) && i != TodayPatientList.Count)
                        {
                            break;
                        }
                        string message = "病人：";
                        string name = OuClinicDiagnosis.GetNewPatientItemName(hisOuPatient.ID);
                        message += string.Format("{0}\n项目：{1}", hisOuPatient.PatientName, name);
                        // The message is built on the worker thread; the popup and the sound are
                        // posted to the UI dispatcher without waiting for them.
                        DispatcherHelper.CheckBeginInvokeOnUI<string>(showMessage =>
                        {
                            FrmRemindShow.PatientRemindShow(showMessage, "您有新的病人！");
                            MediaRemindPlay();
                        }, message);
                        i++;
                    }
                }
                // Replaces the shown list with the full sorted query result, without applying
                // PatShowTypeIndex; only a search applies that filter.
                TodayPatientList = TodayPatientSort(_hisOuPatientList);
                // From here on, later loads may announce new patients.
                _isExec = true;
            };
            _loadTodayPatientTask = new Task(act);
            _loadTodayPatientTask.ContinueWith(task =>
            {
                LoadTodayPatientsProgress = false;
            });
        }

        /// <summary>
        /// 加载以往病人数据
        /// </summary>
        void LoadOldPatientInitialization()
        {
            Action act = () =>
            {
                LoadOldPatientsProgress = true;
                DateTime serverDateTime = DBClientService.GetServerTime(); //服务器端当前时间

                //查询起始日期，默认为昨天
                DateTime startDate = serverDateTime.AddDays(-1).Date;
                //查询结束日期，为今天
                DateTime endDate = serverDateTime.Date;

                // 0 looks back 7 days, 1 looks back 31 days; any other index keeps the default
                // start of yesterday. All dates come from the server clock.
                switch (SearchSelectedIndex)
                {
                    case 0:
                        startDate = serverDateTime.AddDays(-7).Date;
                        break;
                    case 1:
                        startDate = serverDateTime.AddDays(-31).Date;
                        break;
                }
                //查询病人:当前时间段+只显示自己的+科室医生
                _oldHisOuPatientList = OuClinicDiagnosis.SearchOuPatientQryByDate(startDate, endDate, UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName);
                // Users without the CanSeeIllness permission do not see rows flagged
                // IsHideIllness.
                if(!Global.CanSeeIllness)
                {
                    _oldHisOuPatientList = _oldHisOuPatientList.Where(t => !t.IsHideIllness).ToList();
                }
                // The bound property is given the DeepClone result instead of the stored list
                // itself.
                LstOldOuHosPatient = _oldHisOuPatientList.DeepClone<List<uspHisOuPatientQry>>();
            };
            _loadOldPatientTask = new Task(act);
            _loadOldPatientTask.ContinueWith(task =>
            {
                LoadOldPatientsProgress = false;
            });
        }

        /// <summary>
        /// 时间间隔后，定期获取最新已挂号病人信息
        /// </summary>
        void GetHisOuPatientForTimingAcquisition(object sender, EventArgs e)
        {
            // Timer tick handler: reloads both today's and earlier patients.
            GetHisOuPatientList(true);
        }

        /// <summary>
        /// 根据筛选条件刷新病人列表信息
        /// </summary>
        void GetHisOuPatientList(bool isRefreshOldPatient = false)
        {
            GetTodayPatientList();
            if(isRefreshOldPatient)
            {
                GetOldPatientList();
            }
        }
        /// <summary>
        /// 获取今日病人
        /// </summary>
        void GetTodayPatientList()
        {
            // IsCompleted is also true for a faulted task, so a failed load does not block later
            // refreshes. A request made while a load is running is dropped.
            if (_loadTodayPatientTask.IsCompleted)
            {
                // A fresh task is required because calling Start a second time on the same Task
                // throws.
                LoadTodayPatientInitialization();
                _loadTodayPatientTask.Start();
            }
        }
        /// <summary>
        /// 获取已经登记病人
        /// </summary>
        void GetOldPatientList()
        {
            if (_loadOldPatientTask.IsCompleted)
            {
                LoadOldPatientInitialization();
                _loadOldPatientTask.Start();
            }
        }

        /// <summary>
        /// 门诊病人列表的双击
        /// </summary>
        /// <param name="parameter"></param>
        void PatientAssignmentMouseDoubleClickExecute(object parameter)
        {
            // Only patient rows are handled; any other parameter is ignored.
            if (parameter == null) return;
            if (parameter is uspHisOuPatientQry)
            {
                // 诊室 asks first (信息未保存), as on 门诊工作首页; on 否 no screen is switched.
                uspHisOuPatientQry kept = null;
                // Asks the charge screen first. If any subscriber answers with a non-null patient,
                // the switch is cancelled and nothing below runs. With no subscriber, kept stays
                // null and the switch goes ahead.
                EventAggregatorInstance.Publish<uspHisOuPatientQry, uspHisOuPatientQry>(parameter as uspHisOuPatientQry, "FrmChargeinfoViewModel-切换时提示信息", usp => { if (usp != null) kept = usp; });
                if (kept != null)
                    return;
                //选择当前病人
                CurrentPatient = parameter as uspHisOuPatientQry;
                EventAggregatorInstance.Publish(CurrentPatient, "TreatmentSelectedPatient");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmChargeinfoViewModel-当前病人");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElectRecordsViewModel-当前病人");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmWorkSheetViewModel-当前病人");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmTotalInspectionViewModel-当前病人");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmInputResultViewModel-当前病人");
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FileUploadingViewModel-刷新客人文件");

                // Clears every module's import-info collection so entries from the previous
                // patient are not shown against the new one.
                if (DictDisplayModule != null)
                {
                    foreach (var displayModule in DictDisplayModule)
                    {
                        if (displayModule.Value != null)
                        {
                            displayModule.Value.Clear();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 窗体Load，初始化病人加载参数
        /// </summary>
        /// <param name="parameter"></param>
        void LoadExecute(object parameter)
        {
            // Refreshes at once on load, then builds a new timer with its own Tick handler each
            // time the page loads.
            GetHisOuPatientList(true);

            _loadPatientInfoTimer = new DispatcherTimer();
            _loadPatientInfoTimer.Tick += GetHisOuPatientForTimingAcquisition;
            // _timerInterval is 180 seconds, so the lists reload every three minutes while the
            // timer runs.
            _loadPatientInfoTimer.Interval = TimeSpan.FromSeconds(_timerInterval);
            _loadPatientInfoTimer.Start();
        }

        /// <summary>
        /// 停止定时刷新病人
        /// </summary>
        void UnloadedExecute()
        {
            // Stops only a running timer; the timer object stays, and the next load replaces it.
            if (_loadPatientInfoTimer != null && _loadPatientInfoTimer.IsEnabled)
                _loadPatientInfoTimer.Stop();
        }

        /// <summary>
        /// 点击语音标识-叫号
        /// </summary>
        void VoiceClickExecute(object parameter)
        {
            // Only patient rows can be called; null and other types return silently.
            if (parameter == null || !(parameter is uspHisOuPatientQry))
            {
                return;
            }
            try
            {
                uspHisOuPatientQry model = parameter as uspHisOuPatientQry;
                // The patient ID is published once before the record lookup, and again after the
                // update when the record exists, so a found record produces two messages.
                EventAggregatorInstance.Publish(model.ID, "删除被叫号病人");
                OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(model.ID);
                if (ouHosInfo != null)
                {
                    // Marks the registration as called by voice and writes it back through
                    // DBClientService.
                    ouHosInfo.IsVoice = true;
                    DBClientService.Update(ouHosInfo);
                    EventAggregatorInstance.Publish(model.ID, "删除被叫号病人");
                }
            }
            catch (Exception e)
            {
                // A file-in-use error gets its own message; any other failure shows its message.
                if (e.Message.Contains("因此该进程无法访问此文件"))
                {
                    FrmMessageRemind.Show("系统反应不了，请慢点");
                }
                else
                {
                    FrmMessageRemind.Show(e.Message);
                }
            }
        }

        /// <summary>
        /// 双击打开聊天窗口
        /// </summary>
        /// <param name="parameter"></param>
        void OpenChatWindow(object parameter)
        {
            if (parameter == null) return;
            try
            {
                if (parameter is ChattingPerson)
                {
                    //清除聊天窗口用户的未读消息数
                    ChattingPerson person = parameter as ChattingPerson;
                    // Clicking on yourself returns before anything else: no unread reset and no
                    // window.
                    if (person.UserCode == UserProfiles.ThirdUserCode) return;
                    // The unread count is reset before the person is published, so the
                    // conversation view model receives the cleared count.
                    person.UnReadCount = 0;
                    _selfEventAggregator.Publish(person, typeof(FrmOnlineConversationViewModel));
                }
                //打开窗体
                string path = "AlneDor.MainWindow.FrmOnlineConversation";
                bool isShow = true;
                // An open conversation window is found by comparing each window's string form with
                // the path; a match is only raised with Topmost, and no second window opens.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window.ToString() == path)
                    {
                        isShow = false;
                        //窗口置顶
                        window.Topmost = true;
                        break;
                    }
                }
                if (isShow)
                {
                    // With no match, the window is created through the helper and shown modelessly
                    // on top.
                    FrameworkElement fe = RoleModuleTreeHelper.SelectFrameworkElement(path);
                    (fe as Window).Show();
                    (fe as Window).Topmost = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure shows the message together with the stack trace instead of
                // propagating out of the command.
                FrmShowError.Show("打开窗体出错", ex.Message + "\r\n" + ex.StackTrace, "系统信息");
                return;
            }
        }

        /// <summary>
        /// 点击模块
        /// </summary>
        /// <param name="parameter"></param>
        void OpenBoundaryClickExecute(DisplayModule parameter)
        {
            // Modules without an Instance are ignored.
            if (parameter == null || parameter.Instance == null) return;

            FrameworkElement element = RoleModuleTreeHelper.SelectFrameworkElement(parameter.EntityName);
            if (element != null)
            {
                // Hands the module's menu ID and help address to the view model of the loaded
                // element.
                if (element.DataContext is ViewModelBase)
                {
                    (element.DataContext as ViewModelBase).MenuId = parameter.MenuId;
                    (element.DataContext as ViewModelBase).HelpAddress = parameter.HelpAddress;
                }
                // 选病人时电子病历可能还未建立，打开电子病历时它的病人不是本页选中的就再送一次
                FrmElectRecordsViewModel records = element.DataContext as FrmElectRecordsViewModel;
                if (CurrentPatient != null && records != null && (records.CurrentPatient == null || records.CurrentPatient.ID != CurrentPatient.ID)) EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElectRecordsViewModel-当前病人");
                // Shows the element and collapses the sidebar; the Unloaded handler expands it
                // again when the element leaves the view.
                LayoutDisplayContent = element;
                element.Unloaded += (s, e) =>
                {
                    TryExpandedSidebar = true;
                };
                TryExpandedSidebar = false;
            }
            else
            {
                FrmMessageRemind.Show("对不起,此页面不存在！", "系统提示");
            }
        }

        /// <summary>
        /// 播放提醒声音
        /// </summary>
        public void MediaRemindPlay()
        {
            try
            {
                // Loads PatientRemind.wav from the current working directory. Play does not block,
                // and any error is logged, never shown.
                SoundPlayer player = new SoundPlayer(System.Environment.CurrentDirectory + @"\PatientRemind.wav");
                player.Play();
            }
            catch (Exception ex)
            {
                AppLogger.Log(ex);
            }

        }

        /// <summary>
        ///  搜索挂号病人记录
        /// </summary>
        /// <param name="obj"></param>
        void SearchRegisterPatientList(object obj)
        {
            if (obj == null) return;

            // Null returns early; otherwise surrounding blanks are trimmed from the search text.
            string condition = obj.ToString().Trim();

            if (condition == "")
            {
                // An empty condition reloads from the server instead of filtering; deletion uses
                // this path to refresh.
                GetTodayPatientList();
            }
            else
            {
                // Filters the cached list in memory. PyCode and WbCode are matched against the
                // lowercased text; CardNo, PatientName and Mobile are matched against the text as
                // typed, by culture-sensitive prefix. Example: "zs" matches PyCode "zsan" but not
                // "azs".
                TodayPatientList = _hisOuPatientList.FindAll(hos => ((hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || (hos.PatientName != null && hos.PatientName.StartsWith(condition)) || (hos.Mobile != null && hos.Mobile.StartsWith(condition))));


                // With the default index 1, charged patients and status-4 patients are dropped
                // from the search result.
                if (PatShowTypeIndex == 1)
                {
                    TodayPatientList = TodayPatientList.FindAll(t => t.PatientStatus != 4 && t.IsCharge == false);
                }

                TodayPatientList = TodayPatientSort(TodayPatientList);
                // Reset so the next load compares against the full list without announcing the
                // patients that the filter had hidden.
                _isExec = false;
            }
        }


        void SearchOldRegisterPatientList(object obj)
        {
            // Ignores its parameter and reloads with the current SearchSelectedIndex, unless a
            // load is already running.
            GetOldPatientList();
        }
        /// <summary>
        /// 今日病人排序
        /// </summary>
        /// <param name="hisOuPatientList"></param>
        /// <returns></returns>
        public List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> hisOuPatientList)
        {
            // Sorted by SortNo, then uncharged before charged, then TimeSpanId descending, then
            // IsPreReg false first, then BeginTime and OperTime. Example: two rows with equal
            // SortNo, where only one is charged, place the uncharged row first.
            return hisOuPatientList.OrderBy(t => t.SortNo)
                .ThenBy(t => t.IsCharge)
                .ThenByDescending(t => t.TimeSpanId)
                .ThenBy(t => t.IsPreReg)
                .ThenBy(t => t.BeginTime)
                .ThenBy(t => t.OperTime).ToList();
        }

        #endregion
        /// <summary>
        /// 发送短信前的校验
        /// </summary>
        /// <returns></returns>
        private bool SendMessageCheck()
        {
            bool isRight = true;
            // Text messages are allowed only when the setting equals exactly "1"; any other value
            // shows the notice and blocks sending.
            if (Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                isRight = false;
            }
            return isRight;
        }
        /// <summary>
        ///发送短信
        /// </summary>
        /// <param name="obj"></param>
        void SendShortMessageExecute(object obj)
        {

            if (!SendMessageCheck()) return;
            if (obj != null)
            {
                // The row is published before ShowDialog, so the dialog's view model holds the
                // data before the modal window opens.
                Window window = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", true);
                if (window != null)
                {
                    EventAggregatorInstance.Publish(obj, "FrmSendMessageAndAegisViewModel-发送短信");
                    window.ShowDialog();
                }
            }
        }


        /// <summary>
        ///删除(作废）病人
        /// </summary>
        /// <param name="parameter"></param>
        void DelectNewPatientExecute(object parameter)
        {
            // A null parameter also fails the type test and returns.
            if (!(parameter is uspHisOuPatientQry))
            {
                return;
            }
            uspHisOuPatientQry model = parameter as uspHisOuPatientQry;
            DateTime serverTime = DBClientService.GetServerTime();
            OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(model.ID);
            if (ouHosInfo == null)
            {
                return;
            }
            // When RegTime is unset (MinValue), the pre-registration time is the date shown in the
            // prompt.
            DateTime regTime = model.RegTime == DateTime.MinValue ? model.PreRegTime : model.RegTime;
            bool? isShow = FrmDelectMessage.ShowDialog(string.Format("确定删除病人【{0}】{1}【{2}】此次就诊记录？", model.PatientName, Environment.NewLine, regTime.ToString("yyyy-MM-dd")), "系统提示");

            //点击取消，不做任何操作
            if (isShow == false)
            {
                return;
            }
            bool isRefresh = false;
            //此病人信息作废
            if (FrmDelectMessage.ReturnMessage == "1")
            {
                ReturnValue retVal = AlneDor.Config.Service.OuPatient.DelectOuHosInfo(ouHosInfo.ID, UserProfiles.UserID);
                if (retVal.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("删除成功！");
                    isRefresh = true;
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！");
                }
            }
            //回收此病人信息
            else if (FrmDelectMessage.ReturnMessage == "2")
            {
                // Choice "2" cancels locally, but it is refused for charged patients and for
                // status 4; the message depends on the IsDisplayRecycle setting.
                if (model.PatientStatus == 4 || model.IsCharge)
                {
                    if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                    {
                        FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                    }
                    else
                    {
                        FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                    }
                    return;
                }
                // The cancel flag, the server time and the operator are written together in one
                // Update.
                ouHosInfo.IsCancel = 1;
                ouHosInfo.CancelTime = serverTime;
                ouHosInfo.CancelOperId = UserProfiles.UserID;
                if (DBClientService.Update(ouHosInfo))
                {
                    FrmMessageRemind.Show("作废成功！");
                    isRefresh = true;
                }
                else
                {
                    FrmMessageRemind.Show("作废失败，请重试！");
                }
            }

            if (isRefresh)
            {
                // Clears the selection when the removed registration is the selected one, then
                // reloads today's list and announces the removed ID.
                if (CurrentPatient != null && CurrentPatient.ID == ouHosInfo.ID)
                {
                    CurrentPatient = null;
                }
                SearchRegisterPatientList(string.Empty);
                EventAggregatorInstance.Publish(ouHosInfo.ID, "DeleteTreatmentSelectedPatient");
            }
        }

        /// <summary>
        /// 搜索病人
        /// </summary>
        /// <param name="eventInformation"></param>
        void SearchPatient(EventInformation<EventArgs> eventInformation)
        {
            // Only integer property-change events are handled; the new value is taken as the
            // patient ID.
            if (eventInformation == null || !(eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>))
            {
                return;
            }
            RoutedPropertyChangedEventArgs<int> eventArgs = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
            int patID = eventArgs.NewValue;
            // Lists every registration of that patient, dropping illness-hidden rows when the user
            // lacks the permission.
            var listOuPatients = OuClinicDiagnosis.GetAllRegisterListByPatID(patID);
            if(!Global.CanSeeIllness)
            {
                listOuPatients = listOuPatients.Where(t => !t.IsHideIllness).ToList();
            }
            SearchPatientList = listOuPatients;
        }

        #endregion

        #region [属性变更通知]


        /// <summary>
        /// 选中的病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return m_CurrentPatient;
            }

            set
            {
                // SetProperty stores the value and raises the change notification the bound view
                // uses.
                SetProperty(ref m_CurrentPatient, value);
            }
        }


        /// <summary>
        /// 板块实体字典
        /// </summary>
        public Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>> DictDisplayModule
        {
            get { return _dictDisplayModule; }
            set { SetProperty(ref _dictDisplayModule, value); }
        }

        /// <summary>
        /// 显示模块
        /// </summary>
        public List<DisplayModule> DisplayModuleList
        {
            get
            {

                return _displayModuleList;
            }
            set
            {
                SetProperty(ref _displayModuleList, value);
            }
        }

        /// <summary>
        /// 显示窗口内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get
            {

                return _layoutDisplayContent;
            }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }

        /// <summary>
        /// True while the sidebar may expand; it is false while a module element is shown, and true
        /// again after that element unloads.
        /// </summary>
        public bool TryExpandedSidebar
        {
            get
            {
                return _tryExpandedSidebar;
            }
            set
            {
                SetProperty(ref _tryExpandedSidebar, value);
            }
        }

        /// <summary>
        /// 门诊病人列表
        /// </summary>
        public List<uspHisOuPatientQry> TodayPatientList
        {
            get
            {
                // Assigned from the background load task and by searches; each assignment replaces
                // the whole list.
                return _lstOuHosPatient;
            }
            set
            {
                SetProperty(ref _lstOuHosPatient, value);
            }
        }

        /// <summary>
        /// 搜索结果病人列表
        /// </summary>
        public List<uspHisOuPatientQry> SearchPatientList
        {
            get
            {
                return _lstSearchPatient;
            }
            set
            {
                SetProperty(ref _lstSearchPatient, value);
            }
        }

        /// <summary>
        /// 完成病人列表
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get
            {
                return _lstOldOuHosPatient;
            }
            set
            {
                SetProperty(ref _lstOldOuHosPatient, value);
            }
        }

        /// <summary>
        ///查询已登记病人选择的日期
        /// </summary>
        public int SearchSelectedIndex
        {
            // Read when the old-patient task runs: 0 means seven days, 1 means thirty-one days,
            // and any other value means yesterday only.
            get { return _searchSelectedIndex; }
            set
            {
                SetProperty(ref _searchSelectedIndex, value);
            }
        }

        /// <summary>
        /// 病人显示的类型
        /// </summary>
        public int PatShowTypeIndex
        {
            // Applied only in SearchRegisterPatientList; server loads show every patient.
            get { return _patShowTypeIndex; }
            set
            {
                SetProperty(ref _patShowTypeIndex, value);
            }
        }

        /// <summary>
        /// 刷新病人列表进度标志(今日病人)
        /// </summary>
        public bool LoadTodayPatientsProgress
        {
            // True while a today-load runs; it is set inside the task and cleared by its
            // continuation.
            get { return _loadTodayPatientsProgress; }
            set
            {
                SetProperty(ref _loadTodayPatientsProgress, value);
            }
        }

        /// <summary>
        /// 刷新病人列表进度标志(以往病人)
        /// </summary>
        public bool LoadOldPatientsProgress
        {
            get { return _loadOldPatientsProgress; }
            set
            {
                SetProperty(ref _loadOldPatientsProgress, value);
            }
        }

        #endregion

        #region [命令属性变更通知]

        /// <summary>
        /// 窗体加载命令
        /// </summary>
        public ICommand LoadCommand { get; private set; }

        /// <summary>
        /// 窗体隐藏命令
        /// </summary>
        public ICommand UnloadedCommand { get; private set; }

        /// <summary>
        /// 挂号记录列表项单击命令
        /// </summary>
        public ICommand HisOuPatientClickCommand { get; private set; }

        /// <summary>
        ///忙/闲标识-叫号命令
        /// </summary>
        public ICommand VoiceClickCommand { get; private set; }

        /// <summary>
        /// 聊天按钮单击命令
        /// </summary>
        public ICommand ChatCommand { get; private set; }

        /// <summary>
        ///门诊病人双击命令
        /// </summary>
        public ICommand TodayPatientListDoubleClickCommand { get; set; }

        /// <summary> 
        /// 已看病病人搜索命令 
        /// </summary>
        public ICommand SearchOldRegisterPatientListCommand { get; set; }

        /// <summary>
        ///发送短信按钮命令
        /// </summary>
        public ICommand SendShortMessageCommand { get; private set; }

        /// <summary>
        ///删除病人命令
        /// </summary>
        public ICommand DelectNewPatientCommand { get; private set; }

        /// <summary>
        /// Bound to a control that reports an integer patient ID; the handler fills
        /// SearchPatientList.
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }

        /// <summary>
        ///模块窗体加载的命令
        /// </summary>
        public ICommand OpenBoundaryClickCommand { get; private set; }


        #endregion
    }
}
