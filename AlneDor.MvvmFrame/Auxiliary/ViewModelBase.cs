using System;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Custom;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 视图模型基类：属性通知、事件聚合、工具栏命令与状态、权限判断
    /// </summary>
    public class ViewModelBase : ObservableObject, ICleanup
    {
        /// <summary>
        /// 创建时初始化命令（派生类在 InitCommand 的重写中创建自己的命令）
        /// </summary>
        public ViewModelBase()
        {
            InitCommand();
        }

        #region 事件聚合

        /// <summary>
        /// 事件聚合器（全局的EventAggregator.Default）
        /// </summary>
        protected IEventAggregator EventAggregatorInstance
        {
            get { return EventAggregator.Default; }
        }

        /// <summary>
        /// 清理资源：取消本视图模型的订阅
        /// </summary>
        public virtual void Cleanup()
        {
            EventAggregatorInstance.Unsubscribe(this);
        }

        #endregion

        #region 模块信息

        private int _menuId;

        /// <summary>
        /// 所在菜单（模块）ID，设置后重新判断本模块权限
        /// </summary>
        public int MenuId
        {
            get { return _menuId; }
            set
            {
                _menuId = value;
                if (WindowOperFunctionLoader != null)
                    _lstUspWindowOperFunction = WindowOperFunctionLoader(value);
                HasThisModule();
            }
        }

        /// <summary>
        /// 帮助地址
        /// </summary>
        public string HelpAddress { get; set; }

        private DateTime _beginTime;

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { SetProperty(ref _beginTime, value); }
        }

        private DateTime _endTime;

        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, value); }
        }

        #endregion

        #region 窗体状态

        private bool _isInModify;

        /// <summary>
        /// 是否处于编辑中
        /// </summary>
        public bool IsInModify
        {
            get { return _isInModify; }
            set { SetProperty(ref _isInModify, value); }
        }

        private bool _isReadOnly;

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { SetProperty(ref _isReadOnly, value); }
        }

        private ToolbarStatus _formStatus;

        /// <summary>
        /// 当前工具栏状态
        /// </summary>
        public ToolbarStatus FormStatus
        {
            get { return _formStatus; }
            protected set { SetProperty(ref _formStatus, value); }
        }

        /// <summary>
        /// 工具栏按钮可用状态
        /// </summary>
        protected ToolbarButtonEnabled _buttonEnabled = new ToolbarButtonEnabled();

        /// <summary>
        /// 工具栏按钮可用状态（重新赋值即通知界面刷新）
        /// </summary>
        public ToolbarButtonEnabled ButtonEnabled
        {
            get { return _buttonEnabled; }
            set { SetProperty(ref _buttonEnabled, value, true); }
        }

        /// <summary>
        /// 根据操作状态设置工具栏按钮：新增、修改时只能保存、取消，其它状态相反
        /// </summary>
        /// <param name="toolBarStatus">当前工具栏状态</param>
        protected virtual void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            FormStatus = toolBarStatus;
            bool isEdit = toolBarStatus == ToolbarStatus.新增 || toolBarStatus == ToolbarStatus.修改 || toolBarStatus == ToolbarStatus.修改的新增;
            _buttonEnabled.Save = isEdit;
            _buttonEnabled.Cancel = isEdit;
            _buttonEnabled.Add = !isEdit;
            _buttonEnabled.Modify = !isEdit;
            _buttonEnabled.Delete = !isEdit;
            _buttonEnabled.Search = !isEdit;
            _buttonEnabled.Audit = !isEdit;
            _buttonEnabled.CancelAudit = !isEdit;
            _buttonEnabled.Print = !isEdit;
            _buttonEnabled.Export = !isEdit;
            ButtonEnabled = _buttonEnabled;
        }

        #endregion

        #region 工具栏命令

        /// <summary>
        /// 新增
        /// </summary>
        public ICommand AddCommand { get; protected set; }

        /// <summary>
        /// 修改
        /// </summary>
        public ICommand ModifyCommand { get; protected set; }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand { get; protected set; }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand { get; protected set; }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand { get; protected set; }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchCommand { get; protected set; }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand { get; protected set; }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand { get; protected set; }

        /// <summary>
        /// 导出
        /// </summary>
        public ICommand ExportCommand { get; protected set; }

        /// <summary>
        /// 审核
        /// </summary>
        public ICommand AuditCommand { get; protected set; }

        /// <summary>
        /// 取消审核
        /// </summary>
        public ICommand CancelAuditCommand { get; protected set; }

        /// <summary>
        /// 上一单
        /// </summary>
        public ICommand PreviousCommand { get; protected set; }

        /// <summary>
        /// 下一单
        /// </summary>
        public ICommand NextCommand { get; protected set; }

        /// <summary>
        /// 初始化工具栏命令：新增前置新增状态，修改前先判断能否修改并置修改状态
        /// </summary>
        protected virtual void InitCommand()
        {
            AddCommand = new ViewModelCommand(parameter =>
            {
                SetControlStatus(ToolbarStatus.新增);
                AddNew();
            });
            ModifyCommand = new ViewModelCommand(parameter =>
            {
                if (CanModify())
                {
                    SetControlStatus(ToolbarStatus.修改);
                    Modify();
                }
            });
            DeleteCommand = new ViewModelCommand(parameter => Delete());
            SaveCommand = new ViewModelCommand(parameter => { if (CheckValidate()) Save(); });
            CancelCommand = new ViewModelCommand(parameter => Cancel());
            SearchCommand = new ViewModelCommand(parameter => Search());
            RefreshCommand = new ViewModelCommand(parameter => Refresh());
            PrintCommand = new ViewModelCommand(parameter => Print());
            ExportCommand = new ViewModelCommand(parameter => Export(parameter));
            AuditCommand = new ViewModelCommand(parameter => Audit());
            CancelAuditCommand = new ViewModelCommand(parameter => CancelAudit());
            PreviousCommand = new ViewModelCommand(parameter => Previous());
            NextCommand = new ViewModelCommand(parameter => Next());
        }

        /// <summary>
        /// 控件上的快捷键（KeyUp）：Ctrl+N 新增、Ctrl+S 保存、Ctrl+D 删除、F5 刷新
        /// </summary>
        protected void ShortcutKeys(EventInformation<System.Windows.RoutedEventArgs> eventInfo)
        {
            KeyEventArgs e = eventInfo == null ? null : eventInfo.EventArgs as KeyEventArgs;
            if (e == null)
                return;
            if (e.Key == Key.F5)
                Refresh();
            else if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.N)
                    AddNew();
                else if (e.Key == Key.S && CheckValidate())
                    Save();
                else if (e.Key == Key.D)
                    Delete();
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected virtual void InitControl()
        {
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        protected virtual void LoadData()
        {
        }

        /// <summary>
        /// 新增
        /// </summary>
        protected virtual void AddNew()
        {
        }

        /// <summary>
        /// 能否修改
        /// </summary>
        protected virtual bool CanModify()
        {
            return true;
        }

        /// <summary>
        /// 修改
        /// </summary>
        protected virtual void Modify()
        {
        }

        /// <summary>
        /// 删除
        /// </summary>
        protected virtual void Delete()
        {
        }

        /// <summary>
        /// 数据校验
        /// </summary>
        protected virtual bool CheckValidate()
        {
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected virtual bool Save()
        {
            return false;
        }

        /// <summary>
        /// 取消
        /// </summary>
        protected virtual void Cancel()
        {
        }

        /// <summary>
        /// 查询
        /// </summary>
        protected virtual void Search()
        {
        }

        /// <summary>
        /// 刷新
        /// </summary>
        protected virtual void Refresh()
        {
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected virtual void Print()
        {
        }

        /// <summary>
        /// 导出
        /// </summary>
        protected virtual void Export(object parameter)
        {
        }

        /// <summary>
        /// 审核
        /// </summary>
        protected virtual bool Audit()
        {
            return false;
        }

        /// <summary>
        /// 取消审核
        /// </summary>
        protected virtual bool CancelAudit()
        {
            return false;
        }

        /// <summary>
        /// 单据是否已审核
        /// </summary>
        protected virtual bool BillIsAudit()
        {
            return false;
        }

        /// <summary>
        /// 上一条
        /// </summary>
        protected virtual void Previous()
        {
        }

        /// <summary>
        /// 下一条
        /// </summary>
        protected virtual void Next()
        {
        }

        /// <summary>
        /// 结束
        /// </summary>
        protected virtual void End()
        {
        }

        /// <summary>
        /// 是否有未保存的修改
        /// </summary>
        public virtual bool IsModify()
        {
            return false;
        }

        /// <summary>
        /// 保存新记录
        /// </summary>
        public virtual bool SaveNew()
        {
            return false;
        }

        #endregion

        #region 权限

        /// <summary>
        /// 模块功能权限判断（一级模块、二级模块、功能名），由登录后的客户端提供；未提供时无权限
        /// </summary>
        public static Func<string, string, string, bool> ModuleAccessChecker { get; set; }

        /// <summary>
        /// 本模块窗口功能权限判断（视图模型、功能、无权限时是否提示），由登录后的客户端提供；未提供时无权限
        /// </summary>
        public static Func<ViewModelBase, Enum, bool, bool> FunctionAccessChecker { get; set; }

        /// <summary>
        /// 取当前用户在窗口（MenuId）上可用的功能，由登录后的客户端提供
        /// </summary>
        public static Func<int, List<uspWindowOperFunctionQry>> WindowOperFunctionLoader { get; set; }

        /// <summary>
        /// 当前用户在本模块窗口上可用的功能（设置MenuId时取得）
        /// </summary>
        protected List<uspWindowOperFunctionQry> _lstUspWindowOperFunction = new List<uspWindowOperFunctionQry>();

        /// <summary>
        /// 当前用户能否使用模块的功能
        /// </summary>
        /// <param name="firstModule">一级模块</param>
        /// <param name="secondModule">二级模块</param>
        /// <param name="function">功能，如“打开”“编辑”“删除/作废”</param>
        public static bool IsCanAccessThisModule(string firstModule, string secondModule, string function)
        {
            return ModuleAccessChecker != null && ModuleAccessChecker(firstModule, secondModule, function);
        }

        /// <summary>
        /// 同上，供以实例（this.、base.、视图里的视图模型）调用的写法
        /// </summary>
        /// <param name="firstModule">一级模块</param>
        /// <param name="secondModule">二级模块</param>
        /// <param name="function">功能</param>
        /// <param name="byInstance">仅用于区分静态写法，不参与判断</param>
        public bool IsCanAccessThisModule(string firstModule, string secondModule, string function, bool byInstance = true)
        {
            return ViewModelBase.IsCanAccessThisModule(firstModule, secondModule, function);
        }

        /// <summary>
        /// 当前用户能否使用本模块窗口的功能
        /// </summary>
        /// <param name="function">功能</param>
        /// <param name="isShowMessage">无权限时是否提示</param>
        protected bool IsCanAccessThisModule(Enum function, bool isShowMessage)
        {
            return FunctionAccessChecker != null && FunctionAccessChecker(this, function, isShowMessage);
        }

        /// <summary>
        /// 当前用户能否使用“一级模块/二级模块/功能”（按枚举项的模块标题）
        /// </summary>
        public virtual bool GetIsCanAccessThisModuleReturn(AlneDor.Model.EnumDefine.EnumCanAccessFirstModul firstModul, AlneDor.Model.EnumDefine.EnumCanAccesTwoModul twoModul, AlneDor.Model.EnumDefine.EnumAudit audit)
        {
            return IsCanAccessThisModule(ModuleTitle(firstModul), ModuleTitle(twoModul), ModuleTitle(audit));
        }

        /// <summary>
        /// 枚举项对应的模块标题：有 Description 的取其 Description，否则取项名
        /// </summary>
        private static string ModuleTitle(Enum value)
        {
            System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
            System.ComponentModel.DescriptionAttribute description = field == null ? null
                : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            return description == null ? value.ToString() : description.Description;
        }

        /// <summary>
        /// 判断本模块权限（设置MenuId后调用）
        /// </summary>
        protected virtual void HasThisModule()
        {
        }

        #endregion
    }
}
