/*
 * Backs a role-permission screen: it loads every role, then loads the module permission tree for
 * the selected role and saves edits to it. One BackgroundWorker runs both loads; the Key of the
 * KeyValuePair it is started with chooses which load runs, and the completion handler picks the
 * branch by the runtime type of the result. A role published through FrmStaffMaintainViewModel's
 * aggregator is stored in TmpGblRole and used to preselect a role once the list arrives. On save,
 * a service helper fills the add and delete lists and returns log lines, and all three are written
 * in one call. Add and delete write a LogFieldChanged record and reload the role list.
 */
using System;
using System.Linq;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.Model;
using EnumDefine = AlneDor.Model.EnumDefine;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Toolkit;
using System.Collections.ObjectModel;
using AlneDor.Config.Service;
using System.ComponentModel;
using AlneDor.Config.Common;
using AlneDor.Model.Parameter;
using System.Xml.Serialization;
using System.IO;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmJurisdictionSetViewModel : ViewModelBase
    {
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmJurisdictionSetViewModel));
        private List<GblRole> _gblRoleList;
        // _treeGblRole is the role whose permission tree the worker was last started for.
        private GblRole _selectGblRole, _tmpGblRole, _treeGblRole;
        private string _gblRoleName;
        /// <summary>
        /// 权限Item列表
        /// </summary>
        private Collection<TreeClass<uspRoleModuleQry>> _treeClassList, _rawTree = new Collection<TreeClass<uspRoleModuleQry>>();
        private bool _isTreeViewBusy;        

        /// <summary>
        /// A single worker serves both loads, so every start is guarded by IsBusy. RunWorkerAsync
        /// throws InvalidOperationException if the worker is already running.
        /// </summary>
        private BackgroundWorker BwAcquisition = null;
        /// <summary>
        /// These lists are filled by the service helper during Save. They are replaced with empty
        /// lists when a new tree load starts and again before each save, so rows found by an
        /// earlier comparison are not written twice.
        /// </summary>
        List<uspGblRoleModule> _addGblRoleModuleList = new List<uspGblRoleModule>(),_deleteGblRoleModuleList = new List<uspGblRoleModule>();

        public FrmJurisdictionSetViewModel()
            : base()
        {
            // The worker is created before the commands and subscriptions, so any command that
            // fires can use BwAcquisition.
            VariableInit();
            CommandInit();
            SubscribeInit();
        }

        /// <summary>
        /// 所有命令初始化
        /// </summary>
        void CommandInit()
        {
            RoleModuleSelectionChangedCommand = new ViewModelCommand(parameter => RoleModuleSelectionChangedExecute());
            UserControlLoadedCommand = new ViewModelCommand(parameter => ControlLoadedExecute());
            ControlShortcutKeysKeyUpCommand = new RelayCommand<EventInformation<System.Windows.RoutedEventArgs>>((EventInformation<System.Windows.RoutedEventArgs> eventInfo) => ControlShortcutKeysKeyUpExecute(eventInfo));
            SaveClickCommand = new ViewModelCommand(parameter => SaveClickExecute());
            AddGblRoleClickCommand = new ViewModelCommand(parameter => AddGblRoleClickExecute());
            DeleteGblRoleClickCommand = new ViewModelCommand(parameter => DeleteGblRoleClickExecute());
            BorderBackClickCommand = new ViewModelCommand(parameter => BackRefreshRolesExecute());
        }

        /// <summary>
        /// 事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            // Roles published on the staff-maintenance screen's aggregator are only stored here.
            // They take effect when a role-list load completes and the handler looks the role up
            // by ID.
            IEventAggregator parentEvent = AggregateMediator.Instance.GetEventAggregator(typeof(FrmStaffMaintainViewModel));
            parentEvent.Subscribe<GblRole>(this, (gblRole) =>
            {
                TmpGblRole = gblRole;
            });
        }

        /// <summary>
        /// 字段初始化
        /// </summary>
        private void VariableInit()
        {
            BwAcquisition = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
            BwAcquisition.DoWork += new DoWorkEventHandler(BwAcquisition_DoWork);
            BwAcquisition.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwAcquisition_RunWorkerCompleted);
        }

        #region 后台加载

        /// <summary>
        /// Runs on a thread-pool thread. A Key of List&lt;GblRole&gt; loads every role; a Key of
        /// List&lt;uspRoleModuleQry&gt; loads the tree for the GblRole in Value. Any other argument
        /// leaves e.Result null, so neither completion branch runs. Exceptions thrown here reach
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        void BwAcquisition_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument is KeyValuePair<System.Type, object>)
            {
                // The flag is set on the worker thread. The completion handler clears it only when
                // the load ends without error or cancellation.
                IsTreeViewBusy = true;
                KeyValuePair<System.Type, object> pair = (KeyValuePair<System.Type, object>)e.Argument;
                if (pair.Key == typeof(List<GblRole>))
                {
                    e.Result = DBClientService.GetAllList<GblRole>();
                }
                else if (pair.Key == typeof(List<uspRoleModuleQry>))
                {
                    // Value is cast with as. A null or non-GblRole value makes the gblRole.ID
                    // access throw, and that exception surfaces as e.Error.
                    GblRole gblRole = pair.Value as GblRole;
                    Collection<TreeClass<uspRoleModuleQry>> result = LoginServices.GetTreeClassList(gblRole.ID);
                    e.Result = result;
                    // A deep copy is kept so that later edits to the bound TreeClassList objects
                    // do not change _rawTree.
                    _rawTree = Clone<Collection<TreeClass<uspRoleModuleQry>>>(result);
                }
            }
        }
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="RealObject"></param>
        /// <returns></returns>
        public T Clone<T>(T RealObject)
        {
            // Deep copy by an XmlSerializer round trip through memory. T must be XML-serializable
            // (a public parameterless constructor), and only the public read/write members that
            // the serializer handles are carried into the copy.
            using (Stream stream = new MemoryStream())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stream, RealObject);
                // Serialize leaves the stream position at the end, so it is rewound before
                // Deserialize reads it back.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.Deserialize(stream);
            }
        }
        /// <summary>
        /// Runs on the thread that started the worker. The result's runtime type decides whether
        /// the role list or the permission tree is updated.
        /// </summary>
        void BwAcquisition_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                if (e.Result is List<GblRole>)
                {
                    GblRoleList = e.Result as List<GblRole>;
                    if (TmpGblRole != null)
                    {
                        // Find returns null when the handed-over role is not in the list. For
                        // example, a TmpGblRole with ID 5 and no role 5 in the list leaves
                        // SelectGblRole null.
                        SelectGblRole = GblRoleList.Find(t => t.ID == TmpGblRole.ID);
                    }
                    else
                    {
                        // With no handed-over role, the first role is selected. An empty list
                        // gives null.
                        SelectGblRole = GblRoleList.FirstOrDefault();
                    }
                }
                else if (e.Result is Collection<TreeClass<uspRoleModuleQry>>)
                {
                    Collection<TreeClass<uspRoleModuleQry>> result = e.Result as Collection<TreeClass<uspRoleModuleQry>>;
                    // A tree loaded for a role that is no longer selected is not shown: the
                    // selected role's tree is loaded instead.
                    if (_treeGblRole != SelectGblRole)
                        RoleModuleSelectionChangedExecute();
                    else
                        TreeClassList = result;
                }
                IsTreeViewBusy = false;
            }
        }
        #endregion

        private List<string> GetListuspRoleModuleQry(Collection<TreeClass<uspRoleModuleQry>> roleModuleList)
        {
            // The service compares the tree against the selected role and appends the rows to add
            // and delete to the two lists passed in. It returns the text lines used for the change
            // log, so the lists must be fresh before this call.
            return AlneDor.Config.Service.SystemMaintenance.GetListuspRoleModuleQry(roleModuleList, SelectGblRole, _addGblRoleModuleList,_deleteGblRoleModuleList);
        }
        #region 新建/编辑
        #region Methods
        /// <summary>
        /// Steps: validate, build the role, cap its code, insert it, log the insert, and reload the
        /// role list. Any exception, including one from validation, is caught and shown as a save
        /// failure.
        /// </summary>
        protected override void AddNew()
        {
            try
            {
                if (!IsAddNew())
                    return;
                GblRole gblRole = GetGblRole();
                // Codes longer than 10 characters keep only their first 10. A 14-character code
                // becomes its first 10 characters, and a 7-character code is unchanged.
                if (gblRole.Code.Length > 10)
                    gblRole.Code = gblRole.Code.Substring(0, 10);
                // Add returning a count greater than zero is taken as success. Otherwise the
                // method returns before logging, and the entered name stays in place.
                if (DBClientService.Add<GblRole>(gblRole) > 0)
                {
                    FrmMessageRemind.Show("添加成功！", "系统提示！");
                }
                else
                {
                    FrmMessageRemind.Show("添加失败！", "系统提示！");
                    return;
                }
                string content = EnumDefine.OperType.新增.ToString() + "角色【" + gblRole.Name + "】，编号" + gblRole.Code;
                LogFieldChanged logFiledChanged = GetLogFieldChanged(EnumDefine.OperType.新增, "GblRole", content);
                DBClientService.Add<LogFieldChanged>(logFiledChanged);
                // Reloading replaces the list object. SelectGblRole keeps its previous reference.
                GblRoleList = DBClientService.GetAllList<GblRole>();
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show("系统出现异常,保存失败！", "系统警告！");
            }
            // Reached after a successful insert or a caught exception, but not after a failed
            // validation or a failed insert, which return early and keep the typed name.
            GblRoleName = string.Empty;
        }

        #region NewAttributes
        /// <summary>
        /// 添加角色
        /// </summary>
        /// <returns></returns>
        private bool IsAddNew()
        {
            // The permission check comes before base.AddNew, so users without edit rights never
            // reach the base behaviour.
            if (!IsCanAccessThisModule("系统维护", "权限设置", "编辑"))
            {
                MessageBox.Show("你没有编辑权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            base.AddNew();
            // A name that is empty or only spaces is rejected here.
            if (string.IsNullOrWhiteSpace(GblRoleName))
            {
                FrmMessageRemind.Show("添加的角色不能为空,或者空格!");
                return false;
            }
            // The name is checked against the loaded list and against the database, so a role
            // added elsewhere since the list was loaded is still found. The in-memory check is an
            // exact string comparison.
            GblRole gblRole = GblRoleList.Find(g => g.Name == GblRoleName);
            if (gblRole != null || DBClientService.GetList<GblRole>("Name =@0", GblRoleName).Count != 0)
            {
                FrmMessageRemind.Show("此角色名已经存在!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取角色
        /// </summary>
        /// <returns></returns>
        private GblRole GetGblRole()
        {
            GblRole gblRole = new GblRole();
            gblRole.Name = GblRoleName;
            gblRole.IsActive = true;
            gblRole.IsModify = true;
            // The code is derived from the name by Utils.GetWbPyString and capped to 10 characters
            // later in AddNew.
            gblRole.Code = Utils.GetWbPyString(GblRoleName, EnumDefine.EnumInputWay.UseInputCodeMode, 20);
            return gblRole;
        }
        private LogFieldChanged GetLogFieldChanged(EnumDefine.OperType operType, string tableName, string operContent)
        {
            int tableNum = 2;
            LogFieldChanged logFiledChanged = new LogFieldChanged();
            // Every log record is stamped with the current user and with local time from
            // DateTime.Now.
            logFiledChanged.OperId = UserProfiles.UserID;
            logFiledChanged.OperName = UserProfiles.UserName;
            logFiledChanged.OperDate = DateTime.Now;
            logFiledChanged.OperType = (int)operType;
            logFiledChanged.TableNum = tableNum;
            logFiledChanged.TableDesc = "权限设置";
            logFiledChanged.OperTableName = tableName;
            logFiledChanged.OperContent = operContent;
            return logFiledChanged;
        }
        #endregion
        #endregion
        #endregion

        #region 删除
        #region Methods
        /// <summary>
        /// Goes ahead only after the checks pass and the user explicitly confirms the dialog. A
        /// dialog result of false or null cancels without a message.
        /// </summary>
        protected override void Delete()
        {
            try
            {
                if (!IsDelete())
                    return;
                bool? bol = FrmMessageBox.ShowDialog(string.Format("【{0}】为多数员工权限,慎重删除？", SelectGblRole.Name), "系统提示");
                if (bol == true)
                {
                    // An ErrorCode of 0 means success. Any other code shows the service's ErrorMsg
                    // and skips logging and reload.
                    ReturnValue returnValue = AlneDor.Config.Service.SystemMaintenance.DeleteRole(SelectGblRole.ID);
                    if (returnValue.ErrorCode == 0)
                    {
                        FrmMessageRemind.Show("删除成功！", "系统提示！");
                    }
                    else
                    {
                        FrmMessageRemind.Show("删除失败！"+returnValue.ErrorMsg, "错误信息！");
                        return;
                    }
                    // SelectGblRole still refers to the deleted role here, because the list is
                    // reloaded only afterwards.
                    string content = EnumDefine.OperType.删除.ToString() + "角色【" + SelectGblRole.Name + "】，编号" + SelectGblRole.Code;
                    LogFieldChanged logFiledChanged = GetLogFieldChanged(EnumDefine.OperType.删除, "GblRole", content);
                    DBClientService.Add<LogFieldChanged>(logFiledChanged);
                    // After the reload, SelectGblRole is not reset and still refers to the deleted
                    // role object.
                    GblRoleList = DBClientService.GetAllList<GblRole>();
                }
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show("系统出现异常,删除失败！", "系统警告！");
            }
        }

        #region NewAttributes
        /// <summary>
        /// 删除角色
        /// </summary>
        /// <returns></returns>
        private bool IsDelete()
        {
            if (!IsCanAccessThisModule("系统维护", "权限设置", "删除/作废"))
            {
                MessageBox.Show("你没有删除/作废权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            // base.Delete runs after the permission check and before the selection check, so it
            // runs even when no role is selected.
            base.Delete();
            if (SelectGblRole == null)
            {
                FrmMessageRemind.Show("请选择需要删除的角色!");
                return false;
            }
            return true;
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// 重写保存
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            // Returns true only when the user has edit rights, both a role and a tree are present,
            // and the service save succeeds. Every other path returns false.
            try
            {
                if (!IsCanAccessThisModule("系统维护", "权限设置", "编辑"))
                {
                    MessageBox.Show("你没有编辑保存权限,请与系统管理员联系！", "系统提示");
                    return false;
                }
                // With no selected role or no loaded tree there is nothing to compare, so it
                // returns false without a message.
                if(SelectGblRole !=null && TreeClassList!=null)
                {
                    // The lists are reset before the comparison so they hold only this save's
                    // differences.
                    _addGblRoleModuleList = new List<uspGblRoleModule>();
                    _deleteGblRoleModuleList = new List<uspGblRoleModule>();
                    List<string> wListLog = GetListuspRoleModuleQry(TreeClassList);
                    List<LogFieldChanged> logFieldChangedList = new List<LogFieldChanged>();
                    // Each line returned by the comparison becomes its own modify log record for
                    // GblRoleModule.
                    for (int i = 0; i < wListLog.Count; i++)
                    {
                        LogFieldChanged logFiledChanged = GetLogFieldChanged(EnumDefine.OperType.修改, "GblRoleModule", wListLog[i]);
                        logFieldChangedList.Add(logFiledChanged);
                    }
                    // Additions, deletions and log records are passed to the service in one call.
                    bool result = LoginServices.SaveGblRoleModule(_addGblRoleModuleList, _deleteGblRoleModuleList, logFieldChangedList);
                    if (result)
                    {
                        // After a successful write, the tree goes through ForeachRoleModule, and
                        // the resulting state is deep-copied into _rawTree so the stored copy
                        // matches what was saved.
                        AlneDor.Config.Service.SystemMaintenance.ForeachRoleModule(TreeClassList);
                        _rawTree = Clone<Collection<TreeClass<uspRoleModuleQry>>>(TreeClassList);
                        FrmMessageRemind.Show("保存成功！(需要重启系统才能启用)");
                    }
                    else
                    {
                        FrmMessageRemind.Show("保存失败");
                        return false;
                    }
                    GblRoleName = string.Empty;
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show("保存失败");
                return false;
            }
        }
        #region RefershAttributes
        /// <summary>
        /// 角色
        /// </summary>
        public List<GblRole> GblRoleList
        {
            get { return _gblRoleList; }
            // SetProperty stores the value and raises change notification under the name taken
            // from the expression. The other properties below follow the same pattern.
            set { SetProperty(ref _gblRoleList, value, () => GblRoleList); }
        }
        /// <summary>
        /// 树列表
        /// </summary>
        public Collection<TreeClass<uspRoleModuleQry>> TreeClassList
        {
            get { return _treeClassList; }
            set { SetProperty(ref _treeClassList, value, () => TreeClassList); }
        }
        /// <summary>
        /// 选择的角色
        /// </summary>
        public GblRole SelectGblRole
        {
            get { return _selectGblRole; }
            set { SetProperty(ref _selectGblRole, value, () => SelectGblRole); }
        }
        /// <summary>
        /// Holds the role handed over from the staff-maintenance screen. It is read only when a
        /// role-list load completes, to choose the initial selection.
        /// </summary>
        public GblRole TmpGblRole
        {
            get { return _tmpGblRole; }
            set { SetProperty(ref _tmpGblRole, value, () => TmpGblRole); }
        }
        public string GblRoleName
        {
            get { return _gblRoleName; }
            set { SetProperty(ref _gblRoleName, value, () => GblRoleName); }
        }
        /// <summary>
        /// Set to true at the start of each worker load and cleared by the completion handler.
        /// </summary>
        public bool IsTreeViewBusy
        {
            get { return _isTreeViewBusy; }
            set { SetProperty(ref _isTreeViewBusy, value, () => IsTreeViewBusy); }
        }
        #endregion
        #region  ICommand

        /// <summary>
        /// Assigned once in CommandInit; the private setters keep them fixed afterwards.
        /// </summary>
        public ICommand RoleModuleSelectionChangedCommand { get; private set; }
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand ControlShortcutKeysKeyUpCommand { get; private set; }
        public ICommand SaveClickCommand { get; private set; }
        public ICommand AddGblRoleClickCommand { get; private set; }
        public ICommand DeleteGblRoleClickCommand { get; private set; }
        public ICommand BorderBackClickCommand { get; private set; }
        #endregion
        #region Methods
        /// <summary>
        /// 角色选择改变事件
        /// </summary>
        private void RoleModuleSelectionChangedExecute()
        {
            // Clear the tree first so the previous role's permissions are not shown. If the worker
            // is busy, nothing is loaded here; the running load, on completing, loads this role's
            // tree in its place.
            TreeClassList = new Collection<TreeClass<uspRoleModuleQry>>();
            if (SelectGblRole != null && !BwAcquisition.IsBusy)
            {
                // Records which role this load is for, so the completion handler can detect that
                // the selection changed while the load ran.
                _treeGblRole = SelectGblRole;
                BwAcquisition.RunWorkerAsync(new KeyValuePair<Type, object>(typeof(List<uspRoleModuleQry>), SelectGblRole));
                // New lists drop differences computed for the previous role.
                _addGblRoleModuleList = new List<uspGblRoleModule>();
                _deleteGblRoleModuleList = new List<uspGblRoleModule>();
            }
        }

        /// <summary>
        /// 窗体Loaded事件
        /// </summary>
        private void ControlLoadedExecute()
        {
            // If a load is already running, the role list is not loaded and the request is not
            // queued.
            if (!BwAcquisition.IsBusy)
            {
                BwAcquisition.RunWorkerAsync(new KeyValuePair<Type, object>(typeof(List<GblRole>), null));
            }
        }

        /// <summary>
        /// 控件上面按下快捷键KeyUp触发事件
        /// </summary>
        private void ControlShortcutKeysKeyUpExecute(EventInformation<System.Windows.RoutedEventArgs> eventInfo)
        {
            // Key handling is left entirely to the base class's ShortcutKeys.
            ShortcutKeys(eventInfo);
        }

        /// <summary>
        /// 保存按钮单击事件
        /// </summary>
        private void SaveClickExecute()
        {
            //保存
            Save();
        }

        /// <summary>
        /// 添加按钮单击事件
        /// </summary>
        private void AddGblRoleClickExecute()
        {
            //新建
            AddNew();
        }

        /// <summary>
        /// 删除按钮单击事件
        /// </summary>
        private void DeleteGblRoleClickExecute()
        {
            //删除
            Delete();
        }

        /// <summary>
        /// 返回刷新角色
        /// </summary>
        private void BackRefreshRolesExecute()
        {
            // Only publishes the refresh-roles message through the base class's aggregator; this
            // view model reloads nothing itself here.
            EventAggregatorInstance.Publish<string>("刷新角色", "FrmStaffMaintainViewModel-刷新角色");
        }
        #endregion
    }
}
