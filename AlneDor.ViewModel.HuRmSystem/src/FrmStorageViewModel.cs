/*
 * Drives a stock-in bill screen: it keeps a HuStock header and a grid of RKBillInfoQry lines, and
 * it saves, modifies, audits, cancels audits, deletes, pages through and prints bills through
 * HuRmBillHelper and HuRmBillQuery. Lines reach the grid from the item tree, from the item picker
 * control, or from plan and outbound lists published on the event aggregator. Each of these paths
 * copies the grid list, appends or merges lines, reassigns BillInfoQueryList and rebuilds
 * DataGridSummary. BillID is the shared cursor: paging, selection and LoadMaxBillInfo set it, then
 * LoadBillInfo reloads the header and lines for it. The item tree is built on a BackgroundWorker,
 * and permission checks apply only when the bill type is 指定库房入库.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading.Tasks;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Framework;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// The bill type, the HuActTypeEnum value, the IsOutBill flag and the auto-audit flag are fixed
    /// in the constructor and passed to every helper call that saves, audits, cancels or deletes.
    /// Setting them differently would change which branches below run, because most of them compare
    /// against 指定库房入库.
    /// </summary>
    public class FrmStorageViewModel : HuRmViewModelBase
    {
        #region 成员变量、属性
        /// <summary>
        /// Filled by BinderTreeView on the worker thread. Each group becomes a top-level tree node,
        /// but only when at least one active item belongs to it.
        /// </summary>
        protected List<BsGroup> _bsGroupList;//一级管理分组
        /// <summary>
        /// Holds the list from the most recent "采购计划导入到入库" event; GetHuStockreqList merges it into
        /// the grid right after it is stored.
        /// </summary>
        private List<QSBillInfoQry> _qsBillInfoQryList;//采购计划明细展示集合
        private List<HuStockDtl> _huStockDtlList;//入库单明细集合
        /// <summary>
        /// Holds the list from the most recent "导入到入库" event; GetCKBillInfoQryList merges it into
        /// the grid.
        /// </summary>
        private List<CKBillInfoQry> _ckBillInfoQryList;//出库单明细查询结果集合
        /// <summary>
        /// Backs BillQueryInfo, which points at the line most recently built by one of the add or
        /// import paths.
        /// </summary>
        private RKBillInfoQry _rkBillInfoQry;//入库单明细查询结果
        /// <summary>
        /// Backs BillInfoQueryList. Save and AddNew touch this field directly, so it must stay the
        /// same list that the property exposes.
        /// </summary>
        private List<RKBillInfoQry> _rkBillInfoQryList;//入库单明细查询结果集合
        /// <summary>
        /// Scratch list that the add and import paths build from a deep clone of the grid before it
        /// is swapped in as the new BillInfoQueryList.
        /// </summary>
        private List<RKBillInfoQry> _billInfoQueryTempList;//入库单见面查询结果临时集合
        private List<HuPropertyItemNode> _treeItemsList;//树形结构集合
        private List<BsManufacturer> _bsManufacturerList;//生产厂家集合
        private List<BsCompany> _bsCompanyList;//供应商集合


        /// <summary>
        /// Loaded from the local cache in WindowLoadDataExcute and replaced by an empty list when
        /// the cache returns null; LstBillInfoQueryAdd reads unit names from it.
        /// </summary>
        protected List<BsUnit> BsUnitList { get; set; }//单位集合
        /// <summary>
        /// Looked up by a fixed key string. AuditBill publishes true on it after a successful
        /// audit, so any subscriber on that key can clear its item stock data.
        /// </summary>
        private IEventAggregator SelfEventAggregator =
                AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.HuRmSystem.HuRmBillViewModel<Tmain, Tdetail, TBillQuery>");//自身事件订阅器

        public List<HuStockDtl> HuStockDtlList
        {
            get { return _huStockDtlList; }
            set { SetProperty(ref _huStockDtlList, value); }
        }

        /// <summary>
        /// Set by the view; CheckValidate calls it when no supplier is chosen, so the user lands on
        /// the supplier box.
        /// </summary>
        public Action SetCompanyFocus { private get; set; }//设置供应商焦点
        /// <summary>
        /// Set by the view and called through SetFocusOn after a bill loads, when an empty bill is
        /// saved and when a duplicate item is rejected.
        /// </summary>
        public Action SetFocus { private get; set; }
        /// <summary>
        /// Starts as an empty HuStock, so an ID of 0 means no saved bill is on screen; CanModify
        /// relies on that.
        /// </summary>
        private HuStock _huStock = new HuStock();
        public HuStock HuStock
        {
            get { return _huStock; }
            set { SetProperty(ref _huStock, value); }
        }
        public RKBillInfoQry BillQueryInfo
        {
            get { return _rkBillInfoQry; }
            set { SetProperty(ref _rkBillInfoQry, value); }
        }

        public Action BsitemControlRefresh { private get; set; }//刷新选择物品控件
        /// <summary>
        /// Cursor of the bill on screen. Paging, selection and LoadMaxBillInfo set it, and 0 means
        /// no bill; SetControlStatus disables Delete, Modify, Audit and CancelAudit when it is 0.
        /// </summary>
        protected int BillID { get; set; }//入库单Id 
        protected HuRmBillTypeCodeEnum HuRmBillTypeCodeEnum { get; set; }//入库类型
        protected HuActTypeEnum HuActTypeEnum { get; set; }//单据类型
        /// <summary>
        /// False for this screen; it is passed to the helper's audit and cancel-audit calls as the
        /// bill direction.
        /// </summary>
        protected bool IsOutBill { get; set; }//是否是出库单

        /// <summary>
        /// Read once in the constructor. When true, Save audits a newly saved bill straight away
        /// and Audit suppresses its own success message and list refresh.
        /// </summary>
        protected bool IsAutoAudit { get; set; }//是否自动审核

        #endregion

        #region 成员方法
        #region 重写方法


        /// <summary>
        /// 修改：须是已保存、未审核的单据（同入库单）
        /// </summary>
        protected override bool CanModify()
        {
            // An ID of 0 means the header was never saved, so there is nothing stored to modify.
            if (HuStock == null || HuStock.ID == 0)
            {
                FrmMessageRemind.Show("请选择要修改的单据！", "系统提示");
                return false;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核，不能修改！", "系统提示");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The two listed bill types always report "not audited"; for any other type the helper
        /// checks the stored bill by BillID, so BillID must match the bill on screen before this is
        /// called.
        /// </summary>
        protected override bool BillIsAudit()
        {
            if (
                HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.入库超时次成本分摊 ||
                HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库)
            {
                return false;
            }
            return HuRmBillHelper.IsAudit<HuStock>(BillID);
        }
        /// <summary>
        /// 出入库记录
        /// </summary>
        public List<RKBillInfoQry> BillInfoQueryList
        {
            get { return _rkBillInfoQryList; }
            set { SetProperty(ref _rkBillInfoQryList, value); }
        }
        public List<RKBillInfoQry> BillInfoQueryTempList
        {
            get { return _billInfoQueryTempList; }
            set { SetProperty(ref _billInfoQueryTempList, value); }
        }
        /// <summary>
        /// 树形结构集合
        /// </summary>
        public List<HuPropertyItemNode> TreeItemsList
        {
            get { return _treeItemsList; }
            set { SetProperty(ref _treeItemsList, value); }
        }
        /// <summary>
        /// 生产厂家集合
        /// </summary>
        public List<BsManufacturer> BsManufacturerList
        {
            get { return _bsManufacturerList; }
            set { SetProperty(ref _bsManufacturerList, value); }
        }
        /// <summary>
        /// 供应商集合
        /// </summary>
        public List<BsCompany> BsCompanyList
        {
            get { return _bsCompanyList; }
            set { SetProperty(ref _bsCompanyList, value); }
        }

        /// <summary>
        /// Replaced as a whole object by GetDataGridSummary rather than updated field by field, so
        /// the view rebinds the totals row on every recalculation.
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            set { SetProperty(ref _dataGridSummary, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Set by the view and called through AddFocusOn after AddNew, to put the cursor on the
        /// first input of a blank bill.
        /// </summary>
        public System.Action AddSetFocus { private get; set; }

        /// <summary>
        /// The worker must exist before anything calls ReFreshTreeView, and the subscriptions are
        /// registered last, once the bill type and flags are set, because the import handlers use
        /// them.
        /// </summary>
        public FrmStorageViewModel()
        {
            // The worker reports no progress: DoWork builds and assigns the tree, and
            // RunWorkerCompleted only reports an error.
            bwBindTree = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
            bwBindTree.DoWork += bwBindTree_DoWork;
            bwBindTree.RunWorkerCompleted += bwBindTree_RunWorkerCompleted;
            HuRmBillTypeCodeEnum = HuRmBillTypeCodeEnum.指定库房入库;
            HuActTypeEnum = HuActTypeEnum.收入单据;
            IsOutBill = false;
            // Read only here, so a change to the auto-audit setting takes effect the next time
            // this view model is created.
            IsAutoAudit = GetIsAutoAudit();

            SubscribeInit();
        }

        protected void AddFocusOn()
        {
            if (AddSetFocus != null)
                AddSetFocus();
        }

        #region 命令
        /// <summary>
        /// 导入领药计划单
        /// </summary>
        public ICommand ImportOutBoundCommand { get; private set; }
        /// <summary>
        /// 导入采购计划单
        /// </summary>
        public ICommand ImportOpenNewBuyPlanCommand { get; private set; }


        /// <summary>
        /// 生产日期变更
        /// </summary>
        public ICommand ProduceDateTimeChangedCommand { get; private set; }
        /// <summary>
        /// 项目维护命令
        /// </summary>
        public ICommand ProjectMaintenanceCommand { get; private set; }
        /// <summary>
        /// 添加物品命令
        /// </summary>
        public ICommand AddItemCommand { get; private set; }
        /// <summary>
        /// 删除明细命令
        /// </summary>
        public ICommand DelItemCommand { get; private set; }
        /// <summary>
        /// 设置焦点行数量命令
        /// </summary>
        public Action SetDrugNumFocus { private get; set; }//设置焦点数量
        /// <summary>
        /// 选择入库单命令
        /// </summary>
        public ICommand SelectedRkBillCommand { get; private set; }
        /// <summary>
        /// 查询入库单列表数据命令
        /// </summary>
        public ICommand SearchBillListCommand { get; private set; }
        /// <summary>
        /// 窗口加载数据命令
        /// </summary>
        public ICommand WindowLoadDataCommand { get; private set; }
        /// <summary>
        /// 查询药品库存命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> SearchBsItemCommand { get; private set; }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // The base commands are created first; the assignments below add the screen-specific
            // ones.
            base.InitCommand();
            SearchBillListCommand = new ViewModelCommand(parameter => SearchBillListExecute());
            // The parameter is the selected list row; SelectedRkBillExecute also accepts null,
            // which loads the newest bill.
            SelectedRkBillCommand = new ViewModelCommand(parmeter => SelectedRkBillExecute(parmeter));
            ProjectMaintenanceCommand = new ViewModelCommand(parameter => OpenProjectMaintenanceWindowsExcute());
            DelItemCommand = new ViewModelCommand(parameter => DelItemExcute(parameter));
            AddItemCommand = new ViewModelCommand(parameter => AddItemExecute(parameter));
            ProduceDateTimeChangedCommand = new ViewModelCommand(parameter => ProduceDateTimeChangedExecute(parameter));
            ImportOutBoundCommand = new ViewModelCommand(parameter => ImportOutBoundExcute());
            ImportOpenNewBuyPlanCommand = new ViewModelCommand(parameter => ImportOpenNewBuyPlanExcute());

            WindowLoadDataCommand = new ViewModelCommand(parameter => WindowLoadDataExcute());
            // Unlike the others, this command receives the raised routed event, so the handler can
            // read the item picker control from its Sender.
            SearchBsItemCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => SearchBsItemExecute(eventInfo));
        }
        #endregion

        protected override void AddNew()
        {
            // The permission check applies only to the 指定库房入库 type; for any other type a new bill
            // is started without it.
            bool isCanAccessThisModule = ViewModelBase.IsCanAccessThisModule("库存管理", "物品入库", "编辑");
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库 && isCanAccessThisModule == false)
                return;

            // InitialBillInfo then assigns BillInfoQueryList, which replaces this list again and
            // raises the change notification for the grid.
            _rkBillInfoQryList = new List<RKBillInfoQry>();
            InitialBillInfo();
            AddFocusOn();
        }
        /// <summary>
        /// 取消审核
        /// </summary>
        protected override bool CancelAudit()
        {
            // Only the 指定库房入库 type gets past this method; every other type returns false without
            // calling the helper.
            bool isCanAccessThisModule = ViewModelBase.IsCanAccessThisModule("库存管理", "物品入库", "审核/维护");
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库 && isCanAccessThisModule == false)
                return false;

            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
            {
                return CancelAuditDtl();
            }
            else
                return false;
        }


        /// <summary>
        /// 取消审核
        /// </summary>
        public bool CancelAuditDtl()
        {
            // Returns true only when the helper returns 1. A result of -1000 shows a failure
            // message, and other codes such as -1 (which CancelAuditBill already reported) return
            // false without another message.
            bool isNeedAutoAudit = false;//是否需要自动审核
            if (HuStock != null)
            {
                int res = CancelAuditBill();
                if (res == 1)
                {
                    if (IsAutoAudit)//自动审核
                        isNeedAutoAudit = true;

                    // The bill list is refreshed on a background task so the message box below
                    // does not wait for the query.
                    Task.Factory.StartNew(() => RefreshBillInfoList());
                    FrmMessageRemind.Show("取消审核成功！", "系统提示");
                    return true;
                }
                else if (res == -1000)
                {
                    FrmMessageRemind.Show("取消审核失败！", "系统提示");
                    isNeedAutoAudit = false;
                }
            }
            else
            {
                FrmMessageRemind.Show("请双击选择一张单据！", "系统提示");
                isNeedAutoAudit = false;
            }
            return isNeedAutoAudit;
        }

        private int CancelAuditBill()
        {
            // Starts at 1, so a null header after the detail load returns 1, which counts as
            // success.
            int res = 1;
            // The stored lines are read by the bill's ID, so unsaved grid edits do not go with
            // the request.
            HuStockDtlList =
                       AlneDor.Config.Service.EmitService.ConvertTo<RKBillInfoQry, HuStockDtl>(HuRmBillQuery.GetRKBillInfoQry(HuStock.ID));
            if (HuStock == null) return res;
            // The helper gets the stored lines, the bill type, the action type, the direction
            // flag, an empty string and the IsWzHouse flag, and returns a status code: 1 means
            // success.
            res = HuRmBillHelper.HuCancelAuthorizeBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum, HuActTypeEnum,
                                                         IsOutBill, string.Empty, IsWzHouse);
            // For this bill type, -1 means the stock from this bill has already been issued, so
            // the outbound bills must be cleared before the audit can be cancelled.
            if (res == -1 && HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
                FrmMessageRemind.Show("取消审核失败，该入库单已经产生了出库数据，请先清理出库！", "系统提示");
            return res;
        }
        /// <summary>
        /// 查询药品库存
        /// </summary>
        private void SearchBsItemExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Lines can only be added while adding or modifying a bill; in the 定位 (browse) state
            // the request is refused.
            if (FormStatus == ToolbarStatus.定位) 
            {
                FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                return;
            }

            // The sender must be the item picker control; without a selected item nothing is
            // added.
            var bsItemControl = eventInfo.Sender as BsItemControl;
            if (eventInfo.Sender == null || bsItemControl == null) return;
            if (bsItemControl.SelectBsItemInfo != null)
                SetBillQueryInfo(bsItemControl);
        }

        private void SubscribeInit()
        {
            // The event carries a supplier ID as Key and plan lines as Value. The supplier is
            // filled in only when the header has none (CompId 0), so a supplier already chosen is
            // kept, and the notification is raised by hand because setting a field of HuStock
            // raises none.
            EventAggregatorInstance.Subscribe<KeyValuePair<int, List<QSBillInfoQry>>>(this, "采购计划导入到入库", qSBillInfoQryList =>
            {
                _qsBillInfoQryList = qSBillInfoQryList.Value;
                if (HuStock != null && HuStock.CompId == 0)
                {
                    HuStock.CompId = qSBillInfoQryList.Key;
                    RaisePropertyChanged("HuStock"); // 供应商框重读
                }
                GetHuStockreqList();
            });
            // Outbound imports carry a Key too, but only the lines are used; the supplier is left
            // unchanged.
            EventAggregatorInstance.Subscribe<KeyValuePair<int, List<CKBillInfoQry>>>(this, "导入到入库", cKBillInfoQryList =>
            {
                _ckBillInfoQryList = cKBillInfoQryList.Value;
                GetCKBillInfoQryList();
            });
        }

        #region 命令方法
        #region 导入
        protected void ImportOutBoundExcute()
        {
            // Opens the outbound import window modally. Its data comes back through the "导入到入库"
            // subscription and not through a return value.
            Window findWindow = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewOutBound");
            findWindow.ShowDialog();
        }

        protected void ImportOpenNewBuyPlanExcute()
        {
            // Opens the purchase plan window modally; its lines come back through the "采购计划导入到入库"
            // subscription.
            Window findWindow = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewBuyPlan");
            findWindow.ShowDialog();
        }
        /// <summary>
        /// Only the 指定库房入库 type recalculates the expiry date when the production date changes.
        /// </summary>
        protected void ProduceDateTimeChangedExecute(object parameter)
        {
            if (parameter == null) return;
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
            {
                ProduceDateTimeChanged(parameter);
            }
        }
        public void OpenProjectMaintenanceWindowsExcute()
        {
            Window findWindow = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewDictionaryMaintain1");
            findWindow.ShowDialog();
        }
        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
            // Same permission rule as AddNew: only the 指定库房入库 type is checked.
            bool isCanAccessThisModule = ViewModelBase.IsCanAccessThisModule("库存管理", "物品入库", "编辑");
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库 && isCanAccessThisModule == false)
                return false;

            // The backing field is checked, and it is the same list the grid edits, so an empty
            // grid stops the save before the header is looked at.
            if (_rkBillInfoQryList == null || _rkBillInfoQryList.Count == 0)
            {
                FrmMessageRemind.Show("单据明细不能为空!", "系统提示");
                SetFocusOn();
                return false;
            }

            if (HuStock == null)
            {
                FrmMessageRemind.Show("保存失败，请选择要保存的单据", "系统提示");
                return false;
            }
            // Stays -2 when the form is neither in the new nor the modify state, so Save then
            // returns false without a message.
            int code = -2;
            // For stock-count bills the header fields are set by property name through HuStockReq:
            // outpatient (QSType 1) clears HouseId and stamps the current user as operator,
            // inpatient clears MzRegId and PatId. The ?. skips any name that HuStockReq does not
            // have.
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库)
            {
                if (QSType == 1)//门诊
                {
                    typeof(HuStockReq).GetProperty("HouseId")?.SetValue(HuStock, 0, null);
                    typeof(HuStockReq).GetProperty("OperId")?.SetValue(HuStock, UserProfiles.UserID, null);
                }
                else//住院
                {
                    typeof(HuStockReq).GetProperty("MzRegId")?.SetValue(HuStock, 0, null);
                    typeof(HuStockReq).GetProperty("PatId")?.SetValue(HuStock, 0, null);
                }
            }
            if (FormStatus == ToolbarStatus.新增)
            {
                // SaveNewBill already moves BillID to the newest bill on success, so the automatic
                // Audit below acts on the bill just saved, and LoadMaxBillInfo then reloads it in
                // its audited state.
                code = SaveNewBill();
                if (code == 1 && IsAutoAudit)
                {
                    Audit();
                    LoadMaxBillInfo();
                }

            }
            else if (FormStatus == ToolbarStatus.修改)
            {
                code = SaveModifyBill();
            }
            if (code != 1) return false;
            FrmMessageRemind.Show("保存成功！", "系统提示");
            // Unlike the audit paths, this refresh runs synchronously before Save returns.
            RefreshBillInfoList();
            return true;
        }

        private int SaveModifyBill()
        {
            if (HuStock == null) return -1;
            // The grid lines are mapped onto detail entities by EmitService.ConvertTo before they
            // are sent with the header.
            HuStockDtlList =
                   AlneDor.Config.Service.EmitService.ConvertTo<RKBillInfoQry, HuStockDtl>(_rkBillInfoQryList);
            int code = AlneDor.Config.Business.HuRmBillHelper.ModifyBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum);
            // On success the bill is reloaded from the database, so the screen shows what was
            // stored and returns to the browse state.
            if (code == 1)
                LoadBillInfo();
            return code;
        }

        public void RefreshBillInfoList()
        {
            // SelectIndex 0 searches the last 7 days and 1 the last month, both from server time.
            // Any other value leaves the start null, and Convert.ToDateTime turns null into
            // DateTime.MinValue, so the search then has no lower bound.
            DateTime? dateTime = default(DateTime?);
            if (SelectIndex == 0)
                dateTime = AlneDor.Config.Service.DBClientService.GetServerTime().AddDays(-7);
            else if (SelectIndex == 1)
                dateTime = AlneDor.Config.Service.DBClientService.GetServerTime().AddMonths(-1);

            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
            {
                // The key pairs 0 with the current house; this refresh applies only to the 指定库房入库
                // type, and for other types the list is left unchanged.
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), Convert.ToDateTime(dateTime), AlneDor.Config.Service.DBClientService.GetServerTime(), 1);
            }
        }

        private int SaveNewBill()
        {
            int code = -1;
            HuStockDtlList =
                    AlneDor.Config.Service.EmitService.ConvertTo<RKBillInfoQry, HuStockDtl>(_rkBillInfoQryList);
            if (HuStock == null) return code;
            // An outpatient stock-count bill is saved against the PatId read from the header by
            // property name; every other case is saved against the current house.
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库 && QSType == 1)
            {
                code = AlneDor.Config.Business.HuRmBillHelper.SaveBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum,
                                                      int.Parse(typeof(HuStockReq).GetProperty("PatId").GetValue(HuStock, null).ToString()));
            }
            else
            {
                code = AlneDor.Config.Business.HuRmBillHelper.SaveBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum,
                                                 HoueseID);
            }
            // After a successful save the highest bill ID for this type and house becomes the
            // current bill, which makes the new bill the one on screen.
            if (code == 1)
                LoadMaxBillInfo();
            return code;
        }
        #endregion

        /// <summary>
        /// The parameter is a tree node. Group nodes carry ParentId equal to ItemNodeParentId or
        /// have children, so they are skipped and only item leaves add a line.
        /// </summary>
        protected void AddItemExecute(object parameter)
        {
            if (parameter != null)
            {
                if (FormStatus == ToolbarStatus.定位)
                {
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                    return;
                }
                var nodeModel = parameter as HuPropertyItemNode;
                if (nodeModel != null && (nodeModel.ParentId == ItemNodeParentId || (nodeModel.ItemNodeList != null && nodeModel.ItemNodeList.Count > 0)))
                    return;
                if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
                {
                    // The leaf's Id is the item ID set in ForeachPropertyNode, so the full item is
                    // read from the database before the line is built.
                    var bsItem = DBClientService.GetModelByID<BsItem>(nodeModel.Id);

                    LstBillInfoQueryAdd(bsItem);
                }

            }

        }
        #region 设置状态
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            base.SetControlStatus(toolBarStatus);

            // The base sets buttons for the given state, and with no bill loaded the buttons that
            // act on a stored bill are then turned off again.
            if (BillID == 0)
            {
                ButtonEnabled.Delete = false;
                ButtonEnabled.Modify = false;
                ButtonEnabled.Audit = false;
                ButtonEnabled.CancelAudit = false;
            }

        }
        #endregion

        #region 审核单据
        /// <summary>
        /// 审核单据
        /// </summary>
        protected override bool Audit()
        {
            // Same permission rule as the other actions: only the 指定库房入库 type is checked.
            bool isCanAccessThisModule = ViewModelBase.IsCanAccessThisModule("库存管理", "物品入库", "审核/维护");
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库 && isCanAccessThisModule == false)
                return false;

            if (HuStock == null)
            {
                FrmMessageRemind.Show("审核失败，请选择审核单据", "系统提示");
                return true;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核！", "系统提示");
                return false;
            }

            // AuditBill returns 1 on success, -1000 for insufficient stock, and 222 when the bill
            // has no stored lines; 222 and any other code fall through to a false result without a
            // message.
            int retVal = AuditBill();
            if (retVal == 1)//成功
            {
                // During an automatic audit Save shows its own message and refreshes the list, so
                // both are skipped here.
                if (!IsAutoAudit)
                {
                    Task.Factory.StartNew(() => RefreshBillInfoList());
                    FrmMessageRemind.Show("审核成功！", "系统提示");
                }
                return true;
            }
            if (retVal == -1000)
            {
                FrmMessageRemind.Show("审核失败，库存不足！", "系统提示");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        private int AuditBill()
        {
            int res = 1;
            // The lines are read back from the database by the header ID, so the audit acts on the
            // saved bill and not on unsaved grid edits.
            HuStockDtlList =
                     AlneDor.Config.Service.EmitService.ConvertTo<RKBillInfoQry, HuStockDtl>(HuRmBillQuery.GetRKBillInfoQry(HuStock.ID));
            // A bill with no stored lines is not sent to the helper.
            if (HuStockDtlList == null || HuStockDtlList.Count == 0)
                return 222;

            if (HuStock != null)
            {
                res = HuRmBillHelper.HuAuthorizeBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum, HuActTypeEnum, IsOutBill, string.Empty, IsWzHouse);
                if (res == 1)
                {
                    //刷新库存树
                    if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
                        ReFreshTreeView();
                    // Published only after the helper reports success.
                    SelfEventAggregator.Publish(true);//成功时发送事件，清空药品库存数据
                }
            }
            return res;
            
        }
        #endregion

        protected void WindowLoadDataExcute()
        {
            // Each window load resets the list filter to the last 7 days and takes the user and
            // house from the current profile.
            SelectIndex = 0;
            UserID = UserProfiles.UserID;
            HoueseID = UserProfiles.HouseID;
            // The house list is reloaded only when the location differs from the one seen last
            // time, so reopening the window in the same location keeps the cached list.
            if (UserProfiles.LocationID != OldLocationId)
            {
                OldLocationId = UserProfiles.LocationID;
                BsHouseList = GetBsHouseList();
            }
            ReFreshTreeView();
            BsManufacturerList = GetBsManufacturer();
            // The second argument is passed straight to the cache helper; a null result is
            // replaced by an empty list so later unit lookups need no null check.
            BsUnitList = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);//单位集合
            if (BsUnitList == null)
                BsUnitList = new List<BsUnit>();
            // The newest bill for this type and house is loaded last, once the house ID is set.
            LoadMaxBillInfo();
        }

        public void ReFreshTreeView()
        {
            // A refresh asked for while a build is running is dropped, not queued; the running
            // build's result is the one that stays.
            if (!bwBindTree.IsBusy)
                bwBindTree.RunWorkerAsync();
        }



        /// <summary>
        /// 加载入库信息
        /// </summary>
        protected void LoadBillQueryInfo()
        {
            // The header and the lines are both read by BillID, so BillID must be set before this
            // runs.
            HuStock = DBClientService.GetModelByID<HuStock>(BillID);
            //查询出入库记录
            BillInfoQueryList = HuRmBillQuery.GetRKBillInfoQry(BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// 初始化新单据
        /// </summary>
        protected void InitialBillInfo()
        {
            HuStock = new HuStock();
            // The operation time comes from the server clock, so it does not depend on the
            // client's clock.
            HuStock.OperTime = DBClientService.GetServerTime();
            HuStock.OperId = UserID;
            HuStock.BillMan = UserName;
            HuStock.HouseId = HoueseID;
            RaisePropertyChanged("HuStock"); // 单据头在赋值后才填，界面重读库房、日期、操作员
            BillInfoQueryList = new List<RKBillInfoQry>();
            GetDataGridSummary();
        }

        public void SelectedRkBillExecute(object parmeter)
        {
            // Any other non-null parameter type is ignored; only null falls back to loading the
            // newest bill.
            if (parmeter is BillInfoBase)
            {
                var model = parmeter as BillInfoBase;
                ButtonEnabled = ButtonEnabled;
                // The row's BillId is trimmed and matched against BillNo; when no bill matches,
                // the method returns and the previous bill stays on screen.
                HuStock = DBClientService.GetList<HuStock>("BillNo =@0", model.BillId.Trim()).FirstOrDefault();
                if (HuStock == null) return;
                BillID = HuStock.ID;
                BillInfoQueryList = HuRmBillQuery.GetRKBillInfoQry(HuStock.ID);

                // BillID is assigned before this call, because SetControlStatus reads it to decide
                // whether the bill buttons stay enabled.
                SetControlStatus(ToolbarStatus.定位);
                GetDataGridSummary();
                SetFocusOn();
            }
            else
            {
                if (parmeter == null) LoadMaxBillInfo();
            }

        }

        /// <summary>
        /// After the list is refreshed the tree is reloaded and the first bill in the list is
        /// selected. An empty or null list passes null, which loads the newest bill instead.
        /// </summary>
        public void SearchBillListExecute()
        {
            // The list query runs on a worker task. The lines after it wait for it, so they see
            // the refreshed BillInfoBaseList.
            Task.Factory.StartNew(() =>
            {
                DateTime time = AlneDor.Config.Service.DBClientService.GetServerTime();
                if (SelectIndex == 0)
                {
                    BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), time.AddDays(-7), time, 1);
                }
                else if (SelectIndex == 1)
                {
                    BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), time.AddMonths(-1), time, 1);
                }
            }).Wait();
            // Only starts the tree rebuild; it does not wait for it to finish.
            ReFreshTreeView();
            SelectedRkBillExecute(BillInfoBaseList?.FirstOrDefault());
        }

        #region 命令方法元素验证
        /// <summary>
        /// Only the header's supplier and the grid lines are checked. The lines are checked in
        /// order and the first failing rule stops validation with its message.
        /// </summary>
        protected override bool CheckValidate()
        {
            if (HuStock != null && HuStock.CompId == 0)
            {
                FrmMessageRemind.Show("请选择供应商！", "系统提示");
                SetCompanyFocus?.Invoke();
                return false;
            }
            foreach (var rkBillInfoQry in BillInfoQueryList)
            {
                // A line counts as having an item when it has either a positive ItemId or a
                // non-blank ItemCode.
                if (rkBillInfoQry.ItemId <= 0 && string.IsNullOrWhiteSpace(rkBillInfoQry.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                // This check also makes sure the division further down never divides by zero.
                if (rkBillInfoQry.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (rkBillInfoQry.RetailPrice < 0)
                {
                    FrmMessageRemind.Show("零售价不能小于零！", "系统提示");
                    return false;
                }
                if (rkBillInfoQry.StockPrice < 0)
                {
                    FrmMessageRemind.Show("买入价不能小于零！", "系统提示");
                    return false;
                }
                // A production date equal to the expiry date passes; only a later production date
                // is rejected.
                if (rkBillInfoQry.ProduceDate > rkBillInfoQry.LimitDate)
                {
                    FrmMessageRemind.Show("失效期不能小于生产日期！", "系统提示");
                    return false;
                }
                // Lines without a BarCode pass this rule.
                if (rkBillInfoQry.BarCode != null && rkBillInfoQry.BarCode.Trim().Length > 13)
                {
                    // The length is counted after trimming, so a 13-character code with
                    // surrounding spaces passes, while a 14-character code is rejected.
                    FrmMessageRemind.Show(string.Format("【{0}】条形码不能超过13位！", rkBillInfoQry.ItemName), "系统提示");
                    return false;
                }
                if (rkBillInfoQry.StockPrice == 0 && rkBillInfoQry.TotalPrice > 0)
                {
                    // Derives the unit purchase price from the line total when only the total was
                    // entered: a total of 50 for a quantity of 4 gives 12.5. This changes the line
                    // itself, which is then saved.
                    rkBillInfoQry.StockPrice = rkBillInfoQry.TotalPrice / rkBillInfoQry.DrugNum;
                }
            }
            return true;
        }
        protected void SetDrugNumFocusOn()
        {
            if (SetDrugNumFocus != null)
                SetDrugNumFocus();
        }
        #endregion

        /// <summary>
        /// 入库查询集合添加一行信息
        /// </summary>
        protected void SetBillQueryInfo(BsItemControl bsItemControl)
        {
            // An item already on the bill is refused with a message, so each item appears on at
            // most one line.
            bool get = CheckRepeat(bsItemControl.SelectBsItemInfo.ID);
            if (!get) return;
            BillQueryInfo = new RKBillInfoQry();
            BillQueryInfo.ItemCode = bsItemControl.SelectBsItemInfo.Code;
            BillQueryInfo.ItemName = bsItemControl.SelectBsItemInfo.Name;
            BillQueryInfo.Spec = bsItemControl.SelectBsItemInfo.Spec;
            BillQueryInfo.ItemId = bsItemControl.SelectBsItemInfo.ID;
            BillQueryInfo.UnitId = bsItemControl.SelectBsItemInfo.UnitDiagId;
            BillQueryInfo.UnitName = bsItemControl.SelectBsItemInfo.UnitDiagName;
            BillQueryInfo.StockPrice = bsItemControl.SelectBsItemInfo.StockPriceKc;
            BillQueryInfo.RetailPrice = bsItemControl.SelectBsItemInfo.RetailPriceKc;
            BillQueryInfo.ManuId = bsItemControl.SelectBsItemInfo.ManuId;
            // This path keeps the server time with its time of day; LstBillInfoQueryAdd uses only
            // the date.
            BillQueryInfo.ProduceDate = DBClientService.GetServerTime();
            BsItem bsItem = DBClientService.GetModelByID<BsItem>(bsItemControl.SelectBsItemInfo.ID);
            // The expiry date is the production day plus the item's term minus one day; a term of
            // 1 year and 0 months ends the day before the same calendar day a year later. Items
            // with no term keep the default LimitDate.
            if (bsItem.TermYear > 0 || bsItem.TermMonth > 0)
            {
                BillQueryInfo.LimitDate = DBClientService.GetServerTime().AddYears(bsItem.TermYear).AddMonths(bsItem.TermMonth).AddDays(-1).Date;
            }
            BillQueryInfo.TMonth = bsItem.TermMonth;
            BillQueryInfo.TYear = bsItem.TermYear;
            // The line is added to a deep copy, so the view gets a new list instance rather than
            // an in-place change, then the totals are rebuilt.
            BillInfoQueryTempList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
            BillInfoQueryTempList.Add(BillQueryInfo);
            BillInfoQueryList = null;
            BillInfoQueryList = BillInfoQueryTempList;
            GetDataGridSummary();
        }

        protected override void Print()
        {
            base.Print();
            // Always prints as a preview for the bill on screen.
            PrintRKBill(BillID, true);
        }

        /// <summary>
        /// 打印入库单
        /// </summary>
        public static void PrintRKBill(int billId, bool isPreView)
        {
            // With no bill ID nothing is printed. Otherwise the report's lines are read by ID and
            // sent to the "HuBuyIn" report with the location name as ClinicName.
            if (billId == 0) return;
            List<ReportParameter> reportParameters = new List<ReportParameter>();
            reportParameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            var rpts = HuRmBillQuery.GetRptRKBillInfoQry(billId);
            if (isPreView)
                ReportHelper.PrintPreview("HuBuyIn", rpts, reportParameters);
            else
                ReportHelper.Print("HuBuyIn", rpts, reportParameters);
        }

        /// <summary>
        /// Changes the grid lines themselves. TotalPrice is recalculated only when StockPrice is
        /// positive, so a line with price 0 keeps its typed total (which CheckValidate later turns
        /// into a price); TotalRetail is always recalculated. Example: 3 units at a price of 2.5
        /// give a TotalPrice of 7.5.
        /// </summary>
        public void GetDataGridSummary()
        {
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (BillInfoQueryList == null || BillInfoQueryList.Count == 0)
            {
                dataGridSummary.RetailTotal = 0;
                dataGridSummary.StockTotal = 0;
                dataGridSummary.Rows = 0;
            }
            else
            {
                dataGridSummary.Rows = BillInfoQueryList.Count();
                foreach (var model in BillInfoQueryList)
                {
                    if (model.StockPrice > 0)
                        model.TotalPrice = model.DrugNum * model.StockPrice;
                    model.TotalRetail = model.DrugNum * model.RetailPrice;
                }
                dataGridSummary.StockTotal = BillInfoQueryList.Sum(m => m.TotalPrice);
                dataGridSummary.RetailTotal = BillInfoQueryList.Sum(m => m.TotalRetail);
            }

            // Setting null first, then the new summary, makes the totals row update even when the
            // values are unchanged.
            DataGridSummary = null;
            DataGridSummary = dataGridSummary;
        }
        /// <summary>
        /// 获取计划单明细
        /// </summary>
        private void GetHuStockreqList()
        {
            // An empty import only shows a message; the grid is left as it was.
            if (_qsBillInfoQryList == null || _qsBillInfoQryList.Count == 0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            if (BillInfoQueryList == null)
            {
                BillInfoQueryTempList = new List<RKBillInfoQry>();
            }
            else
            {
                BillInfoQueryTempList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
            }
            foreach (var qsBillInfoQry in _qsBillInfoQryList)
            {
                // Only the first line with a matching ItemId receives the added quantity.
                var itie = BillInfoQueryTempList.Where(m => m.ItemId == qsBillInfoQry.ItemId).ToList();
                if (itie.Count > 0)
                {
                    double num = itie[0].DrugNum + qsBillInfoQry.DrugNum;
                    int index = BillInfoQueryTempList.IndexOf(itie[0]);
                    BillInfoQueryTempList[index].DrugNum = num;
                    BillInfoQueryTempList[index].TotalPrice = num * itie[0].StockPrice;
                    BillInfoQueryTempList[index].TotalRetail = num * itie[0].RetailPrice;
                }
                else
                {
                    BillQueryInfo = new RKBillInfoQry();
                    BillQueryInfo.ItemId = qsBillInfoQry.ItemId;
                    BillQueryInfo.ItemCode = qsBillInfoQry.ItemCode;
                    BillQueryInfo.ItemName = qsBillInfoQry.ItemName;
                    BillQueryInfo.UnitId = qsBillInfoQry.UnitId;
                    BillQueryInfo.UnitName = qsBillInfoQry.UnitName;
                    BillQueryInfo.Spec = qsBillInfoQry.Spec;
                    BillQueryInfo.DrugNum = qsBillInfoQry.DrugNum;
                    BillQueryInfo.ManufactureryName = qsBillInfoQry.ManufactureryName;
                    BillQueryInfo.ManuId = qsBillInfoQry.ManuId;
                    BillQueryInfo.StockPrice = qsBillInfoQry.StockPrice;
                    BillQueryInfo.RetailPrice = qsBillInfoQry.RetailPrice;
                    BillQueryInfo.TotalPrice = qsBillInfoQry.DrugNum * qsBillInfoQry.StockPrice;
                    BillQueryInfo.TotalRetail = qsBillInfoQry.DrugNum * qsBillInfoQry.RetailPrice;
                    BillQueryInfo.ProduceDate = ServerTime.Date;
                    BillQueryInfo.LimitDate = ServerTime.AddYears(1).Date;
                    BillInfoQueryTempList.Add(BillQueryInfo);
                }
            }
            BillInfoQueryList = null;
            BillInfoQueryList = BillInfoQueryTempList;

            GetDataGridSummary();
        }
        /// <summary>
        /// 获取出库单明细
        /// </summary>
        private void GetCKBillInfoQryList()
        {
            if (_ckBillInfoQryList == null || _ckBillInfoQryList.Count == 0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            if (BillInfoQueryList == null)
            {
                BillInfoQueryTempList = new List<RKBillInfoQry>();
            }
            else
            {
                BillInfoQueryTempList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
            }
            foreach (var ckBillInfoQry in _ckBillInfoQryList)
            {
                var itie = BillInfoQueryTempList.Where(m => m.ItemId == ckBillInfoQry.ItemId).ToList();
                if (itie.Count > 0)
                {
                    double num = itie[0].DrugNum + ckBillInfoQry.DrugNum;
                    int index = BillInfoQueryTempList.IndexOf(itie[0]);
                    BillInfoQueryTempList[index].DrugNum = num;
                    BillInfoQueryTempList[index].TotalPrice = num * itie[0].StockPrice;
                    BillInfoQueryTempList[index].TotalRetail = num * itie[0].RetailPrice;
                }
                else
                {
                    BillQueryInfo = new RKBillInfoQry();
                    var model = DBClientService.GetModelByID<BsItem>(ckBillInfoQry.ItemId);
                    BillQueryInfo.ItemId = ckBillInfoQry.ItemId;
                    BillQueryInfo.ItemCode = ckBillInfoQry.ItemCode;
                    BillQueryInfo.ItemName = ckBillInfoQry.ItemName;
                    BillQueryInfo.UnitId = ckBillInfoQry.UnitId;
                    BillQueryInfo.UnitName = ckBillInfoQry.UnitName;
                    BillQueryInfo.Spec = ckBillInfoQry.Spec;
                    BillQueryInfo.DrugNum = ckBillInfoQry.DrugNum;
                    BillQueryInfo.ManufactureryName = ckBillInfoQry.ManufactureryName;
                    // The outbound line carries a manufacturer name but no ID, so the ID comes
                    // from the item record.
                    BillQueryInfo.ManuId = model != null ? model.ManuId : 0;
                    BillQueryInfo.StockPrice = ckBillInfoQry.StockPrice;
                    BillQueryInfo.RetailPrice = ckBillInfoQry.RetailPrice;
                    BillQueryInfo.TotalPrice = ckBillInfoQry.DrugNum * ckBillInfoQry.StockPrice;
                    BillQueryInfo.TotalRetail = ckBillInfoQry.DrugNum * ckBillInfoQry.RetailPrice;
                    BillQueryInfo.ProduceDate = ServerTime.Date;
                    BillQueryInfo.LimitDate = ServerTime.AddYears(1).Date;
                    BillInfoQueryTempList.Add(BillQueryInfo);
                }
            }
            BillInfoQueryList = null;
            BillInfoQueryList = BillInfoQueryTempList;

            GetDataGridSummary();
        }

        /// <summary>
        /// 删除单据明细信息
        /// </summary>
        /// <param name="parameter"></param>
        public void DelItemExcute(object parameter)
        {
            if (FormStatus == ToolbarStatus.定位)
            {
                FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                return;
            }
            if (parameter != null)
            {
                var model = parameter as RKBillInfoQry;
                if (model != null)
                {
                    //查询集合除了选择的数据
                    BillInfoQueryList.Remove(model);
                    // The copy gives the grid a new list instance; removing the row in place alone
                    // raises no change notification.
                    BillInfoQueryList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
                    GetDataGridSummary();
                }
            }
        }

        protected void SetFocusOn()
        {
            if (SetFocus != null)
                SetFocus();
        }
        #endregion

        /// <summary>
        /// Created in the constructor and used only through ReFreshTreeView, which keeps two builds
        /// from running at once.
        /// </summary>
        private BackgroundWorker bwBindTree = null;
        #region BackgroundWorker 一级分组异步加载

        /// <summary>
        /// 异步加载完成后返回UI线程更新界面
        /// </summary>
        private void bwBindTree_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The tree itself was already assigned in DoWork, so this handler only reports
            // failure.
            if (e.Error != null)
            {
                FrmMessageRemind.Show("初始化数据失败", "系统提醒");
            }
        }
        /// <summary>
        /// 一级分组异步
        /// </summary>
        public void bwBindTree_DoWork(object sender, DoWorkEventArgs e)
        {
            TreeItemsList = BinderTreeView();
        }

        /// <summary>
        /// 加载树形结构
        /// </summary>
        private List<HuPropertyItemNode> BinderTreeView()
        {
            _bsGroupList = AlneDor.Config.Service.DBClientService.GetList<BsGroup>("IsActive");
            if (_bsGroupList == null)
            {
                FrmMessageBox.ShowDialog("获取一级分组失败！", "系统提示");
                return null;
            }
            var itemNodes = new List<HuPropertyItemNode>();
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
            {
                // Items are read for the current location and only active ones are kept, so
                // inactive items never show up under a group.
                var bsItemList = AlneDor.Config.Service.HuRmCommon.GetItems(0, UserProfiles.LocationID).FindAll(x => x.IsActive);
                foreach (var bsGroup in _bsGroupList)
                {
                    var itemNode = new HuPropertyItemNode();
                    itemNode.Id = bsGroup.ID;
                    // Top-level nodes use ItemNodeParentId as their parent, which is what
                    // AddItemExecute checks to tell groups from items.
                    itemNode.ParentId = ItemNodeParentId;
                    itemNode.Name = bsGroup.Name;
                    itemNode.SetFontWeight = FontWeights.Bold;
                    itemNode.SetForeground = Colors.Blue;
                    ForeachPropertyNode(bsItemList, itemNode, bsGroup.ID);
                    if (itemNode.ItemNodeList != null && itemNode.ItemNodeList.Count != 0)
                        itemNodes.Add(itemNode);
                }
            }

            return itemNodes;
        }
        /// <summary>
        /// Adds one child node per item whose GroupMainId equals the group ID. The child's ParentId
        /// is that group ID as text, so it never matches ItemNodeParentId unless that value equals
        /// the group ID text.
        /// </summary>
        private void ForeachPropertyNode(List<BsItem> bsItemList, HuPropertyItemNode propertyItemNodeode, int groupID)
        {
            var nodeList = bsItemList.FindAll(t => t.GroupMainId == groupID);
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (var node in nodeList)
                {
                    var bsItemControlNode = new HuPropertyItemNode() { Name = node.Name, Id = node.ID, ParentId = node.GroupMainId.ToString() };
                    propertyItemNodeode.ItemNodeList.Add(bsItemControlNode);
                }
            }
        }
        #endregion
        #region 删除单据
        protected override void Delete()
        {
            // Same permission rule as the other actions, using the 删除/作废 permission; only the
            // 指定库房入库 type is checked.
            bool isCanAccessThisModule = ViewModelBase.IsCanAccessThisModule("库存管理", "物品入库", "删除/作废");
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库 && isCanAccessThisModule == false)
                return;

            if (HuStock == null)
            {
                FrmMessageRemind.Show("删除失败，请选择要删除的单据", "系统提示");
                return;
            }
            if (BillIsAudit())
            {
                FrmMessageRemind.Show("单据已审核，不能删除！", "系统提示");
                return;
            }
            int code = 1;
            var dr = FrmMessageBox.ShowDialog("您确定要删除当前单据吗？", "系统提示");
            // Only an explicit "no" cancels; if the dialog returns no value, the deletion goes
            // ahead.
            if (dr.HasValue && dr.Value == false) return;
            // Stored lines are sent with the header, read by the header ID, not the grid.
            HuStockDtlList =
                     AlneDor.Config.Service.EmitService.ConvertTo<RKBillInfoQry, HuStockDtl>(HuRmBillQuery.GetRKBillInfoQry(HuStock.ID));
            // 1 loads the newest remaining bill, and -200 means the header or its lines were
            // empty; any other code leaves the screen unchanged without a message.
            code = HuRmBillHelper.RemoveBill(HuStock, HuStockDtlList, HuRmBillTypeCodeEnum);
            if (code == 1)
                LoadMaxBillInfo();
            else if (code == -200)
                FrmMessageRemind.Show("删除失败！单据及其明细不能为空！", "系统提示");
        }
        #endregion
        #region 向前翻页
        /// <summary>
        /// 向前翻页
        /// </summary>
        protected override void Previous()
        {
            // The key passes QSType only for stock-count bills and passes PatId when QSType is 1,
            // else the house. A 指定库房入库 bill with QSType 0 pages with (0, HoueseID).
            BillID = AlneDor.Config.Business.HuRmBillHelper.GetPreviousBillID<HuStock>(HuRmBillTypeCodeEnum,
                                       new KeyValuePair<int, int>(
                                           HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库 ? QSType : 0,
                                           QSType == 1 ? this.PatId : HoueseID), BillID);
            LoadBillInfo();
        }
        #endregion
        #region 向后翻页

        /// <summary>
        /// 向后翻页
        /// </summary>
        protected override void Next()
        {
            // Uses the same key as Previous, so paging in either direction stays within one type
            // and house, or one patient.
            BillID = AlneDor.Config.Business.HuRmBillHelper.GetNextBillID<HuStock>(HuRmBillTypeCodeEnum, new KeyValuePair<int, int>(HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库 ? QSType : 0, QSType == 1 ? this.PatId : HoueseID), BillID);
            LoadBillInfo();
        }

        /// <summary>
        /// Puts the toolbar into the browse state for the current BillID, applies the outpatient
        /// stock-count restrictions, then reloads the header and lines from the database.
        /// </summary>
        protected void LoadBillInfo()
        {
            SetControlStatus(ToolbarStatus.定位);
            DetermineMidAndDel();
            LoadBillQueryInfo();
        }

        /// <summary>
        /// For outpatient stock-count bills, a Status above 0 read from the header by property name
        /// turns off Modify and Delete.
        /// </summary>
        private void DetermineMidAndDel()
        {
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.盘点入库 && QSType == 1)//门诊
            {
                if (
                    int.Parse(typeof(HuStockReq).GetProperty("Status").GetValue(HuStock, null).ToString()) > 0)
                {
                    ButtonEnabled.Modify = false;
                    ButtonEnabled.Delete = false;
                }
            }
        }
        #endregion
        #region 重置
        protected override void Cancel()
        {
            // Unsaved edits are dropped by reloading the newest stored bill.
            LoadMaxBillInfo();
        }
        /// <summary>
        /// Loads the highest bill ID for this type and house, then refreshes the bill list. This
        /// list window is measured from the local clock, DateTime.Now, while RefreshBillInfoList
        /// uses server time; a SelectIndex other than 0 or 1 searches from DateTime.MinValue.
        /// </summary>
        protected void LoadMaxBillInfo()
        {
            DateTime? dateTime = default(DateTime?);
            BillID = AlneDor.Config.Business.HuRmBillHelper.GetMaxBillID<HuStock>(HuRmBillTypeCodeEnum, HoueseID);

            LoadBillInfo();
            if (SelectIndex == 0)
                dateTime = DateTime.Now.AddDays(-7);
            else if (SelectIndex == 1)
                dateTime = DateTime.Now.AddMonths(-1);
            if (HuRmBillTypeCodeEnum == HuRmBillTypeCodeEnum.指定库房入库)
            {
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), Convert.ToDateTime(dateTime), DateTime.Now, 1);
            }

        }
        #endregion

        /// <summary>
        /// Asks only when the form is editing a bill that has an ID. It returns false only if the
        /// user chooses to save and validation or Save fails; answering no, closing the dialog, or
        /// having nothing to ask about returns true.
        /// </summary>
        public bool CheckBeforeReturnParentWindow()
        {
            if (FormStatus != ToolbarStatus.定位 && BillID != 0)
            {
                var dr = FrmMessageBox.ShowDialog("是否需要保存当前数据？", "系统提示");
                if (dr.HasValue && dr.Value)
                {
                    var r = CheckValidate();
                    if (!r) return false;
                    var b = Save();
                    if (!b) return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }


        /// <summary>
        /// Matches by ItemId against the current grid; a match shows a message, moves focus and
        /// returns false.
        /// </summary>
        private bool CheckRepeat(int id)
        {

            var isRepeatItem = BillInfoQueryList.Where(m => m.ItemId == id).ToList();
            if (isRepeatItem != null && isRepeatItem.Count > 0)
            {
                FrmMessageRemind.Show("此物品已经在单据中！", "系统提示");
                SetFocusOn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a line from a stored item. The unit name comes from the cached units, the
        /// manufacturer name from the database, and both prices from the item's first drug record;
        /// without one, the prices stay 0 and the summary leaves TotalPrice at 0.
        /// </summary>
        protected void LstBillInfoQueryAdd(BsItem bsItem)
        {
            bool get = CheckRepeat(bsItem.ID);
            if (!get) return;
            BillQueryInfo = new RKBillInfoQry();
            BillQueryInfo.ItemCode = bsItem.Code;
            BillQueryInfo.ItemName = bsItem.Name;
            BillQueryInfo.Spec = bsItem.Spec;
            BillQueryInfo.ItemId = bsItem.ID;
            BillQueryInfo.UnitId = bsItem.UnitDiagId;
            BillQueryInfo.TYear = bsItem.TermYear;
            BillQueryInfo.TMonth = bsItem.TermMonth;
            if (BsUnitList != null && BsUnitList.Count > 0)
            {
                var unit = BsUnitList.Where(t => t.ID == bsItem.UnitDiagId).FirstOrDefault();
                if (unit != null)
                {
                    BillQueryInfo.UnitName = unit.Name;
                }
            }
            var bsMan = DBClientService.GetModelByID<BsManufacturer>(bsItem.ManuId);
            if (bsMan != null)
            {
                BillQueryInfo.ManufactureryName = bsMan.Name;
            }
            var dr = DBClientService.GetList<BsItemDrug>("ItemId=@0", bsItem.ID).FirstOrDefault();
            if (dr != null)
            {
                BillQueryInfo.StockPrice = dr.StockPriceKc;
                BillQueryInfo.RetailPrice = dr.RetailPriceKc;
            }
            BillQueryInfo.ManuId = bsItem.ManuId;
            BillQueryInfo.ProduceDate = ServerTime.Date;
            if (bsItem.TermYear > 0 || bsItem.TermMonth > 0)
            {
                // The expiry date counts from the server date without a time: a term of 0 years
                // and 6 months ends the day before the same day six months on.
                BillQueryInfo.LimitDate = ServerTime.Date.AddYears(bsItem.TermYear).AddMonths(bsItem.TermMonth).AddDays(-1);
            }
            // The line is added to a deep copy, so the view sees a new list and the totals are
            // rebuilt.
            BillInfoQueryTempList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
            BillInfoQueryTempList.Add(BillQueryInfo);
            BillInfoQueryList = null;
            BillInfoQueryList = BillInfoQueryTempList;
            GetDataGridSummary();
        }

        /// <summary>
        /// When the changed line's item has a term, its expiry date is recalculated from the new
        /// production date, and a deep copy is assigned so the grid shows it. Items without a term
        /// keep their expiry date.
        /// </summary>
        protected void ProduceDateTimeChanged(object parameter)
        {
            if (parameter == null)
                return;

            RKBillInfoQry rkBillInfoQry = parameter as RKBillInfoQry;
            if (rkBillInfoQry.TMonth > 0 || rkBillInfoQry.TYear > 0)
            {
                rkBillInfoQry.LimitDate = rkBillInfoQry.ProduceDate.AddYears(rkBillInfoQry.TYear).AddMonths(rkBillInfoQry.TMonth).AddDays(-1).Date;
                if (BillInfoQueryList.Count > 0)
                {
                    // The date is also copied to the first grid line with the same ItemId; when
                    // none is found the method returns before the grid is refreshed.
                    var model = BillInfoQueryList.Find(t => t.ItemId == rkBillInfoQry.ItemId);
                    if (model == null)
                        return;
                    model.LimitDate = rkBillInfoQry.LimitDate;

                }

                BillInfoQueryList = Extension.DeepClone(BillInfoQueryList) as List<RKBillInfoQry>;
            }

        }
    }
}
