/*
 * Backs a bill-editing screen on top of HuRmBillViewModel, with HuStockReq as the header and
 * QSBillInfoQry as the detail rows: it loads suppliers and units, searches recent bills, opens a
 * chosen bill, validates it, and prints or exports it. Detail rows reach LstBillInfoQuery from the
 * item picker (SetBillQueryInfo, LstBillInfoQueryAdd) or from a stock-alarm event (GetList); each
 * path edits a deep copy, swaps it in and calls GetDataGridSummary to recompute the totals. It
 * listens on StockAlarmViewModel's aggregator and for the "QSViewModel-切换刷新" string event, and it
 * publishes the supplier and rows on its own aggregator. QSType decides whether searches are keyed
 * by PatId or by HoueseID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using System.Data;
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 请购单ViewModel
    /// </summary>
    public class QSViewModel : HuRmBillViewModel<HuStockReq, HuStockReqdtl, QSBillInfoQry>
    {
        /// <summary>
        /// 是否可以导出
        /// </summary>
        private bool _canExport;

        /// <summary>
        /// 子库低于下限物品
        /// </summary>
        private IList<uspHuStoreUnderLineWarningQry> _lstHuStoreUnderLineDateWarning;

        /// <summary>
        /// 供应商
        /// </summary>
        private List<BsCompany> _lstBsCompany;
        /// <summary>
        /// 当前view自身的Event聚合器。
        /// <remarks>
        ///  该变量不能在base中定义，
        ///  因为base定义的话，会指向其他ViewModel的Event聚合器对象
        /// </remarks>
        /// </summary>
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(QSViewModel));

        #region Command

        /// <summary>
        /// 导入
        /// </summary>
        public ICommand ImportCommand { get; private set; }

        /// <summary>
        /// 获取门诊患者列表
        /// </summary>
        public ICommand GetOuHosInfoCommand { get; private set; }

        /// <summary>
        /// 获取住院患者列表
        /// </summary>
        public ICommand GetPatIdCommand { get; private set; }

        #endregion

        #region  属性

        /// <summary>
        /// 是否可以导出
        /// </summary>
        public bool CanExport
        {
            set { base.SetProperty(ref _canExport, value); }
            get { return _canExport; }
        }

        /// <summary>
        /// 供应商
        /// </summary>
        public List<BsCompany> LstBsCompany
        {
            set { base.SetProperty(ref _lstBsCompany, value); }
            get { return _lstBsCompany; }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public QSViewModel()
        {
            // The bill type and direction are fixed here, and HoueseID is taken from the user
            // profile; it later serves as the search key and as HouseId on new bills.
            BillType = EnumHuRmBillTypeCode.CGJH;
            IsOutBill = false;
            HoueseID = UserProfiles.HouseID;
            CanExport = false;
            // Subscriptions are made in the constructor, so stock-alarm and refresh events are
            // handled from creation, before the window loads any data.
            SubscribeInit();
        }

        #region 继承

        /// <summary>
        /// 加载初始数据
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            // LstUnit falls back to an empty list when the cache returns null, and LoadMaxBillInfo
            // runs only after both lists are filled.
            LstBsCompany = GetBsCompany();
            LstUnit = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);
            if (LstUnit == null) LstUnit = new List<BsUnit>();
            LoadMaxBillInfo();
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            // The two patient commands cast their parameter to EventInformation<EventArgs>, so
            // they expect that type from the bound control events.
            ImportCommand = new ViewModelCommand(parameter => PublishInit());
            GetOuHosInfoCommand=new ViewModelCommand(parameter => GetOuHosInfo(parameter as EventInformation<EventArgs>));
           GetPatIdCommand=new ViewModelCommand(parameter => GetPatId(parameter as EventInformation<EventArgs>)); 
        }

        /// <summary>
        /// 发布事件传参
        /// </summary>
        private void PublishInit()
        {
 
            // Publishes only when both rows and a header exist; the payload pairs the header's
            // CompId, which CheckValidate treats as the supplier, with the current row list.
            if (LstBillInfoQuery != null && BillMainInfo != null)
            {
                var pass = new KeyValuePair<int, List<QSBillInfoQry>>(BillMainInfo.CompId, LstBillInfoQuery);
                SelfEventAggregator.Publish(pass);
            }
        }

        /// <summary>
        /// 请领单从服务取明细信息
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Reloads the rows for the current BillID, then refreshes the totals and moves the
            // focus.
            LstBillInfoQuery = HuRmBillQuery.GetQSBillInfoQry(BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        #region 按钮执行

        /// <summary>
        /// 显示待领（出）库列表
        /// </summary>
        protected override void SearchBillListExecute()
        {
            List<BillInfoBase> tempBillLst = null;
            // SelectIndex 0 searches the last 7 days and 1 the last month; the key is (QSType,
            // PatId) when QSType is 1, otherwise (QSType, HoueseID).
            if (SelectIndex == 0)
            {
                tempBillLst = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(QSType, QSType == 1 ? PatId : HoueseID), DateTime.Now.AddDays(-7), DateTime.Now, 4);
            }
            if (SelectIndex == 1)

            {
                tempBillLst = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(QSType, QSType == 1 ? PatId : HoueseID), DateTime.Now.AddMonths(-1), DateTime.Now, 4);

            }
            if (tempBillLst != null && tempBillLst.Count != 0)
            {
                // Walks backwards so RemoveAt(i) only shifts entries already visited; with 3
                // bills, removing index 2 leaves indexes 1 and 0 unchanged for the next checks.
                for (var i = tempBillLst.Count - 1; i >= 0; i--)
                {
                    // Each bill's header is fetched by its trimmed number and its house looked up;
                    // a bill is dropped when that house has a different LocationID than the
                    // user's, and kept when no house is found.
                    var entity = HuRmBillQuery.GetHuStockReqByBillNo(tempBillLst[i].BillId.Trim());
                    var bsHouse = DBClientService.Get<BsHouse>("ID=@0", entity.HouseId);
                    if (bsHouse != null)
                    {
                        if (bsHouse.LocationID != UserProfiles.LocationID)
                            tempBillLst.RemoveAt(i);
                    }
                }
            }
            // With an empty result, FirstOrDefault gives null, which SelectionChangedQueryExecute
            // handles by loading the max bill info.
            QueryBillInfo = tempBillLst.DeepClone() as List<BillInfoBase>;
            BuildTreeView();
            SelectionChangedQueryExecute(QueryBillInfo.FirstOrDefault());
        }


        /// <summary>
        /// 左边的单据列表切换事件
        /// </summary>
        /// <param name="parmeter"></param>
        public override void SelectionChangedQueryExecute(object parmeter)
        {
            // A bill entry loads its header by number, takes BillID from that header, loads its
            // rows by ID and puts the toolbar into modify mode.
            if (parmeter is BillInfoBase)
            {
                var model = parmeter as BillInfoBase;
                BillMainInfo = HuRmBillQuery.GetHuStockReqByBillNo(model.BillId.Trim());
                BillID = BillMainInfo.ID;
                LstBillInfoQuery = HuRmBillQuery.GetQSBillInfoQry(BillMainInfo.ID);
                SetControlStatus(ToolbarStatus.修改);
                // This runs after SetControlStatus so that, for QSType 1 bills with Status above
                // 0, it overrides the Modify and Delete flags that call just set.
                if (QSType == 1 && BillMainInfo.Status > 0)
                {
                    ButtonEnabled.Modify = false;
                    ButtonEnabled.Delete = false;
                }
 
                GetDataGridSummary();
                SetFocusOn();
                return;
            }
            // Any other parameter resets the header to an empty HuStockReq and clears the bill
            // list; only a null parameter also calls LoadMaxBillInfo.
            BillMainInfo = new HuStockReq();
            if (QueryBillInfo.Count > 0)
                QueryBillInfo.Clear();
            if (parmeter == null)
                LoadMaxBillInfo();
        }

        /// <summary>
        /// 计算合计
        /// </summary>
        public override void GetDataGridSummary()
        {
            DataGridSummary ds = new DataGridSummary();
            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                ds.RetailTotal = 0;
                ds.StockTotal = 0;
                ds.Rows = 0;
            }
            else
            {
                ds.Rows = LstBillInfoQuery.Count();
                // Row totals are recomputed before summing; e.g. DrugNum 3 with StockPrice 2.5 and
                // RetailPrice 4 gives TotalPrice 7.5 and TotalRetail 12.
                foreach (var i in LstBillInfoQuery)
                {
                    i.TotalPrice = i.DrugNum*i.StockPrice;
                    i.TotalRetail = i.DrugNum*i.RetailPrice;
                }
                ds.StockTotal = LstBillInfoQuery.Sum(m => m.TotalPrice);
                ds.RetailTotal = LstBillInfoQuery.Sum(m => m.TotalRetail);
            }
            // Set to null and then to the new summary, the same null-then-assign pattern this
            // class uses for LstBillInfoQuery.
            GridSummary = null;
            GridSummary = ds;
        }

        #endregion


        #region 其他

        /// <summary>
        /// 初始化新增单据
        /// </summary>
        protected override void InitialBillInfo()
        {
            // A new bill stamps both OperTime and ApplyTime with ServerTime, records UserID as
            // operator and HoueseID as house, and starts with no rows and zero totals.
            var model = new HuStockReq
            {
                OperTime = ServerTime,
                ApplyTime = ServerTime,
                OperId = UserID,
                ApplyHander = "nothing",
                HouseId = HoueseID
            };
            BillMainInfo = model;
            LstBillInfoQuery = new List<QSBillInfoQry>();
            GetDataGridSummary();
        }

        /// <summary>
        /// 订阅事件
        /// </summary>
        private void SubscribeInit()
        {
            //新增到库存
            IEventAggregator eventAggregator =
                AggregateMediator.Instance.GetEventAggregator(typeof(StockAlarmViewModel));
            // Lists published on StockAlarmViewModel's aggregator are kept in the field and merged
            // into the current rows by GetList.
            eventAggregator.Subscribe<IList<uspHuStoreUnderLineWarningQry>>(this, lstQry =>
            {
                _lstHuStoreUnderLineDateWarning = lstQry;
                GetList();
            });

            // The string payload is ignored; any event with this key simply reruns the bill
            // search.
            EventAggregatorInstance.Subscribe<string>(this, "QSViewModel-切换刷新", operation =>
            {
                SearchBillListExecute();
            });
        }

        /// <summary>
        /// 库存预警新增到库存订阅方法
        /// </summary>
        private void GetList()
        {
            // A null or empty warning list shows a message and leaves the rows as they are.
            if (_lstHuStoreUnderLineDateWarning == null || _lstHuStoreUnderLineDateWarning.Count == 0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            var num = 0.00;
            // Merging works on a deep copy, so the bound list stays unchanged until the swap at
            // the end; a null current list starts the copy empty.
            LstBillInfoQueryTemp = LstBillInfoQuery == null
                ? new List<QSBillInfoQry>() : LstBillInfoQuery.DeepClone() as List<QSBillInfoQry>;
            foreach (var lst in _lstHuStoreUnderLineDateWarning)
            {
                BillQueryInfo = new QSBillInfoQry();
                // Item code, manufacturer and prices are filled in only when the item,
                // manufacturer and first BsItemDrug record are found; otherwise the defaults stay.
                var item = DBClientService.GetModelByID<BsItem>(lst.ItemId);
                if (item != null)
                {
                    BillQueryInfo.ItemCode = item.Code;
                    BillQueryInfo.ManuId = item.ManuId;
                }
                var manufacturer = item == null ? null :
                    DBClientService.GetModelByID<BsManufacturer>(item.ManuId);

                if (manufacturer != null) BillQueryInfo.ManufactureryName = manufacturer.Name;

                var bsItemDrug =
                    (DBClientService.GetList<BsItemDrug>("ItemId=@0", lst.ItemId)).FirstOrDefault();
                if (bsItemDrug != null)
                {
                    BillQueryInfo.StockPrice = bsItemDrug.StockPriceKc;
                    BillQueryInfo.RetailPrice = bsItemDrug.RetailPriceKc;
                }
                // When the copy already has this item, UnderLineKc is added to the first matching
                // row (5 existing plus 3 gives 8) and the row built above is dropped; otherwise
                // that row is appended with UnderLineKc as its quantity. A later duplicate in the
                // same warning list merges into the row added earlier.
                var temp = LstBillInfoQueryTemp.Where(m => m.ItemId == lst.ItemId).ToList();
                if (temp.Count > 0)
                {
                    num = (temp[0].DrugNum) + (lst.UnderLineKc);
                    LstBillInfoQueryTemp[LstBillInfoQueryTemp.IndexOf(temp[0])].DrugNum = num;
                }
                else
                {
                    BillQueryInfo.DrugNum = (lst.UnderLineKc);
                    BillQueryInfo.ItemId = lst.ItemId;
                    BillQueryInfo.ItemName = lst.ItemName;
                    BillQueryInfo.UnitId = lst.UnitId;
                    BillQueryInfo.UnitName = lst.UnitName;
                    BillQueryInfo.Spec = lst.Spec;
                    // The limits are stored on the row as strings.
                    BillQueryInfo.UnderLineKc = lst.UnderLineKc.ToString();
                    BillQueryInfo.UperLineKc = lst.UperLineKc.ToString();
                    LstBillInfoQueryTemp.Add(BillQueryInfo);
                }
            }
            // Nulling before the assignment means the setter sees two distinct assignments, even
            // when the same list object is put back.
            LstBillInfoQuery = null;
            LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }

        /// <summary>
        /// 打印采购单
        /// </summary>
        protected override void Print()
        {
            base.Print();
            // The base print step runs first, then the bill is printed by its saved BillID.
            PrintQS(BillID, true);
        }

        /// <summary>
        /// 导出采购计划单
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Export(object parameter)
        {
            base.Export(parameter);
            // The base export step runs first; ExportDetail receives the same parameter and
            // expects it to be the DataGrid to export.
            ExportDetail(parameter);
        }

        #endregion

        #region 检查栏位是否通过

        /// <summary>
        /// 检查栏位
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // Checks stop at the first failure, in this order: supplier, then the patient when
            // QSType is 1, then each row; supplier errors refocus via AddFocusOn and quantity
            // errors via SetDrugNumFocusOn.
            if (BillMainInfo.CompId==0)
            {
                FrmMessageRemind.Show("请选择供应商！", "系统提示");
                AddFocusOn();
                return false;
            }
            if (QSType==1&&BillMainInfo.PatId<=0)
            {
                FrmMessageRemind.Show("请选择病人！", "系统提示");
                return false;
            }
            foreach (var m in LstBillInfoQuery)
            {
                // A row counts as missing its item only when ItemId is 0 or less and ItemCode is
                // also blank.
                if (m.ItemId <= 0 && string.IsNullOrWhiteSpace(m.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                  
                if (m.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // Whole numbers are checked on the text form of DrugNum, so 2.5 fails and 3
                // passes.
                if (m.DrugNum.ToString().Contains("."))
                {
                    FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // The largest quantity accepted is 99999999.
                if (m.DrugNum >= 100000000)
                {
                    FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
            }
            // An empty row list passes, because only the header checks apply to it.
            return true;
        }

        /// <summary>
        /// 判断是否重复
        /// </summary>
        /// <param name="id">根据id重复来判断，非存储到数据库的id</param>
        /// <returns></returns>
        private bool CheckRepeat(int id)
        {
            // Returns true when the item is not listed yet, so the caller adds a new row. When it
            // is listed, it bumps the first matching row's quantity by one, refreshes the list,
            // totals and focus, and returns false so the caller adds nothing.
            var num = 0.00;
            var temp = LstBillInfoQuery.Where(m => m.ItemId == id).ToList();
            if (temp.Count == 0 || temp == null)
            {
                return true;
            }
            if (temp.Count > 0)
            {
                // The comparison uses the rounded quantity, so a DrugNum of 0.4 counts as zero and
                // becomes 1, while 4 becomes 5.
                if (Convert.ToInt32(temp[0].DrugNum) == 0)
                {
                    temp[0].DrugNum = 1;
                }
                else
                {
                    temp[0].DrugNum = (temp[0].DrugNum) + 1;
                }
                // num starts at 0, so it equals the new quantity; it is written back through
                // IndexOf into the same row object that temp[0] refers to.
                num += (temp[0].DrugNum);
                LstBillInfoQuery[LstBillInfoQuery.IndexOf(temp[0])].DrugNum = num;
                var lst = LstBillInfoQuery;
                LstBillInfoQuery = null;
                LstBillInfoQuery = lst;
                GetDataGridSummary();
                SetFocusOn();
                return false;
            }
            return true;
        }

        #endregion
        /// <summary>
        /// 给物品集合赋值
        /// </summary>
        protected override void SetBillQueryInfo(Client.Base.BaseControl.BsItemControl sender)
        {
            // The duplicate check comes first; the new row copies names, unit, prices, limits and
            // manufacturer straight from the picker's selected item.
            if (!CheckRepeat(sender.SelectBsItemInfo.ID)) return;
            BillQueryInfo = new QSBillInfoQry 
            {
                ItemName = sender.SelectBsItemInfo.Name,
                ItemCode = sender.SelectBsItemInfo.Code,
                Spec = sender.SelectBsItemInfo.Spec,
                ItemId = sender.SelectBsItemInfo.ID,
                UnitId = sender.SelectBsItemInfo.UnitDiagId,
                UnitName = sender.SelectBsItemInfo.UnitDiagName,
                RetailPrice = sender.SelectBsItemInfo.RetailPriceKc,
                StockPrice = sender.SelectBsItemInfo.StockPriceKc,
                UperLineKc = sender.SelectBsItemInfo.UperLineKc,
                UnderLineKc = sender.SelectBsItemInfo.UnderLineKc,
                ManuId = sender.SelectBsItemInfo.ManuId,
                ManufactureryName = sender.SelectBsItemInfo.ManufacturerName
            };
            // The row is added to a deep copy, which is then swapped in so the setter runs,
            // followed by a refresh of the totals.
            LstBillInfoQueryTemp = LstBillInfoQuery.DeepClone() as List<QSBillInfoQry>;
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            LstBillInfoQuery = null;
            LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }

        /// <summary>
        /// 给物品集合赋值
        /// </summary>
        protected override void LstBillInfoQueryAdd(BsItem info)
        {
            // Unlike the picker path, the unit name here comes from the cached LstUnit, and the
            // manufacturer, prices and limits come from separate lookups; any that are not found
            // stay at their defaults.
            if (!CheckRepeat(info.ID)) return;
            BillQueryInfo = new QSBillInfoQry 
            {
                ItemCode = info.Code,
                ItemName = info.Name,
                Spec = info.Spec,
                ItemId = info.ID,
                UnitId = info.UnitDiagId
            };
            if (LstUnit != null)
            {
                var bsUnit = LstUnit.Where(t => t.ID == info.UnitDiagId).FirstOrDefault();
                if (bsUnit != null)
                {
                    BillQueryInfo.UnitName = bsUnit.Name;
                }
            }
            var manufacturer =
                    DBClientService.GetModelByID<BsManufacturer>(info.ManuId);

            if (manufacturer != null) BillQueryInfo.ManufactureryName = manufacturer.Name;

            var bsItemDrug =
              (DBClientService.GetList<BsItemDrug>("ItemId=@0", info.ID)).FirstOrDefault();

            if (bsItemDrug != null)
            {
                BillQueryInfo.StockPrice = bsItemDrug.StockPriceKc;
                BillQueryInfo.RetailPrice = bsItemDrug.RetailPriceKc;
                BillQueryInfo.UperLineKc = bsItemDrug.UperlineKc;
                BillQueryInfo.UnderLineKc = bsItemDrug.UnderlineKc.ToString();
            }
            BillQueryInfo.ManuId = info.ManuId;
            LstBillInfoQueryTemp = LstBillInfoQuery.DeepClone() as List<QSBillInfoQry>;            
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            LstBillInfoQuery = null;
            LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }



        #endregion

        #region 业务逻辑

        /// <summary>
        /// 打印请购单
        /// </summary>
        /// <param name="Billid">单据ID</param>
        private void PrintQS(int Billid, bool isPreView)
        {
            // Printing needs a saved bill (Billid above 0) and at least one row; the report data
            // is reloaded from the service by ID, not taken from the on-screen rows, and the
            // location name is passed as ClinicName.
            if (Billid > 0 && LstBillInfoQuery.Count > 0)
            {
                List<ReportParameter> parm = new List<ReportParameter>();
                parm.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                List<RptQSBillInfoQry> rptlst = HuRmBillQuery.GetRptQSBillInfoQry(Billid);
                ReportHelper.PrintPreview("HuStockReq", rptlst, parm);
            }
            else
                FrmMessageRemind.Show("列表为空，无法打印！");
        }

        /// <summary>
        ///  导出采购计划单明细
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportDetail(object parameter)
        {
           
            // Export needs rows and a header; the sheet name is the fixed prefix plus the header's
            // BillNo.
            if (LstBillInfoQuery.Count > 0&&BillMainInfo!=null)
            {
                    var dtGridSource = parameter as DataGrid;
                    var excelHelper = new ExcelHelper();
                    var sheetName ="采购计划单"+ BillMainInfo.BillNo;
                    excelHelper.ExportToExcel(sheetName, dtGridSource);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
            }
        }
        #endregion

        #region 与门急诊配合，获取门急诊患者信息


        /// <summary>
        /// 获取门急诊要领的患者ID
        /// </summary>
        /// <param name="ei"></param>
        private void GetOuHosInfo(EventInformation<EventArgs> ei)
        {
            // Only a change carrying OuHosInfoCache has any effect; it copies the registration ID
            // into MzRegId and the patient into PatId on the header.
            if (ei.EventArgs is RoutedPropertyChangedEventArgs<OuHosInfoCache>)
            {
                var newValue =
                    (ei.EventArgs as RoutedPropertyChangedEventArgs<OuHosInfoCache>);
                BillMainInfo.MzRegId = newValue.NewValue.ID;
                BillMainInfo.PatId = newValue.NewValue.PatId;
            }
        }

        /// <summary>
        /// 获取门急诊要领的患者ID
        /// </summary>
        /// <param name="ei"></param>
        private void GetPatId(EventInformation<EventArgs> ei)
        {
            // A new patient ID reruns the search, which is keyed by PatId whenever QSType is 1.
            if (ei.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                var newValue =
                     (ei.EventArgs as RoutedPropertyChangedEventArgs<int>);
                PatId = newValue.NewValue;
                SearchBillListExecute();
            }
        }
        #endregion


        #region 权限
        /// <summary>
        /// Evaluated on every read, by checking access to a fixed module path and the edit action.
        /// </summary>
        public bool AuCanModify
        {
            get
            {
                return IsCanAccessThisModule("库存管理", "采购计划", "编辑");
            }
        }


        #endregion


        public void TestLoadCompany()
        {
            // Reloads the supplier list on demand, outside WindowLoadData.
            LstBsCompany = GetBsCompany();
        }
    }
}
