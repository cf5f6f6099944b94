/*
 * Runs the outpatient front-desk home screen in WPF. It keeps today's patient list, cached history
 * lists, followed patients and chat contacts, and a single CurrentPatient that other view models
 * read and replace through the event aggregator. LoadCommand calls LoadDate, which queues the
 * followed-patient delegate and the two BackgroundWorkers, then starts a 60-second DispatcherTimer
 * whose ticks reload only today's list. Each worker's DoWork fills a private cache field, and its
 * RunWorkerCompleted copies, filters or sorts that cache into a bound property, so the bound lists
 * change only after a load completes. Most selection paths end in
 * PatientAssignmentMouseDoubleClickExecute, which lets the charge view model veto the switch
 * before the new patient is broadcast and the module collections are cleared. Subscriptions that
 * restart a worker check IsBusy first, so a load that is still running is never started a second
 * time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Presenter;
using AlneDor.Utilities;
using System.ComponentModel;
using System.Collections.ObjectModel;
using AlneDor.Model.Parameter;
using DrameTix.API.Models;
using OuHosInfo = AlneDor.Model.OuHosInfo;
using AlneDor.ViewModel.OuPatient;
namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 门诊工作站首页-ViewModel
    /// </summary>
    public class DcindexViewModel : ViewModelBase
    {
        // 今日病人列表倒计时刷新时间
        private DispatcherTimer _loadPatientInfoTimer = new DispatcherTimer();
        private DispatcherTimer _loadPatientInfoTimer2 = new DispatcherTimer();
        /// <summary>
        /// Created in Init and started with BeginInvoke, so LoadFollowPatient runs on a thread-pool
        /// thread and assigns LstFollowPatient from there. LoadExecute, LoadDate and a successful
        /// follow deletion all start it this way.
        /// </summary>
        private Action _followLoader; // 关注病人异步加载委托
        /// <summary>
        /// Stays false until the first today-list load has run, so that load raises no new-patient
        /// pop-ups. SearchRegisterPatientList sets it back to false, because after a quick search
        /// LstOuHosPatient holds only the filtered rows, and comparing it with the next full result
        /// would report old patients as new.
        /// </summary>
        private bool _exec = false;//消息提示块（用于接诊病人列表变化提示）
        
        // 挂号所创建的当日挂号病人信息列表实体类
        private List<IdOuHosInfo> m_ListIdWaitPatient;

        //待诊的就诊记录列表
        private List<IdOuHosInfo> m_ListIdCompletePatient;
        //挂号所创建的预约病人信息列表实体类
        private List<IdOuHosInfo> m_ListIdBookPatient;
        /// <summary>
        /// Bound favourites list. While a favourites search text is present it holds the server
        /// result of OuCharge.GetPatientByName; when the text is cleared it goes back to
        /// LstCollectionPatientAll.
        /// </summary>
        private List<IdOuHosInfo> _lstCollectionPatient;
        /// <summary>
        /// Bound "all states" list, narrowed by a plain name substring match against
        /// LstAllPatientAll.
        /// </summary>
        private List<IdOuHosInfo> _lstAllPatient;
        /// <summary>
        /// Backing field for LstFollowPatient, whose setter also copies the row count into
        /// NotifyCount.
        /// </summary>
        private List<FollowPatient> _lstFollowPatient;
        
        /// <summary>
        /// Search texts read by ShearchPatientExecute, one per tab. The waiting, completed and
        /// booked tabs match a lower-cased prefix of PyCode or WbCode, or a case-sensitive
        /// substring of the patient name.
        /// </summary>
        private string _sharchWaitPatientName;
        private string _sharchCompletePatientName;
        private string _sharchBookPatientName;
        private string _sharchCollectionPatientName;
        private string _searchAllPatientName;
        // 门诊当前挂号病人实体类
        private uspHisOuPatientQry m_CurrentPatient;
        // 当前显示模块集合
        private Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>> _dictDisplayModule;
        // 模块列表
        private List<DisplayModule> _displayModuleList;
        // 显示界面
        private Object _layoutDisplayContent;
        
        /// <summary>
        /// Aggregator for this view model's own type. OpenChatWindow publishes the chosen
        /// ChattingPerson through it, addressed to the FrmOnlineConversationViewModel type.
        /// </summary>
        private IEventAggregator _selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(DcindexViewModel));
        private List<DisplayImportInfo> _lstDisplayImportInfo = new List<DisplayImportInfo>();

        //刷新定时器时间间隔（秒）
        private long _timerInterval = 60;
        /// <summary>
        /// 初始化
        /// </summary>
        private bool _isInit = false;

        private BackgroundWorker bw = new BackgroundWorker
        {
            //不报告进度更新
            WorkerReportsProgress = false,
            //支持异步取消
            WorkerSupportsCancellation = true
        };

        private BackgroundWorker bw2 = new BackgroundWorker
        {
            //不报告进度更新
            WorkerReportsProgress = false,
            //支持异步取消
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// 初始化当日病人线程
        /// </summary>
        private BackgroundWorker bwGetTodayPatientList = new BackgroundWorker
        {
            //不报告进度更新
            WorkerReportsProgress = false,
            //支持异步取消
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// 初始化历史病人线程
        /// </summary>
        private BackgroundWorker bwGetOldPatientList = new BackgroundWorker
        {
            //不报告进度更新
            WorkerReportsProgress = false,
            //支持异步取消
            WorkerSupportsCancellation = true
        };

        #region 在线联系人（用于医联通）顾客通知数量
        /// <summary>
        /// Mirrors the number of followed patients; only the LstFollowPatient setter writes it.
        /// </summary>
        private int _notifyCount = 0;

        #endregion

        #region AsyncObservableCollection通知绑定更新

        /// <summary>
        /// Replaced as a whole by GetLstLastContactPersons, and edited in place by the
        /// offline-message subscription and by SearchContactPersons. The async collection type lets
        /// those edits come from a non-UI thread.
        /// </summary>
        private AsyncObservableCollection<ChattingPerson> _lstLastContactPersons = new AsyncObservableCollection<ChattingPerson>();
        /// <summary>
        /// Replaced by SearchPersons with a filtered copy, so a second search narrows the list it
        /// already narrowed until an empty search reloads it from the web interface.
        /// </summary>
        private List<ChattingPerson> _lstPersons = new List<ChattingPerson>();

        /// <summary>
        /// Formatted as "online/total" by GetContactPersons; it starts at "0/0" until the first
        /// successful load.
        /// </summary>
        private string _onlineCount = "0/0";
        
        /// <summary>
        /// Raw result of the most recent today-list load, written on the worker thread. Quick
        /// search filters this cache, so it always sees the last completed load rather than the
        /// displayed list.
        /// </summary>
        private List<uspHisOuPatientQry> _LstHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Displayed today list. It also serves as the previous snapshot that the next load
        /// compares against to detect new patients.
        /// </summary>
        private List<uspHisOuPatientQry> _lstOuHosPatient = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Result of the patient-id lookup in SearchPatient. The QuickSearchText setter sets it to
        /// null when the text becomes empty.
        /// </summary>
        private List<uspHisOuPatientQry> _lstSearchPatient = new List<uspHisOuPatientQry>();
        private string _quickSearchText = string.Empty;
        /// <summary>
        /// 历史就诊病人记录
        /// </summary>
        private List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Displayed history list, taken from the 7-day or 31-day cache, either whole or filtered
        /// by the search text.
        /// </summary>
        private List<uspHisOuPatientQry> _lstOldOuHosPatient = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Caches for the 7-day and 31-day ranges. SearchOldRegisterPatientList queries the server
        /// only while the cache for the selected range is empty; otherwise it filters the cache
        /// locally.
        /// </summary>
        private List<uspHisOuPatientQry> _LstOneWeekOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        private List<uspHisOuPatientQry> _LstOneMonthOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Starts at 1, the 7-day range in the history worker's switch, so the week cache is the
        /// one filled first.
        /// </summary>
        private int _searchSelectedIndex = 1;

        /// <summary>
        /// 是否显示已退费病人
        /// </summary>
        private int _patShowTypeIndex = 1;

        /// <summary>
        /// Backs GetPatientsProgressIsBusy. It is true from the start of a history load until its
        /// completion handler runs, including when the load fails.
        /// </summary>
        private bool _getPatientsProgressIsBusy = false;

        #endregion
        /// <summary>
        /// DcindexViewModel构造函数
        /// </summary>
        public DcindexViewModel()
        {
            // All wiring happens here, so each instance has its commands and subscriptions before
            // the view binds to it.
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Resets the new-patient alert gate so the first load after construction stays silent.
            _exec = false;
            CommandInit();
            // Subscriptions are registered after the commands because several subscription
            // handlers call command bodies such as PatientAssignmentMouseDoubleClickExecute.
            SubscribeInit();
            _followLoader = new Action(LoadFollowPatient);
            // Finds the outpatient branch of the user's authority tree by ID "A2" or by title. If
            // neither matches, null is passed on to GetListDisplayModule.
            TreeClass<DisplayModule> outpatientModule = UserProfiles.CurrentAuthority.FirstOrDefault(
                u => u.Key.ID == "A2" || u.Key.Title == "门诊就诊");
            // Sorted by MenuId so the module list and the dictionary built from it keep a stable
            // menu order.
            DisplayModuleList = RoleModuleTreeHelper.GetListDisplayModule(outpatientModule == null ? null : outpatientModule.Value.ToList())
                .OrderBy(t => t.MenuId).ToList();
            // 功能菜单（DcindexLayoutContent）：与删除病人后重建的相同，不含门诊模块自身
            DictDisplayModule = DisplayModuleList.Where(IsFunctionMenu)
                .ToDictionary(t => t, t => new ObservableCollection<DisplayImportInfo>());
            // Worker handlers are attached only here. Every later refresh only calls
            // RunWorkerAsync, always behind an IsBusy check, because a BackgroundWorker throws if
            // it is started while busy.
            bwGetTodayPatientList.DoWork += new DoWorkEventHandler(bwGetTodayPatientList_DoWork);
            bwGetTodayPatientList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetTodayPatientList_RunWorkerCompleted);
            bwGetOldPatientList.DoWork += new DoWorkEventHandler(bwGetOldPatientList_DoWork);
            bwGetOldPatientList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetOldPatientList_RunWorkerCompleted);
        }

        /// <summary>
        /// 命令初始化
        /// </summary>
        private void CommandInit()
        {
            LoadCommand = new ViewModelCommand(parameter => LoadExecute(parameter));
            PatientAssignmentMouseDoubleClickCommand = new ViewModelCommand(parameter => PatientAssignmentMouseDoubleClickExecute(parameter));
            UnloadedCommand = new ViewModelCommand(parameter => UnloadedExecute());
            ShearchPatientCommand = new ViewModelCommand(parameter => ShearchPatientExecute(parameter));
            // Bound as a method group, since CollectPatExecute ignores its argument and works only
            // on CurrentPatient.
            CollectPatCommand = new ViewModelCommand(CollectPatExecute);
            VoiceClickCommand = new ViewModelCommand(parameter => VoiceClickExecute(parameter));
            // Any failure while opening the chat window is shown in an error dialog with message
            // and stack trace, so it never escapes into the command binding.
            ChatCommand = new ViewModelCommand(parameter =>
            {
                try
                {
                    OpenChatWindow(parameter);
                }
                catch (Exception ex)
                {
                    Client.Base.BaseForm.FrmShowError.Show("打开窗体出错", ex.Message + "\r\n" + ex.StackTrace, "系统信息");
                }
            });
            DeleteFollowCommand = new ViewModelCommand(parameter => DeleteFollowExecute(parameter));
            CollectionPatientClickCommand = new ViewModelCommand(parameter => CollectionPatientClickExecute(parameter));
            // Typed RelayCommands, because their handlers need the sender TextBox or DatePicker
            // together with the Grid passed as CommandArgument.
            TextBoxFilterTextChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => TextBoxFilterTextChangedExecute(eventInfo));
            SelectedDateChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => SelectedDateChangedExecute(eventInfo));
            // "as" turns any other parameter type into null. SearchOuHosInfo, AddNewOuHosInfo and
            // SearchPatient each begin with a null check, so such calls do nothing.
            SearchOuHosInfoCommand = new ViewModelCommand(obj => SearchOuHosInfo(obj as EventInformation<EventArgs>));
            AddNewOuHosInfoCommand = new ViewModelCommand(obj => AddNewOuHosInfo(obj as EventInformation<EventArgs>));
            SearchRegisterPatientListCommand = new ViewModelCommand(obj => SearchRegisterPatientList(obj));
            // The waiting list's double-click uses the same selection path as the assignment
            // command.
            TodayPatientListDoubleClickCommand = new ViewModelCommand(parameter => PatientAssignmentMouseDoubleClickExecute(parameter));
            // The history list's double-click ignores a null parameter, which can arrive when the
            // click does not land on a row.
            OldPatientListDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                if (parameter == null) return;
                PatientAssignmentMouseDoubleClickExecute(parameter);
            });
            SearchOldRegisterPatientListCommand = new ViewModelCommand(obj => SearchOldRegisterPatientList(obj));
            SearchContactPersonsCommand = new ViewModelCommand(obj => SearchContactPersons(obj));
            SearchPersonsCommand = new ViewModelCommand(obj => SearchPersons(obj));
            SendShortMessageCommand = new ViewModelCommand(obj => SendShortMessageExecute(obj));
            DelectNewPatientCommand = new ViewModelCommand(obj => DelectNewPatientExecute(obj));
            DelectMyPatientCommand = new ViewModelCommand(obj => DelectMyPatientExecute(obj));
            SearchPatientCommand = new ViewModelCommand(obj => SearchPatient(obj as EventInformation<EventArgs>));
            // Non-DisplayModule parameters become null and are ignored by
            // OpenBoundaryClickExecute.
            OpenBoundaryClickCommand = new ViewModelCommand(parameter => OpenBoundaryClickExecute(parameter as DisplayModule));
        }

        /// <summary>
        /// 功能菜单（DcindexLayoutContent）列出的模块：不含每周总结（6842）与门诊模块自身
        /// </summary>
        private static bool IsFunctionMenu(DisplayModule module)
        {
            // Used both when the dictionary is first built in Init and when it is rebuilt after a
            // patient is deleted, so the two sets of keys stay the same.
            return module.MenuId != 6842 && module.EntityName != "AlneDor.Client.OuPatient.DcindexLayoutContent";
        }

        /// <summary>
        /// 消息订阅初始化
        /// </summary>
        private void SubscribeInit()
        {
            // The current patient is dropped before the reload, so a deleted visit cannot stay
            // selected once the new list arrives.
            EventAggregatorInstance.Subscribe<string>(this, "删除就诊记录后刷新门诊列表", str =>
            {
                CurrentPatient = null;
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
            });
            // The doctor id carried by the message is not used; any notification reloads today's
            // list for the signed-in user.
            EventAggregatorInstance.Subscribe<string>(this, "P2P通知刷新--当天病人列表", doctorId =>
            {
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
            });
            // The id is compared with both the visit ID and the PatId, so a match on either one
            // clears the selection.
            EventAggregatorInstance.Subscribe<int>(this, "DcindexViewModel-删除病人", delId =>
            {
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.ID == delId || CurrentPatient.PatId == delId)
                    {
                        CurrentPatient = null;
                    }
                }
            });
            // Reloads both the today list and the history list; each start is skipped if that
            // worker is still running.
            EventAggregatorInstance.Subscribe<string>(this, "DcindexViewModel-刷新病人", str =>
            {
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
                if (!bwGetOldPatientList.IsBusy) bwGetOldPatientList.RunWorkerAsync();
            });
            EventAggregatorInstance.Subscribe<string>(this, "FrmSimplifiedChargeViewModel-RefreshAllPatient", str =>
            {
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
                if (!bwGetOldPatientList.IsBusy) bwGetOldPatientList.RunWorkerAsync();
            });
            // The patient id in the message is not used; the whole today list is reloaded.
            EventAggregatorInstance.Subscribe<string>(this, "BookingViewModel-保存后刷新今日病人列表", patId =>
            {
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
            });
            // Clearing also rebuilds the module dictionary with empty collections, leaving out
            // MenuId 6842 and the 门诊模块 host itself.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", patId =>
            {
                // Rebuilds the module dictionary only when the deleted patient is the current one;
                // otherwise nothing changes.
                if (CurrentPatient != null && CurrentPatient.PatId == patId)
                {
                    CurrentPatient = null;
                    TreeClass<DisplayModule> outpatientModule = UserProfiles.CurrentAuthority.FirstOrDefault(
                        u => u.Key.ID == "A2" || u.Key.Title == "门诊就诊");
                    List<DisplayModule> modules = RoleModuleTreeHelper.GetListDisplayModule(outpatientModule == null ? null : outpatientModule.Value.ToList());
                    var dict = new Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>>();
                    foreach (var module in modules)
                    {
                        if (IsFunctionMenu(module))
                        {
                            dict.Add(module, new ObservableCollection<DisplayImportInfo>());
                        }
                    }
                    // Assigning a new dictionary, rather than clearing the old one, raises the
                    // property change so the menu rebinds with empty collections.
                    DictDisplayModule = dict;
                }
            });
            // Request-reply subscription: a caller that asks with the key "CurrentPatient" gets
            // the current selection back; any other key gets null.
            EventAggregatorInstance.Subscribe<string, uspHisOuPatientQry>(this, "DicindexViewModel-最新当前病人",
                str => str == "CurrentPatient" ? CurrentPatient : null);

            // Messages from the registration view model carry a PatId. A match copies the edited
            // demographic fields onto CurrentPatient, and every message reloads both lists through
            // LoadDate with its default argument.
            IEventAggregator newRegAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(NewRegViewModel));
            newRegAggregator.Subscribe<int>(this, patId =>
            {
                if (CurrentPatient != null && CurrentPatient.PatId == patId)
                {
                    // Reads the patient row again so name, age, comments, mobile and sex match
                    // what registration has just saved.
                    BsPatient patient = DBClientService.GetModelByID<BsPatient>(patId);
                    if (CurrentPatient != null)
                    {
                        CurrentPatient.PatientName = patient.Name;
                        CurrentPatient.Age = patient.Age;
                        CurrentPatient.Comments = patient.Comments;
                        CurrentPatient.Mobile = patient.Mobile;
                        CurrentPatient.Sex = patient.Sex;
                    }
                }
                LoadDate();
            });

            IEventAggregator mainAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(MainViewModel));
            // The main window can push a patient; it goes through the same veto, broadcast and
            // clear sequence as a double-click.
            mainAggregator.Subscribe<uspHisOuPatientQry>(this, keyValue => PatientAssignmentMouseDoubleClickExecute(keyValue));

            IEventAggregator conversationAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmOnlineConversationViewModel));
            // Offline messages count toward an existing contact's unread badge, or add a new
            // contact with one unread message. For example, a second message from the same
            // UserCode raises UnReadCount from 1 to 2.
            conversationAggregator.Subscribe<OfflineMess>(this, keyValue =>
            {
                if (LstLastContactPersons.Any(t => t.UserCode == keyValue.UserCode))
                {
                    LstLastContactPersons.First(t => t.UserCode == keyValue.UserCode).UnReadCount++;
                }
                else
                {
                    LstLastContactPersons.Add(new ChattingPerson
                    {
                        UserCode = keyValue.UserCode,
                        Name = keyValue.Name,
                        UserType = keyValue.degree,
                        Content = keyValue.Content,
                        UnReadCount = 1
                    });
                }
            });

            // Reloads the query row by visit ID after registration tidies the patient record.
            // Non-positive ids are ignored.
            EventAggregatorInstance.Subscribe<int>(this, "NewRegViewModel-整理病人信息表", patId =>
            {
                if (patId > 0 && CurrentPatient != null && CurrentPatient.PatId == patId)
                {
                    CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(CurrentPatient.ID);
                }
            });
            EventAggregatorInstance.Subscribe<int>(this, "诊断业务--清空病人信息", patId =>
            {
                if (CurrentPatient != null && CurrentPatient.PatId == patId)
                {
                    CurrentPatient = null;
                }
            });
            // These two subscriptions assign CurrentPatient directly. They bypass the veto prompt,
            // the broadcast and the module clearing done by
            // PatientAssignmentMouseDoubleClickExecute.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "DcindexViewModel-CurrentPatient", currentPatient =>
            {
                CurrentPatient = currentPatient;
            });
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmInputResultViewModel-当前病人", currentPatient =>
            {
                CurrentPatient = currentPatient;
            });
            // Reloads both lists when the inspection screen asks for it.
            EventAggregatorInstance.Subscribe<string>(this, "FrmTotalInspectionViewModel-今日病人", str =>
            {
                if (!bwGetTodayPatientList.IsBusy) bwGetTodayPatientList.RunWorkerAsync();
                if (!bwGetOldPatientList.IsBusy) bwGetOldPatientList.RunWorkerAsync();
            });
        }

        /// <summary>
        /// Loads recent contacts. The paired completion handler does nothing, so results reach the
        /// view only through the LstLastContactPersons setter.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            GetLstLastContactPersons();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Loads the online doctor list. As with bw, the completion handler is empty and the
        /// property setters carry the result.
        /// </summary>
        private void bw2_DoWork(object sender, DoWorkEventArgs e)
        {
            GetContactPersons();
        }

        private void bw2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// 获取含有C/S在线联系人
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<ChattingPerson> GetLstChattingPerson(List<OfflineMess> list)
        {
            // Maps each OfflineMess to a ChattingPerson; degree becomes UserType and UnReadCount
            // keeps its default. A null list throws in the foreach, and both callers run this
            // inside try blocks.
            var listPerson = new List<ChattingPerson>();

            foreach (var m in list)
            {
                var p = new ChattingPerson();
                p.Content = m.Content;
                p.UserCode = m.UserCode;
                p.Name = m.Name;
                p.UserType = m.degree;

                listPerson.Add(p);
            }

            return listPerson;
        }

        /// <summary>
        /// 获取最近联系人
        /// </summary>
        private void GetLstLastContactPersons()
        {
            try
            {
                // Runs only when the system setting "IsEnableWebInterface" is "1"; otherwise the
                // current contact list is left as it is.
                if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                {
                    var userIf = new WebInterface.UserInterface();
                    // Asks for chats from the last 30 days, counted from server time and sent as a
                    // culture-formatted short date string.
                    var list = userIf.GetChatlist(UserProfiles.ThirdUserCode,
                        DBClientService.GetServerTime().AddDays(-30).ToShortDateString());
                    // Replaces the whole collection. Any exception above is swallowed, so on
                    // failure the previous contacts stay visible.
                    LstLastContactPersons = new AsyncObservableCollection<ChattingPerson>(GetLstChattingPerson(list));

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取在线医生列表
        /// </summary>
        private void GetContactPersons()
        {
            try
            {
                if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                {
                    var userIf = new WebInterface.UserInterface();
                    // Sorted descending by Content, so doctors with the same status text end up
                    // next to each other.
                    var list =
                        userIf.GetOnLineList("doc").OrderByDescending(t => t.Content).ToList();
                    LstPersons = GetLstChattingPerson(list);
                    // Counts entries whose Content contains "在线". For example, 5 doctors with 2
                    // such entries give OnlineCount "2/5". A null Content throws, and the catch
                    // leaves the previous count.
                    var onlineCount = LstPersons.Where(t => t.Content.Contains("在线")).Count();
                    OnlineCount = String.Format("{0}/{1}", onlineCount, LstPersons.Count);

                }
            }
            catch (Exception)
            {
            }
        }

        #region ViewModel属性/命令声明

        /// <summary>
        /// 病人分配双击命令
        /// </summary>
        public ICommand PatientAssignmentMouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// 窗口加载命令
        /// </summary>
        public ICommand LoadCommand { get; private set; }

        /// <summary>
        /// 窗口卸载命令
        /// </summary>
        public ICommand UnloadedCommand { get; private set; }

        /// <summary>
        ///搜索病人命令
        /// </summary>
        public ICommand ShearchPatientCommand { get; private set; }

        /// <summary>
        /// 收藏病人命令
        /// </summary>
        public ICommand CollectPatCommand { get; private set; }

        /// <summary>
        /// 呼叫病人命令
        /// </summary>
        public ICommand VoiceClickCommand { get; private set; }

        /// <summary>
        /// 打开聊天窗口
        /// </summary>
        public ICommand ChatCommand { get; private set; }

        /// <summary>
        /// 删除关注病人命令
        /// </summary>
        public ICommand DeleteFollowCommand { get; private set; }
        /// <summary>
        /// 收藏病人单击命令
        /// </summary>
        public ICommand CollectionPatientClickCommand { get; private set; }

        /// <summary>
        /// 搜索列表文本变更命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> TextBoxFilterTextChangedCommand { get; private set; }

        /// <summary>
        /// 搜索列表日期变更命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> SelectedDateChangedCommand { get; private set; }

        /// <summary>
        /// 历史就诊病人查询命令
        /// </summary>
        public ICommand SearchOuHosInfoCommand { get; set; }

        /// <summary>
        ///调取该病人的历史就诊信息命令
        /// </summary>
        public ICommand AddNewOuHosInfoCommand { get; set; }

        /// <summary>
        /// 顶部快捷查询输入框检索病人列表
        /// </summary>
        public ICommand SearchRegisterPatientListCommand { get; set; }

        /// <summary>
        /// 候诊列表双击选择病人
        /// </summary>
        public ICommand TodayPatientListDoubleClickCommand { get; set; }

        /// <summary>
        /// 历史列表双击选择病人
        /// </summary>
        public ICommand OldPatientListDoubleClickCommand { get; set; }

        /// <summary>
        /// 历史列表顶部快捷查询输入框检索病人列表
        /// </summary>
        public ICommand SearchOldRegisterPatientListCommand { get; set; }

        /// <summary>
        /// 通讯录最近联系人检索命令
        /// </summary>
        public ICommand SearchContactPersonsCommand { get; set; }

        /// <summary>
        /// 通讯录在线医生检索命令
        /// </summary>
        public ICommand SearchPersonsCommand { get; set; }

        /// <summary>
        /// 发送短消息命令
        /// </summary>
        public ICommand SendShortMessageCommand { get; private set; }

        /// <summary>
        /// 删除病人命令
        /// </summary>
        public ICommand DelectNewPatientCommand { get; private set; }

        /// <summary>
        /// 删除病人命令
        /// </summary>
        public ICommand DelectMyPatientCommand { get; private set; }

        /// <summary>
        /// 根据病人ID检索病人
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }

        public ICommand OpenBoundaryClickCommand { get; private set; }

        #endregion

        #region 方法执行体
        /// <summary>
        /// 病人分配双击执行体
        /// </summary>
        private void PatientAssignmentMouseDoubleClickExecute(object parameter)
        {
            // Callback handed to the charge view model. It can put a patient back as
            // CurrentPatient, and a null reply changes nothing.
            Action<uspHisOuPatientQry> showChargeWin = usp =>
            {
                if (usp != null)
                {
                    CurrentPatient = usp;
                }
            };
 
            if (parameter is uspHisOuPatientQry)
            {
                // Reference comparison: selecting the same object again does nothing, but an equal
                // record loaded separately, for example by GetOuPatientQry, still triggers the
                // full switch.
                if (CurrentPatient != parameter as uspHisOuPatientQry)
                {
                    // CurrentPatient is set before the veto message, so the callback can tell
                    // whether the charge screen replaced it.
                    CurrentPatient = parameter as uspHisOuPatientQry;
                    // 诊室 asks first; kept on the old patient (信息未保存, 否), no screen is switched.
                    EventAggregatorInstance.Publish<uspHisOuPatientQry, uspHisOuPatientQry>(CurrentPatient, "FrmChargeinfoViewModel-切换时提示信息", showChargeWin);
                    // If the callback put another patient in place, the switch was refused;
                    // nothing is broadcast and no module is cleared.
                    if (CurrentPatient != parameter)
                        return;

                    // Every screen that follows the current patient receives the new one before
                    // the modules are cleared.
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmChargeinfoViewModel-当前病人");//透传当前病人（为了修复收费界面上个病人显示缓存的问题）
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElectRecordsViewModel-当前病人");
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmPatientAllInfoViewModel-当前病人");
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElereCordViewModel-当前病人");
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmWorkSheetViewModel-当前病人");
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FileUploadingViewModel-刷新客人文件");
                  

                    //检查申请
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmTotalInspectionViewModel-当前病人");
                    //检验申请
                    EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmInputResultViewModel-当前病人");

                    // Only the contents of each module's collection are cleared; the keys and menu
                    // entries stay, so the menu is unchanged while old patient data disappears.
                    if (this.DictDisplayModule != null)
                    {
                        foreach (var key in this.DictDisplayModule)
                        {
                            if (key.Value != null)
                            {
                                key.Value.Clear();
                            }
                        }
                    }
                }
            }
        }
          

        /// <summary>
        /// 病人收藏双击执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void CollectionPatientClickExecute(object parameter)
        {
            // Selecting a favourite makes sure the patient has a visit today before the usual
            // selection runs: it reuses an existing visit or registers a new one.
            if (parameter is uspHisOuPatientQry )
            {
                if (CurrentPatient != parameter as uspHisOuPatientQry)
                {
                    uspHisOuPatientQry usp = parameter as uspHisOuPatientQry;
                    // Server time is used both for today's visit lookup and for the age
                    // calculation, so both agree with the server's date rather than the
                    // workstation clock.
                    DateTime dtServer = DBClientService.GetServerTime();
                    //线判断有没有挂过号，然后提示调取该病人的挂号信息，都没有再挂号
                    List<OuHosInfo> lstOhi = OuPatientBusiness.GetOuHosInfoLstByPatID(usp.PatId, dtServer.Date);
                    // When visits exist today, the first one's ID, doctor, department, time and
                    // type are copied onto the favourite row itself, so the same object carries
                    // them into the selection below.
                    if (lstOhi.Count > 0)
                    {
                        FrmMessageRemind.Show(string.Format("病人（{0}）今天已经挂过号！", usp.PatientName));
                        OuHosInfo ohi = lstOhi[0];
                        usp.ID = ohi.ID;
                        usp.DoctorId = ohi.DoctorId;
                        usp.RegDept = ohi.RegDept;
                        usp.RegTime = ohi.RegTime;
                        usp.RegTypeId = ohi.RegTypeId;
                        usp.PatTypeId = ohi.PatTypeId;
                        usp.PatTypeName = ohi.PatTypeName;
                    }
                    else
                    {
                        //先算年龄
                        CalBirthday cb = new CalBirthday(usp.BirthDate, dtServer);
                        // The new visit takes doctor, department and registration type from the
                        // signed-in user's profile. MzRegNo comes from the sequence service, and
                        // RegTime is the server date with no time of day.
                        OuHosInfo OHi = new OuHosInfo
                        {
                            AgeString = cb.AgeString,
                            Age = cb.Age,
                            AgeDay = cb.Days,
                            BookingPurpose = usp.BookingPurpose,
                            BookingTel = usp.Mobile,
                            CardNo = usp.CardNo,
                            Comments = usp.Comments,
                            DoctorId = UserProfiles.DoctorID,
                            IsPreReg = false,
                            MedicareNo = usp.MedicareNo,
                            MzRegNo = CommonServices.GetSequenceNum(EnumSequenceNumType.MzRegNo).ToString(),
                            Name = usp.PatientName,
                            OperId = UserProfiles.UserID,
                            OperTime = dtServer,
                            PatId = usp.PatId,
                            PatTypeId = usp.PatTypeId,
                            PatTypeName = usp.PatTypeName,
                            RegDept = UserProfiles.LocationID,//挂号科室
                            RegTime = dtServer.Date,//挂号日期
                            Sex = usp.Sex,
                            TimeSpanId = Utils.GetTimeSpanID(dtServer),
                            RegTypeId = UserProfiles.RegTypeID
                        };

                        // Add returns the new key. A value of 0 or less shows no success message,
                        // but the selection below still runs with that ID.
                        usp.ID = DBClientService.Add<OuHosInfo>(OHi);
                        if (usp.ID > 0)
                        {
                            FrmMessageRemind.Show(string.Format("病人（{0}）挂号成功！", OHi.Name));
                        }
                    }
                    PatientAssignmentMouseDoubleClickExecute(usp);
                }
            }
        }

        /// <summary>
        /// 加载窗体方法执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void LoadExecute(object parameter)
        {
            // Full load: followed patients, today list and history list.
            LoadDate();
            _followLoader.BeginInvoke(null, _followLoader);

            // A fresh timer is created on each load, after UnloadedExecute has stopped the
            // previous one.
            _loadPatientInfoTimer = new DispatcherTimer();
            _loadPatientInfoTimer.Tick += new EventHandler(loadPatientInfoTimer_Tick);
            // _timerInterval is 60, so every minute the tick handler calls LoadDate(true), which
            // refreshes followed patients and today's list but leaves history alone.
            _loadPatientInfoTimer.Interval = TimeSpan.FromSeconds(_timerInterval);
            //启动定时器
            _loadPatientInfoTimer.Start();

            if (DisplayModuleList.Count > 0)
            {
                // Find returns null when no module has ID "B10"; LayoutDisplayContent then keeps
                // its previous content.
                DisplayModule loadModule = DisplayModuleList.Find(t => t.ID == "B10");//默认显示同事圈
                if (loadModule != null)
                {
                    LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement(loadModule.EntityName);//根据名称加载程序集
                }
            }
        }

        /// <summary>
        /// 卸载窗体方法执行体
        /// </summary>
        private void UnloadedExecute()
        {
            // Stopping the timers on unload keeps the periodic reload from running while the
            // screen is not shown; the next load creates a new timer.
            if (_loadPatientInfoTimer != null && _loadPatientInfoTimer.IsEnabled)
            {
                _loadPatientInfoTimer.Stop();
            }
            if (_loadPatientInfoTimer2 != null && _loadPatientInfoTimer2.IsEnabled)
            {
                _loadPatientInfoTimer2.Stop();
            }
        }

        /// <summary>
        /// 搜索病人方法执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void ShearchPatientExecute(object parameter)
        {
            if (parameter != null)
            {
               
                // The parameter text names the tab. Each list tab filters its "All" source into
                // the displayed list, and an empty search text restores the full source. Unknown
                // names do nothing.
                switch (parameter.ToString())
                {
                    case "候诊病人":
                        if (ListIdWaitPatientAll != null)
                        {
                            if (!string.IsNullOrWhiteSpace(SharchWaitPatientName))
                            {
                                // The search text is lower-cased for the code prefixes only; the
                                // name match is a case-sensitive Contains. For example, "zs"
                                // matches PyCode "zsan", and a row whose PyCode and WbCode are
                                // null can still match by name.
                                ListIdWaitPatient = ListIdWaitPatientAll.FindAll(
                            t => ((t.HosInfo.PyCode != null && t.HosInfo.PyCode.StartsWith(SharchWaitPatientName.ToLower()))
                            || (t.HosInfo.WbCode != null && t.HosInfo.WbCode.StartsWith(SharchWaitPatientName.ToLower())))
                            || t.HosInfo.PatientName.Contains(SharchWaitPatientName));
                            }
                            else
                            {
                                ListIdWaitPatient = ListIdWaitPatientAll;
                            }
                        }
                        break;
                    case "已诊病人":
                        if (ListIdCompletePatientAll != null)
                        {
                            if (!string.IsNullOrWhiteSpace(SharchCompletePatientName))
                            {
                                ListIdCompletePatient = ListIdCompletePatientAll.FindAll(
                            t => ((t.HosInfo.PyCode != null && t.HosInfo.PyCode.StartsWith(SharchCompletePatientName.ToLower()))
                            || (t.HosInfo.WbCode != null && t.HosInfo.WbCode.StartsWith(SharchCompletePatientName.ToLower())))
                            || t.HosInfo.PatientName.Contains(SharchCompletePatientName));
                            }
                            else
                            {
                                ListIdCompletePatient = ListIdCompletePatientAll;
                            }
                        }
                        break;
                    case "预约病人":
                        if (ListIdBookPatientAll != null)
                        {
                            if (!string.IsNullOrWhiteSpace(SharchBookPatientName))
                            {
                                ListIdBookPatient = ListIdBookPatientAll.FindAll(
                            t => ((t.HosInfo.PyCode != null && t.HosInfo.PyCode.StartsWith(SharchBookPatientName.ToLower()))
                            || (t.HosInfo.WbCode != null && t.HosInfo.WbCode.StartsWith(SharchBookPatientName.ToLower())))
                            || t.HosInfo.PatientName.Contains(SharchBookPatientName));
                            }
                            else
                            {
                                ListIdBookPatient = ListIdBookPatientAll;
                            }
                        }
                        break;
                    case "收藏病人":
                        if (!string.IsNullOrWhiteSpace(SharchCollectionPatientName))
                        {
                            // The favourites search queries the server by name instead of
                            // filtering a cache, and disables the second timer while the search
                            // text is present.
                            _loadPatientInfoTimer2.IsEnabled = false;
                            LstCollectionPatient = AppendId2List(OuCharge.GetPatientByName(SharchCollectionPatientName));
                        }
                        else
                        {
                            _loadPatientInfoTimer2.IsEnabled = true;
                            LstCollectionPatient = LstCollectionPatientAll;
                        }
                        break;
                    case "所有状态病人":
                        if (LstAllPatientAll != null)
                        {
                            if (!string.IsNullOrWhiteSpace(SearchAllPatientName))
                            {
                                // The "all states" tab matches only by name substring, with no
                                // code prefix matching.
                                LstAllPatient = LstAllPatientAll.FindAll(
                            t => t.HosInfo.PatientName.Contains(SearchAllPatientName));
                            }
                            else
                            {
                                LstAllPatient = LstAllPatientAll;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 收藏病人方法执行体
        /// </summary>
        /// <param name="args"></param>
        private void CollectPatExecute(Object args)
        {
            if (CurrentPatient != null)
            {

                // A DoctorID of 0 means the user has no doctor identity, and favourites are stored
                // per doctor, so the action stops here.
                if (UserProfiles.DoctorID == 0)
                {
                    FrmMessageRemind.Show("您不是医生不能收藏病人！");
                    return;
                }
                CollectPat cp = new CollectPat
                {
                    CardNo = CurrentPatient.CardNo,
                    Name = CurrentPatient.PatientName,
                    Sex = CurrentPatient.Sex,
                    Age = CurrentPatient.AgeString,
                    PatType = CurrentPatient.PatTypeName,
                    DoctorID = UserProfiles.DoctorID,
                    PatID = CurrentPatient.PatId,
                    LastSeeTime = CurrentPatient.RegTime,
                    Mark = string.Empty,
                    Operation = string.Empty,
                    LastUpdateTime = DBClientService.GetServerTime()
                };
                // One favourite per PatID and DoctorID pair; an existing row blocks a duplicate.
                CollectPat isCollectPat = DBClientService.Get<CollectPat>("PatID=@0 and DoctorID=@1", cp.PatID, cp.DoctorID);
                if (isCollectPat == null)
                {
                    DBClientService.Add<CollectPat>(cp);
                    FrmMessageRemind.Show(string.Format("成功收藏病人：{0}", cp.Name));
                }
                else
                {
                    FrmMessageRemind.Show("不能重复收藏！");
                }

            }
            else FrmMessageRemind.Show("没有可收藏的病人");
        }


        /// <summary>
        /// 呼叫病人点击
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is uspHisOuPatientQry)
                {
                    try
                    {
                        var dpo = parameter as uspHisOuPatientQry;
                        // The call is published before the database write and again after a
                        // successful update, so listeners hear of the call even when the visit row
                        // is not found.
                        EventAggregatorInstance.Publish<int>(dpo.ID, "删除被叫号病人");

                        OuHosInfo ohos = DBClientService.GetModelByID<OuHosInfo>(dpo.ID);
                        if (ohos != null)
                        {
                            // Marks the visit as voice-called on the OuHosInfo row.
                            ohos.IsVoice = true;
                            DBClientService.Update(ohos);
                            EventAggregatorInstance.Publish<int>(dpo.ID, "删除被叫号病人");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the localized file-in-use exception gets a message; every other
                        // exception is swallowed without feedback.
                        if (ex.Message.Contains("因此该进程无法访问此文件"))
                        {
                            FrmMessageRemind.Show("系统反应不了，请慢点");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 打开聊天窗口
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool OpenChatWindow(Object parameter)
        {
            // A null parameter opens nothing; a non-ChattingPerson parameter skips the unread
            // reset but still opens the window.
            if (parameter == null)
            {
                return false;
            }

            if (parameter is ChattingPerson)
            {
                var p = (ChattingPerson) parameter;
                // Choosing yourself counts as handled: it returns true without opening a window.
                if (p.UserCode==UserProfiles.ThirdUserCode)
                {
                    return true;
                }
                // Clears the unread badge before handing the contact to the conversation window.
                p.UnReadCount = 0;
                //已关闭的聊天窗口会重新侦听事件
                _selfEventAggregator.Publish<ChattingPerson>(p, typeof (FrmOnlineConversationViewModel));
            }

            return OpenSingleWindow("AlneDor.MainWindow.FrmOnlineConversation");


        }

        /// <summary>
        /// 处置打开已有窗口
        /// </summary>
        /// <param name="winName"></param>
        /// <returns></returns>
        private bool OpenSingleWindow(String winName)
        {
            // Scans open windows by comparing each ToString() with winName. A match is only raised
            // to Topmost, so at most one conversation window is created. The method returns true
            // in both cases.
            bool isNewWindow = true;
            foreach (Window win in Application.Current.Windows)
            {
                if (win.ToString() == winName)
                {
                    isNewWindow = false;
                    win.Topmost = true;
                    break;
                }
            }

            if (isNewWindow)
            {
                var fe = RoleModuleTreeHelper.SelectFrameworkElement(winName);
                (fe as Window).Show();
                (fe as Window).Topmost = true;

            }
            return true;
        }

        /// <summary>
        /// 删除关注病人
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteFollowExecute(object parameter)
        {
            // The selection must also be an IList, because its Count is read through that cast
            // before anything is deleted.
            if (parameter is System.Collections.IEnumerable)
            {
                System.Collections.IEnumerable list = parameter as System.Collections.IEnumerable;
                if (((System.Collections.IList)list).Count == 0)
                {
                    FrmMessageRemind.Show("请至少选择一条记录！");
                    return;
                }
                if (FrmMessageBox.ShowDialog("确定要删除？", "系统提示") == true)
                {
                    List<FollowPatient> delLst = new List<FollowPatient>();
                    // Items that are not FollowPatient are skipped. The others are flagged deleted
                    // and modified, then saved together in one Save call.
                    foreach (var item in list)
                    {
                        if (item is FollowPatient)
                        {
                            FollowPatient follow = (FollowPatient)item;
                            follow.IsDeleted = true;
                            follow.IsModify = true;
                            delLst.Add(follow);
                        }
                    }
                    if (!DBClientService.Save(delLst, true))
                    {
                        FrmMessageRemind.Show("删除失败！");
                        return;
                    }
                    else
                    {
                        // After a successful save the followed-patient list is reloaded in the
                        // background, so NotifyCount follows the new count.
                        _followLoader.BeginInvoke(null, _followLoader);
                        return;
                    }
                }
            }
        }



        /// <summary>
        /// 搜索列表文本变更执行体
        /// </summary>
        /// <param name="eventInfo"></param>
        private void TextBoxFilterTextChangedExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (eventInfo != null)
            {
                // The CommandArgument must be the layout Grid containing the radio buttons
                // "patientListRB1" and "patientListRB2"; both are found by name.
                TextBox txt = eventInfo.Sender as TextBox;
                Grid rootLayout = eventInfo.CommandArgument as Grid;
                RadioButton rb1 = rootLayout.FindName("patientListRB1") as RadioButton;
                RadioButton rb2 = rootLayout.FindName("patientListRB2") as RadioButton;
                if (txt.Text.Trim() != string.Empty)
                {
                    // Both result lists start empty rather than null, so the Count checks below
                    // work even when a source list is missing.
                    List<IdOuHosInfo> lstCompelete = new List<IdOuHosInfo>();
                    List<IdOuHosInfo> lstWait = new List<IdOuHosInfo>();
                    if (ListIdCompletePatientAll != null)
                    {
                        lstCompelete = ListIdCompletePatientAll.FindAll(
                            t => t.HosInfo.PatientName.Contains(txt.Text.Trim())
                                || (t.HosInfo.PyCode != null && t.HosInfo.PyCode.StartsWith(txt.Text.Trim().ToLower()))
                                || (t.HosInfo.WbCode != null && t.HosInfo.WbCode.StartsWith(txt.Text.Trim().ToLower())));

                    }
                    ListIdCompletePatient = lstCompelete;
                    if (ListIdWaitPatientAll != null)
                    {
                        lstWait = ListIdWaitPatientAll.FindAll(
                            t => t.HosInfo.PatientName.Contains(txt.Text.Trim())
                                || (t.HosInfo.PyCode != null && t.HosInfo.PyCode.StartsWith(txt.Text.Trim().ToLower()))
                                || (t.HosInfo.WbCode != null && t.HosInfo.WbCode.StartsWith(txt.Text.Trim().ToLower())));

                    }
                    ListIdWaitPatient = lstWait;
                    // A radio button with matches gets its own GroupName, so WPF's
                    // one-checked-per-group rule does not uncheck the other, and both tabs can
                    // show results at once.
                    if (ListIdCompletePatient.Count > 0)
                    {
                        rb2.GroupName = "patientListRB2";
                        rb2.IsChecked = true;
                    }
                    else rb2.IsChecked = false;
                    if (ListIdWaitPatient.Count > 0)
                    {
                        rb1.GroupName = "patientListRB1";
                        rb1.IsChecked = true;
                    }
                    else rb1.IsChecked = false;
                    // The periodic reload is paused while a filter text is present and enabled
                    // again when the text is cleared.
                    _loadPatientInfoTimer.IsEnabled = false;//暂时没有后台加载
                }
                else
                {
                    // Clearing the text puts both radio buttons back in one shared group and
                    // restores the unfiltered sources.
                    rb1.GroupName = "patientListRB";
                    rb2.GroupName = "patientListRB";
                    ListIdCompletePatient = ListIdCompletePatientAll;
                    ListIdWaitPatient = ListIdWaitPatientAll;
                    rb1.IsChecked = false;
                    _loadPatientInfoTimer.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 搜索列表日期变更执行体
        /// </summary>
        /// <param name="eventInfo"></param>
        private void SelectedDateChangedExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (eventInfo != null)
            {
                Object sender = eventInfo.Sender;
                Grid rootLayout = eventInfo.CommandArgument as Grid;
                // The sender's text is parsed with DateTime.Parse in the current culture, which
                // throws if the text is not a date.
                DateTime dt = DateTime.Parse(sender.ToString());
                // Today is checked against the local clock and goes back to the timed live reload;
                // any other date turns the timer off and loads that day directly.
                if (dt.Date == DateTime.Now.Date)
                {//当天

                    _loadPatientInfoTimer.IsEnabled = true;
                    LoadDate();
                }
                else
                {
                    _loadPatientInfoTimer.IsEnabled = false;//暂时没有后台加载
                    TextBox txt = rootLayout.FindName("txtShearch") as TextBox;
                    //待诊就诊记录
                    List<IdOuHosInfo> ListIdWP, ListIdCP;
                    // Each list covers the half-open day range from dt.Date to the next midnight;
                    // the boolean selects completed or waiting visits. AppendId2List returns null
                    // for an empty day, so both the displayed and the source list can become null.
                    ListIdWaitPatient = ListIdWP = AppendId2List(OuClinicDiagnosis.GetRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, false, false, dt.Date, dt.AddDays(1).Date));
                    ListIdWaitPatientAll = ListIdWP;
                    //已诊病人
                    ListIdCompletePatient = ListIdCP = AppendId2List(OuClinicDiagnosis.GetRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, true, false, dt.Date, dt.AddDays(1).Date));
                    ListIdCompletePatientAll = ListIdCP;

                    // If a filter text is already typed, it is applied again to the new day's
                    // lists by calling the text-changed handler with a synthetic event.
                    if (txt.Text.Trim() != string.Empty)
                    {
                        EventInformation<RoutedEventArgs> par = new EventInformation<RoutedEventArgs>();
                        par.Sender = txt;
                        par.CommandArgument = rootLayout;
                        TextBoxFilterTextChangedExecute(par);
                    }

                }
            }
        }

        /// <summary>
        /// 打开模块界面
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenBoundaryClickExecute(DisplayModule parameter)
        {
            if (parameter == null) return;
            // Modules without an Instance are ignored.
            if (parameter.Instance == null) return;
            DisplayModule module = parameter;
            // Rewrites EntityName on the module object itself, so later lookups of this module
            // also use "FrmElectRecords".
            if (module.EntityName == "FrmElereCord")
            {
                module.EntityName = "FrmElectRecords";
            }
            FrameworkElement element = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName);
            if (element != null)
            {
                // The opened view's view model receives the module's MenuId and HelpAddress.
                if (element.DataContext is ViewModelBase)
                {
                    (element.DataContext as ViewModelBase).MenuId = module.MenuId;
                    (element.DataContext as ViewModelBase).HelpAddress = module.HelpAddress;
                }
                LayoutDisplayContent = element;
                // The sidebar collapses while a module is shown and expands again when that
                // element unloads. A new Unloaded handler is attached each time the element is
                // opened.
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
       

        #region 查找历史病人信息
        /// <summary>
        /// 今日病人顶部快捷查询
        /// </summary>
        /// <param name="obj"></param>
        private void SearchRegisterPatientList(Object obj)
        {
            // A null text does nothing. An empty or whitespace text reloads today's list from the
            // server; anything else filters the last loaded cache without a server query.
            if (obj == null) return;
            //快捷搜索
            string condition = obj.ToString().Trim();
            if (condition == string.Empty)
            {
                if (!bwGetTodayPatientList.IsBusy)
                {
                    bwGetTodayPatientList.RunWorkerAsync();//增加异步加载当天病人
                }
            }
            else
            {
                //暂时没有执行后台条件查询，选择查询缓存
                LstOuHosPatient = _LstHisOuPatientQry.FindAll(
                    hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                       || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                       || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                       || (hos.PatientName != null && hos.PatientName.StartsWith(condition))
                       || (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                        );
                // Index 1 hides rows with PatientStatus 4 or that are charged. For example, the
                // cache rows (status 4), (charged) and (status 1, not charged) leave only the
                // third.
                if(PatShowTypeIndex==1)//不显示已就诊或已收费的记录
                {
                    LstOuHosPatient = LstOuHosPatient.FindAll(t => t.PatientStatus != 4 && !t.IsCharge);
                }
                // The filtered rows are sorted the same way as a full load before display.
                LstOuHosPatient = TodayPatientSort(LstOuHosPatient);
                _exec = false;//暂停感知

            }
        }

        /// <summary>
        /// 历史顶部快捷查询
        /// </summary>
        /// <param name="obj"></param>
        private void SearchOldRegisterPatientList(Object obj)
        {
            // An empty condition reloads the current range without a search text, so completion
            // shows the whole cache.
            if (obj == null) return;
            //快捷搜索
            string condition = obj.ToString().Trim();
            if (condition == "")
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();//重新异步加载病人
                }
            }

            else
            {
                //暂时没有执行后台条件查询，选择查询缓存
                if (SearchSelectedIndex == 1)
                {
                    // While the week cache is empty, the worker is started with the condition as
                    // its argument; the completion handler reads it back from e.Result and filters
                    // the freshly loaded rows. If the worker is busy the search is dropped.
                    if (!(_LstOneWeekOldHisOuPatientQry.Count > 0))
                    {
                        if (!bwGetOldPatientList.IsBusy)
                        {
                            bwGetOldPatientList.RunWorkerAsync(condition);
                        } //快捷搜索
                    }
                    else
                    {
                        // Matches lower-cased PyCode or WbCode prefixes, or raw prefixes of
                        // CardNo, PatientName or Mobile.
                        LstOldOuHosPatient = _LstOneWeekOldHisOuPatientQry.FindAll(
                        hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                           || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                           || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                            || hos.PatientName.StartsWith(condition)
                           || (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                           );
                    }
                }
                else if (SearchSelectedIndex == 2)
                {
                    if (!(_LstOneMonthOldHisOuPatientQry.Count > 0))
                    {
                        if (!bwGetOldPatientList.IsBusy)
                        {
                            bwGetOldPatientList.RunWorkerAsync(condition);
                        }
                    }
                    else
                    {
                        LstOldOuHosPatient = _LstOneMonthOldHisOuPatientQry.FindAll(
                        hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                           || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                           || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                           || hos.PatientName.StartsWith(condition)
                           || (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                           );
                    }
                }


            }


        }

        /// <summary>
        /// 通讯录 最近联系人检索
        /// </summary>
        /// <param name="obj"></param>
        private void SearchContactPersons(Object obj)
        {
            if (obj == null) return;
            //快捷搜索
            string condition = obj.ToString().Trim();
            if (condition != string.Empty)
            {
                // Filters the live collection in place by name prefix, so a later search only sees
                // what this one left; an empty search reloads from the web interface.
                var queryList = LstLastContactPersons.Where(t => t.Name.StartsWith(condition)).ToList();
                LstLastContactPersons.Clear();
                foreach (var t in queryList)
                {
                    LstLastContactPersons.Add(t);
                }
            }
            else
            {
                GetLstLastContactPersons();
            }
        }

        /// <summary>
        /// 通讯录 在线医生
        /// </summary>
        /// <param name="obj"></param>
        private void SearchPersons(Object obj)
        {
            if (obj == null) return;
            //快捷搜索
            string condition = obj.ToString().Trim();
            if (condition == string.Empty)
            {
                GetContactPersons();
            }
            else
            {
                // Same narrowing as the contact search, but done by assigning a filtered copy.
                LstPersons = LstPersons.FindAll(
                    t =>t.Name.StartsWith(condition)
                    );

            }
        }
        #endregion
        #endregion

        #region Loading数据体
   
        /// <summary>
        /// 异步后台加载当天病人信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetTodayPatientList_DoWork(Object sender, DoWorkEventArgs e)
        {
            DateTime dtNow = DBClientService.GetServerTime();
            List<uspHisOuPatientQry> oldLst = LstOuHosPatient.FindAll(
                t => t.DiagnDept > 0).ToList();
            #region 查询病人信息
            // The account named "超级管理员" loads the whole current location with doctor 0 and an
            // empty user name.
            if (UserProfiles.UserName == "超级管理员")
            {
                //默认查询当前科室
                _LstHisOuPatientQry = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0,
                    Global.CanSeeIllness,"");
                
            }
            else
            {
                // Users with a DoctorID, or whose role id string is exactly "2", are limited to
                // their own doctor id; everyone else gets doctor 0 together with their user name.
                if (UserProfiles.DoctorID > 0 || UserProfiles.UserRoleIDs == "2")
                {
                    _LstHisOuPatientQry = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, Global.CanSeeIllness, UserProfiles.UserName);
                }
                else
                {
                    _LstHisOuPatientQry = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0,
                       Global.CanSeeIllness, UserProfiles.UserName);
                }
            }
            if (PatShowTypeIndex == 1)//不显示已就诊或已收费的记录
            {
                _LstHisOuPatientQry = _LstHisOuPatientQry.FindAll(t => t.PatientStatus != 4 && !t.IsCharge);
            }
            // Alerts are considered only when the new result has more rows than the list on screen
            // and the gate allows it.
            if (LstOuHosPatient.Count < _LstHisOuPatientQry.Count)
            {
                if (_exec)
                {
                    // When nothing was displayed before, each uncharged, unseen patient gets a
                    // pop-up and a sound, one per row.
                    if (LstOuHosPatient.Count == 0)
                    {
                        var list = _LstHisOuPatientQry.Where(t => !t.IsCharge && t.PatientStatus != 4);
                        foreach (var item in list)
                        {
                            string str = "病人：";
                            string itemName = OuClinicDiagnosis.GetNewPatientItemName(item.ID);
                            str = str + item.PatientName + "\n项目：" + itemName;
                            //提示框
                            Client.Base.BaseForm.FrmRemindShow.PatientRemindShow(str, "您有新的病人！");
                            MediaRemindPlay();
                        }
                    }
                    else
                    {
                        // Otherwise a new row whose ID is not found in the displayed list triggers
                        // an alert. For example, displayed IDs {5, 7} and new IDs {5, 7, 9}: the
                        // inner loop for 9 reaches j + 1 == 2 without a match and alerts once.
                        List<uspHisOuPatientQry> newLst = _LstHisOuPatientQry.FindAll(
                            t => !t.IsCharge && t.PatientStatus != 4);
                        for (var i = 0; i < newLst.Count; i++)
                        {
                            for (var j = 0; j < LstOuHosPatient.Count; j++)
                            {
                                if (newLst[i].ID == LstOuHosPatient[j].ID)
                                {
                                    //是旧病人
                                    break;
                                }
                                else if (j + 1 == LstOuHosPatient.Count)
                                {
                                    string str = "病人：";
                                    string itemName = OuClinicDiagnosis.GetNewPatientItemName(newLst[i].ID);
                                    str = str + newLst[i].PatientName + "\n项目：" + itemName;
                                    //提示框
                                    Client.Base.BaseForm.FrmRemindShow.PatientRemindShow(str, "您有新的病人！");
                                    MediaRemindPlay();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Opens the alert gate for later loads.
            _exec = true;
            #endregion

        }

        /// <summary>
        /// 异步后台加载所有历史病人信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetOldPatientList_DoWork(Object sender, DoWorkEventArgs e)
        {

            DateTime serverDateNow = DBClientService.GetServerTime();
            // Set at the start of the history load and cleared in the completion handler, which
            // runs even after an error.
            GetPatientsProgressIsBusy = true;
            // Ranges are counted back from the server date; the 7-day range, for example, runs
            // from seven days before today's server date up to today's server date.
            DateTime dtStart = serverDateNow.AddDays(-1).Date;
            DateTime dtEnd = serverDateNow.Date;
            switch (SearchSelectedIndex)
            {
                case 0://全部
                    dtStart = DateTime.MinValue;
                    break;
                case 1://7天
                    // The start and dtEnd both use the server date.
                    dtStart = serverDateNow.AddDays(-7).Date;
                    if (Global.CanSeeIllness)//查看敏感信息
                    {
                        _LstOneWeekOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(dtStart, dtEnd, UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName);
                       
                    }
                    else
                    {
                        // Without permission to see sensitive records, rows marked IsHideIllness
                        // are removed after the query.
                        _LstOneWeekOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(dtStart, dtEnd, UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName).Where(t => !t.IsHideIllness).ToList();
                    }
                    break;

                case 2://31天-1个月
                    dtStart = serverDateNow.AddDays(-31).Date;
                    if (Global.CanSeeIllness)//查看敏感信息
                    {
                        _LstOneMonthOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(dtStart, dtEnd, UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName);

                    }
                    else
                    {
                        _LstOneMonthOldHisOuPatientQry = OuClinicDiagnosis.SearchOuPatientQryByDate(dtStart, dtEnd, UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName).Where(t => !t.IsHideIllness).ToList();
                    }


                    break;

                case 3://93天-3个月
                    dtStart = DateTime.Now.AddDays(-93).Date;
                    break;

                case 4://一年
                    dtStart = DateTime.Now.AddDays(-365).Date;
                    break;
            }
            // Passes the optional search text through to RunWorkerCompleted, where it filters the
            // freshly loaded cache.
            e.Result = e.Argument;
        }

        /// <summary>
        /// 异步后台加载当天病人完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetTodayPatientList_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if ((e.Error == null) && (!e.Cancelled))
            {
                //排序
                LstOuHosPatient = TodayPatientSort(_LstHisOuPatientQry);
                if (LstOuHosPatient != null && LstOuHosPatient.Count > 0)
                {
                    // When nothing is selected, a null patient is published to each dependent
                    // screen so that none keeps showing an earlier patient.
                    if (CurrentPatient == null)
                    {
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmChargeinfoViewModel-当前病人");//透传当前病人（为了修复收费界面上个病人显示缓存的问题）
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElectRecordsViewModel-当前病人");
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmPatientAllInfoViewModel-当前病人");
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmElereCordViewModel-当前病人");
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmWorkSheetViewModel-当前病人");
                       
                        //费用查询
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmChargeinfoViewModel-当前病人");
                        //检查申请
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmTotalInspectionViewModel-当前病人");
                        //检验申请
                        EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "FrmInputResultViewModel-当前病人");
                    }
                    // Rows with BookedPatientStatus 2 are published on each non-empty load, so the
                    // listener receives the current set every minute.
                    var outOfTimePatientList =
                        LstOuHosPatient.FindAll(t => t.BookedPatientStatus == 2);//超时预约病人列表，用于发送超时消息
                    //publish超时病人LIST
                    EventAggregatorInstance.Publish<List<uspHisOuPatientQry>>(outOfTimePatientList, "TodayPatient-OutOfTime");
                }
            }
        }

        /// <summary>
        /// 异步后台加载历史病人完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetOldPatientList_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if ((e.Error == null) && (!e.Cancelled))
            {
                // The braces are omitted: the first else pairs with the e.Result check, and the
                // second else pairs with the index 1 test. Index 1 uses the week cache, index 2
                // the month cache, and any other index leaves the list unchanged.
                if (SearchSelectedIndex == 1)
                    if (e.Result != null)
                    {

                        string condition = e.Result.ToString().Trim();
                        LstOldOuHosPatient = _LstOneWeekOldHisOuPatientQry.FindAll(
                            hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                                || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                                || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                                 || hos.PatientName.StartsWith(condition)
                                || (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                                );
                    }
                    else
                        LstOldOuHosPatient = _LstOneWeekOldHisOuPatientQry;

                else
                    if (SearchSelectedIndex == 2)
                        if (e.Result != null)
                        {
                            string condition = e.Result.ToString().Trim();
                            LstOldOuHosPatient = _LstOneMonthOldHisOuPatientQry.FindAll(
                                                hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                                                   || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                            || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                                                       || hos.PatientName.StartsWith(condition)
                                                   || (hos.Mobile != null && hos.Mobile.StartsWith(condition))
                                                   );
                        }
                        else LstOldOuHosPatient = _LstOneMonthOldHisOuPatientQry;
            }
            GetPatientsProgressIsBusy = false;
        }
        /// <summary>
        /// Passing true skips the history reload; only the timer tick passes true.
        /// </summary>
        private void LoadDate(bool notRefreshOldPatient = false)
        {
            if (_followLoader != null)
            {
                _followLoader.BeginInvoke(null, _followLoader);//异步加载关注病人
            }
            if (!bwGetTodayPatientList.IsBusy)
            {
                bwGetTodayPatientList.RunWorkerAsync();//增加异步加载当天病人
            }
            if (!notRefreshOldPatient)//不需要刷新历史病人
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();
                }
            }
        }
        #region 更新病人列表
        /// <summary>
        /// Tick handler: followed patients and today's list only.
        /// </summary>
        void loadPatientInfoTimer_Tick(object sender, EventArgs e)
        {
            LoadDate(true);
        }
        #endregion

        #region IdOuHosInfo操作

        /// <summary>
        /// 对数据添加序列标识
        /// </summary>
        /// <param name="listOuHosInfo">需要添加序列标识的数据集合</param>
        /// <returns>添加序列标识后的集合</returns>
        private List<IdOuHosInfo> AppendId2List(List<uspHisOuPatientQry> listOuHosInfo)
        {
            // An empty or null input returns null rather than an empty list, so callers and
            // bindings must accept null.
            if ((listOuHosInfo == null) || (listOuHosInfo.Count <= 0)) return null;

            List<IdOuHosInfo> list = new List<IdOuHosInfo>();

            // IDs are 1-based with at least two digits: three rows become "01", "02", "03", and
            // the hundredth becomes "100".
            for (int i = 1; i <= listOuHosInfo.Count; i++)
                list.Add(new IdOuHosInfo { ID = i.ToString("00"), HosInfo = listOuHosInfo[i-1] });

            return list;
        }

        #endregion
        #endregion

        /// <summary>
        /// 获取关注病人数据
        /// </summary>
        private void LoadFollowPatient()
        {
            // Runs on a thread-pool thread through _followLoader; the filtered result replaces the
            // whole list, which also updates NotifyCount.
            if (Global.CanSeeIllness)//查看敏感信息
            {
                LstFollowPatient = OuClinicDiagnosis.GetNoFollowPatientList(UserProfiles.DoctorID);
            }
            else
            {
                LstFollowPatient =
                    OuClinicDiagnosis.GetNoFollowPatientList(UserProfiles.DoctorID)
                        .Where(t => !t.IsHideIllness)
                        .ToList();
            }
            
            // The follow-type choices are read from the enum named by this string.
            LstFollowType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowType");
        }
        private void SearchOuHosInfo(EventInformation<System.EventArgs> eventInformation)//历史病人查询
        {
            if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                RoutedPropertyChangedEventArgs<int> eventInfo =
                    eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                // The value arrives through a RoutedPropertyChangedEventArgs<int> and is passed to
                // GetOuPatientQry, the same call this class makes with CurrentPatient.ID.
                int PatHosId=  eventInfo.NewValue;//病人ID
                uspHisOuPatientQry OuPaw = OuClinicDiagnosis.GetOuPatientQry(PatHosId);
                if (OuPaw == null) return;
                //提示
                bool? flg =
                    FrmMessageBox.ShowDialog(string.Format("您确定要调阅病人【{0}】" + Environment.NewLine + "【{1}】的就诊信息吗？",
                        OuPaw.PatientName,OuPaw.RegTime.ToString("yyyy-MM-dd")), "系统提示");
                // Only an explicit yes continues; a closed dialog returns false or null.
                if (flg == true)
                {
                    //执行病人调阅事件
                    PatientAssignmentMouseDoubleClickExecute(OuPaw);
                }
            }
        }


        /// <summary>
        /// 调取该病人的历史就诊信息，将病人的历史值班信息调出
        /// </summary>
        /// <param name="eventInformation"></param>
        private void AddNewOuHosInfo(EventInformation<System.EventArgs> eventInformation)
        {
            // Same lookup as SearchOuHosInfo but without the confirmation dialog.
            if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                RoutedPropertyChangedEventArgs<int> eventInfo =
                    eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int patHosId = eventInfo.NewValue;

                uspHisOuPatientQry OuPaw = OuClinicDiagnosis.GetOuPatientQry(patHosId);
                if (OuPaw != null)
                {
                    PatientAssignmentMouseDoubleClickExecute(OuPaw);
                }
            }
        }

        /// <summary>
        /// 今日病人排序
        /// </summary>
        /// <param name="list"></param>
        public List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> list)
        {
            // Orders by SortNo, then uncharged before charged, then TimeSpanId, then
            // pre-registered first, then BeginTime and OperTime. For example, two rows with the
            // same SortNo where one is charged put the uncharged one first, because false sorts
            // before true. A null list throws.
            list = list.OrderBy(t => t.SortNo).ThenBy(t => t.IsCharge).ThenBy(t => t.TimeSpanId).ThenByDescending(t => t.IsPreReg).ThenBy(t => t.BeginTime).ThenBy(t => t.OperTime).ToList();

            return list;

        }
        /// <summary>
        /// 接收到通知时进行的多媒体播放
        /// </summary>
        /// <returns></returns>
        public void MediaRemindPlay()
        {
            //播放铃声
            try
            {
                // The wav file is looked up in the process's current directory. SoundPlayer.Play
                // plays asynchronously, and a missing or unreadable file is swallowed by the
                // catch.
                string url = new Uri(System.Environment.CurrentDirectory + "\\PatientRemind.wav", UriKind.Relative).ToString();
                System.Media.SoundPlayer sp = new System.Media.SoundPlayer(url);//创建一个面声音效果 
                sp.Play();//播放面录音文件
            }
            catch (Exception ex)
            {
            }
        }
        #region 门诊短信
        /// <summary>
        ///判断是否开通短信服务 
        /// </summary>
        private bool SendMessageCheck()
        {
            // Shows the "not enabled" reminder and returns false unless the setting is "1".
            var flag = true;
            if(Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                flag= false;
            }
            return flag;
        }
        /// <summary>
        /// 发送短信方法
        /// </summary>
        /// <param name="obj"></param>
        private void SendShortMessageExecute(object obj) 
        {
            if (!SendMessageCheck()) return;
            if (obj != null)
            {
                // The window is looked up by name before anything is sent. If the lookup returns
                // null, nothing is published and no dialog appears.
                Window _frmSendMessageAndAegis = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", true);
                if (_frmSendMessageAndAegis != default(Window))
                {
                    // Published before ShowDialog so the dialog's view model already has the
                    // target when the modal window opens.
                    EventAggregatorInstance.Publish<Object>(obj, "FrmSendMessageAndAegisViewModel-发送短信");
                    _frmSendMessageAndAegis.ShowDialog();
                }
            }
        }
        #endregion
        #region  删除病人
        /// <summary>
        /// 新病人的删除
        /// </summary>
        private void DelectNewPatientExecute(object parameter)
        {


            if (parameter is uspHisOuPatientQry)
            {
                uspHisOuPatientQry usp;
                DateTime serverTime = DBClientService.GetServerTime();
                usp = parameter as uspHisOuPatientQry;
                OuHosInfo ohi = DBClientService.GetModelByID<OuHosInfo>(usp.ID);

                // A booking not yet registered has no RegTime: the confirmation shows its booked day.
                DateTime _regTime = usp.RegTime == System.DateTime.MinValue ? usp.PreRegTime : usp.RegTime;
                bool? flag =
                    FrmDelectMessage.ShowDialog(string.Format("确定删除病人【{0}】" + Environment.NewLine + "【{1}】此次就诊记录？",
                        usp.PatientName, _regTime.ToString("yyyy-MM-dd")), 
                        "系统提示", false);
                // The dialog result is checked first, then ReturnMessage decides the action: "1"
                // deletes the visit through the service, "2" marks it cancelled.
                if (flag == true)
                {
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        ReturnValue retVal = AlneDor.Config.Service.OuPatient.DelectOuHosInfo(ohi.ID, UserProfiles.UserID);
                        // An ErrorCode of 0 counts as success; the list is reloaded and, if the
                        // deleted visit was selected, the selection is cleared before the other
                        // screens are told.
                        if (retVal.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("删除成功！");
                            SearchRegisterPatientList(string.Empty);
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }
                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        // Cancelling is refused for visits with PatientStatus 4 or that are
                        // charged. The "IsDisplayRecycle" setting changes only the message
                        // wording, and both refusals return before the reload at the end.
                        if (usp.PatientStatus == 4)//已就诊
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                            FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                            else FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                            return;
                        }
                        if (usp.IsCharge)
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                            FrmMessageRemind.Show("已收费的病人不允许直接作废，只允许放入回收站！", "提示");
                            else FrmMessageRemind.Show("已收费的病人不允许直接作废！", "提示");
                            return;
                        }
                        // Cancellation keeps the row, setting IsCancel to 1 with the server time
                        // and operator.
                        ohi.IsCancel = 1;
                        ohi.CancelTime = DBClientService.GetServerTime();
                        ohi.CancelOperId = UserProfiles.UserID;
                        if (DBClientService.Update(ohi))
                        {
                            FrmMessageRemind.Show("作废成功！");
                            SearchRegisterPatientList(string.Empty);
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人");

                        }
                        else
                        {
                            FrmMessageRemind.Show("作废失败，请重试！");
                        }
                    }
                }
            }
            // Reloads today's list after any path that did not return early, including a declined
            // dialog.
            SearchRegisterPatientList(string.Empty);

        }
        /// <summary>
        /// 历史病人的删除
        /// </summary>
        private void DelectMyPatientExecute(object parameter)
        {
            // Same flow as the today-list version, but it refreshes the history list, shows
            // RegTime with no booking-date fallback, and notifies three view models instead of
            // four.
            DateTime serverTime = DBClientService.GetServerTime();
            if (parameter is uspHisOuPatientQry)
            {
                uspHisOuPatientQry usp = parameter as uspHisOuPatientQry;
                OuHosInfo ohi = DBClientService.GetModelByID<OuHosInfo>(usp.ID);
                bool? flag =
                   FrmDelectMessage.ShowDialog(string.Format("确定删除病人【{0}】" + Environment.NewLine + "【{1}】此次就诊记录？",
                       usp.PatientName, usp.RegTime.ToString("yyyy-MM-dd")), "系统提示", false);
                if (flag == true)
                {
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        ReturnValue retVal = AlneDor.Config.Service.OuPatient.DelectOuHosInfo(ohi.ID, UserProfiles.UserID);
                        if (retVal.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("删除成功！");
                            SearchOldRegisterPatientList(string.Empty);
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }
                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        if (usp.PatientStatus == 4)//已就诊
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                            FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                            else FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                            return;
                        }
                        if (usp.IsCharge)
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                            FrmMessageRemind.Show("已收费的病人不允许直接作废，只允许放入回收站！", "提示");
                            else FrmMessageRemind.Show("已收费的病人不允许直接作废！", "提示");
                            return;
                        }
                        ohi.IsCancel = 1;
                        ohi.CancelTime = DBClientService.GetServerTime();
                        ohi.CancelOperId = UserProfiles.UserID;
                        if (DBClientService.Update(ohi))
                        {
                            FrmMessageRemind.Show("作废成功！");
                            SearchOldRegisterPatientList(string.Empty);
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("作废失败，请重试！");
                        }
                    }
                }
            }

        }
        #endregion


        /// <summary>
        /// 根据病人ID检索病人
        /// </summary>
        /// <param name="eventInformation"></param>
        private void SearchPatient(EventInformation<EventArgs> eventInformation)
        {
            // Loads every visit for the patient id; without permission to see sensitive records,
            // rows marked IsHideIllness are dropped.
            if (eventInformation != null && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {

                RoutedPropertyChangedEventArgs<int> eventInfo =
                    eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int patID = eventInfo.NewValue;
                if (Config.Global.CanSeeIllness)//查看敏感信息
                {
                    LstSearchPatient = OuClinicDiagnosis.GetAllRegisterListByPatID(patID);
                }
                else
                {
                    LstSearchPatient =
                    OuClinicDiagnosis.GetAllRegisterListByPatID(patID).Where(t => !t.IsHideIllness).ToList();
                }
            }
        }

        #region ViewModel属性
        #region 今日病人


        /// <summary>
        /// 挂号病人id列表（待诊+选集）
        /// </summary>
        public List<IdOuHosInfo> ListIdWaitPatient
        {
            // The displayed waiting list; ListIdWaitPatientAll is the unfiltered source that the
            // filters read from.
            get { return m_ListIdWaitPatient; }
            set { SetProperty<List<IdOuHosInfo>>(ref m_ListIdWaitPatient, value); }
        }
        /// <summary>
        /// 挂号病人id列表（全部数据源）
        /// </summary>
        public List<IdOuHosInfo> ListIdWaitPatientAll { get; set; }
        /// <summary>
        /// 候诊病人id列表（待诊+选集）
        /// </summary>
        public List<IdOuHosInfo> ListIdCompletePatient
        {
            // The displayed completed list; searches and date changes replace it, while
            // ListIdCompletePatientAll keeps the source.
            get { return m_ListIdCompletePatient; }
            set { SetProperty<List<IdOuHosInfo>>(ref m_ListIdCompletePatient, value); }
        }
        /// <summary>
        /// 候诊病人id列表（全部数据源）
        /// </summary>
        public List<IdOuHosInfo> ListIdCompletePatientAll { get; set; }
        /// <summary>
        /// 预约病人id列表
        /// </summary>
        public List<IdOuHosInfo> ListIdBookPatient
        {
            get { return m_ListIdBookPatient; }
            set { SetProperty<List<IdOuHosInfo>>(ref m_ListIdBookPatient, value); }
        }
        /// <summary>
        /// 预约病人id列表（全部数据源）
        /// </summary>
        public List<IdOuHosInfo> ListIdBookPatientAll { get; set; }
        /// <summary>
        /// 收藏病人列表
        /// </summary>
        public List<IdOuHosInfo> LstCollectionPatient
        {
            get { return _lstCollectionPatient; }
            set { SetProperty<List<IdOuHosInfo>>(ref _lstCollectionPatient, value); }
        }
        /// <summary>
        /// 所有状态病人列表
        /// </summary>
        public List<IdOuHosInfo> LstAllPatient
        {
            get { return _lstAllPatient; }
            set { SetProperty<List<IdOuHosInfo>>(ref _lstAllPatient, value); }
        }
        /// <summary>
        /// 所有状态病人列表（全部数据源）
        /// </summary>
        public List<IdOuHosInfo> LstAllPatientAll { get; set; }
        /// <summary>
        /// 关注病人列表
        /// </summary>
        public List<FollowPatient> LstFollowPatient
        {
            get { return _lstFollowPatient; }
            set
            {
                // The count is updated only for a non-null list; assigning null leaves NotifyCount
                // at its last value.
                SetProperty<List<FollowPatient>>(ref _lstFollowPatient, value);
                if (_lstFollowPatient != null)
                {
                    NotifyCount = _lstFollowPatient.Count;

                }
            }
        }

        /// <summary>
        /// 通知数量(用于医联通关注的病人)
        /// </summary>
        public int NotifyCount
        {
            get { return _notifyCount; }
            set { SetProperty<int>(ref _notifyCount, value); }
        }

        /// <summary>
        /// 收藏病人列表（全部数据源）
        /// </summary>
        public List<IdOuHosInfo> LstCollectionPatientAll { get; set; }

        /// <summary>
        /// 候诊病人搜索姓名
        /// </summary>
        public string SharchWaitPatientName
        {
            get { return _sharchWaitPatientName; }
            set { SetProperty<string>(ref _sharchWaitPatientName, value); }
        }
        /// <summary>
        /// 已诊病人搜索姓名
        /// </summary>
        public string SharchCompletePatientName
        {
            get { return _sharchCompletePatientName; }
            set { SetProperty<string>(ref _sharchCompletePatientName, value); }
        }
        /// <summary>
        /// 预约病人搜索姓名
        /// </summary>
        public string SharchBookPatientName
        {
            get { return _sharchBookPatientName; }
            set { SetProperty<string>(ref _sharchBookPatientName, value); }
        }
        /// <summary>
        /// 收藏病人搜索姓名
        /// </summary>
        public string SharchCollectionPatientName
        {
            get { return _sharchCollectionPatientName; }
            set { SetProperty<string>(ref _sharchCollectionPatientName, value); }
        }
        /// <summary>
        /// 所有状态病人搜索姓名
        /// </summary>
        public string SearchAllPatientName
        {
            get { return _searchAllPatientName; }
            set { SetProperty<string>(ref _searchAllPatientName, value); }
        }
        /// <summary>
        /// 当前挂号病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return m_CurrentPatient; }
            set
            {
                // The setter only stores and notifies. The broadcast to other screens and the
                // module clearing happen in PatientAssignmentMouseDoubleClickExecute.
                SetProperty<uspHisOuPatientQry>(ref m_CurrentPatient, value);
            }
        }

        // 默认显示病人病历信息模块
        public Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>> DictDisplayModule
        {
            get { return _dictDisplayModule; }
            set
            {
                // Keys are the function-menu modules and values hold their per-patient import
                // info; selection clears the values and deletion rebuilds the whole dictionary.
                SetProperty<Dictionary<DisplayModule, ObservableCollection<DisplayImportInfo>>>(ref _dictDisplayModule, value);
            }
        }
        /// <summary>
        /// 模块列表
        /// </summary>
        public List<DisplayModule> DisplayModuleList
        {
            get { return _displayModuleList; }
            set { SetProperty<List<DisplayModule>>(ref _displayModuleList, value); }

        }

        /// <summary>
        /// 布局显示
        /// </summary>
        public Object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set
            {
                // Holds the FrameworkElement of the opened module, starting with module "B10" on
                // load.
                SetProperty<Object>(ref _layoutDisplayContent, value);
            }
        }

        /// <summary>
        /// 窗体加载完成后，运行切换回原样的功能
        /// </summary>
        private bool _tryExpandedSidebar = true;
        /// <summary>
        /// 是否收起菜单
        /// </summary>
        public bool TryExpandedSidebar
        {
            // Cleared while a module view is open and set again when that view unloads.
            get { return _tryExpandedSidebar; }
            set
            {
                SetProperty<bool>(ref _tryExpandedSidebar, value);
            }
        }

        #region 在线联系人用于医联通

        /// <summary>
        /// 最近联系人
        /// </summary>
        public AsyncObservableCollection<ChattingPerson> LstLastContactPersons
        {
            get { return _lstLastContactPersons; }
            set { SetProperty<AsyncObservableCollection<ChattingPerson>>(ref _lstLastContactPersons, value); }
        }

        /// <summary>
        /// 在线医生
        /// </summary>
        public List<ChattingPerson> LstPersons
        {
            get { return _lstPersons; }
            set { SetProperty<List<ChattingPerson>>(ref _lstPersons, value); }
        }

        /// <summary>
        /// 在线人数
        /// </summary>
        public string OnlineCount
        {
            get { return _onlineCount; }
            set { SetProperty<String>(ref _onlineCount, value); }
        }

        #endregion
        #endregion
        /// <summary>
        /// 门诊挂号病人(最新数据源）
        /// </summary>
        public List<uspHisOuPatientQry> LstOuHosPatient
        {
            // Written on the UI thread after a load or a quick search, and read on the worker
            // thread as the previous snapshot for new-patient detection.
            get { return _lstOuHosPatient; }
            set
            {
                SetProperty<List<uspHisOuPatientQry>>(ref _lstOuHosPatient, value);
            }
        }

        /// <summary>
        /// 顶部搜索栏搜索结果
        /// </summary>
        public List<uspHisOuPatientQry> LstSearchPatient
        {
            get { return _lstSearchPatient; }
            set
            {
                SetProperty<List<uspHisOuPatientQry>>(ref _lstSearchPatient, value);
            }
        }

        /// <summary>
        /// 快速搜索输入框
        /// </summary>
        public string QuickSearchText
        {
            // Only an exactly empty string clears LstSearchPatient; null or whitespace leaves the
            // old results.
            get
            {
                return _quickSearchText;
            }
            set
            {
                SetProperty<string>(ref _quickSearchText, value);
                if (value == string.Empty)
                {
                    LstSearchPatient = null;
                }
            }
        }
        /// <summary>
        /// 门诊历史病人
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _lstOldOuHosPatient; }
            set
            {
                SetProperty<List<uspHisOuPatientQry>>(ref _lstOldOuHosPatient, value);
            }
        }

        /// <summary>
        /// 历史病人查询天数下拉
        /// </summary>
        public int SearchSelectedIndex
        {
            // The setter only stores the value; the chosen range is loaded on the next history
            // reload or search.
            get
            {
                return _searchSelectedIndex;
            }
            set
            {
                SetProperty<int>(ref _searchSelectedIndex, value);
            }
        }


        /// <summary>
        /// 全部、退费、未退费显示
        /// </summary>
        public int PatShowTypeIndex
        {
            // A value of 1 hides seen or charged visits, both in the today load and in quick
            // search; any other value shows all rows.
            get
            {
                return _patShowTypeIndex;
            }
            set
            {
                SetProperty<int>(ref _patShowTypeIndex, value);
            }
        }
        /// <summary>
        /// Bound busy indicator for the history load.
        /// </summary>
        public bool GetPatientsProgressIsBusy
        {
            get { return _getPatientsProgressIsBusy; }
            set { SetProperty<bool>(ref _getPatientsProgressIsBusy, value); }
        }
        /// <summary>
        /// Filled by LoadFollowPatient on the thread-pool thread; it raises no change notification.
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowType { get; set; }


        #endregion


    }
}
