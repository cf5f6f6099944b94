/*
 * View model for item-request bills: FrmApplyViewModel loads lookup lists, searches recent bills,
 * loads a chosen bill's header (BillMainInfo) and lines (TBillQueryList), and adds items, merging
 * repeats into an existing line. It also validates the bill before saving and prints it. Each time
 * a line is added or merged, TBillQueryList is replaced with a deep copy and GetDataGridSummary
 * recomputes line totals and the grid summary. The import command publishes the current header and
 * lines through an event aggregator, addressed to FrmOutBoundViewModel. FrmBillSearchViewModel is
 * a small search view model that fills the house list and a bill type list built from an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config.Common;

using AlneDor.Config.Service;

using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;

using AlneDor.Reports;
using AlneDor.Config;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class FrmApplyViewModel : HuRmBillViewModel<RmAppDrug, RmAppDrugDtl, FQBillInfoQry>
    {
        /// <summary>
        /// Aggregator taken from the shared mediator for this view model type; PublishInit sends
        /// through it, so a receiver must use the same mediator.
        /// </summary>
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmApplyViewModel));

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmApplyViewModel()
            : base()
        {
            // Marks every bill handled here as a request bill (申请单) and not an outbound one.
            HuRmBillTypeCodeEnum = HuRmBillTypeCodeEnum.申请单;
            IsOutBill = false;
            CanExport = false;
        }

        #region 重写父类方法


        protected override void SetBaseTable()
        {
            // When no house is found, only a message is shown, and the location and user lists are
            // not loaded.
            BsHouseList = GetBsHouseList();
            if (BsHouseList.Count == INT_0) 
            { 
                FrmMessageRemind.Show("未获取到仓库！\r\n请确认数据库有仓库信息！", "系统提示"); 
            }
            else
            {
                BsLocationList = GetBsLocation();//库存表
                BsUserList = GetBsUserList();
            }
        }

        /// <summary>
        /// 窗体加载数据初始化
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            // Loads the latest bill before the unit list is filled, so LoadMaxBillInfo cannot rely
            // on BsUnitList.
            LoadMaxBillInfo();


            //领药单位列表初始化
            BsUnitList = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);
            // A null cache result becomes an empty list, so later lookups see no units instead of
            // null.
            if (BsUnitList == null)
            {
                BsUnitList = new List<BsUnit>();
            }
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            // The import button publishes the current bill to the outbound view model.
            ImportCommand = new ViewModelCommand(parameter => PublishInit());
        }

        private void PublishInit()
        {
            // A null list does nothing at all; only a non-null but empty list shows the prompt.
            if (TBillQueryList != null)
            {
                if (TBillQueryList != null && TBillQueryList.Count > 0)
                {
                    // The payload pairs the header with all of its lines, and the target type
                    // tells subscribers which view model it is meant for.
                    SelfEventAggregator
                  .Publish(
                  new KeyValuePair<RmAppDrug, List<FQBillInfoQry>>(
                  BillMainInfo,
                  TBillQueryList),
                  typeof(FrmOutBoundViewModel));
                }
                else
                {
                    FrmMessageRemind.Show("请选择要导出的单据", "系统提示");
                }
            }
        }
        /// <summary>
        /// 查询单据列表
        /// </summary>
        protected override void SearchBillListExecute()
        {
            // Dates are taken from the server clock, not the local one, so the search window does
            // not depend on the client's time.
            DateTime dtServerTime = DBClientService.GetServerTime();
            // Index 0 searches the last 7 days and index 1 the last month; any other index leaves
            // BillInfoBaseList as it was.
            if (SelectIndex == INT_0) //查全部
            {
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(INT_0, HoueseID), dtServerTime.AddDays(-7), dtServerTime, 5);
            }
            if (SelectIndex == INT_ONE)//已配药
            {
                BillInfoBaseList = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(INT_0, HoueseID), dtServerTime.AddMonths(-1), dtServerTime, 5);
            }

            BuildTreeView();
            // Selects the first bill found; with no bills FirstOrDefault gives null and the latest
            // bill is loaded instead.
            SelectionChangedQueryExecute(BillInfoBaseList.FirstOrDefault());
        }

        /// <summary>
        /// 更新DataGrid(单据表+单据明细表)
        /// </summary>
        /// <param name="parmeter"></param>
        public override void SelectionChangedQueryExecute(object parmeter)
        {
            var model = parmeter as BillInfoBase;

            // A null selection loads the latest bill instead of a saved one.
            if (parmeter == null)
            {
                LoadMaxBillInfo();
                return;

            }

            // The tree item's BillId is trimmed and matched against BillNo, and the first matching
            // header is used.
            BillMainInfo = DBClientService.GetList<RmAppDrug>("BillNo =@0", new object[] { model.BillId.Trim() }).FirstOrDefault();
            BillID = BillMainInfo.ID;
            TBillQueryList = HuRmBillQuery.GetFQBillInfoQry(BillMainInfo.ID);
            SetControlStatus(ToolbarStatus.修改);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// 对某一个单据加载其单据信息和单据列表信息
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Loads by the stored numeric BillID, whereas selection loads by bill number.
            BillMainInfo = DBClientService.GetModelByID<RmAppDrug>(BillID);
            TBillQueryList = HuRmBillQuery.GetFQBillInfoQry(BillID);
            SetControlStatus(ToolbarStatus.修改);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// 检查物品重复
        /// </summary>
        /// <param name="id"></param>
        private bool CheckRepeat(int id)
        {
            // Returns true when the item is not yet on the bill, meaning the caller should add a
            // new line; otherwise it adds one to the first matching line and returns false.
            double drugNum = INT_0;//重复物品数量累加
            var list = TBillQueryList.Where(m => m.ItemId == id).ToList();
            if (list.Count == INT_0 || list == null)
            {
                return true;
            }
            else if (list.Count > INT_0)
            {
                // The quantity is rounded with Convert.ToInt32; for example, 0.4 rounds to 0 and
                // the line is set to 0 rather than incremented, while 3 becomes 4.
                if (Convert.ToInt32(list[0].DrugNum) == INT_0)
                {
                    list[0].DrugNum = 0;
                }
                else
                {
                    list[0].DrugNum += 1;
                }
                drugNum += list[0].DrugNum;
                TBillQueryList[TBillQueryList.IndexOf(list[0])].DrugNum = drugNum;
                // Replaces the list with a deep copy, so the property gets a new instance after
                // the change.
                TBillQueryList = TBillQueryList.DeepClone() as List<FQBillInfoQry>;
                GetDataGridSummary();
                SetFocusOn();
                return false;
            }
            else
            {
                return true;
            }
        }

        protected override void LstBillInfoQueryAdd(BsItem info)
        {
            // A repeated item only raises the existing line's quantity, and no new line is added.
            if (!CheckRepeat(info.ID)) { return; }

            // A new line starts with quantity 1 and the item's diagnosis unit.
            BillQueryInfo = new FQBillInfoQry
            {
                ItemCode = info.Code,
                ItemName = info.Name,
                Spec = info.Spec,
                ItemId = info.ID,
                UnitId = info.UnitDiagId,
                DrugNum = 1
            };
            if (BsUnitList != null)
            {
                // The unit name comes from the cached unit list; it stays empty if the unit is not
                // cached.
                var unitModel = BsUnitList.Where(t => t.ID == info.UnitDiagId).FirstOrDefault();
                if (unitModel != null)
                {
                    BillQueryInfo.UnitName = unitModel.Name;
                }
            }
            // The retail price comes from the item's first BsItemDrug row (RetailPriceKc); without
            // such a row it is left unset.
            var UnitModel = DBClientService.GetList<BsItemDrug>("ItemId=@0", new object[] { info.ID }).FirstOrDefault();
            if (UnitModel != null)
            {
                BillQueryInfo.RetailPrice = UnitModel.RetailPriceKc;
            }
            TBillQueryList.Add(BillQueryInfo);
            TBillQueryList = TBillQueryList.DeepClone() as List<FQBillInfoQry>;
            GetDataGridSummary();
        }

        /// <summary>
        /// 初始化单据
        /// </summary>
        protected override void InitialBillInfo()
        {
            // A new header is stamped with server time, the current house, operator and location,
            // and starts with no lines.
            BillMainInfo = new RmAppDrug()
            {
                OperTime = ServerTime,
                HouseId = HoueseID,
                OperId = UserID,
                RoomId = UserProfiles.LocationID,
            };

            TBillQueryList = new List<FQBillInfoQry>();
            BillQueryInfo = new FQBillInfoQry();
            GetDataGridSummary();
        }
        /// <summary>
        /// 获取汇总信息
        /// </summary>
        public override void GetDataGridSummary()
        {
            var dgSummay = new DataGridSummary();

            // An empty or null list gives zero rows and zero totals; StockTotal is only set in
            // this branch.
            if (TBillQueryList == null || TBillQueryList.Count == INT_0)
            {
                dgSummay.RetailTotal = INT_0; //零售总额 
                dgSummay.StockTotal = INT_0;//进货总计 
                dgSummay.Rows = INT_0;
            }
            else
            {
                //行数
                dgSummay.Rows = TBillQueryList.Count();
                foreach (var item in TBillQueryList)
                {
                    // Each line's total is quantity times retail price, e.g. 4 × 2.5 = 10, and it
                    // is recomputed on every call.
                    item.TotalRetail = item.DrugNum * item.RetailPrice;
                }
                //零售总额
                dgSummay.RetailTotal = TBillQueryList.Sum(m => m.TotalRetail);
            }

            // Clearing first and then assigning means the property is set twice on every call.
            GridSummary = null;
            GridSummary = dgSummay;
        }

        /// <summary>
        /// 打印
        /// </summary>

        protected override void Print()
        {
            // Runs the base print step first, then opens the request-bill report preview for the
            // current BillID.
            base.Print();
            PrintFQ(BillID, true);
        }

        #endregion

        #region 属性

        /// <summary>
        /// The view supplies this callback to move focus to the applicant field; it is only called
        /// when assigned.
        /// </summary>
        public Action SetUserFocus { private get; set; }

        /// <summary>
		/// 用户权限(登记科室修改 可用)
		/// </summary>
		public bool AuCanModify
        {
            // Evaluated on every read: editing is allowed only while the module access check for
            // 库存管理/物品申领/编辑 passes.
            get
            {
                //如果不能访问此模块，
                if (!ViewModelBase.IsCanAccessThisModule("库存管理", "物品申领", "编辑"))
                {
                    return false;   
                }
                
                return true;
            }
        }

        public ICommand ImportCommand { get; private set; }

        private bool _canExport;
        public bool CanExport
        {
            get { return _canExport; }
            set { SetProperty(ref _canExport, value); }
        }

        #endregion

        #region 重写父类功能

        /// <summary>
        /// 检查表
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // Checks run in order and stop at the first failure: header present, house and
            // operator set, then each line in turn; an empty line list passes.
            if (BillMainInfo == null)
            {
                FrmMessageRemind.Show("请选择需改的单据！", "系统提示");
                return false;
            }
            else if (BillMainInfo.HouseId == INT_0 || BillMainInfo.OperId == INT_0)
            {
                FrmMessageRemind.Show("请选择申请部门或申请人！", "系统提示");
                // When both house and operator are missing, focus goes to the house.
                if (BillMainInfo.HouseId == INT_0)
                {
                    AddFocusOn();
                }
                else if (BillMainInfo.OperId == INT_0)
                {
                    SetUserFocusOn();
                }
                return false;
            }
            else
            {
                foreach (var item in TBillQueryList)
                {
                    // A line fails only when it has neither a positive item id nor an item code.
                    if (item.ItemId <= INT_0 && string.IsNullOrWhiteSpace(item.ItemCode))
                    {
                        FrmMessageRemind.Show("请输入物品！", "系统提示");
                        return false;
                    }
                    if (item.DrugNum <= INT_0)
                    {
                        FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                        SetDrugNumFocusOn();
                        return false;
                    }
                    // Fractions are caught through the text form: 2.5 gives "2.5" and fails, while
                    // 3 gives "3" and passes.
                    if (item.DrugNum.ToString().Contains("."))
                    {
                        FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                        SetDrugNumFocusOn();
                        return false;
                    }
                    if (item.DrugNum >= 100000000)
                    {
                        FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                        SetDrugNumFocusOn();
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Unlike LstBillInfoQueryAdd, the unit name and price are taken directly from the
        /// control's selected item, with no cache or database lookup.
        /// </summary>
        protected override void SetBillQueryInfo(Client.Base.BaseControl.BsItemControl sender)
        {
            if (!CheckRepeat(sender.SelectBsItemInfo.ID)) { return; }

            BillQueryInfo = new FQBillInfoQry
            {
                ItemName = sender.SelectBsItemInfo.Name,
                ItemCode = sender.SelectBsItemInfo.Code,
                Spec = sender.SelectBsItemInfo.Spec,
                ItemId = sender.SelectBsItemInfo.ID,
                UnitId = sender.SelectBsItemInfo.UnitDiagId,
                UnitName = sender.SelectBsItemInfo.UnitDiagName,
                RetailPrice = sender.SelectBsItemInfo.RetailPriceKc,
            };
            TBillQueryList.Add(BillQueryInfo);
            TBillQueryList = TBillQueryList.DeepClone() as List<FQBillInfoQry>;
            GetDataGridSummary();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 打印处方单据（病区上药）
        /// </summary>
        /// <param name="Billid"></param>
        /// <param name="isPreView"></param>
        private void PrintFQ(int Billid, bool isPreView)
        {
            // Printing needs at least one line on screen and a positive bill id, but the report
            // rows are fetched by bill id and not taken from TBillQueryList.
            if (TBillQueryList != null && TBillQueryList.Count > INT_0 && Billid > INT_0)
            {
                var RptParameters = new List<ReportParameter>();
                // The location name is passed to the report as its ClinicName parameter.
                RptParameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                var source = HuRmBillQuery.GetRptFQBillInfo(Billid);//Report
                ReportHelper.PrintPreview("HuAppDrug", source, RptParameters);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法打印！");
            }
        }
        private void SetUserFocusOn()
        {
            if (SetUserFocus != null)
            {
                SetUserFocus();
            }
        }

        #endregion
    }


    /// <summary>
    /// Search view model that only sets up its lookup lists after the base class has set up its
    /// own.
    /// </summary>
    public class FrmBillSearchViewModel : BillSearchViewModelBase
    {
        public FrmBillSearchViewModel()
        {

        }
        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            BsHouseList = GetBsHouseList();
            // The bill type choices are built from the enum named by this string, so renaming that
            // enum breaks the list.
            BillTypeList = AlneDor.Model.EnumDefine.EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumHuActTypeName");
        }
    }
}
