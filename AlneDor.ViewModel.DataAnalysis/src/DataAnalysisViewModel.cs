/*
 * Backs a WPF reporting screen. It builds the date, location, doctor and assistant filters, loads
 * the analysis menu settings for the user's location, and either runs a stored-procedure report or
 * shows an embedded web page. Load must run first, filling _allAnaltsisSetting and
 * _allAnaltsisQuerySetting. Picking a MenuSelectItem then fills ListBoxList with its child
 * settings, and a checked radio button writes its Tag into MedicalSearch.SelectedIndex. Search
 * copies DataAnalysisQuery values onto the menu item's query settings, calls the named procedure
 * and hands the table to the view through the ReportShow delegate. Choosing the data analysis tab
 * rebuilds a WebBrowser pointed at the configured BI link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.Model.Custom;
using AlneDor.Config;
using AlneDor.Config.Common;
using System.Windows;
using System.Windows.Media;
using AlneDor.Config.Service;
using AlneDor.Model.Custom.UspModel;
using System.ComponentModel;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.EnumDefine;
using System.Reflection;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using System.Threading.Tasks;
using System.Collections;
using BaseForm = AlneDor.Client.Base.BaseForm;
namespace AlneDor.ViewModel.DataAnalysis
{
    /// <summary>
    /// ViewModel统一继承ViewModelBase
    /// </summary>
    public class DataAnalysisViewModel : ViewModelBase
    {
        /// <summary>
        /// Field initializers have already created MedicalSearch and read ServiceTime, so Init and
        /// the SelectTime setter can use both here.
        /// </summary>
        public DataAnalysisViewModel()
        {
            //通用方法调用
            Init();
            LstTimeInfo = new List<string>();
            LstTimeInfo.AddRange(new string[] { "今天", "昨天", "本周", "本月", "本季", "本年" });
            // Assigning through the property rather than the field runs the setter, which puts
            // MedicalSearch on the range from the first of this month to today.
            SelectTime = LstTimeInfo.FirstOrDefault(t => t == "本月");

            // Day minus one is the distance back to the 1st: on the 15th, day is 14 and
            // AddDays(-14) lands on the 1st.
            int day = ServiceTime.Day - 1;
            MedicalSearch.BeginTime = ServiceTime.AddDays(-day);
            MedicalSearch.BeginTime = ServiceTime.AddDays(-day);
            // UserRoleIDs must equal one of the two strings exactly; a value holding several IDs
            // matches neither and leaves IsEnabled false.
            if (UserProfiles.UserRoleIDs == "1018" || UserProfiles.UserRoleIDs == "1238") IsEnabled=true;
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void Init()
        {
            // Both ends are today's server date, so DataAnalysisQuery starts as a single-day
            // range. ExecutionTime comes from the server clock while NowTime uses the local clock,
            // and the two can differ.
            DateTime endTime = ServiceTime.Date;
            DateTime beginTime = endTime;
            base.BeginTime = beginTime;
            base.EndTime = endTime;
            DataAnalysisQuery.BeginTime = beginTime;
            DataAnalysisQuery.EndTime = endTime;
            DataAnalysisQuery.LocationId = UserProfiles.LocationID;
            DataAnalysisQuery.LocationName = UserProfiles.LocationName;
            DataAnalysisQuery.ExecutionTime = DBClientService.GetServerTime();
            DataAnalysisQuery.NowTime = DateTime.Now;
        }


        /// <summary>
        /// 设置科室医生
        /// </summary>
        public void SetBsUsersListExcute()
        {
            // The list always starts with an ID 0 "全部" entry, meaning no doctor filter; if
            // _allDoctor is null the method returns before BsUsers is touched.
            List<BsUser> list = new List<BsUser>();
            list.Add(new BsUser() { ID = 0, Name = "全部" });
            if (_allDoctor == null) return;
            // With a doctor already chosen, every doctor in _allDoctor is offered. With DoctorId
            // 0, only doctors linked to MedicalSearch.LocationId through cached user-location rows
            // are offered, and a doctor with two matching rows is added twice.
            if (MedicalSearch.DoctorId != 0)
            {
                foreach (BsUser bsDoctor in _allDoctor)
                {

                        list.Add(bsDoctor);
                }
            }
            if (MedicalSearch.DoctorId == 0)
            {
                List<BsUserLocation> userLocations = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == MedicalSearch.LocationId).ToList();
                foreach (BsUser bsDoctor in _allDoctor)
                {
                    foreach (BsUserLocation userLocation in userLocations)
                    {

                        if (bsDoctor.ID == userLocation.OperId)
                        {
                            list.Add(bsDoctor);
                        }
                    }
                
                }
            }

            // BsUsers passes through null before taking the new list, so bound controls are
            // cleared and then reloaded. DoctorId is reset after the branch was chosen, so the
            // next call takes the location-filtered branch unless a doctor is set again in
            // between.
            BsUsers = null;
            MedicalSearch.DoctorId = 0;
            BsUsers = list;

        }

        /// <summary>
        /// Source list for SetBsUsersListExcute; while it is null that method leaves BsUsers as it
        /// is.
        /// </summary>
        private List<BsUser> _allDoctor;

        private bool _canSelectLocation;
        private string _selectTime;
        /// <summary>
        /// Search copies values from this object, by property name, into the selected menu item's
        /// query settings; Init seeds its dates, location and times.
        /// </summary>
        public DataAnalysisQuery DataAnalysisQuery
        {
            get
            {
                return _dataAnalysisQuery;
            }

            set
            {
                SetProperty(ref _dataAnalysisQuery, value);
            }
        }

        private List<ReceptionReport> _lstAllReceptionReport;
        private DataAnalysisQuery _dataAnalysisQuery = new DataAnalysisQuery();

        /// <summary>
        /// A LocationId of 0 here means every location when GetAssistantListExcute filters
        /// assistants.
        /// </summary>
        private AlneDor.Model.Custom.UspModel.AssistantSearchConditions _assistantConditions = new AlneDor.Model.Custom.UspModel.AssistantSearchConditions();
        /// <summary>
        /// 助理查询实体
        /// </summary>
        public AlneDor.Model.Custom.UspModel.AssistantSearchConditions AssistantConditions
        {
            get
            {
                return _assistantConditions;
            }
            set
            {
                SetProperty(ref _assistantConditions, value);
            }
        }


        private List<BsUser> _allAssistant = new List<BsUser>();
        /// <summary>
        /// 助理列表
        /// </summary>
        public List<BsUser> AllAssistant
        {
            get { return _allAssistant; }
            set { SetProperty(ref _allAssistant, value, true); }
        }


        //报表Tab 筛选条件设置
        void InitComboBox()
        {
            // The work runs on a thread-pool task, and the catch reports errors through
            // FrmShowError. The backing fields are static, so the enum lists are built once and
            // shared; later instances skip the load and raise no change notification for them.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (_lstFollowType == null)
                    {
                        LstFollowType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowType");
                        //远程调用会让搜索控件和作业控件指向同一集合
                        List<KeyValuePair<int, string>> lstSearchFollowType = (LstFollowType.DeepClone() as List<KeyValuePair<int, string>>);
                        // The search copy is a deep clone, so adding its "全部" entry leaves
                        // LstFollowType unchanged. The guard keeps an empty list empty, and the
                        // type list gets key 0 at the top.
                        if (lstSearchFollowType.Count > 0)
                        {
                            lstSearchFollowType.Insert(0, new KeyValuePair<int, string>(0, "--全部--"));
                        }
                        LstSearchFollowType = lstSearchFollowType;
                    }
                    if (_lstFollowStatus == null)
                    {
                        LstFollowStatus = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumFollowStatus");
                        List<KeyValuePair<int, string>> lstSearchFollowStatus = (LstFollowStatus.DeepClone() as List<KeyValuePair<int, string>>);
                        if (lstSearchFollowStatus.Count > 0)
                        {
                            // Unlike the type list, the status "全部" entry uses key -1 and goes
                            // second, after the first status; with a single status it is appended
                            // at the end.
                            lstSearchFollowStatus.Insert(1, new KeyValuePair<int, string>(-1, "--全部--"));
                        }
                        LstSearchFollowStatus = lstSearchFollowStatus;
                    }
                }
                catch (Exception e)
                {
                    BaseForm.FrmShowError.Show(e);
                }
            }
            );

        }

        /// <summary>
        /// Doctor choices for the filter, rebuilt by SetBsUsersListExcute with "全部" first.
        /// </summary>
        private List<AlneDor.Model.BsUser> _bsUsers = new List<AlneDor.Model.BsUser>();
        public List<AlneDor.Model.BsUser> BsUsers
        {
            get
            {
                return _bsUsers;
            }
            set { SetProperty(ref _bsUsers, value); }
        }

        /// <summary>
        /// 医院科室信息
        /// </summary>
        private List<AlneDor.Model.BsHouse> _lstBsHouse = new List<AlneDor.Model.BsHouse>();
        public List<AlneDor.Model.BsHouse> LstBsHouse
        {
            get { return _lstBsHouse; }
            set {
                SetProperty(ref _lstBsHouse, value);
            }
        }

        #region 数据分析

        private List<uspChargeStatistics> _lstChargeStatistics = new List<uspChargeStatistics>();
        private List<uspSCChargeByNurse> _lstSCChargeByNurse = new List<uspSCChargeByNurse>();
        private List<uspPatCategory> _lstPatCategory = new List<uspPatCategory>();
        /// <summary>
        /// Created by InitGlobalVariables; a string passed to it when it runs becomes the URL of a
        /// new WebBrowser.
        /// </summary>
        BackgroundWorker bw = null;

        private WebBrowser _wbBrower;


        private void DataAnalysisInit()
        {

            // Runs on every selection of the data analysis tab, so the worker and browser are
            // rebuilt each visit. The new browser is published through WbBrower before the old one
            // is disposed, so the view is never bound to a disposed control; on the first visit
            // _wbBrower is null and nothing is disposed.
            InitGlobalVariables();

            // The page address comes from the "BILink" system setting.
            string url = Utils.GetSystemSetting("BILink");
            WebBrowser wbbro = new WebBrowser();
            SuppressScriptErrors(wbbro, true);
            wbbro.Navigate(url);
            WebBrowser oldBrowser = _wbBrower;
            WbBrower = wbbro;
            oldBrowser?.Dispose();
        }

        private void InitGlobalVariables()
        {
            // DoWork only echoes a string argument into Result; a null or non-string argument
            // leaves Result null, and the completion handler then does nothing.
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = false;
            bw.WorkerSupportsCancellation = true;

            bw.DoWork += new DoWorkEventHandler(delegate (object sender, DoWorkEventArgs e)
            {
                if ((e.Argument != null) && (e.Argument is string))
                {
                    e.Result = e.Argument as string;
                }
            });
            // RunWorkerCompleted is raised through the synchronization context that started the
            // worker, where the WebBrowser control can be created. An error or cancellation leaves
            // WbBrower unchanged.
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object sender, RunWorkerCompletedEventArgs e)
            {
                if ((e.Error == null) && !e.Cancelled)
                {
                    if (e.Result is string)
                    {
                        string uri = e.Result as string;
                        WebBrowser wbbro = new WebBrowser();
                        SuppressScriptErrors(wbbro, true);
                        wbbro.Navigate(uri);
                        WbBrower = wbbro;
                    }
                }
            });
        }

        /// <summary>
        /// WebBrower设置是否弹js错误
        /// </summary>
        /// <param name="webBrowser"></param>
        /// <param name="hide"></param>
        private void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            // Nothing happens until the browser navigates. Each Navigating event reads the WPF
            // WebBrowser's non-public _axIWebBrowser2 field, the underlying ActiveX browser, and
            // sets its Silent property to hide, which governs script error dialogs. If the field
            // is absent or not yet set, the handler just returns.
            webBrowser.Navigating += delegate (object s, System.Windows.Navigation.NavigatingCancelEventArgs e)
            {
                var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fiComWebBrowser == null)
                    return;
                var objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                if (objComWebBrowser == null)
                    return;

                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null,
                    objComWebBrowser, new object[] { hide });
            };
        }
        #endregion
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // Each command forwards to its execute method; LoadCommand binds Load directly because
            // Load already takes the command parameter.
            base.InitCommand();
            TabSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                TabSelectionChangedExecute(parameter);
            });
            SubTabSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                SubTabSelectionChangedExecute(parameter);
            });
            PrintCommand = new ViewModelCommand(parameter =>
            {
                Print();
            });
            GetDoctorListCommand = new ViewModelCommand(parameter =>
            {

                SetBsUsersListExcute();

            });
            LoadCommand = new ViewModelCommand(Load);
            GetAssistantListCommand = new ViewModelCommand(parameter =>
            {
                GetAssistantListExcute();
            });

            WorkloadReportChangedCommand = new ViewModelCommand(parameter =>
            {
                WorkloadReportChangedExcute(parameter);
            });
        }

        public ICommand GetAssistantListCommand
        {
            get;
            private set;
        }

        private void GetAssistantListExcute()
        {
            // Active users with RoleId 1238 are fetched, then kept only if a cached user-location
            // row links them to AssistantConditions.LocationId, or to any location when that is 0.
            // A null result becomes an empty list so the filter still runs.
            AllAssistant = DBClientService.GetList<BsUser>("IsActive and RoleId = 1238");
            if (AllAssistant == null)
            {
                AllAssistant = new List<BsUser>();
            }


            var temp = UtilsLocCache.GetCache<BsUserLocation>(t => (AssistantConditions.LocationId == 0 || t.LocationId == AssistantConditions.LocationId)).Select(x => x.OperId).ToList();
            AllAssistant = AllAssistant.FindAll(t => temp.Contains(t.ID));

            // Insert changes the list in place, which raises nothing; ToList then assigns a new
            // list, so SetProperty sees a new reference and the view refreshes with "全部" first.
            AllAssistant.Insert(0, new BsUser() { ID = 0, Name = "全部" });
            AllAssistant = AllAssistant.ToList();
        }

        public ICommand WorkloadReportChangedCommand
        {
            get;
            private set;
        }

        public ICommand LoadCommand
        {
            get;
            private set;
        }


        private void Load(object obj)
        {
            // Load must run before Search or any MenuSelectItem change, since both read these
            // lists and they are null until now. Settings are limited to the user's location and
            // ordered by ID, and only top-level items (ParentID 0) form the menu. Query settings
            // are loaded for all settings and filtered by SettingID later.
            _allAnaltsisSetting = DBClientService.GetList<GblAnalysisSetting>("LocationID=@0 && IsActive", UserProfiles.LocationID).OrderBy(t => t.ID).ToList();
            AnaltsisSetting = _allAnaltsisSetting.FindAll(t => t.ParentID == 0);
            _allAnaltsisQuerySetting = DBClientService.GetAllList<GblAnalysisQuerySetting>();



        }



        /// <summary>
        /// 统一检索入口
        /// </summary>
        protected override void Search()
        {
            // The whole search depends on Global.DataAnalysisIsUseProc; when it is off, only a
            // message is shown.
            if (Global.DataAnalysisIsUseProc)
            {
                // Copying the chosen child report name onto the query lets a query setting whose
                // ParmName is "index" receive it like any other property.
                DataAnalysisQuery.index = MedicalSearch.SelectedIndex;

                // A null list means no menu item is selected, and the search stops.
                var lst = GetGblAnalysisQuerySetting();
                if (lst == null) return;
                string parmName = "";
                // For each setting, SetValue becomes the string form of the DataAnalysisQuery
                // property named by ParmName, or null if that property is null; settings naming no
                // such property keep their stored SetValue. The copy needs parmName to equal
                // item.ParmName, so ParmName must be read before SetValue for that item. Example:
                // ParmName "LocationId" with LocationId 12 gives SetValue "12".
                foreach (var item in lst)
                {
                    foreach (var g in (item).GetType().GetProperties())
                    {
                        if (g.Name == "ParmName")
                        {
                            parmName = (string)g.GetValue(item, null);

                        }
                        if (g.Name == "SetValue")
                        {
                            if (item.ParmName == parmName)
                            {

                                foreach (PropertyInfo queryProperty in DataAnalysisQuery.GetType().GetProperties())
                                {
                                    if (queryProperty.Name == parmName)
                                    {
                                        object obj = queryProperty.GetValue(DataAnalysisQuery, null);
                                        g.SetValue(item, obj?.ToString(), null);
                                    }

                                }
                            }
                        }
                    }
                }
                // ParameterType 0 settings become stored-procedure arguments and 1 become report
                // parameters; any other type is ignored.
                var Parameters = lst.FindAll(t => t.ParameterType == 0);
                var ReportParameters = lst.FindAll(t => t.ParameterType == 1);

                Hashtable condition = new Hashtable();
                foreach (GblAnalysisQuerySetting query in Parameters)
                {
                    if (query == null) continue;
                    // Hashtable.Add throws on a repeated key, so each procedure parameter name may
                    // appear only once per menu item.
                    condition.Add(query.ParmName, query.SetValue);
                }
                List<ReportParameter> ReportParametersList = new List<ReportParameter>();
                foreach (GblAnalysisQuerySetting query in ReportParameters)
                {
                    // Report parameter names are trimmed; procedure parameter names are not.
                    ReportParametersList.Add(new ReportParameter($"{query.ParmName.Trim()}", query.SetValue));
                }
                // A blank ProcName on the menu item falls back to the child setting named by
                // MedicalSearch.SelectedIndex. If there is no such child, or it has no procedure,
                // the search stops without a message.
                string ProcName = MenuSelectItem.ProcName;
                if (string.IsNullOrWhiteSpace(ProcName))
                {
                    var temp = GetSelectedAnalysisSetting(MedicalSearch.SelectedIndex);
                    if (temp == null) return;
                    ProcName = temp.ProcName;
                    if (string.IsNullOrEmpty(ProcName)) return;
                }
                var dt = AlneDor.Config.Service.DataAnalysis.GetDataAnalysisInfoByProc(ProcName, condition);
                // An empty table shows a prompt instead of an empty report.
                if (dt.Rows.Count == 0)
                {
                    FrmMessageRemind.Show("没有查找到数据，请重新选择筛选条件！", "系统提示");
                    return;
                }
                // The data source is named after the report file from GetAnalysisSettingFileName.
                // ReportShow, assigned by the view, renders it; invoking it while unassigned
                // throws NullReferenceException.
                ReportDataSource source = new ReportDataSource(GetAnalysisSettingFileName(), dt);
                ReportShow(source, ReportParametersList, null);

            }
            else
            {
                FrmMessageRemind.Show("Global中没有开启此功能！");
            }


        }

        private object GetPropertieValue(object obj, string name)
        {
            // Returns the value of the first public property with the given name, or null when
            // there is none or its value is null.
            var propertyInfos = obj.GetType().GetProperties();

            var value = propertyInfos.Where(propertyInfo => propertyInfo.Name == name).Select(propertyInfo => propertyInfo.GetValue(obj, null)).FirstOrDefault();

            return value;
        }


        /// <summary>
        /// 获取相关数据分析设置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetAnalysisSettingFileName(string key = "")
        {
            // Looks for a file name in order: on the menu item, then on its child named by
            // MedicalSearch.SelectedIndex, then on its child named by key. With the default empty
            // key the last step finds nothing and the result is an empty string, as it is when no
            // menu item is selected.
            if (MenuSelectItem != null)
            {
                var fileName = MenuSelectItem.FileName;
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    var temp = GetSelectedAnalysisSetting(MedicalSearch.SelectedIndex);
                    fileName = temp != null ? temp.FileName : null;
                }
                if (!string.IsNullOrWhiteSpace(fileName)) return fileName.Trim();

                var userControlSetting = GetSelectedAnalysisSetting(key);
                return userControlSetting != null ? userControlSetting.FileName.Trim() : string.Empty;
            }
            return string.Empty;
        }

        private GblAnalysisSetting GetSelectedAnalysisSetting(string key = "")
        {
            GblAnalysisSetting result = null;
            // Only children of MenuSelectItem whose Name equals key are considered; a blank key or
            // no menu item returns null without searching. SingleOrDefault throws on two matches,
            // and any exception here is replaced by one reporting duplicate ParentID and Name
            // rows.
            if (MenuSelectItem != null && !string.IsNullOrWhiteSpace(key))
            {
                try
                {
                    result = _allAnaltsisSetting.SingleOrDefault(t => t.ParentID == MenuSelectItem.ID && t.Name == key);
                }
                catch (Exception)
                {
                    throw new Exception("获取GblAnalysisSetting时出错，数据库中存在多条ParentID、Name相同的数据。");
                }

            }
            return result;
        }

        /// <summary>
        /// 根据父节点ID获取数据结构
        /// </summary>
        /// <param name="parentID"></param>
        /// <returns></returns>
        private List<GblAnalysisSetting> GetAnalysisSettingByParentID(int parentID)
        {
            // ID 0 marks top-level items, so it yields null rather than the list of roots; callers
            // get null, not an empty list.
            return (parentID == 0) ? null : _allAnaltsisSetting.FindAll(t => t.ParentID == parentID);
        }

        private List<GblAnalysisQuerySetting> GetGblAnalysisQuerySetting()
        {
            // Query settings belong to a menu item through SettingID; null means no item is
            // selected.
            return MenuSelectItem == null ? null : _allAnaltsisQuerySetting.FindAll(t => t.SettingID == MenuSelectItem.ID);

        }


        /// <summary>
        /// 设置时间范围
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private DateTime SetTime(string str)
        {
            // Every range start is computed from ServiceTime, the server date fixed at
            // construction; an unrecognised label falls back to today.
            DateTime time = ServiceTime.Date;
            switch (str)
            {
                case "今天":
                    time = ServiceTime.Date;
                    break;
                case "昨天":
                    time = ServiceTime.Date.AddDays(-1);
                    break;
                // "本周" starts on Monday: on a Wednesday GetDayOfWeek gives 2 and going back two
                // days reaches Monday; on a Sunday it goes back 6.
                case "本周":
                    DayOfWeek Week = ServiceTime.DayOfWeek;
                    int day = GetDayOfWeek(Week);
                    time = ServiceTime.Date.AddDays(-(day));
                    break;
                case "本月":
                    int month = ServiceTime.Day - 1;
                    time = ServiceTime.Date.AddDays(-(month));
                    break;
                case "本季":
                    // The month is rounded down to the first month of its quarter: May, month 5,
                    // becomes 4, giving the first of April at midnight.
                    int d = ServiceTime.Month;
                    if (d >= 1 && d < 4)
                        d = 1;
                    else if (d >= 4 && d < 7)
                        d = 4;
                    else if (d >= 7 && d < 10)
                        d = 7;
                    else if (d >= 10 && d <= 12)
                        d = 10;
                    DateTime Now = DateTime.Parse(ServiceTime.Year.ToString() + '-' + d + "-1" + " 00:00:00");
                    time = Now;
                    break;
                case "本年":
                    DateTime Nows = Convert.ToDateTime(ServiceTime.Year.ToString() + "-1-1" + " 00:00:00");
                    time = Nows;
                    break;
                default:
                    break;
            }

            return time;

        }


        public int GetDayOfWeek(DayOfWeek week)
        {
            // Remaps the Sunday-first DayOfWeek enum to a Monday-first offset from 0 to 6, which
            // SetTime subtracts to find the week's Monday.
            int day = 0;
            switch (week)
            {
                case DayOfWeek.Monday: day = 0; break;
                case DayOfWeek.Tuesday: day = 1; break;
                case DayOfWeek.Wednesday: day = 2; break;
                case DayOfWeek.Thursday: day = 3; break;
                case DayOfWeek.Friday: day = 4; break;
                case DayOfWeek.Saturday: day = 5; break;
                case DayOfWeek.Sunday: day = 6; break;
                default:
                    break;
            }
            return day;
        }
        /// <summary>
        /// Tab选项切换事件
        /// </summary>
        /// <param name="parameter"></param>
        private void TabSelectionChangedExecute(object parameter)
        {

            // Acts only when the parameter is a TabControl whose selected item is a TabItem,
            // matching on the header text. Only "数据分析" does any work, and it rebuilds the BI
            // browser on every selection.
            if (parameter != null && parameter is TabControl)
            {
                var tabControl = parameter as TabControl;
                if (tabControl.SelectedItem is TabItem)
                {
                    var tabItem = tabControl.SelectedItem as TabItem;
                    switch (tabItem.Header.ToString())
                    {
                        case "常用报表":
                            break;
                        case "数据分析":
                            DataAnalysisInit();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        private void SubTabSelectionChangedExecute(object parameter)
        {
            // The parameter is ignored, and ReportShow is called with all three arguments null;
            // the view's delegate decides what that does.
            NewReportShow();
        }

        /// <summary>
        /// 事件
        /// </summary>
        private void NewReportShow()
        {
            ReportShow(null, null, null);
        }

        /// <summary>
        /// Read once from the server when the instance is created and cut to the date. All quick
        /// ranges and the default end date come from it, so a screen left open past midnight keeps
        /// the earlier day.
        /// </summary>
        private DateTime ServiceTime = DBClientService.GetServerTime().Date;

        private bool _fistLoad = true;

        private DateTime dtNow = DateTime.Now.Date;

        /// <summary>
        /// True only for the two role IDs checked in the constructor.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled; set
            {
                SetProperty(ref _isEnabled, value, true);
            }
        }
        bool _isEnabled = false;
    public List<string> LstTimeInfo
        {
            get;
            set;
        }


        public bool CanSelectLocation
        {
            get
            {
                return _canSelectLocation;
            }
            set
            {
                SetProperty(ref _canSelectLocation, value, true);
            }
        }
        /// <summary>
        /// 选择时间
        /// </summary>
        public string SelectTime
        {
            get
            {
                return _selectTime;
            }
            set
            {

                // MedicalSearchConditions raises no change notifications, so its dates are edited
                // in place and the same instance is then assigned back to MedicalSearch. That goes
                // through SetProperty with the extra true argument so bindings pick up the new
                // range; EndTime is always today.
                MedicalSearch.BeginTime = SetTime(value);
                MedicalSearch.EndTime = ServiceTime.Date;

                MedicalSearch = MedicalSearch;
                SetProperty(ref _selectTime, value, true);
            }
        }

        public ICommand TabSelectionChangedCommand
        {
            get;
            private set;
        }
        public ICommand SubTabSelectionChangedCommand
        {
            get;
            private set;
        }

        public ICommand PrintCommand
        {
            get;
            set;
        }

        public ICommand GetDoctorListCommand
        {
            get;
            private set;
        }




        /// <summary>
        /// Plain filter holder with no change notification; the view sees edits only when the whole
        /// object is assigned to MedicalSearch again.
        /// </summary>
        public class MedicalSearchConditions
        {
            public MedicalSearchConditions()
            {
                LstLocation = new List<AlneDor.Model.BsLocation>();
            }

            /// <summary>
            /// 开始时间
            /// </summary>
            public DateTime BeginTime
            {
                get;
                set;
            }

            /// <summary>
            /// 结束时间
            /// </summary>
            public DateTime EndTime
            {
                get;
                set;
            }

            private string _invoNo = string.Empty;
            public string InvoNo
            {
                get { return _invoNo; }
                set { _invoNo = value; }
            }

            /// <summary>
            /// 患者Id
            /// </summary>
            public int PatId
            {
                get;
                set;
            }

            /// <summary>
            /// 支付方式
            /// </summary>
            public int PayWayId
            {
                get;
                set;
            }

            //科室选择对应的科室集合
            public List<AlneDor.Model.BsLocation> LstLocation
            {
                get;
                set;
            }

            /// <summary>
            /// 科室ID
            /// </summary>
            public int LocationId
            {
                get;
                set;
            }

            /// <summary>
            /// VIP就诊类型
            /// </summary>
            public string SelectedIndex
            {
                // Search and the file-name lookup use this as the Name of a child analysis
                // setting; it is written from a checked radio button's Tag.
                get;
                set;
            }

            public bool IsShowDtl
            {
                get;
                set;
            }

            /// <summary>
            /// 医生Id
            /// </summary>
            public int DoctorId
            {
                // 0 means all doctors; SetBsUsersListExcute resets it to 0 each time it rebuilds
                // BsUsers.
                get;
                set;
            }

            public string LocationName
            {
                get;
                set;
            }


        }

        public MedicalSearchConditions MedicalSearch
        {
            get { return _medicalSearch; }
            set
            {
                SetProperty(ref _medicalSearch, value, true);
            }

        }
        private MedicalSearchConditions _medicalSearch = new MedicalSearchConditions();

        /// <summary>
        /// 支付方式列表
        /// </summary>
        private List<AlneDor.Model.BsPayWay> _lstPayWay = new List<AlneDor.Model.BsPayWay>();
        public List<AlneDor.Model.BsPayWay> LstPayWay
        {
            get
            {
                return _lstPayWay;
            }
            set { SetProperty(ref _lstPayWay, value); }
        }

        /// <summary>
        /// VIP就诊类型
        /// </summary>
        private List<AlneDor.Model.Custom.BsCmmonData> _lstVipOperType = new List<AlneDor.Model.Custom.BsCmmonData>();
        public List<AlneDor.Model.Custom.BsCmmonData> LstVipOperType
        {
            get
            {
                return _lstVipOperType;
            }
            set { SetProperty(ref _lstVipOperType, value); }
        }




        /// <summary>
        /// 医院医生列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BsUser> LstDoctor
        {
            get
            {
                return _lstDoctor;
            }
            set { SetProperty(ref _lstDoctor, value); }
        }
        /// <summary>
        /// 医生列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.BsUser> _lstDoctor = new System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.BsUser>();

        private System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.BsUser> _lstFollowDoctor = new System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.BsUser>();
        public System.Collections.ObjectModel.ObservableCollection<AlneDor.Model.BsUser> LstFollowDoctor
        {
            get
            {
                return _lstFollowDoctor;
            }
            set
            {
                SetProperty(ref _lstFollowDoctor, value);
                // Assigning this list also rebuilds the doctor choices in BsUsers.
                SetBsUsersListExcute();
            }
        }

        /// <summary>
        /// 科室信息
        /// </summary>
        private List<AlneDor.Model.BsLocation> _lstBsLocation = new List<AlneDor.Model.BsLocation>();

        public List<AlneDor.Model.BsLocation> LstBsLocation
        {
            get { return _lstBsLocation; }
            set
            {
                SetProperty(ref _lstBsLocation, value);
                // Assigning locations also rebuilds the doctor choices in BsUsers.
                SetBsUsersListExcute();
            }
        }

        public WebBrowser WbBrower
        {
            // Returns null while the location list is null, whatever _wbBrower holds.
            get { return _lstBsLocation == null ? null : _wbBrower; }
            set
            {
                SetProperty(ref _wbBrower, value);
            }
        }

        /// <summary>
        /// Assigned by the view to render a report; Search passes one data source with its
        /// parameters, and SubTabSelectionChangedExecute passes all nulls.
        /// </summary>
        public Action<ReportDataSource, List<ReportParameter>, System.Collections.IEnumerable> ReportShow { get; set; }
        public Action<int, List<ReportDataSource>, List<ReportParameter>, System.Collections.IEnumerable> ReportShow3 { get; set; }
        public Action<List<ReportDataSource>, List<ReportParameter>, System.Collections.IEnumerable> ReportShow1 { get; set; }

        private List<GblAnalysisSetting> _analtsisSetting;
        public List<GblAnalysisSetting> AnaltsisSetting
        {
            get { return _analtsisSetting; }
            set { SetProperty(ref _analtsisSetting, value, true); }
        }
        private List<GblAnalysisSetting> _listBoxList;
        public List<GblAnalysisSetting> ListBoxList
        {
            get { return _listBoxList; }
            set { SetProperty(ref _listBoxList, value, true); }
        }

        private int _menuSelextIndex;
        public int MenuSelextIndex
        {
            get { return _menuSelextIndex; }
            set { SetProperty(ref _menuSelextIndex, value, true); }
        }


        private GblAnalysisSetting _menuSelectItem;
        public GblAnalysisSetting MenuSelectItem
        {
            get { return _menuSelectItem; }
            set
            {
                // After the item is stored, its child settings replace ListBoxList only when there
                // are some; an item without children leaves the previous list shown.
                SetProperty(ref _menuSelectItem, value, true);
                if (value != null)
                {
                    var temp = GetAnalysisSettingByParentID(value.ID);
                    if (temp.Any())
                        ListBoxList = temp;
                }
            }
        }

        private void WorkloadReportChangedExcute(object para)
        {
            // The parameter must be a ListBox; the cast throws on any other type, and null simply
            // returns. The first checked RadioButton anywhere in its visual tree supplies its Tag
            // as MedicalSearch.SelectedIndex; with none checked, the previous value stays.
            ListBox lsbox = (ListBox)para;
            if (lsbox == null) return;
            var radios = GetChildObjects<RadioButton>(lsbox);
            foreach (RadioButton radio in radios)
            {
                if (radio.IsChecked == true)
                {
                    MedicalSearch.SelectedIndex = radio.Tag.ToString();
                    break;
                }
            }

        }

        /// <summary>
        /// 得到类型的子对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            // Walks the live visual tree depth-first: each child is tested, then its descendants
            // are added, so matches come in tree order and the root itself is never included. Only
            // elements already in the visual tree are found.
            DependencyObject child = null;
            List<T> childList = new List<T>();
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }

        /// <summary>
        /// These four backing fields are static, so the lists are shared by every instance, though
        /// SetProperty notifies only the instance that assigns them.
        /// </summary>
        private static List<KeyValuePair<int, string>> _lstSearchFollowStatus;
        public List<KeyValuePair<int, string>> LstSearchFollowStatus
        {

            get
            {
                return _lstSearchFollowStatus;

            }
            set { SetProperty(ref _lstSearchFollowStatus, value); }
        }
        private static List<KeyValuePair<int, string>> _lstFollowStatus;
        public List<KeyValuePair<int, string>> LstFollowStatus
        {

            get
            {
                return _lstFollowStatus;

            }
            set { SetProperty(ref _lstFollowStatus, value); }
        }


        private static List<KeyValuePair<int, string>> _lstSearchFollowType;
        public List<KeyValuePair<int, string>> LstSearchFollowType
        {

            get
            {
                return _lstSearchFollowType;

            }
            set { SetProperty(ref _lstSearchFollowType, value); }
        }
        private static List<KeyValuePair<int, string>> _lstFollowType;
        public List<KeyValuePair<int, string>> LstFollowType
        {

            get
            {
                return _lstFollowType;

            }
            set { SetProperty(ref _lstFollowType, value); }
        }

        /// <summary>
        /// Filled by Load; every lookup that reads them assumes Load has already run.
        /// </summary>
        private List<GblAnalysisSetting> _allAnaltsisSetting;
        private List<GblAnalysisQuerySetting> _allAnaltsisQuerySetting;
    }

}
