/*
 * Drives an inbound stock bill (a HuStock header with RKBillInfoQry lines) from loading and
 * selection through line entry, validation, totals and printing. Lines arrive from two item
 * pickers and from two subscriptions that receive line lists published for QSViewModel and
 * CKViewModel. Every change to the lines replaces LstBillInfoQuery with a deep-cloned, edited copy
 * and then calls GetDataGridSummary, which recomputes each line's totals and the grid summary.
 * BillID is the shared state that selects the bill to load and print and decides which toolbar
 * buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using AlneDor.Config.Common;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.EnumDefine;
using AlneDor.IServices.Common;
using System.Collections;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;


namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 入库单视图模型
    /// </summary>
    public class RKViewModel : HuRmBillViewModel<HuStock, HuStockDtl, RKBillInfoQry>
    {
        /// <summary>
        /// Backing field for LstBsCompany. The setter goes through SetProperty so that bound
        /// controls are notified.
        /// </summary>
        private List<BsCompany> _lstBsCompany;
        /// <summary>
        /// 生产厂商
        /// </summary>
        public List<BsManufacturer> LstBsManufacturer 
        { 
            get { return _lstBsManufacturer; }
            set {
                 SetProperty(ref _lstBsManufacturer, value);
            } 
        }
        /// <summary>
        /// Backing field for LstBsManufacturer. WindowLoadData fills it from GetBsManufacturer.
        /// </summary>
        private List<BsManufacturer> _lstBsManufacturer;

        /// <summary>
        /// Holds the most recent line list received from the QSViewModel aggregator. Each message
        /// overwrites it, and GetList reads it right after.
        /// </summary>
        private IList<QSBillInfoQry> _lstQSBillInfoQry;//订单

        /// <summary>
        /// Holds the most recent line list received from the CKViewModel aggregator.
        /// GetCKBillInfoQryList reads it right after each message.
        /// </summary>
        private IList<CKBillInfoQry> _lstCKBillInfoQry;//出库信息记录

        /// <summary>
        /// 单据号回车命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> VoucherNoKeyDownCommand { get; private set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public List<BsCompany> LstBsCompany
        {
            get { return _lstBsCompany; }
            set
            {
                SetProperty(ref _lstBsCompany, value);
            }
        }
        /// <summary>
        /// Fixes this bill as type RK with an inbound act type, reads the auto-audit setting, and
        /// subscribes to both import channels as soon as the instance exists.
        /// </summary>
        public RKViewModel()
        {
            BillType = EnumHuRmBillTypeCode.RK;
            ActType = EnumHuActType.In;
            IsOutBill = false;
            IsAutoAudit = GetIsAutoAudit();
            SubscribeInit();
        }

        protected override string RightScreen { get { return "物品入库"; } }

        /// <summary>
        /// Gives true only when the module permission check passes for the edit right on this
        /// screen.
        /// </summary>
        public bool AuCanModify
        {
            get
            {
                //判断是否有修改工作组申请单的权限
                if (!IsCanAccessThisModule("库存管理", "物品入库", "编辑"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The base class sets the buttons first. When BillID is 0 no saved bill is loaded, so
        /// delete, modify, audit and cancel-audit are then switched off.
        /// </summary>
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            base.SetControlStatus(toolBarStatus);

            if (this.BillID == 0)
            {
                this.ButtonEnabled.Delete = false;
                this.ButtonEnabled.Modify = false;
                this.ButtonEnabled.Audit = false;
                this.ButtonEnabled.CancelAudit = false;
            }
        }

        /// <summary>
        /// Loads the manufacturers and the cached units, then the latest bill. An empty unit list
        /// replaces null so that unit lookups in LstBillInfoQueryAdd can run.
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();

            this.LstBsManufacturer = this.GetBsManufacturer();

            LstUnit = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);
            if (LstUnit == null)
                LstUnit = new List<BsUnit>();
            LoadMaxBillInfo();
        }

        /// <summary>
        /// Reloads the lines of the current BillID and recomputes the summary so that the totals
        /// match the reloaded rows.
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            this.LstBillInfoQuery = HuRmBillQuery.GetRKBillInfoQry(this.BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// A new header is stamped with the server time, the current user and the house. The empty
        /// line list makes the summary show zero rows and zero totals.
        /// </summary>
        protected override void InitialBillInfo()
        {
            BillMainInfo = new HuStock() { OperTime = DBClientService.GetServerTime(), OperId = UserID, BillMan = UserName, HouseId = HoueseID };
            this.LstBillInfoQuery = new List<RKBillInfoQry>();
            GetDataGridSummary();
        }

        /// <summary>
        /// 单据信息列表选择项改变
        /// </summary>
        /// <param name="parmeter"></param>
        public override void SelectionChangedQueryExecute(object parmeter)
        {
            // A BillInfoBase loads the HuStock whose BillNo equals the trimmed BillId and takes
            // the first match. A null parameter loads the latest bill, and any other value is
            // ignored.
            if (parmeter is BillInfoBase)
            {
                BillInfoBase billInfo = parmeter as BillInfoBase;
                this.BillMainInfo = DBClientService.GetList<HuStock>("BillNo =@0", new object[] { billInfo.BillId.Trim() }).FirstOrDefault();
                // BillID must be set before SetControlStatus runs, because that method enables or
                // disables buttons by testing BillID against 0.
                this.BillID = this.BillMainInfo.ID;
                this.LstBillInfoQuery = HuRmBillQuery.GetRKBillInfoQry(this.BillMainInfo.ID);
                SetControlStatus(ToolbarStatus.browse);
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


        /// <summary>
        /// 查询单据列表执行
        /// </summary>
        protected override void SearchBillListExecute()
        {
            // SelectIndex 0 searches the last 7 days and 1 searches the last month. Any other
            // index keeps the previous QueryBillInfo.
            if (this.SelectIndex == 0)
            {
                this.QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID),
                                                              DateTime.Now.AddDays(-7), DateTime.Now, 1);
            }

            if (this.SelectIndex == 1)
            {
                this.QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, HoueseID), 
                                                                DateTime.Now.AddMonths(-1), DateTime.Now, 1);
            }

            BuildTreeView();
            // Selects the first result. An empty result passes null, which makes
            // SelectionChangedQueryExecute load the latest bill.
            SelectionChangedQueryExecute(this.QueryBillInfo.FirstOrDefault());
        }

        protected override bool CheckValidate()
        {
            // A supplier is required. The checks below stop at the first failing line, show its
            // message and return false.
            if (BillMainInfo.CompId == 0)
            {
                FrmMessageRemind.Show("请选择供应商！", "系统提示");
                SetCompanyFocusOn();
                return false;
            }
            foreach (var item in this.LstBillInfoQuery)
            {
                if (item.ItemId <= 0 && string.IsNullOrWhiteSpace(item.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }

                if (item.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }

                if (item.RetailPrice < 0)
                {
                    FrmMessageRemind.Show("零售价不能小于零！", "系统提示");
                    return false;
                }

                if (item.StockPrice < 0)
                {
                    FrmMessageRemind.Show("买入价不能小于零！", "系统提示");
                    return false;
                }

                // An equal produce date and limit date passes. Only a limit date earlier than the
                // produce date is rejected.
                if (item.ProduceDate > item.LimitDate)
                {
                    FrmMessageRemind.Show("失效期不能小于生产日期！", "系统提示");
                    return false;
                }

                // The length is counted after trimming, so 13 characters pass and 14 fail.
                if (item.BarCode.Trim().Length > 13)
                {
                    FrmMessageRemind.Show(string.Format("【{0}】条形码不能超过13位！", item.ItemName), "系统提示");
                    return false;
                }
                // Turns a directly entered total into a unit price, for example total 50 and
                // quantity 4 give 12.5. DrugNum is already known to be above zero at this point.
                if(item.StockPrice==0 && item.TotalPrice>0)
                {
                    item.StockPrice = item.TotalPrice / item.DrugNum;
                }
            }

            return true;
        }

        /// <summary>
        /// 设置查询基类信息
        /// </summary>
        /// <param name="sender"></param>
        protected override void SetBillQueryInfo(BsItemControl sender)
        {
            // A duplicate item stops here, and CheckRepeat shows the message.
            if (!CheckRepeat(sender.SelectBsItemInfo.ID))
                return;
            BillQueryInfo = new RKBillInfoQry();
            BillQueryInfo.ItemCode = sender.SelectBsItemInfo.Code;
            BillQueryInfo.ItemName = sender.SelectBsItemInfo.Name;
            BillQueryInfo.Spec = sender.SelectBsItemInfo.Spec;
            BillQueryInfo.ItemId = sender.SelectBsItemInfo.ID;
            BillQueryInfo.UnitId = sender.SelectBsItemInfo.UnitDiagId;
            BillQueryInfo.UnitName = sender.SelectBsItemInfo.UnitDiagName;
            BillQueryInfo.StockPrice = sender.SelectBsItemInfo.StockPriceKc;
            BillQueryInfo.RetailPrice = sender.SelectBsItemInfo.RetailPriceKc;
            BillQueryInfo.ManuId = sender.SelectBsItemInfo.ManuId;
            // The default produce date is the server date, and the limit date is the same calendar
            // day one year later.
            BillQueryInfo.ProduceDate = this.ServerTime.Date;
            BillQueryInfo.LimitDate = this.ServerTime.AddYears(1).Date;

            // The list is cloned and replaced, not changed in place. Setting null before the new
            // list makes the property change twice, so the grid rebinds to the new rows.
            LstBillInfoQueryTemp = (this.LstBillInfoQuery.DeepClone()) as List<RKBillInfoQry>;
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            this.LstBillInfoQuery = null;
            this.LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }
        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            // Runs the base print step and then opens a preview of the current bill.
            base.Print();
            PrintRK(this.BillID, true);
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="Billid"></param>
        public static void PrintRK(int Billid,bool isPreView)
        {
            // An unsaved bill (id 0) prints nothing. The location name is passed as the report's
            // ClinicName parameter.
            if (Billid == 0)
                return;
            List<ReportParameter> parameters = new List<ReportParameter>();
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

            List<RptRKBillInfoQry> BillInfos = HuRmBillQuery.GetRptRKBillInfoQry(Billid);
            // isPreView chooses between an on-screen preview and direct printing of the same
            // HuBuyIn report.
            if (isPreView)
            {
                ReportHelper.PrintPreview("HuBuyIn", BillInfos, parameters);
            }
            else
            {
                ReportHelper.Print("HuBuyIn", BillInfos, parameters);
            }
        }

        public override void GetDataGridSummary()
        {
            DataGridSummary gridSummary = new DataGridSummary();

            // A null or empty list gives zero rows and zero totals.
            if (this.LstBillInfoQuery == null || this.LstBillInfoQuery.Count==0)
            {
                gridSummary.RetailTotal = 0;
                gridSummary.StockTotal = 0;
                gridSummary.Rows = 0;
            }
            else
            {
                gridSummary.Rows = this.LstBillInfoQuery.Count();

                foreach (var item in LstBillInfoQuery)
                {
                    // TotalPrice is recomputed only when a unit stock price exists. Otherwise an
                    // entered total is kept, and CheckValidate later derives the unit price from
                    // it.
                    if(item.StockPrice>0)
                    {
                        item.TotalPrice = item.DrugNum * item.StockPrice;
                    }
                    // Example: quantity 3, stock price 2.5 and retail price 4 give TotalPrice 7.5
                    // and TotalRetail 12, and these values are then summed over all rows.
                    item.TotalRetail = item.DrugNum * item.RetailPrice;

                }

                gridSummary.StockTotal = this.LstBillInfoQuery.Sum(m => m.TotalPrice);
                gridSummary.RetailTotal = this.LstBillInfoQuery.Sum(m => m.TotalRetail);
            }

            // Setting null and then a fresh summary object makes the bound summary controls
            // refresh.
            this.GridSummary = null;
            this.GridSummary = gridSummary;
        }


        /// <summary>
        /// The view supplies this delegate. The getter is private so that only this class can
        /// invoke it, and SetCompanyFocusOn does nothing while it is unset.
        /// </summary>
        private Action _SetCompanyFocus;
        private void SetCompanyFocusOn()
        {
            if (SetCompanyFocus != null)
            {
                SetCompanyFocus();
            }
        }
        public Action SetCompanyFocus
        {
            private get { return _SetCompanyFocus; }
            set { _SetCompanyFocus = value; }
        }

        /// <summary>
        /// 从订单或者出库记录引进信息处理
        /// </summary>
        private void SubscribeInit()
        {
            //订单
            IEventAggregator eaQS = AggregateMediator.Instance.GetEventAggregator(typeof(QSViewModel));
            // The key is a supplier id. It is applied only when the bill has no supplier yet, so a
            // supplier that is already chosen is never replaced.
            eaQS.Subscribe<KeyValuePair<int, List<QSBillInfoQry>>>(this, lstQry =>
            {
                _lstQSBillInfoQry = lstQry.Value;
                if (BillMainInfo.CompId == 0)
                {
                    BillMainInfo.CompId = lstQry.Key;
                    // Raising the change on the whole header makes the supplier box read the new
                    // CompId.
                    RaisePropertyChanged("BillMainInfo"); // 供应商框重读
                }
                GetList();
            });
            //出库记录
            IEventAggregator eaCK = AggregateMediator.Instance.GetEventAggregator(typeof(CKViewModel));
            // Only the value list of this payload is used, and its key is ignored.
            eaCK.Subscribe<KeyValuePair<int, List<CKBillInfoQry>>>(this, lstQry =>
            {
                _lstCKBillInfoQry = lstQry.Value;
                GetCKBillInfoQryList();
            });
        }
        /// <summary>
        /// 订单引进信息
        /// </summary>
        private void GetList()
        {
            // Imports are dropped when RefusedOutsideEditing returns true. An empty or missing
            // import only shows a message.
            if (RefusedOutsideEditing())
                return;
            if (_lstQSBillInfoQry == null || _lstQSBillInfoQry.Count == 0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            if (LstBillInfoQuery == null)
            {
                LstBillInfoQueryTemp = new List<RKBillInfoQry>();
            }
            else
                LstBillInfoQueryTemp = (LstBillInfoQuery.DeepClone()) as List<RKBillInfoQry>;
            
            foreach (var lst in _lstQSBillInfoQry)
            {
                // Lines are merged by ItemId. Only the first existing match is updated, and it
                // keeps its own prices. Example: an existing line with quantity 2 and stock price
                // 3 plus an imported quantity of 5 gives quantity 7 and TotalPrice 21.
                List<RKBillInfoQry> l = LstBillInfoQueryTemp.Where(m => m.ItemId == lst.ItemId).ToList();
                if (l.Count > 0)
                {//数量相加
                    double drugNum = l[0].DrugNum + lst.DrugNum;
                    int index = LstBillInfoQueryTemp.IndexOf(l[0]);
                    LstBillInfoQueryTemp[index].DrugNum = drugNum;
                    LstBillInfoQueryTemp[index].TotalPrice = drugNum * l[0].StockPrice;
                    LstBillInfoQueryTemp[index].TotalRetail = drugNum * l[0].RetailPrice;
                    continue;
                }
                // A new line takes the imported prices and manufacturer, with the same default
                // dates as manual entry. Later duplicates in the same import merge into it.
                BillQueryInfo = new RKBillInfoQry();
                BillQueryInfo.ItemId = lst.ItemId;
                BillQueryInfo.ItemCode = lst.ItemCode;
                BillQueryInfo.ItemName = lst.ItemName;
                BillQueryInfo.UnitId = lst.UnitId;
                BillQueryInfo.UnitName = lst.UnitName;
                BillQueryInfo.Spec = lst.Spec;
                BillQueryInfo.DrugNum = lst.DrugNum;
                BillQueryInfo.ManufactureryName = lst.ManufactureryName;
                BillQueryInfo.ManuId = lst.ManuId;
                BillQueryInfo.StockPrice = lst.StockPrice;
                BillQueryInfo.RetailPrice = lst.RetailPrice;
                BillQueryInfo.TotalPrice = lst.DrugNum * lst.StockPrice;
                BillQueryInfo.TotalRetail = lst.DrugNum * lst.RetailPrice;
                BillQueryInfo.ProduceDate = this.ServerTime.Date;
                BillQueryInfo.LimitDate = this.ServerTime.AddYears(1).Date;
                LstBillInfoQueryTemp.Add(BillQueryInfo);
            }

            // The merged copy replaces the list in the same null-then-assign way as manual
            // additions, and the totals are then refreshed.
            this.LstBillInfoQuery = null;
            this.LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }


        /// <summary>
        /// 出库记录引进信息
        /// </summary>
        private void GetCKBillInfoQryList()
        {
            // Follows the same rules as GetList: no import while RefusedOutsideEditing returns
            // true, and only a message for an empty list.
            if (RefusedOutsideEditing())
                return;
            if (_lstCKBillInfoQry == null || _lstCKBillInfoQry.Count == 0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            if (LstBillInfoQuery == null)
            {
                LstBillInfoQueryTemp = new List<RKBillInfoQry>();
            }
            else
                LstBillInfoQueryTemp = (LstBillInfoQuery.DeepClone()) as List<RKBillInfoQry>;

            foreach (var lst in _lstCKBillInfoQry)
            {

                // Lines are merged by ItemId just as in GetList. Quantities add up and the totals
                // use the existing line's prices.
                List<RKBillInfoQry> l = LstBillInfoQueryTemp.Where(m => m.ItemId == lst.ItemId).ToList();
                if (l.Count > 0)
                {//数量相加
                    double drugNum = l[0].DrugNum + lst.DrugNum;
                    int index = LstBillInfoQueryTemp.IndexOf(l[0]);
                    LstBillInfoQueryTemp[index].DrugNum = drugNum;
                    LstBillInfoQueryTemp[index].TotalPrice = drugNum * l[0].StockPrice;
                    LstBillInfoQueryTemp[index].TotalRetail = drugNum * l[0].RetailPrice;
                    continue;
                }
                BillQueryInfo = new RKBillInfoQry();
                // The manufacturer id comes from the item record and is 0 when no record is found.
                // This lookup runs once for each new line.
                BsItem bsItem = DBClientService.GetModelByID<BsItem>(lst.ItemId);
                BillQueryInfo.ItemId = lst.ItemId;
                BillQueryInfo.ItemCode = lst.ItemCode;
                BillQueryInfo.ItemName = lst.ItemName;
                BillQueryInfo.UnitId = lst.UnitId;
                BillQueryInfo.UnitName = lst.UnitName;
                BillQueryInfo.Spec = lst.Spec;
                BillQueryInfo.DrugNum = lst.DrugNum;
                BillQueryInfo.ManufactureryName = lst.ManufactureryName;
                BillQueryInfo.ManuId = bsItem != null ? bsItem.ManuId : 0;
                BillQueryInfo.StockPrice = lst.StockPrice;
                BillQueryInfo.RetailPrice = lst.RetailPrice;
                BillQueryInfo.TotalPrice = lst.DrugNum * lst.StockPrice;
                BillQueryInfo.TotalRetail = lst.DrugNum * lst.RetailPrice;
                BillQueryInfo.ProduceDate = this.ServerTime.Date;
                BillQueryInfo.LimitDate = this.ServerTime.AddYears(1).Date;
                LstBillInfoQueryTemp.Add(BillQueryInfo);
            }

            this.LstBillInfoQuery = null;
            this.LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }

        public bool CheckBeforeReturnParentWindow()
        {

            // Asks about saving only when the form is not browsing and a bill is selected. The
            // result is false only when the user chooses to save and either validation or Save
            // fails. In every other case, including declining, it is true.
            if (this.FormStatus != ToolbarStatus.browse)
            {//不在浏览状态
                if (this.BillID != 0)
                {//有单据被选择
                    bool? vm = FrmMessageBox.ShowDialog("是否需要保存当前数据？", "系统提示");

                    if (vm == true)
                    {
                        if (!CheckValidate())
                        {
                            return false;
                        }
                        if (!Save())
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }

                }
            }
            return true;
        }
        /// <summary>
        /// 判断是否已经添加过该物品
        /// </summary>
        /// <param name="id">物品ID</param>
        private bool CheckRepeat(int id)
        {
            // Gives true when no line has this item id. Otherwise it warns the user, moves focus
            // and gives false. Both manual add paths use it, while imports merge instead.
            List<RKBillInfoQry> lst = LstBillInfoQuery.Where(m => m.ItemId == id).ToList();
            if (lst.Count > 0)
            {
                FrmMessageRemind.Show("此物品已经在单据中！", "系统提示");
                SetFocusOn();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 基类
        /// 添加基类信息
        /// </summary>
        protected override void LstBillInfoQueryAdd(BsItem info)
        {
            if (!CheckRepeat(info.ID))
                return;
            BillQueryInfo = new RKBillInfoQry();
            BillQueryInfo.ItemCode = info.Code;
            BillQueryInfo.ItemName = info.Name;
            BillQueryInfo.Spec = info.Spec;
            BillQueryInfo.ItemId = info.ID;
            BillQueryInfo.UnitId = info.UnitDiagId;
            BillQueryInfo.TYear = info.TermYear;
            BillQueryInfo.TMonth = info.TermMonth;
            // The unit name comes from the cached unit list and stays unset when no unit matches.
            if (LstUnit != null)
            {
                BsUnit bs = LstUnit.Where(t => t.ID == info.UnitDiagId).FirstOrDefault();
                if (bs != null)
                {
                    BillQueryInfo.UnitName = bs.Name;
                }
            }
            BsManufacturer bm = DBClientService.GetModelByID<BsManufacturer>(info.ManuId);
            if (bm != null)
                BillQueryInfo.ManufactureryName = bm.Name;
            // Stock and retail prices come from the first BsItemDrug row for the item. With no
            // row, they are not set here.
            BsItemDrug drug = DBClientService.GetList<BsItemDrug>("ItemId=@0", new object[] { info.ID }).FirstOrDefault();
            if (drug != null)
            {
                BillQueryInfo.StockPrice = drug.StockPriceKc;
                BillQueryInfo.RetailPrice = drug.RetailPriceKc;
            }

            BillQueryInfo.ManuId = info.ManuId;
            BillQueryInfo.ProduceDate = this.ServerTime.Date;
            // The limit date is the produce date plus the shelf life minus one day. For example, 1
            // year and 6 months from day D gives the day before D plus 18 months. With no shelf
            // life the limit date is not set here.
            if (info.TermYear > 0 || info.TermMonth > 0)
            {
                BillQueryInfo.LimitDate = this.ServerTime.AddYears(info.TermYear).AddMonths(info.TermMonth).AddDays(-1).Date;
            }


            // The copy is cloned and replaced as in the other add paths.
            LstBillInfoQueryTemp = (this.LstBillInfoQuery.DeepClone()) as List<RKBillInfoQry>;
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            this.LstBillInfoQuery = null;
            this.LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();

        }

        /// <summary>
        /// 生产日期改变
        /// </summary>
        protected override void ProduceDateTimeChanged(object parameter)
        {
            // Runs only for an RKBillInfoQry whose item has a shelf life. Otherwise the dates are
            // left as they are.
            if (parameter != null)
            {
                if (parameter is RKBillInfoQry)
                {
                    RKBillInfoQry info = parameter as RKBillInfoQry;
                    if (info.TMonth > 0 || info.TYear > 0)
                    {
                        // Recomputes the limit date from the new produce date with the same
                        // shelf-life formula that LstBillInfoQueryAdd uses.
                        info.LimitDate = info.ProduceDate.AddYears(info.TYear).AddMonths(info.TMonth).AddDays(-1).Date;
                        if (LstBillInfoQuery.Count > 0)
                        {
                            // Copies the new limit date to the first line with the same ItemId,
                            // which may be the same object as the edited row.
                            RKBillInfoQry newInfo = LstBillInfoQuery.Find((t) =>
                            {
                                return t.ItemId == info.ItemId;
                            });
                            if (newInfo != null)
                                newInfo.LimitDate = info.LimitDate;
                        }
                        // Reassigning a deep clone replaces the list so that the grid shows the
                        // new limit date.
                        LstBillInfoQuery = (this.LstBillInfoQuery.DeepClone()) as List<RKBillInfoQry>;
                    }
                }
            }
        }

    }
}
