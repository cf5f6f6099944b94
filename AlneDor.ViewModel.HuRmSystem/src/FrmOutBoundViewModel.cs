/*
 * A WPF view model for an outbound stock bill (this class's bill kind is 物品出库单). It loads the
 * newest bill or one picked from a list covering the last seven days or month. On a
 * BackgroundWorker it builds a tree of active groups, the items in stock and their batches. Lines
 * come from double-clicking the tree, from the item picker, from a 13-digit barcode, or from
 * request lines received by subscription; these are merged into the available batches. The stock
 * list loaded with the tree is shared by barcode lookup, the picker, import and audit validation,
 * so those steps wait until it exists. Save, audit, cancel-audit and delete check module
 * permissions and then call HuRmBillHelper.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Framework;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// InitCommand fixes the bill kind, the expense type and the out-bill flag. The branches below
    /// that test for other bill kinds are therefore not taken here unless a subclass changes those
    /// members.
    /// </summary>
    public class FrmOutBoundViewModel : HuRmViewModelBase
    {
        private const string TOOL_TIP = "按“F12”可去掉选中行明细";
        private string _applyNo;
        private List<CKBillInfoQry> _billInfoQueryList;
        private CKBillInfoQry _billQueryInfo;
        private List<HuPropertyItemNode> _treeItemsList;

        private bool _canExport;

        private List<HuOutDtl> _billDetailList;
        private List<BsGroup> _bsGroupList;
        private IList<FQBillInfoQry> _fqBillInfoQryList;
        private RmAppDrug _rmAppDrug;
        private uspHouseItemInfo _houseItemStockInfo;
        /// <summary>
        /// Starts as an empty header, so code that reads BillMainInfo before the first load finds
        /// an object. A lookup by number that finds nothing can later leave it null.
        /// </summary>
        private HuOut _billMainInfo = new HuOut();
        /// <summary>
        /// Created and wired in InitCommand. BuildTreeView starts it only when it is idle.
        /// </summary>
        private BackgroundWorker bwBindTree = null;
        /// <summary>
        /// This class only ever sets this flag to 1, when an imported request item has no stock in
        /// the current house.
        /// </summary>
        public int IdentificationStateId = 0;


        protected HuRmBillTypeCodeEnum _huRmBillTypeCodeEnum { get; set; }
        protected HuActTypeEnum _huActTypeEnum { get; set; }
        public string ApplyNo
        {
            get { return _applyNo; }
            set { SetProperty(ref _applyNo, value, "ApplyNo"); }
        }
        /// <summary>
        /// 单据主表信息
        /// </summary>
        public HuOut BillMainInfo
        {
            get { return _billMainInfo; }
            set { SetProperty(ref _billMainInfo, value, "BillMainInfo"); }
        }

        /// <summary>
        /// 单据查询明细信息
        /// </summary>
        public List<CKBillInfoQry> BillInfoQueryList
        {
            get { return _billInfoQueryList; }
            set { SetProperty(ref _billInfoQueryList, value, "BillInfoQueryList"); }
        }
        /// <summary>
        /// 查询明细
        /// </summary>
        public CKBillInfoQry BillQueryInfo
        {
            get { return _billQueryInfo; }
            set { SetProperty(ref _billQueryInfo, value, "BillQueryInfo"); }
        }


        public List<HuPropertyItemNode> TreeItemsList
        {
            get { return _treeItemsList; }
            set { SetProperty(ref _treeItemsList, value, "TreeItemsList"); }
        }

        public bool CanExport
        {
            get { return _canExport; }
            set { SetProperty(ref _canExport, value, "CanExport"); }
        }

        public Boolean IsCanModify
        {
            get
            {
                // Computed on every read, so a permission change is seen the next time the binding
                // asks.
                if (!IsCanAccessThisModule("库存管理", "物品出库", "编辑")) { return false; } return true;
            }
        }

        /// <summary>
        /// The view sets these focus and navigation callbacks. Each one is invoked with ?., so a
        /// callback that was never set does nothing.
        /// </summary>
        public Action SetLocationFocus {private get;set;}

        public Action ReturnPrewWindow { private get; set; }

        public Action SetFocus { private get; set; }

        public Action SetDrugNumFocus { private get; set; }

        public Action AddSetFocus { private get; set; }

        public Action BsitemControlRefresh { private get; set; }

        private DataGridSummary _dataGridSummary = new DataGridSummary();

        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            set { SetProperty(ref _dataGridSummary, value, "DataGridSummary"); }
        }

        /// <summary>
        /// 单据明细
        /// </summary>
        public List<HuOutDtl> BillDetailList
        {
            get { return _billDetailList; }
            set { _billDetailList = value; }
        }

        /// <summary>
        /// 一级分组列表
        /// </summary>
        protected List<BsGroup> BsGroupList
        {
            get { return _bsGroupList; }
            set { _bsGroupList = value; }
        }

        protected int _billID { get; set; }

        /// <summary>
        /// Filled by BinderTreeView on the worker thread and null until the first build finishes.
        /// The barcode, picker and import paths return early while it is null.
        /// </summary>
        public List<uspHouseItemInfo> _houseItemStockInfoList { get; set; }

        protected bool _isOutBill { get; set; }

        protected bool _isAutoAudit { get; set; }



        /// <summary>
        /// Audit and cancel-audit publish true on this aggregator after a success, for any listener
        /// that subscribes to it.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.HuRmSystem.HuRmBillViewModel<Tmain, Tdetail, TBillQuery>");
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmOutBoundViewModel()
        {
            // Commands and the bill kind must be set before the subscription can deliver request
            // lines that read them.
            InitCommand();
            SubscribeInit(); //订阅
        }
        /// <summary>
        /// 搜索
        /// </summary>
        protected void SearchAllBillList()
        {
            // The list query runs on a worker thread; the tree build and the detail load below
            // wait for it, so they read the refreshed list.
            Task.Factory.StartNew(() =>
            {
                // Server time, not the local clock, anchors the window. SelectIndex 0 looks back
                // seven days and 1 looks back one month; any other value leaves the list as it
                // was.
                DateTime dateTime = DBClientService.GetServerTime();

                if (SelectIndex == 0)
                {
                    BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), dateTime.AddDays(-7), dateTime, 2);
                }
                else if (SelectIndex == 1)
                {
                    BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), dateTime.AddMonths(-1), dateTime, 2);
                }
            }).Wait();

            // Starts an asynchronous rebuild and does not wait, so the detail load below runs
            // against the stock list from the previous build.
            BuildTreeView(); //绑定物品树形结构图
            // With an empty or null list the argument is null, and GetDetailsBySelectedBillId then
            // falls back to the newest bill.
            GetDetailsBySelectedBillId(BillInfoBaseList?.FirstOrDefault());

        }

        /// <summary>
        /// 双击调用
        /// </summary>
        /// <param name="parameter"></param>
        protected virtual void TreeViewNodeDoubleClickExecute(object parameter)
        {
            // A null parameter is ignored, and in view mode the user is told to switch to add or
            // edit first.
            if (parameter != null)
            {
                if (FormStatus == ToolbarStatus.查看)
                {
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！");
                    return;
                }
                HuPropertyItemNode itemNode = parameter as HuPropertyItemNode;
                // Group nodes carry ItemNodeParentId as ParentId, and items with several batches
                // have child nodes. Both are skipped, so only a single-batch item node or a batch
                // node adds a line.
                if(itemNode.ParentId == ItemNodeParentId || (itemNode.ItemNodeList != null && itemNode.ItemNodeList.Count > 0))
                {
                    return;
                }

                if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)//物品出库的时候走的方法
                {
                    BillInfoQueryListAdd(itemNode);
                }
            }
        }

        /// <summary>
        /// 窗体加载数据
        /// </summary>
        protected void WindowLoadData()
        {
            // Each load resets the list window to seven days and takes user and house from the
            // profile.
            SelectIndex = 0;
            UserID = UserProfiles.UserID;
            HoueseID = UserProfiles.HouseID;

            // The house list is fetched again only when the location has changed since the
            // previous load.
            if (UserProfiles.LocationID != OldLocationId)
            {
                OldLocationId = UserProfiles.LocationID;
                BsHouseList = GetBsHouseList();
            }

            // The tree builds on the worker while LoadMaxBillInfo runs on the calling thread, so
            // the two proceed in parallel.
            BuildTreeView();
            LoadMaxBillInfo();
            
        }
        /// <summary>
        /// BsItemControl选择框，项改变事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void BsItemKeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (FormStatus == ToolbarStatus.查看)
            {
                FrmMessageRemind.Show("请在新增或修改状态下进行此操作！");
                return;
            }
            // Only a BsItemControl sender with a selected item continues; any other sender is
            // ignored.
            if (eventInfo != null && eventInfo.Sender != null && eventInfo.Sender is BsItemControl)
            {
                BsItemControl bsItem = eventInfo.Sender as BsItemControl;
                if (bsItem.SelectBsItemInfo != null)
                {
                    SetBillQueryInfo(bsItem);
                }
            }
        }
        /// <summary>
        /// 物品条码回车事件
        /// </summary>
        /// <param name="param"></param>
        private void GetItemByBarCode(object param)
        {
            // Input is ignored until the stock list has loaded, since the barcode is matched
            // against it.
            if (param is string && _houseItemStockInfoList != null)
            {
                string barCode = param.ToString().Trim();
                // Only exactly thirteen digits pass; a 12- or 14-digit entry, or one containing
                // letters, is dropped without a message.
                Regex reg = new Regex(@"^[0-9]{13}$");
                if (reg.IsMatch(barCode))
                {
                    SearchByBarCode(barCode);
                }

            }
        }
        private void PublishInit()
        {
            if (BillInfoQueryList != null)
            {
                
                // The current lines are sent under key 0 and a fixed topic string, and go to
                // whatever subscribes to that topic. Nothing is sent while the list is null.
                KeyValuePair<int, List<CKBillInfoQry>> keyValueListQry = new KeyValuePair<int, List<CKBillInfoQry>>(0, BillInfoQueryList);
                EventAggregatorInstance.Publish<KeyValuePair<int, List<CKBillInfoQry>>>(keyValueListQry, "导入到入库"); //中心转发器，进行订阅 //转到订阅方法Subscribe中去
            }
        }
        /// <summary>
        /// 打开物品维护界面
        /// </summary>
        public void OpenProjectMaintenanceWindows()
        {
            // A null window means the role has no access to the maintenance screen; otherwise it
            // opens modally and blocks until closed.
            Window maintenanceWindows = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", new object[] { "OpenNewDictionaryMaintain1" });
            if (maintenanceWindows == null)
            {
                FrmMessageRemind.Show("没有物品维护界面的权限，请与管理员联系！！");
                return;
            }
            maintenanceWindows.ShowDialog();
        }

        /// <summary>
        /// 单据列表双击调用
        /// </summary>
        /// <param name="parmeter"></param>
        public void GetDetailsBySelectedBillId(object parmeter)
        {
            // Only a BillInfoBase row loads a bill; a null parameter reloads the newest bill, and
            // any other object is ignored.
            if (parmeter is BillInfoBase)
            {
                BillInfoBase billInfoBase = parmeter as BillInfoBase;
                // The list row's BillId is trimmed and matched against the bill number, and the
                // first hit is taken.
                BillMainInfo = DBClientService.GetList<HuOut>("BillNo =@0", new object[] { billInfoBase.BillId.Trim() }).FirstOrDefault();
                // When no bill matches, BillMainInfo stays null and the lines shown before are
                // left in place.
                if (BillMainInfo == null) return;
                // Previous, Next, audit, print and SetControlStatus all work from _billID, so it
                // must follow the header that was loaded.
                _billID = BillMainInfo.ID;
                GetApplyNo();//加载请领单号

                BillInfoQueryList = HuRmBillQuery.GetCKBillInfoQry(BillMainInfo.ID);

                // Status is set after _billID changes, so SetControlStatus disables buttons only
                // when no saved bill is shown.
                SetControlStatus(ToolbarStatus.查看);
                GetDataGridSummary();
               
                SetFocusOn();
            }
            else
            {
                if (parmeter == null)
                {
                    LoadMaxBillInfo();
                }
            }
        }

        #region Command

        /// <summary>
        /// 窗体加载命令对象
        /// </summary>
        public ICommand WindowLoadDataCommand { get; private set; }
        /// <summary>
        /// 树形节点双击命令对象
        /// </summary>
        public ICommand TreeViewNodeDoubleClickCommand { get; private set; }
        /// <summary>
        /// BsItemControl，选中选项改变事件命令对象
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; private set; }
        /// <summary>
        /// 搜索命令对象
        /// </summary>
        public ICommand SearchBillListCommand { get; private set; }
        /// <summary>
        ///  项目维护菜单命令对象
        /// </summary>
        public ICommand ProjectMaintenanceCommand { get; private set; }
        /// <summary>
        /// 单据双击切换单据命令对象
        /// </summary>
        public ICommand SelectionChangedQueryCommand { get; private set; }
        /// <summary>
        /// 物品条码查询命令对象
        /// </summary>
        public ICommand GetItemByBarCodeCommand { get; private set; }
        /// <summary>
        /// 导入命令对象
        /// </summary>
        public ICommand ImportCommand { get; private set; }

        #endregion Command

        #region 重写父类方法
        protected override void InitCommand()
        {
            // Base commands are created first; the assignments below then set this screen's bill
            // kind and its own commands.
            base.InitCommand();
            _huRmBillTypeCodeEnum = HuRmBillTypeCodeEnum.物品出库单;
            _huActTypeEnum = HuActTypeEnum.管理性支出;
            _isOutBill = true;
            CanExport = false;
            //treeView并发框架
            bwBindTree = new BackgroundWorker
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = true
            };

            SearchBillListCommand = new ViewModelCommand(parameter => SearchAllBillList());//搜索命令
            TreeViewNodeDoubleClickCommand = new ViewModelCommand(parameter => TreeViewNodeDoubleClickExecute(parameter));
            WindowLoadDataCommand = new ViewModelCommand(parameter => WindowLoadData());//调用窗体加载数据命令

            BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => BsItemKeyDownEvent(eventInfo));

            //异步绑定树结构图
            bwBindTree.DoWork += new DoWorkEventHandler(bwBindTree_DoWork);
            bwBindTree.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwBindTree_RunWorkerCompleted);

            // Read once when the commands are built, so a change to the setting takes effect only
            // in a new instance.
            _isAutoAudit = GetIsAutoAudit();  //此处读取的内容应该是是否需要审核的配置参数
            GetItemByBarCodeCommand = new ViewModelCommand((obj) => GetItemByBarCode(obj));
            ImportCommand = new ViewModelCommand(parameter => PublishInit()); //调用导入方法

            ProjectMaintenanceCommand = new ViewModelCommand(parameter => OpenProjectMaintenanceWindows());         //调用打开物品维护界面
            SelectionChangedQueryCommand = new ViewModelCommand(parmeter => GetDetailsBySelectedBillId(parmeter));  //选择单据监听
            //科室选择框
            BsLocationList = GetBsLocation();

        }

        /// <summary>
        /// 上一张
        /// </summary>
        protected override void Previous()
        {
            // For this bill kind the key's first part is 0. The second part is PatId when QSType
            // is 1, otherwise the house. _billID is replaced by the helper's result before the
            // reload.
            _billID = HuRmBillHelper.GetPreviousBillID<HuOut>(_huRmBillTypeCodeEnum, new KeyValuePair<int, int>(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库申请单 ? QSType : 0, QSType == 1 ? PatId : HoueseID), _billID);
            LoadBillInfo();
        }

        /// <summary>
        /// 下一张
        /// </summary>
        protected override void Next()
        {
            _billID = HuRmBillHelper.GetNextBillID<HuOut>(_huRmBillTypeCodeEnum, new KeyValuePair<int, int>(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库申请单 ? QSType : 0, QSType == 1 ? PatId : HoueseID), _billID);
            LoadBillInfo();
        }
        #endregion 重写父类方法
        #region bwBindTree
        /// <summary>
        /// 异步绑定树节点
        /// </summary>
        public void bwBindTree_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread, so the assignment raises its change notice there. An
            // exception thrown here leaves TreeItemsList unchanged and arrives as e.Error.
            TreeItemsList = BinderTreeView();
        }
        /// <summary>
        /// 绑定树节点完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwBindTree_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only failures are handled. A successful build has already stored its result in
            // DoWork.
            if (e.Error != null)
            {
                FrmMessageRemind.Show("初始化数据失败", "系统提醒");
            }
        }
        #endregion bwBindTree
        /// <summary>
        /// 订阅方法
        /// </summary>
        private void SubscribeInit()
        {
            // Listens to the request screen's aggregator. Each message carries the request header
            // and its lines, and both are kept for GetCKBillInfoQryList.
            IEventAggregator applyEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmApplyViewModel));
            //消息订阅
            applyEventAggregator.Subscribe<KeyValuePair<RmAppDrug, List<FQBillInfoQry>>>(this, (keyvaluelistQry) =>
            {
                _fqBillInfoQryList = keyvaluelistQry.Value;
                _rmAppDrug = keyvaluelistQry.Key;
                GetCKBillInfoQryList();
            });
        }

        /// <summary>
        /// 焦点默认在供应科室
        /// </summary>
        private void LocationFocus()
        {
            SetLocationFocus?.Invoke();
        }


        /// <summary>
        /// 最后一张单据
        /// </summary>
        protected  void LoadMaxBillInfo()
        {
            DateTime? startTime = null;
            // Takes the highest bill ID for this kind in the current house, then loads that bill's
            // header and lines.
            _billID = HuRmBillHelper.GetMaxBillID<HuOut>(_huRmBillTypeCodeEnum, HoueseID);
            //单据主表信息
            LoadBillInfo();
            // Unlike SearchAllBillList, this window is measured from the local clock.
            if (SelectIndex == 0)
            {
                startTime = DateTime.Now.AddDays(-7);
            }
            else if (SelectIndex == 1)
            {
                startTime = DateTime.Now.AddMonths(-1);
            }
            //根据单据状态进行查询
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                // If SelectIndex is neither 0 nor 1, startTime stays null, and Convert.ToDateTime
                // of null gives DateTime.MinValue, so the list covers every bill up to now.
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), Convert.ToDateTime(startTime), DateTime.Now, 2);
            }

        }
        /// <summary>
        /// 绑定树形图
        /// </summary>
        public void BuildTreeView()
        {
            // A call made while a build is running is not queued; the tree then shows what that
            // running build reads.
            if (!bwBindTree.IsBusy)
            {
                bwBindTree.RunWorkerAsync();
            }
        }
        /// <summary>
        /// 加载单据信息
        /// </summary>
        protected  void LoadBillInfo()
        {
            // View mode comes first, then button limits, then the header and lines for _billID,
            // then the request number taken from that header.
            SetControlStatus(ToolbarStatus.查看);
            ModifyAndDelete();
            LoadBillQueryInfo();
            GetApplyNo();//加载请领单号

        }
        /// <summary>
        /// 时效处理
        /// </summary>
        private void ModifyAndDelete()
        {
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库申请单)
            {
                if (QSType == 1)
                {
                    // Reached only for request bills with QSType 1. A status above 0 locks modify
                    // and delete. This class's bill kind never enters the block.
                    if (int.Parse(typeof(HuStockReq).GetProperty("Status").GetValue(BillMainInfo, null).ToString()) > 0)
                    {
                        ButtonEnabled.Modify = false;
                        ButtonEnabled.Delete = false;
                    }
                }
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        protected override void Delete()
        {
            if(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                // Permission is checked first, so a user without the delete right sees nothing
                // further.
                if (!IsCanAccessThisModule("库存管理", "物品出库", "删除/作废"))
                { return; }
            }
            if (_billMainInfo == null)
            {
                FrmMessageRemind.Show("删除失败，请选择要删除的单据");
                return;

            }
            // Audited bills cannot be deleted; the check uses _billID, not the header object.
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核，不能删除！", "系统提示");
                return;
            }
            int result = 1;

            // Declining the confirmation leaves the bill untouched.
            if (FrmMessageBox.ShowDialog("您确定要删除当前单据吗？", "系统提示") == false)
            {
                return;
            }
            // The stored lines are read by the bill's ID, so removal takes every line the bill
            // holds, whatever the grid shows.
            BillDetailList = Config.Service.EmitService.ConvertTo<CKBillInfoQry, HuOutDtl>(HuRmBillQuery.GetCKBillInfoQry(_billMainInfo.ID));

            // 1 means removed and -200 means header or lines were empty. Any other code ends
            // without a message.
            result = HuRmBillHelper.RemoveBill<HuOut, HuOutDtl>(_billMainInfo, BillDetailList, _huRmBillTypeCodeEnum);
            if (result == 1)
            {
                // After deletion the newest remaining bill for this house is shown.
                LoadMaxBillInfo();

            }
            else if (result == -200)
            {
                FrmMessageRemind.Show("删除失败！单据及其明细不能为空！");
                return;
            }
        }

        private void GetApplyNo()
        {
            if (BillMainInfo == null)
            {
                return;
            }
            // An ApplyId of 0 means no linked request, and the number is cleared. Otherwise the
            // request record is loaded by that ID for its number.
            if (BillMainInfo.ApplyId != 0)
            {
                RmAppDrug rmAppDrugInfo = DBClientService.GetModelByID<RmAppDrug>(BillMainInfo.ApplyId);
                ApplyNo = rmAppDrugInfo.BillNo;
            }
            else
            {
                ApplyNo = string.Empty;
            }

        }

        #region 审核


       

        /// <summary>
        /// 是否已审核
        /// </summary>
        /// <returns>true:已审核，false:反之</returns>
        protected override bool BillIsAudit()
        {
            //申领单和出库申请单不进行审核
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品申领单 || _huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库申请单)
            {
                // Request-type bills are treated as never audited.
                return false;
            }
            return HuRmBillHelper.IsAudit<HuOut>(_billID);
        }

        #endregion

        #region 重写基类方法
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            base.SetControlStatus(toolBarStatus);
            // With no saved bill (_billID 0), the buttons that act on a stored bill are turned off
            // after the base has set them.
            if (_billID == 0)
            {
                ButtonEnabled.Delete = false;
                ButtonEnabled.Modify = false;
                ButtonEnabled.Audit = false;
                ButtonEnabled.CancelAudit = false;
            }
        }

        protected override bool Save()
        {
            // Permission is checked first; without the edit right Save returns false silently.
            if(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                if (!IsCanAccessThisModule("库存管理", "物品出库", "编辑"))
                { return false; }
            }
            // An empty grid stops the save, and focus moves back to the entry control.
            if (BillInfoQueryList == null || BillInfoQueryList.Count == 0)
            {
                FrmMessageRemind.Show("单据明细不能为空!");
                SetFocusOn();
                return false;
            }
            if (_billMainInfo == null)
            {
                FrmMessageRemind.Show("保存失败，请选择要保存的单据");
                return false;
            }
            // Stays -2 when the form is neither adding nor editing, so Save then returns false
            // without a message.
            int result = -2;
            if (FormStatus == ToolbarStatus.新增)//新增时
            {
                result = SaveNewBill();

                // With auto-audit on, the new bill shown by SaveNewBill is audited at once without
                // the stock check, then reloaded to show its audited state.
                if (result == 1 && _isAutoAudit)
                {
                    Audit();
                    LoadMaxBillInfo();
                }
            }
            else if (FormStatus == ToolbarStatus.编辑)//编辑时
            {
                result = SaveModifyBill();
            }
            // A success message and a list refresh follow for both new and edited bills.
            if (result == 1)
            {
                FrmMessageRemind.Show("保存成功！");
                RefreshBillInfoList();
                return true;	
            }
            
            return false;
        }


        protected override bool Audit()
        {
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                if (!IsCanAccessThisModule("库存管理", "物品出库", "审核/维护"))
                { return false; }
            }
            if (_billMainInfo == null)
            {
                FrmMessageRemind.Show("审核失败，请选择审核单据");
                // This path returns true even though no audit ran.
                return true;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核！", "系统提示");
                return false;
            }
            // 1 is success and -1000 is a failed stock check. 222 (no stored lines) and other
            // helper codes fall through to false with no message.
            int result = AuditBill();
            if (result == 1)
            {
                // With auto-audit, Save drives the flow and shows its own message, so this block
                // stays silent. For a manual audit the list refreshes on a background task while
                // the message shows.
                if (_isAutoAudit == false)
                {
                        var task = new Task(() => RefreshBillInfoList());
                        task.Start();
                        FrmMessageRemind.Show("审核成功！");
                }

                return true;
            }
            else if (result == -1000)
            {

                FrmMessageRemind.Show("审核失败，库存不足！");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <returns>1：成功，其他：失败</returns>
        private int AuditBill()
        {
            int result = 1;
            // The stored lines are read by the bill's ID, so unsaved grid edits are not audited.
            BillDetailList = Config.Service.EmitService.ConvertTo<CKBillInfoQry, HuOutDtl>(HuRmBillQuery.GetCKBillInfoQry(_billMainInfo.ID));//将查询明细类型转换为单据明细类型
            if (BillDetailList == null || BillDetailList.Count == 0)
            {
                // A bill with no stored lines is not audited and reports 222.
                return 222;
            }
            //不是自动审核，出库单、报损单需验证库存
                if (_isAutoAudit == false && (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单 || _huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.报损单))
                {
                    if (!CheckValidate())
                    {
                        return -1000; 
                    }
                }


            if (_billMainInfo != null)
            {

                // The helper receives the stored lines, the bill kind, the expense type, the
                // out-bill flag, an empty string and the house flag. 1 means success.
                result = HuRmBillHelper.HuAuthorizeBill<HuOut,HuOutDtl>(_billMainInfo, BillDetailList, _huRmBillTypeCodeEnum, _huActTypeEnum, _isOutBill, string.Empty, IsWzHouse);//审核方法 
                //审核成功后，发布一个保存成功的事件
                if (result == 1)
                {
                    // Audit changes stock, so the tree and its shared stock list are rebuilt for
                    // the kinds that move stock.
                    if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品入库单 || _huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单 || _huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.报损单)
                    {
                        //刷新大树结构图
                        BuildTreeView();
                    }

                    // The publish happens only after a successful audit, never on failure.
                    SelfEventAggregator.Publish<bool>(true);
                }
            }
            return result;
        }

        public void InitItemControl(BsItemControl bsItemControl) //初始化物品控件
        {
            // Sets the picker to code mode, limits its item types to the base's _bsItemLsRpType,
            // and clears any previous selection.
            bsItemControl.IsCode = true;
            bsItemControl.LsRpType = _bsItemLsRpType;  //物品出库调用 根据物品库房传入的参数判断该查询哪些类型的物品
            bsItemControl.Name = bsItemControl.Name;
            bsItemControl.SelectBsItemInfo = null;
        }

        /// <summary>
        /// 保存编辑单据
        /// </summary>
        /// <returns>1：保存成功，其他：保存失败</returns>
        private int SaveModifyBill()
        {
            int result = 1;
            // Edits are saved from the grid's current lines, not from the stored ones.
            BillDetailList = Config.Service.EmitService.ConvertTo<CKBillInfoQry, HuOutDtl>(BillInfoQueryList);
            if (_billMainInfo != null)
            {
                result = HuRmBillHelper.ModifyBill<HuOut, HuOutDtl>(_billMainInfo, BillDetailList, _huRmBillTypeCodeEnum);
                if (result == 1)
                {
                    // Reloads the same bill by _billID, so totals and status come from the
                    // database.
                    LoadBillInfo();
                }
            }
            return result;
        }

        /// <summary>
        /// 保存新增单据
        /// </summary>
        /// <returns>1：保存成功，其他：保存失败</returns>
        private int SaveNewBill()
        {
            int result = -1;
            BillDetailList = Config.Service.EmitService.ConvertTo<CKBillInfoQry, HuOutDtl>(BillInfoQueryList);
            if (BillMainInfo != null)
            {
                // The PatId branch is for request bills with QSType 1. For this class the house ID
                // is passed.
                if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库申请单 && QSType == 1)
                {

                    result = HuRmBillHelper.SaveBill<HuOut, HuOutDtl>(BillMainInfo, BillDetailList, _huRmBillTypeCodeEnum, int.Parse(typeof(HuStockReq).GetProperty("PatId").GetValue(BillMainInfo, null).ToString()));
                }
                else
                {

                    result = HuRmBillHelper.SaveBill<HuOut, HuOutDtl>(BillMainInfo, BillDetailList, _huRmBillTypeCodeEnum, HoueseID);
                }
                if (result == 1)
                {
                    // After a successful save the bill with the highest ID for this kind and house
                    // is shown.
                    LoadMaxBillInfo();
                }
            }
            return result;
        }
        /// <summary>
        /// 刷新单据信息列表
        /// </summary>
        public void RefreshBillInfoList()//刷新信息列表
        {
            // Also run on background tasks after audit and cancel-audit. Start and end come from
            // separate server-time calls.
            DateTime? startTime = null;
            if (SelectIndex == 0)
            {
                startTime = DBClientService.GetServerTime().AddDays(-7);
            }
            else if (SelectIndex == 1)
            {
                startTime = DBClientService.GetServerTime().AddMonths(-1);
            }

            //根据单据状态进行查询
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                // As in LoadMaxBillInfo, a SelectIndex other than 0 or 1 leaves startTime null,
                // which becomes DateTime.MinValue here.
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), Convert.ToDateTime(startTime), DBClientService.GetServerTime(), 2);
            }

        }

        /// <summary>
        /// 修改单据
        /// </summary>
        protected override void Modify()
        {
            if(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                if (!IsCanAccessThisModule("库存管理", "物品出库", "编辑"))
                { return; }
            }
        }

        /// <summary>
        /// 根据请领单Id，设置物品出库提醒
        /// </summary>
        private void GetCKBillInfoQryList() //_fqBillInfoQryList 是获取的请领单中的物品信息
        {
            // 同物品框：只在新增、修改时导入
            if (FormStatus == ToolbarStatus.查看)
            {
                FrmMessageRemind.Show("请在新增或修改状态下进行此操作！");
                return;
            }
            // The new object is replaced at once, so _huOut is the same object as BillMainInfo and
            // the request fields are written onto the current header.
            HuOut _huOut = new HuOut();
            _huOut = BillMainInfo;
            if (_rmAppDrug != null && _huOut != null)
            {
                _huOut.YFOperId = _rmAppDrug.OperId; //请领单的两个信息填充到出库单上
                _huOut.YFOperTime = _rmAppDrug.OperTime;
                _huOut.ApplyId = _rmAppDrug.ID;
            }

            // Resetting to null first means the second assignment is a change from null, so a
            // setter that skips equal values still notifies the bindings for the same object.
            BillMainInfo = null;
            BillMainInfo = _huOut;

            GetApplyNo();//获取申请编号

            List<uspHouseItemInfo> ckInfoList = new List<uspHouseItemInfo>();

            // With no line list yet (before AddNew or a load), only the header is filled and no
            // lines are imported.
            if (BillInfoQueryList == null)
            {
                return;
            }
            // Merging works on a deep copy. GetEmptyStockItem assigns the copy back as the new
            // list, so the grid rebinds once.
            List<CKBillInfoQry> cKBillInfoList = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;
            // Without the stock list, nothing is merged and the grid keeps its old lines.
            if (_houseItemStockInfoList != null)
            {
                ckInfoList = GetEmptyStockItem(ckInfoList, cKBillInfoList);
                GetDataGridSummary();
            }
        }



        /// <summary>
        /// 查找ckInfoList为空的物品，并用提醒输出
        /// </summary>
        /// <param name="ckInfoList">需要检查的物品列表</param>
        /// <param name="cKBillInfoList">最终显示的列表</param>
        /// <returns></returns>
        private List<uspHouseItemInfo> GetEmptyStockItem(List<uspHouseItemInfo> ckInfoList, List<CKBillInfoQry> cKBillInfoList)
        {
            string itemNameList = string.Empty;
            // Each request line is matched against every batch of the same item in the house's
            // stock.
            foreach (var applyInfo in _fqBillInfoQryList) //请领单信息值
            {
                var searchChild = _houseItemStockInfoList.Where(m => m.ItemId == applyInfo.ItemId); //基础库存值赋给searchChild

                // Where never returns null, so this test always passes; an empty match is caught
                // by the count test below.
                if (searchChild != null)
                {

                    ckInfoList = searchChild.ToList<uspHouseItemInfo>();  //筛选基础库存值
                    if (ckInfoList == null || ckInfoList.Count == 0)
                    {
                        // Names build up as a bracketed run: items A and B without stock give
                        // "[A][B]" for the summary box below.
                        itemNameList = string.Format("{0}[{1}]", itemNameList, applyInfo.ItemName);

                        string tip = string.Format("物品【{0}】没有库存！", applyInfo.ItemName);
                        FrmMessageRemind.Show(tip);
                        // Each missing item also gets its own reminder and sets the flag.
                        IdentificationStateId = 1;

                    }
                    else
                    {
                        ProcStockOut(ckInfoList, cKBillInfoList, applyInfo);
                    }

                }
            }
            if (string.IsNullOrEmpty(itemNameList) == false)
            {
                AlneDor.Toolkit.MessageBox.Show("物品" + itemNameList + "没有库存！");
            }
            // The null step makes the copy a change for the binding, even if it equals the old
            // list.
            BillInfoQueryList = null;
            BillInfoQueryList = cKBillInfoList;

            return ckInfoList;
        }

        private void ProcStockOut(List<uspHouseItemInfo> ckInfoList, List<CKBillInfoQry> cKBillInfoList, FQBillInfoQry applyInfo)//物品出库申请单转出库单
        {
            // A single batch either gets a new line with the requested quantity or adds it to that
            // batch's existing line. Duplicates are checked against BillInfoQueryList, not the
            // working copy.
            if (ckInfoList.Count == 1)
            {
                uspHouseItemInfo houseItems = ckInfoList.FirstOrDefault(); //库存查询内容给houseItems

                if (CheckRepeat(houseItems.ItemId,houseItems.InBatchId))
                {
                    // SetBillQueryInfoValue writes the quantity only when it is above 0, so a zero
                    // request leaves the line's default quantity.
                    BillQueryInfo = SetBillQueryInfoValue(houseItems, applyInfo.DrugNum);

                    cKBillInfoList.Add(BillQueryInfo);
                }
                else
                {
                    foreach (CKBillInfoQry item in cKBillInfoList) //库存表明细数量 BillInfoQueryList查询界面表明细
                    {
                        if (item.ItemId == houseItems.ItemId && item.InBatchId == houseItems.InBatchId)
                        {
                            item.DrugNum += applyInfo.DrugNum;

                            break;
                        }
                    }
                }
            }
            else
            {
                // Several batches go through the spread logic, which checks total stock first.
                AddSingleOrMultipleBatchesOutDetails(applyInfo, ckInfoList, cKBillInfoList);
            }
        }

        /// <summary>
        /// 合计零售差价
        /// </summary>
        public void GetDataGridSummary()
        {
            // Builds a new summary each time, so the bound summary always changes reference.
            DataGridSummary data = new DataGridSummary();
            if (BillInfoQueryList == null || BillInfoQueryList.Count == 0)
            {
                // An empty or null list shows zero rows and zero totals.
                data.RetailTotal = 0;
                data.StockTotal = 0;
                data.Rows = 0;
            }
            else
            {

                // Lines added on the screen carry no amounts until they are computed here.
                BillInfoQueryList.ForEach(m => { m.TotalPrice = m.DrugNum * m.StockPrice; m.TotalRetail = m.DrugNum * m.RetailPrice; });
                // Each line counts as one row, and the totals add up the line amounts just
                // computed. For example, 3 units at stock price 2.5 give a line TotalPrice of 7.5.
                data.Rows = (from m in BillInfoQueryList
                             select m).Count();

                data.StockTotal = (from m in BillInfoQueryList
                                   select m).Sum(m => m.TotalPrice);

                data.RetailTotal = (from m in BillInfoQueryList
                                    select m).Sum(m => m.TotalRetail);
            }
            // The null step forces the summary binding to refresh.
            this.DataGridSummary = null;
            this.DataGridSummary = data;
        }
        /// <summary>
        /// 单批次或多批次库存出库
        /// </summary>
        /// <param name="fQBillInfoQry"></param>
        /// <param name="houseItemList"></param>
        /// <param name="ckBillInfoList"></param>
        private void AddSingleOrMultipleBatchesOutDetails(FQBillInfoQry fQBillInfoQry, List<uspHouseItemInfo> houseItemList, List<CKBillInfoQry> ckBillInfoList)
        {
            // outStores is how much of this request is still to place; it drops as batches are
            // filled.
            double outStores = fQBillInfoQry.DrugNum;
            double outBatchNum = 0;
            double tempOutStores = 0;
            // Reads the quantities already on the bill for this item from BillInfoQueryList, not
            // from the working copy.
            var tempResult = BillInfoQueryList.Where(m => m.ItemId == fQBillInfoQry.ItemId);
            if (tempResult != null)
            {
                List<CKBillInfoQry> tempCkList = tempResult.ToList<CKBillInfoQry>();
                if (tempCkList != null && tempCkList.Count > 0)
                {
                    tempOutStores = tempCkList.Sum(m => m.DrugNum); //已明确出库数量 //找出该物品的明细数量
                }
            }

            // Remaining stock after the bill and this request. Batches of 10 and 5 with 4 already
            // on the bill and 6 requested give 15-4-6 = 5, so the enough path runs. A request of
            // 12 gives -1 and the short path.
            double ckLibschTemp = houseItemList.Sum(m => m.StockNum) - tempOutStores - fQBillInfoQry.DrugNum; //物品库存总数量-物品在单据库存数量=单据物品库存=该物品最终可用的显存数量

            // A result of exactly 0 takes the short path; it places the lines at full batch stock.
            if (ckLibschTemp > 0)
            {
                AddWhenStockEnough(houseItemList, ckBillInfoList, ref outStores, ref outBatchNum);
            }
            else if (ckLibschTemp <= 0)
            {
                AddWhenStockNotEnough(houseItemList, ckBillInfoList, ckLibschTemp);
            }
        }
        /// <summary>
        /// 当有原始数据的批次库存足够时
        /// </summary>
        /// <param name="ckInfoList">基础数据给出的库存信息</param>
        /// <param name="tempCkBillInfoList">出库单查询明细中已有数据</param>
        private void AddWhenStockEnough(List<uspHouseItemInfo> ckInfoList, List<CKBillInfoQry> tempCkBillInfoList, ref double outStores, ref double outBatchNum) //当即将出库数量大于原始表中批次数量时，取批次数量进行出库
        {
            // Batches are filled in the order they appear in the stock list; no sorting is done
            // here.
            foreach (var ckInfo in ckInfoList) //基础数据给出的库存信息
            {
                // Stops once the request is fully placed, tested by exact equality on the double.
                if (outStores == 0)
                {
                    break;
                }
                CKBillInfoQry billInfoQry
                    = tempCkBillInfoList.Find(m => m.ItemId == ckInfo.ItemId && m.InBatchId == ckInfo.InBatchId);

                if (billInfoQry != null)
                {
                    // A batch already on the bill is topped up to its stock. With stock 10, 4 on
                    // the line and 6 left, it adds 6; the line becomes 10 and outStores 0.
                    if (billInfoQry.DrugNum < ckInfo.StockNum)
                    {
                        if (outStores >= ckInfo.StockNum - billInfoQry.DrugNum)//库存数量大于出库单的数量
                        {
                            outBatchNum = ckInfo.StockNum - billInfoQry.DrugNum;//出库单的库存数量大于基础数据的出库数量
                        }
                        else
                        {
                            outBatchNum = outStores;
                        }
                        billInfoQry.DrugNum += outBatchNum;
                        outStores = outStores - outBatchNum;
                    }
                    else
                    {
                        // A line already at or above its batch stock takes nothing more.
                        continue;
                    }
                }
                else
                {
                    // A batch not yet on the bill gets a new line of min(remaining, batch stock).
                    if (outStores >= ckInfo.StockNum)
                    {
                        outBatchNum = ckInfo.StockNum;
                    }
                    else
                    {
                        outBatchNum = outStores;
                    }
                    // The line is added to the working copy, which becomes the grid list later.
                    BillQueryInfo = SetBillQueryInfoValue(ckInfo, outBatchNum); //根据库存表内容添加到明细中
                    tempCkBillInfoList.Add(BillQueryInfo);
                    outStores = outStores - outBatchNum;
                }

            }
        }

        private void AddWhenStockNotEnough(List<uspHouseItemInfo> houseItemList, List<CKBillInfoQry> ckDetailList, double number)
        {
            // The flag marks the first batch, which takes the whole shortfall.
            bool flag = true;
            foreach (var ckInfo in houseItemList)
            {
                var result = ckDetailList.Find(m => m.ItemId == ckInfo.ItemId && m.InBatchId == ckInfo.InBatchId);
                if (result == null)
                {
                    // The return value is ignored; the call fills BillQueryInfo, which the next
                    // lines change and add.
                    SetBillQueryInfoValue(ckInfo, 0);
                    if (flag)
                    {
                        // number is zero or negative here, so the first batch gets more than it
                        // holds. Batches of 10 and 5, nothing on the bill and 17 requested give
                        // number -2, so lines of 12 and 5. The stock check in CheckValidate then
                        // reports the first line on a manual audit.
                        BillQueryInfo.DrugNum = ckInfo.StockNum - number;
                        flag = false;
                        ckDetailList.Add(BillQueryInfo);
                    }
                    else
                    {
                        BillQueryInfo.DrugNum = ckInfo.StockNum;
                        ckDetailList.Add(BillQueryInfo);
                    }
                }
                else
                {
                    if (flag)
                    {
                        // An existing first line that is already over its stock is raised by the
                        // shortfall from its current quantity; otherwise it is set to stock minus
                        // number.
                        if (result.DrugNum > result.StockNum)
                        {
                            result.DrugNum = result.DrugNum - number;
                        }
                        else
                        {
                            result.DrugNum = result.StockNum - number;
                        }
                        flag = false;
                    }
                    else
                    {
                        // Later batches already on the bill are reset to their full stock,
                        // replacing the quantity they had.
                        result.DrugNum = result.StockNum;
                    }
                }
            }
        }

        /// <summary>
        /// 加载单据主表信息和查询明细信息
        /// </summary>
        protected void LoadBillQueryInfo()
        {
            //设置单据主表信息
            BillMainInfo = DBClientService.GetModelByID<HuOut>(_billID);
            //查询明细
            BillInfoQueryList = HuRmBillQuery.GetCKBillInfoQry(_billID);
            // Totals are recomputed from the freshly loaded lines.
            GetDataGridSummary();
        }
        /// <summary>
        /// 撤销
        /// </summary>
        protected override void Cancel()
        {
            // Cancel drops unsaved edits by showing the newest bill, not the bill that was open.
            LoadMaxBillInfo();
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            base.Print();
            // Prints the bill in _billID as a preview after the base print step.
            PrintCK(_billID, true);
        }

        /// <summary>
        /// 校验重复项
        /// </summary>
        /// <param name="id">项目id</param>
        /// <param name="inBatchId">批次号id</param>
        /// <param name="DistinguishId">物资区分ID</param>
        /// <returns>true：不重复，false：重复</returns>
        private bool CheckRepeat(int id, int inBatchId, int DistinguishId = 0) //检查重复项
        {
            // True when no line has this item and batch, which tells the caller to add a new line
            // rather than raise a quantity.
            List<CKBillInfoQry> ckBillInfoList = BillInfoQueryList.Where(m => m.ItemId == id && m.InBatchId == inBatchId).ToList<CKBillInfoQry>();
            if (ckBillInfoList.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置单据明细主表
        /// </summary>
        /// <param name="bsItemControl"></param>

        protected  void SetBillQueryInfo(BsItemControl bsItemControl)
        {
            // Returns silently until the tree build has loaded stock.
            if (_houseItemStockInfoList == null)
            {
                return;
            }

            // Collects every batch of the picked item in the current house.
            List<uspHouseItemInfo> ckInfoList = _houseItemStockInfoList.FindAll(m => m.ItemId == bsItemControl.SelectBsItemInfo.ID);

            if (ckInfoList == null || ckInfoList.Count == 0)
            {
                FrmMessageRemind.Show("此物品已经没有库存！");
            }
            else
            {
                if (ckInfoList.Count == 1)
                {
                    List<CKBillInfoQry> ckInfoListCopy;
                    uspHouseItemInfo houseItems = ckInfoList.FirstOrDefault();

                    // A new batch is added to a copy. A repeat raises the existing line by 1 in
                    // the live list, and the list is then copied.
                    if (CheckRepeat(houseItems.ItemId, houseItems.InBatchId)) //判断物品信息列表中与选择的物品进行重复比较
                    {
                        BillQueryInfo = SetBillQueryInfoValue(houseItems); //在此处对BillQueryInfo赋值（库存数据）

                        ckInfoListCopy = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;

                        ckInfoListCopy.Add(BillQueryInfo);
                    }
                    else
                    {
                        foreach (CKBillInfoQry item in BillInfoQueryList)
                        {
                            if (item.ItemId == houseItems.ItemId && item.InBatchId == houseItems.InBatchId)
                            {
                                item.DrugNum++;

                                break;
                            }
                        }

                        ckInfoListCopy = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;

                    }

                    // Replacing the list with a new reference makes the grid rebind, and the
                    // summary then recomputes totals.
                    BillInfoQueryList = null;

                    BillInfoQueryList = ckInfoListCopy;

                    GetDataGridSummary();
                }
                else
                {
                    // With several batches nothing is added. The tree narrows to the item's group
                    // with the item selected, so a batch is picked by double-click.
                    RefreshTreeView(bsItemControl.SelectBsItemInfo.GroupMainId, bsItemControl.SelectBsItemInfo.ID);
                    //据指定的物品Id刷新树形图
                }
            }
        }

        /// <summary>
        /// 删除查询明细表中的单据,在datagrid中删除单据
        /// </summary>
        /// <param name="parameter">参数</param>
        public  void SelectDelCKBillInfoQry(object parameter)
        {
            if (parameter != null)
            {
                // The parameter must be the grid itself. The row under the first selected cell is
                // removed from the bound list.
                var dgSender = parameter as System.Windows.Controls.DataGrid;
                if (dgSender.SelectedCells.Count != 0)
                {
                    CKBillInfoQry billInfoQry = dgSender.SelectedCells[0].Item as CKBillInfoQry;
                    if (billInfoQry != null)
                    {
                        BillInfoQueryList.Remove(billInfoQry);
                        // Deep-copying after the removal gives the grid a new list reference, so
                        // it redraws without the row.
                        BillInfoQueryList
                            = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;
                        GetDataGridSummary();
                    }
                }
            }
        }

        #endregion


        #region 取消审核




        /// <summary>
        /// 取消审核
        /// </summary>
        /// <returns>true:成功，false:失败</returns>
        protected override bool CancelAudit()
        {
             if(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                if (!IsCanAccessThisModule("库存管理", "物品出库", "审核/维护"))
                { return false; }
            }
            // Cancel-audit is supported only for this bill kind; other kinds return false at once.
            if (_huRmBillTypeCodeEnum != HuRmBillTypeCodeEnum.物品出库单)   // 不是物品出库单
            {
                return false;
            }
            if (_billMainInfo != null)
            {
                // 1 is success and -1000 means the receiving house has already issued stock. Other
                // codes return false without a message here.
                int result = CancelAuditBill();
                if (result == 1)
                {if(_isAutoAudit == false)
                    {
                        var task = new Task(() => RefreshBillInfoList());
                        task.Start();
                        FrmMessageRemind.Show("取消审核成功！");
                    }
                    return true;
                }
                else if (result == -1000)
                {
                    FrmMessageRemind.Show("取消审核失败，调入库房已经产生了出库数据，请先清理出库！");
                    return true;
                }
            }
            else
            {
                FrmMessageRemind.Show("请双击选择一张单据！");
                return false;
            }
            return false;
        }

        /// <summary>
        /// 取消审核单据
        /// </summary>
        /// <returns>1：成功，其他：失败</returns>
        private int CancelAuditBill()
        {
            int result = 1;
            // The stored lines are read by ID before the null test below, so a null header throws
            // here first.
            BillDetailList = Config.Service.EmitService.ConvertTo<CKBillInfoQry, HuOutDtl>(HuRmBillQuery.GetCKBillInfoQry(_billMainInfo.ID));

            if (_billMainInfo != null)
            {

                // Arguments mirror the audit call; the helper reverses the audit's stock movement.
                result = HuRmBillHelper.HuCancelAuthorizeBill<HuOut,HuOutDtl>(_billMainInfo, BillDetailList, _huRmBillTypeCodeEnum, _huActTypeEnum, _isOutBill, string.Empty, IsWzHouse);//取消审核
                if (result == 1)
                {
                        //刷新大树结构图
                        BuildTreeView();
                    SelfEventAggregator.Publish<bool>(true);
                }
                else if (result == 0&& _huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品入库单)
                {
                    FrmMessageRemind.Show("取消审核失败，该入库单已经产生了出库数据，请先清理出库！");
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 审核验证
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            if (_billMainInfo == null)
            {
                FrmMessageRemind.Show("请选择单据！");
                return false;
            }

            // A RoomId of 0 means no department was chosen, and focus moves to the department
            // picker.
            if (_billMainInfo.RoomId == 0)
            {
                FrmMessageRemind.Show("请选择部门！");
                LocationFocus();
                return false;
            }
            //出库单明细
            foreach (CKBillInfoQry cKBillInfo in BillInfoQueryList)
            {
                //物品
                if (cKBillInfo.ItemId <= 0 && string.IsNullOrWhiteSpace(cKBillInfo.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！");
                    return false;
                }
                //数量
                if (cKBillInfo.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！");
                    SetDrugNumFocusOn();
                    return false;
                }
                // Matches the line's item and batch in the stock list from the last tree build,
                // which may be older than the database.
                _houseItemStockInfo = _houseItemStockInfoList.Find(m => m.ItemId == cKBillInfo.ItemId && m.InBatchId == cKBillInfo.InBatchId);

                if (_houseItemStockInfo == null || _houseItemStockInfo.ItemId == 0)
                {
                    string tip = string.Format("物品【{0}】没有库存！", cKBillInfo.ItemName);
                    FrmMessageBox.ShowDialog(tip, "系统提示");
                    return false;
                }

                // A line above its batch stock fails; for example, 12 against a batch of 10. The
                // tree then narrows to that batch so the user can see its stock.
                if (cKBillInfo.DrugNum > _houseItemStockInfo.StockNum)
                {
                    //出库单的库存数量大于指定的批次库存数量
                    RefreshTreeView(_houseItemStockInfo.GroupId, cKBillInfo.ItemId, cKBillInfo.InBatchId);  //刷新树形图
                    string tip = string.Format("物品【{0}】的对应批次库存不足！", cKBillInfo.ItemName);
                    FrmMessageBox.ShowDialog(tip, "系统提示");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 设置单据主表赋值
        /// </summary>
        /// <param name="FySign">药剂科标识</param>
        /// <param name="IsSign">单据复核标识</param>
        /// <param name="DepotId">药房id</param>
        public void SetBillMainInfo(bool FySign, bool IsSign, int DepotId)
        {
            // Writes the three flags straight onto the current header; a null header throws.
            BillMainInfo.YFSign = FySign;
            BillMainInfo.IsSign = IsSign;
            BillMainInfo.DepotId = DepotId;
        }
        /// <summary>
        /// 仓库效验
        /// </summary>
        /// <param name="HouseId">仓库ID</param>
        /// <returns>true：一致；反之</returns>
        public bool ValidationHouse(int HouseId)
        {
            // True only when the header's house equals the given ID.
            return HouseId == BillMainInfo.HouseId;
        }
        /// <summary>
        /// 当前科室是否和文档科室一致
        /// </summary>
        /// <returns>true：一致;反之</returns>
        public bool GetBillMainInfoResult()
        {
            // Compares the header's department with the logged-in user's location.
            return BillMainInfo.RoomId == UserProfiles.LocationID;
        }
        /// <summary>
        /// 出库单打印
        /// </summary>
        /// <param name="Billid">Id</param>
        /// <param name="isPreView">是否预览</param>
        public static void PrintCK(int Billid, bool isPreView)
        {
            // An ID of 0 means no saved bill, so nothing is printed.
            if (Billid == 0)
            {
                return;
            }
            var reportParameterList = new List<ReportParameter>();
            // The report title is the user's location name followed by the outbound bill label.
            reportParameterList.Add(new ReportParameter("ClinicName", string.Format("{0}物品出库单", UserProfiles.LocationName)));
            List<RptCKBillInfoQry> rptCKBillInfoQry = HuRmBillQuery.GetRptCKBillInfoQry(Billid);

            // Preview opens the viewer; otherwise the "HuOut" report goes straight to the printer.
            if (isPreView)
            {
                ReportHelper.PrintPreview("HuOut", rptCKBillInfoQry, reportParameterList);
            }
            else
            {
                ReportHelper.Print("HuOut", rptCKBillInfoQry, reportParameterList);
            }
        }
        #region 新增

        /// <summary>
        /// 新增单据
        /// </summary>
        protected override void AddNew()
        {
            // Without the edit right the form stays as it was.
            if(_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            {
                if (!IsCanAccessThisModule("库存管理", "物品出库", "编辑"))
                { return; }
            }
            BillInfoQueryList = new List<CKBillInfoQry>();

            // Builds a fresh header and an empty line list, then moves focus to the entry control.
            InitialBillInfo();

            AddFocusOn();

        }
        protected virtual void AddFocusOn()
        {
            AddSetFocus?.Invoke();
        }
        /// <summary>
        /// 初始化单据信息
        /// </summary>
        protected  void InitialBillInfo()
        {

            // The new header takes the server time, the current user, the house and the user's
            // location as its department. The bill number is assigned when the bill is saved.
            HuOut billMainInfo = new HuOut();
            billMainInfo.OperTime = DBClientService.GetServerTime();
            billMainInfo.OperId = UserID;
            billMainInfo.HouseId = HoueseID;//HouseId是仓库编码
            billMainInfo.BillNO2 = string.Empty;
            billMainInfo.RoomId = UserProfiles.LocationID;
            BillMainInfo = billMainInfo;
            // Clears or refills the request number from the new header.
            GetApplyNo();//加载请领单号

            BillInfoQueryList = new List<CKBillInfoQry>();
            GetDataGridSummary();
        }


        protected void BillInfoQueryListAdd(HuPropertyItemNode propertyItemNode)
        {

            // A node's Id is the item ID, paired with its batch. A new pair is added, and a repeat
            // raises that line by 1.
            if (CheckRepeat(propertyItemNode.Id, propertyItemNode.InBatchId))
            {
                BillQueryInfo = SetBillQueryInfoValue(propertyItemNode);
                // Added to the live list and then deep-copied, so the grid receives a new
                // reference.
                BillInfoQueryList.Add(BillQueryInfo);

                BillInfoQueryList
                    = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;
                GetDataGridSummary();
            }
            else
            {
                foreach (CKBillInfoQry item in BillInfoQueryList)
                {
                    if (item.ItemId == propertyItemNode.Id && item.InBatchId == propertyItemNode.InBatchId)
                    {
                        item.DrugNum++;
                        break;
                    }
                }

                // The repeat path keeps the same list. Setting null and then the same list makes
                // the setter see a change.
                List<CKBillInfoQry> ckBillInfoListTemp = BillInfoQueryList;

                BillInfoQueryList = null;
                BillInfoQueryList = ckBillInfoListTemp;

                GetDataGridSummary();
                
            }
        }
    
        /// <summary>
        /// 刷新树形图
        /// </summary>
        /// <param name="groupId">一级组信息Id</param>  
        /// <param name="itemId">物资项Id</param>
        private void RefreshTreeView(int groupId, int itemId) //对指定一级组的指定物品简单树形结构显示
        {
            // Both the stock list and the groups come from the tree build. Until then the refresh
            // stops with a message.
            if (_houseItemStockInfoList == null || BsGroupList == null)
            {
                FrmMessageBox.ShowDialog("获取基础数据失败！", "系统提示");
                return;
            }

            // Builds new nodes from the stock list, so the narrowed tree shows current stock
            // counts.
            List<HuPropertyItemNode> propertyItemNodeList = GetPropertyItemNodeList(groupId, itemId);
            TreeItemsList = null;//先赋值为空原因是不要加载再刷新导致界面显示图片闪烁
            TreeItemsList = propertyItemNodeList;
            
        }
        /// <summary>
        /// 获取结构图
        /// </summary>
        /// <param name="groupId">一级组信息Id</param>
        /// <param name="itemId">物资项Id</param>
        /// <returns>结构图列表</returns>
        private List<HuPropertyItemNode> GetPropertyItemNodeList(int groupId, int itemId)
        {

            List<HuPropertyItemNode> propertyItemNodeList = new List<HuPropertyItemNode>(); //一个节点后面直接跟着一列子节点分组

            // Every group is built, but only the matching group with stocked items is kept, so the
            // tree narrows to one group.
            foreach (var bsGroupInfo in BsGroupList)
            {
                HuPropertyItemNode propertyItemNode = GetItemNode(bsGroupInfo);//返回树形结构图；
                propertyItemNode.IsExpanded = true;

                if (propertyItemNode.ItemNodeList == null || propertyItemNode.ItemNodeList.Count == 0)
                {
                    continue;
                }

                if (groupId == bsGroupInfo.ID)
                {
                    foreach (HuPropertyItemNode itemNodeChild in propertyItemNode.ItemNodeList)
                    {
                        // Every child with the item ID is expanded and selected, not just the
                        // first.
                        if (itemNodeChild.Id != itemId)
                        {
                            continue;
                        }
                        itemNodeChild.IsExpanded = true;
                        itemNodeChild.IsSelected = true;
                    }
                    propertyItemNodeList.Add(propertyItemNode);
                }
            }



            return propertyItemNodeList;
        }
        /// <summary>
        /// 获取树形结构图
        /// </summary>
        /// <param name="bsGroupInfo">一级组信息</param>
        /// <returns></returns>
        private HuPropertyItemNode GetItemNode(BsGroup bsGroupInfo) //树形结构图定义
        {
            // Group nodes get ItemNodeParentId as parent, which the double-click handler uses to
            // reject them. They are drawn bold and blue.
            HuPropertyItemNode childNode = new HuPropertyItemNode
            {
                Id = bsGroupInfo.ID,
                ParentId = ItemNodeParentId,
                Name = bsGroupInfo.Name,
                SetFontWeight = FontWeights.Bold,
                SetForeground = Colors.Blue
            };

            // Adds one child per stocked item in this group, built from the shared stock list.
            ForeachPropertyNode(childNode, bsGroupInfo.ID);  //ForeachPropertyNode对传参childNode进行修改，所以前面不需要再赋值
            //物品信息下面的子数节点
            return childNode; //将物品子节点返回给物品父节点
        }
        /// <summary>
        /// 刷新树形图
        /// </summary>
        /// <param name="groupId">一级组信息Id</param>
        /// <param name="itemId">物品项物品id</param>
        /// <param name="inBatchId">物品批次id</param>
        private void RefreshTreeView(int groupId, int itemId, int inBatchId)
        {
            if (_houseItemStockInfoList == null || BsGroupList == null)
            {
                FrmMessageBox.ShowDialog("获取基础数据失败！", "系统提示");
                return;
            }
            // Same narrowing as the two-argument overload, but the selection goes down to a single
            // batch.
            List<HuPropertyItemNode> propertyItemNodeList = new List<HuPropertyItemNode>();

            foreach (var bsGroupInfo in BsGroupList)
            {
                HuPropertyItemNode propertyItemNode = GetItemNode(bsGroupInfo);//返回树形结构图；
                SerchStockItemByNode(groupId, itemId, inBatchId, propertyItemNodeList, bsGroupInfo, propertyItemNode);
            }

            TreeItemsList = null;//先赋值为空原因是不要加载再刷新导致界面显示图片闪烁
            TreeItemsList = propertyItemNodeList;
        }

        private static void SerchStockItemByNode(int groupId, int itemId, int inBatchId, List<HuPropertyItemNode> propertyItemNodeList, BsGroup bsGroupInfo, HuPropertyItemNode propertyItemNode)
        {
            // Groups without stocked items are left out even when their ID matches.
            if (propertyItemNode.ItemNodeList == null || propertyItemNode.ItemNodeList.Count == 0)
            {
                return;
            }
            // Only the requested group is expanded and added to the result list.
            if (groupId == bsGroupInfo.ID)//找到对应的一级组信息
            {
                propertyItemNode.IsExpanded = true;
                GetItemNodeByItemId(itemId, inBatchId, propertyItemNode);
                propertyItemNodeList.Add(propertyItemNode);
            }

        }

        private static void GetItemNodeByItemId(int itemId, int inBatchId, HuPropertyItemNode propertyItemNode)
        {
            // Stops at the first node with the item ID; later nodes with the same ID are not
            // visited.
            foreach (HuPropertyItemNode itemNodeChild in propertyItemNode.ItemNodeList) //一级组信息下的物品分组
            {
                if (itemNodeChild.Id != itemId)
                {
                    continue;
                }
                // A single-batch item has no children and is selected as it is.
                if (itemNodeChild.ItemNodeList == null || itemNodeChild.ItemNodeList.Count == 0)
                {
                    itemNodeChild.IsSelected = true;
                    break;
                }

                // With several batches, the item is expanded and only the child with the matching
                // batch ID is selected.
                foreach (HuPropertyItemNode itemChidChild in itemNodeChild.ItemNodeList)
                {
                    if (itemChidChild.InBatchId != inBatchId)
                    {
                        continue;
                    }
                    itemNodeChild.IsExpanded = true;
                    itemChidChild.IsSelected = true;
                    break;

                }
                break;
            }
        }

        /// <summary>
        /// 按条码查询
        /// </summary>
        /// <param name="barCode"></param>
        private void SearchByBarCode(string barCode)
        {
            // Several batches, or several items, can share a barcode; all of them are collected.
            List<uspHouseItemInfo> houseItemsList = _houseItemStockInfoList.FindAll(m => m.BarCode == barCode);

            if (houseItemsList == null || houseItemsList.Count == 0)
            {
                FrmMessageRemind.Show("此物品已经没有库存！");
            }
            else
            {
                // One batch goes straight onto the bill. With more, the tree narrows to the first
                // match's group and item so a batch is chosen by hand.
                if (houseItemsList.Count == 1)
                {
                    HuStockQry(houseItemsList);
                }
                else
                {
                    RefreshTreeView(houseItemsList.FirstOrDefault().GroupId, houseItemsList.FirstOrDefault().ItemId);
                }
            }
        }

        /// <summary>
        /// 根据条码判断物品信息
        /// </summary>
        public void HuStockQry(List<uspHouseItemInfo> houseItemsList)
        {
            // Works from the first entry only. A new item and batch is added to a copy, and a
            // repeat raises the live line by 1 before the list is copied.
            List<CKBillInfoQry> billInfoQryListCopy;
            //加入批次库存信息
            uspHouseItemInfo houseItems = houseItemsList.FirstOrDefault();
            if (CheckRepeat(houseItems.ItemId, houseItems.InBatchId)) //判断物品信息列表中与选择的物品进行重复比较
            {
                BillQueryInfo = SetBillQueryInfoValue(houseItems); //在此处对BillQueryInfo赋值（库存数据）
                billInfoQryListCopy = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;

                billInfoQryListCopy.Add(BillQueryInfo);
            }
            else
            {
                foreach (CKBillInfoQry item in BillInfoQueryList)
                {
                    if (item.ItemId == houseItems.ItemId && item.InBatchId == houseItems.InBatchId)
                    {
                        item.DrugNum++;

                        break;
                    }
                }

                billInfoQryListCopy = Extension.DeepClone(BillInfoQueryList) as List<CKBillInfoQry>;
            }

            // The new reference makes the grid rebind, and the summary recomputes totals.
            BillInfoQueryList = null;

            BillInfoQueryList = billInfoQryListCopy;

            GetDataGridSummary();
        }

        /// <summary>
        /// 设置输入数量焦点
        /// </summary>
        protected virtual void SetDrugNumFocusOn()
        {
            SetDrugNumFocus?.Invoke();
        }

        protected void ForeachPropertyNode(HuPropertyItemNode propertyItemNode, int pid) //对传入的节点添加子节点
        {
            // Takes only stock rows of this group whose IsOnlyForSys is set.
            List<uspHouseItemInfo> ckInfoList
                = _houseItemStockInfoList.FindAll(t => t.GroupId == pid && t.IsOnlyForSys);//查找到该一级组下的已能对应基础配置项物品，非药品
            if (ckInfoList.Count > 0)
            {
                // Distinct compares the anonymous values by ItemId, ItemName and GroupId, giving
                // one node per item. The same ID under two names would give two nodes.
                var dictDatas = ckInfoList.Select(m => new { m.ItemId, m.ItemName, m.GroupId })
                                               .Distinct().ToList(); //同一个子节点查找所有物品（Item表格表的数据信息）

                foreach (var distincResult in dictDatas)               //1、对列表中重复资源进行去除;2、对多点问题进行一次性处理
                {
                    HuPropertyItemNode itemNode = new HuPropertyItemNode
                    {
                        Name = distincResult.ItemName,//节点分组名
                        Id = distincResult.ItemId,//项目id
                        ParentId = distincResult.GroupId.ToString() //节点分组Id
                    };
                    // Batches are ordered by date, earliest first, which sets the order of the
                    // batch children.
                    List<uspHouseItemInfo> ckInfoListl
                        = ckInfoList.Where(m => m.ItemId == distincResult.ItemId).OrderBy(m => m.Date).ToList();


                    itemNode = GetItemNode(itemNode, ckInfoListl);

                    propertyItemNode.ItemNodeList.Add(itemNode);//存储在节树结构内部
                }
            }
        }
        /// <summary>
        /// 对物品子节点字段赋值
        /// </summary>
        /// <param name="childNodeItem">节点字段对象model</param>
        /// <param name="ckInfoList">节点表</param>
        /// <returns>物品子节点</returns>
        public HuPropertyItemNode GetItemNode(HuPropertyItemNode childNodeItem, List<uspHouseItemInfo> ckInfoList)
        {
            // Several batches give one child each, named "stock;PNo;yyyy-MM-dd". For example,
            // stock 10 and PNo "A1" give a name beginning "10;A1;". Each child's ParentId holds
            // the item name, and its Flag is false.
            if (ckInfoList.Count > 1)
            {
                foreach (uspHouseItemInfo ckInfo in ckInfoList)
                {
                    HuPropertyItemNode propertyItem = new HuPropertyItemNode
                    {
                        Name = string.Format("{0};{1};{2}", ckInfo.StockNum.ToString(), ckInfo.PNo, ckInfo.Date.ToString("yyyy-MM-dd")),
                        Id = ckInfo.ItemId,
                        ParentId = childNodeItem.Name,
                        Num = ckInfo.StockNum,
                        PNo = ckInfo.PNo,
                        LimitDate = ckInfo.Date.Date,
                        InBatchId = ckInfo.InBatchId,
                        InBatchNo = ckInfo.InBatchNo,
                        RetailPrice = ckInfo.RetailPrice,
                        StockPrice = ckInfo.StockPrice,
                        Spec = ckInfo.Spec,
                        UnitId = ckInfo.UnitId,
                        UnitName = ckInfo.UnitName,
                        ManuName = ckInfo.ManuName,
                        Code = ckInfo.ItemCode,
                        Flag=false
                    };
                    childNodeItem.ItemNodeList.Add(propertyItem);
                }
            }
            else if (ckInfoList.Count == 1)//物品信息只有一个批次号时，对节点分组赋值
            {
                // A single batch is folded into the item node itself, which then carries the batch
                // fields and Flag true, with no children.
                uspHouseItemInfo ckInfo = ckInfoList[0];//查找到物品节点信息

                childNodeItem = SetPropertyItemNodeValue(childNodeItem, ckInfo);
            }
            return childNodeItem;
        }

        protected virtual void SetFocusOn()
        {
            SetFocus?.Invoke();
        }
        /// <summary>
        /// 绑定树节点列表
        /// </summary>
        /// <returns></returns>
        private List<HuPropertyItemNode> BinderTreeView()
        {
            // Active groups are loaded first, and a null result aborts the build with a message.
            BsGroupList = DBClientService.GetList<BsGroup>("IsActive"); //获取物品类型
            if (BsGroupList == null)
            {
                FrmMessageBox.ShowDialog("获取一级分组失败！", "系统提示");
                return null;
            }
            List<HuPropertyItemNode> treeItemInfoList = new List<HuPropertyItemNode>(); //传输节点的列表

            // Only this bill kind loads the house's stock; other kinds get an empty tree and keep
            // the old stock list.
            if (_huRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.物品出库单)
            { //获取当前仓库中物品的库存信息
                // This is where the shared stock list used by barcode, picker, import and
                // validation is refreshed.
                _houseItemStockInfoList = HuRmBillQuery.GetHouseItemStockInfo(HoueseID);
                if (_houseItemStockInfoList == null)
                {
                    FrmMessageBox.ShowDialog("获取仓库库存信息失败！", "系统提示");
                    return null;
                }

                foreach (BsGroup bsGroupInfo in BsGroupList)
                {
                    HuPropertyItemNode itemNode = GetItemNode(bsGroupInfo);//返回树形结构图；
                    // Groups with no stocked items are not shown.
                    if (itemNode.ItemNodeList != null && itemNode.ItemNodeList.Count != 0) 
                    {
                        treeItemInfoList.Add(itemNode);
                    }
                }


            }
          
            return treeItemInfoList;
        }

        /// <summary>
        /// 赋值树结构2级分组节点属性后返回
        /// </summary>
        /// <param name="propertyItemNode">树结构2级分组节点</param>
        /// <param name="houseItemInfo">基础库存值</param>
        /// <returns></returns>
        private HuPropertyItemNode SetPropertyItemNodeValue(HuPropertyItemNode propertyItemNode, uspHouseItemInfo houseItemInfo)
        {
            propertyItemNode.Code = houseItemInfo.ItemCode;
            propertyItemNode.LimitDate = houseItemInfo.Date.Date;
            propertyItemNode.PNo = houseItemInfo.PNo;
            propertyItemNode.Num = houseItemInfo.StockNum;
            propertyItemNode.InBatchId = houseItemInfo.InBatchId;
            propertyItemNode.InBatchNo = houseItemInfo.InBatchNo;
            propertyItemNode.RetailPrice = houseItemInfo.RetailPrice;
            propertyItemNode.StockPrice = houseItemInfo.StockPrice;
            propertyItemNode.Spec = houseItemInfo.Spec;
            propertyItemNode.UnitId = houseItemInfo.UnitId;
            propertyItemNode.UnitName = houseItemInfo.UnitName;
            propertyItemNode.ManuName = houseItemInfo.ManuName;//生产厂家名称
            // Flag true marks a node that holds one batch and whose Name is the item name; line
            // creation relies on this.
            propertyItemNode.Flag = true;//是物品

            return propertyItemNode;
        }

        /// <summary>
        /// 设置单据明细赋值
        /// </summary>
        /// <param name="houseItemInfo">库存信息值</param>
        /// <param name="batchNum">出库数量</param>
        /// <returns>当前明细值</returns>
        private CKBillInfoQry SetBillQueryInfoValue(uspHouseItemInfo houseItemInfo, double batchNum = 0)
        {
            // Replaces BillQueryInfo as a side effect and returns that same object. Callers such
            // as AddWhenStockNotEnough use the property rather than the return value.
            BillQueryInfo = new CKBillInfoQry();
            BillQueryInfo.InBatchId = houseItemInfo.InBatchId;
            BillQueryInfo.InBatchNo = houseItemInfo.InBatchNo;
            BillQueryInfo.ItemCode = houseItemInfo.ItemCode;
            BillQueryInfo.PNo = houseItemInfo.PNo;
            BillQueryInfo.ItemName = houseItemInfo.ItemName;
            BillQueryInfo.LimitDate = houseItemInfo.Date;
            BillQueryInfo.Spec = houseItemInfo.Spec;
            BillQueryInfo.ItemId = houseItemInfo.ItemId;
            BillQueryInfo.UnitId = houseItemInfo.UnitId;
            BillQueryInfo.UnitName = houseItemInfo.UnitName;
            BillQueryInfo.StockNum = houseItemInfo.StockNum;
            BillQueryInfo.StockPrice = houseItemInfo.StockPrice;
            BillQueryInfo.RetailPrice = houseItemInfo.RetailPrice;
            // A batchNum of 0 or less leaves the quantity at the new object's default.
            if (batchNum > 0)
            {
                BillQueryInfo.DrugNum = batchNum;
            }
            return BillQueryInfo;
        }

        /// <summary>
        /// 设置单据明细赋值
        /// </summary>
        /// <param name="propertyItemNodeInfo">树结构节点</param>
        private CKBillInfoQry SetBillQueryInfoValue(HuPropertyItemNode propertyItemNodeInfo)
        {
            BillQueryInfo = new CKBillInfoQry();
            BillQueryInfo.InBatchId = propertyItemNodeInfo.InBatchId;
            BillQueryInfo.InBatchNo = propertyItemNodeInfo.InBatchNo;
            BillQueryInfo.ItemCode = propertyItemNodeInfo.Code;
            BillQueryInfo.PNo = propertyItemNodeInfo.PNo;
            // A Flag node holds the item name in Name. A batch child holds it in ParentId, because
            // its Name is the stock;PNo;date label.
            if (propertyItemNodeInfo.Flag)
            {
                BillQueryInfo.ItemName = propertyItemNodeInfo.Name;
            }
            else
            {
                BillQueryInfo.ItemName = propertyItemNodeInfo.ParentId;
            }
            BillQueryInfo.LimitDate = propertyItemNodeInfo.LimitDate;
            BillQueryInfo.ItemId = propertyItemNodeInfo.Id;
            BillQueryInfo.UnitId = propertyItemNodeInfo.UnitId;
            BillQueryInfo.UnitName = propertyItemNodeInfo.UnitName;
            BillQueryInfo.StockNum = propertyItemNodeInfo.Num;
            BillQueryInfo.StockPrice = propertyItemNodeInfo.StockPrice;
            BillQueryInfo.RetailPrice = propertyItemNodeInfo.RetailPrice;
            BillQueryInfo.Spec = propertyItemNodeInfo.Spec;

            return BillQueryInfo;
        }

        #endregion
    }
}
