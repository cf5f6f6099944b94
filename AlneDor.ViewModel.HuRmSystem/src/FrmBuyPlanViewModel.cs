/*
 * Backs the purchase-plan bill screen: a HuStockReq header with QSBillInfoQry rows, built on
 * HuRmBillViewModel. Rows come from the item pickers, where CheckRepeat raises the quantity of a
 * row already present instead of adding a duplicate, or from a below-lower-limit list published on
 * FrmOutStockAlarmViewModel's aggregator, which GetList merges into the rows. The bill search
 * covers the last 7 days or the last month and drops bills whose house lies in another location;
 * picking a bill loads its header and rows. Most row edits replace TBillQueryList with a deep
 * clone and then call GetDataGridSummary to recompute the totals. The import command publishes the
 * current rows, keyed by supplier id, for the stock-in screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using System.Windows;
using Microsoft.Reporting.WinForms;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using System.Data;
using System.Windows.Input;
namespace AlneDor.ViewModel.HuRmSystem
{
    public class FrmBuyPlanViewModel : HuRmBillViewModel<HuStockReq, HuStockReqdtl, QSBillInfoQry>
    {
        #region 构造函数
        public FrmBuyPlanViewModel()
        {
            // The house comes from the logged-in user's profile; it is the default HouseId of new
            // bills and the search key for non-patient queries.
            HuRmBillTypeCodeEnum = HuRmBillTypeCodeEnum.BuyP;
            IsOutBill = false;
            HoueseID = UserProfiles.HouseID;
            CanExport = false;
            // Subscribing in the constructor means the alarm list and the refresh message are
            // handled even before the window loads.
            SubscribeInit();
        }
        #endregion

        #region 全局变量


        /// <summary>
        /// 编辑权限
        /// </summary>
        public bool AuCanModify
        {
            get
            {
                // Evaluated on every read, so the permission is checked again each time a binding
                // asks for it.
                return IsCanAccessThisModule("库存管理", "采购计划", "编辑");
            }
        }

        /// <summary>
        /// 获取低于库存下限列表事件聚合器
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmBuyPlanViewModel));

        /// <summary>
        /// 低于库存下限数据列表
        /// </summary>
        IList<uspHuStoreUnderLineWarningQry> HuStoreUnderLineWarningList;

        /// <summary>
        /// 导出是否可用
        /// </summary>
        private bool _canExport;


        private List<BsCompany> _bsCompanylist;
        #endregion

        #region 属性

        /// <summary>
        /// 导出是否可用
        /// </summary>
        public bool CanExport
        {
            get
            {
                return _canExport;
            }
            set
            {
                SetProperty(ref _canExport, value);
            }
        }



        public List<BsCompany> BsCompanyList
        {
            get
            {
                return _bsCompanylist;
            }
            set
            {
                SetProperty(ref _bsCompanylist, value);
            }
        }



        #endregion

        #region 命令
        /// <summary>
        /// 导入
        /// </summary>
        public ICommand ImportCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// 获取病人信息
        /// </summary>
        public ICommand GetOuHosInfoCommand
        {
            get;
            private set;
        }
        public ICommand GetPatIdCommand
        {
            get;
            private set;
        }



        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Import sends the rows on screen to the stock-in screen through the event aggregator.
            this.ImportCommand = new ViewModelCommand(new Action<object>(parameter =>
            {
                PublishInit();
            }));


            // Both handlers receive the view's event information and ignore events whose argument
            // type does not match.
            this.GetOuHosInfoCommand = new ViewModelCommand(new Action<object>(parameter =>
            {
                GetOuHosInfo(parameter as EventInformation<EventArgs>);
            }));
            this.GetPatIdCommand = new ViewModelCommand(new Action<object>(parameter =>
            {
                GetPatId(parameter as EventInformation<EventArgs>);
            }));
        }
        #endregion

        #region 方法
      
        private void SubscribeInit()
        {
            // This is the aggregator keyed by the alarm view model's type, not this one; each
            // received list is stored and then merged into the rows at once.
            IEventAggregator selfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmOutStockAlarmViewModel));
            selfEventAggregator.Subscribe<IList<uspHuStoreUnderLineWarningQry>>(this, delegate (IList<uspHuStoreUnderLineWarningQry> lstQry)
            {
                HuStoreUnderLineWarningList = lstQry;
                GetList();
            });


            // A named string message triggers a fresh bill search, and the payload is ignored.
            EventAggregatorInstance.Subscribe<string>(this, "FrmBuyPlanViewModel-切换刷新", delegate (string operation)
            {
                SearchBillListExecute();
            });
        }
        /// <summary>
        /// 获取单据明细
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Reloads the rows for the current BillID, then recomputes the footer and moves focus.
            this.TBillQueryList = HuRmBillQuery.GetQSBillInfoQry(BillID);
            GetDataGridSummary();
            SetFocusOn();
        }

        /// <summary>
        /// 修改界面底部合计
        /// </summary>
        public override void GetDataGridSummary()
        {
            DataGridSummary dataGridSummary = new DataGridSummary();
            // A null or empty list gives zero totals and zero rows.
            if (TBillQueryList == null || TBillQueryList.Count == INT_0)
            {
                dataGridSummary.RetailTotal = INT_0;
                dataGridSummary.StockTotal = INT_0;
                dataGridSummary.Rows = INT_0;
            }
            else
            {
                dataGridSummary.Rows = TBillQueryList.Count();
                // Each row total is quantity times price, e.g. DrugNum 3 at StockPrice 2.5 gives
                // TotalPrice 7.5. The footer then sums these row totals.
                foreach (QSBillInfoQry qry in TBillQueryList)
                {
                    //统计药品总价
                    qry.TotalPrice = qry.DrugNum * qry.StockPrice;
                    qry.TotalRetail = qry.DrugNum * qry.RetailPrice;
                }
                dataGridSummary.StockTotal = TBillQueryList.Sum(m => m.TotalPrice);
                dataGridSummary.RetailTotal = TBillQueryList.Sum(m => m.TotalRetail);

            }
            // Assigning null before the new object makes the property change twice, so a binding
            // reloads the footer even if it compares values.
            GridSummary = null;
            GridSummary = dataGridSummary;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            BsCompanyList = GetBsCompany();
            // Falls back to an empty list so the unit lookup in LstBillInfoQueryAdd always has a
            // list to search.
            this.BsUnitList = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true) ?? new List<BsUnit>();
            LoadMaxBillInfo();
        }

        private void PublishInit()
        {
            // Without both rows and a header there is nothing to publish.
            if (TBillQueryList == null || BillMainInfo == null)
            {
                return;
            }
            // The key is the supplier's CompId and the value is the current row list itself,
            // passed without cloning.
            KeyValuePair<int, List<QSBillInfoQry>> lstQry = new KeyValuePair<int, List<QSBillInfoQry>>(BillMainInfo.CompId, TBillQueryList);
            base.EventAggregatorInstance.Publish<KeyValuePair<int, List<QSBillInfoQry>>>(lstQry, "采购计划导入到入库");
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        protected override void SearchBillListExecute()
        {
            List<BillInfoBase> list = null;
            // SelectIndex 0 searches the last 7 days and 1 the last month. For patient-type
            // queries the key pairs QSType with PatId, otherwise with the house id.
            if (SelectIndex == INT_0)
            {
                list = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(QSType, QSType == (int)PatientType.Pat ? PatId : HoueseID), DateTime.Now.AddDays(-7.0), DateTime.Now, 4);
            }
            if (SelectIndex == INT_ONE)
            {
                list = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(QSType, QSType == (int)PatientType.Pat ? PatId : HoueseID), DateTime.Now.AddMonths(-1), DateTime.Now, 4);
            }
            // Each found bill is reloaded by bill number to read its house. Bills whose house is
            // in another location are removed, while bills whose house is not found are kept.
            if (list != null && !(list.Count == INT_0))
            {
                for (int i = INT_0; i < list.Count; i++)
                {
                    HuStockReq stockReq = HuRmBillQuery.GetHuStockReqByBillNo(list[i].BillId.Trim());
                    BsHouse bsHouse = DBClientService.Get<BsHouse>("ID=@0", stockReq.HouseId);
                    if (bsHouse == null)
                    {
                        continue;
                    }
                    if (bsHouse.LocationID != UserProfiles.LocationID)
                    {
                        list.RemoveAt(i);
                        // Stepping back after RemoveAt keeps the index in line. For example, with
                        // [A, B, C] and B removed at i=1, i returns to 0 and the next pass reads C
                        // at index 1.
                        i--;
                    }
                }
            }
            // Selects the first bill. On an empty list FirstOrDefault passes null, which clears
            // the screen and loads the next bill info.
            this.BillInfoBaseList = (list.DeepClone() as List<BillInfoBase>);
            BuildTreeView();
            SelectionChangedQueryExecute(BillInfoBaseList.FirstOrDefault());
        }

        /// <summary>
        /// 单据列表选中改变事件
        /// </summary>
        /// <param name="parmeter"></param>
        public override void SelectionChangedQueryExecute(object parmeter)
        {
            // A non-BillInfoBase parameter resets the header to an empty HuStockReq and clears the
            // bill list. Only a null parameter also calls LoadMaxBillInfo.
            BillInfoBase baseinfo = parmeter as BillInfoBase;
            if (baseinfo != null)
            {
                this.BillMainInfo = HuRmBillQuery.GetHuStockReqByBillNo(baseinfo.BillId.Trim());
                BillID = BillMainInfo.ID;
                //获取表格中的list数据
                this.TBillQueryList = HuRmBillQuery.GetQSBillInfoQry(BillMainInfo.ID);
                // Toolbar is reset to the Cancel state before the patient-type status check below
                // can further disable buttons.
                SetControlStatus(ToolbarStatus.Cancel);
                if (QSType == (int)PatientType.Pat)
                {
                    // A patient-type bill with Status above zero can no longer be modified or
                    // deleted.
                    if (BillMainInfo.Status > INT_0)
                    {
                        this.ButtonEnabled.Modify = false;
                        this.ButtonEnabled.Delete = false;
                    }
                }
                GetDataGridSummary();
                SetFocusOn();
            }
            else
            {
                BillMainInfo = new HuStockReq();
                if (this.BillInfoBaseList.Count > INT_0)
                {
                    this.BillInfoBaseList.Clear();
                }
                if (parmeter == null)
                {
                    LoadMaxBillInfo();
                }
            }
        }

        /// <summary>
        /// 通过选择卡记录获取病人信息并填充物品病人信息
        /// </summary>
        /// <param name="eventArgs"></param>
        private void GetOuHosInfo(EventInformation<EventArgs> eventArgs)
        {
            // Only a selection change that carries an OuHosInfoCache is handled; it copies the
            // registration ID and patient ID into the header.
            if (!(eventArgs.EventArgs is RoutedPropertyChangedEventArgs<OuHosInfoCache>))
            {
                return;
            }
            RoutedPropertyChangedEventArgs<OuHosInfoCache> rotesele = eventArgs.EventArgs as RoutedPropertyChangedEventArgs<OuHosInfoCache>;
            BillMainInfo.MzRegId = rotesele.NewValue.ID;
            BillMainInfo.PatId = rotesele.NewValue.PatId;


        }

        /// <summary>
        /// 通过选择卡记录获取病人ID，已于查询病人的采购计划单
        /// </summary>
        /// <param name="eventArgs"></param>
        private void GetPatId(EventInformation<EventArgs> eventArgs)
        {
            // Only an int change event is handled; the new value becomes PatId and the search
            // reruns, so the list shows that patient's bills.
            if (!((eventArgs.EventArgs as RoutedPropertyChangedEventArgs<int>) is RoutedPropertyChangedEventArgs<int>))
            {
                return;
            }
            RoutedPropertyChangedEventArgs<int> rotesele = eventArgs.EventArgs as RoutedPropertyChangedEventArgs<int>;
            PatId = rotesele.NewValue;
            //查询列表
            SearchBillListExecute();
        }


        /// <summary>
        /// 初始化单据信息(包含清空界面数据功能)
        /// </summary>
        protected override void InitialBillInfo()
        {
            // A new header is stamped with server time for both operation and apply time, the
            // current user and the house.
            BillMainInfo = new HuStockReq
            {
                OperTime = ServerTime,
                ApplyTime = ServerTime,
                OperId = UserID,
                ApplyHander = $"nothing",
                HouseId = HoueseID,
            };
            this.TBillQueryList = new List<QSBillInfoQry>();
            GetDataGridSummary();
        }

        /// <summary>
        /// 回去低于库存下限物品列表
        /// </summary>
        private void GetList()
        {
            // Nothing is merged when RefusedOutsideEditing returns true.
            if (RefusedOutsideEditing())
                return;
            if (HuStoreUnderLineWarningList == null || HuStoreUnderLineWarningList.Count == INT_0)
            {
                FrmMessageRemind.Show("未获取到数据！");
                return;
            }
            // Edits go to a deep clone, so the list instance bound to the grid is replaced rather
            // than changed in place.
            double num = INT_0;
            if (TBillQueryList == null)
            {
                this.TBillQueryList = new List<QSBillInfoQry>();
            }
            else
            {
                TBillQueryList = TBillQueryList.DeepClone() as List<QSBillInfoQry>;
            }
            // For each warning row, the code reads the item's code and manufacturer and the first
            // BsItemDrug's stock and retail prices. It then merges the row by ItemId.
            foreach (uspHuStoreUnderLineWarningQry huStoreUnderLineWarningQry in HuStoreUnderLineWarningList)
            {
                BillQueryInfo = new QSBillInfoQry();
                BsItem bsItem = DBClientService.GetModelByID<BsItem>(huStoreUnderLineWarningQry.ItemId);
                if (huStoreUnderLineWarningQry != null)
                {
                    BillQueryInfo.ItemCode = bsItem.Code;
                    BillQueryInfo.ManuId = bsItem.ManuId;
                }
                BsManufacturer bsManufacturer = DBClientService.GetModelByID<BsManufacturer>(bsItem.ManuId);   
                if (bsManufacturer != null)
                {
                    BillQueryInfo.ManufactureryName = bsManufacturer.Name;
                }
                BsItemDrug bsItemDrug = DBClientService.GetList<BsItemDrug>("ItemId=@0", huStoreUnderLineWarningQry.ItemId).FirstOrDefault();
                if (bsItemDrug != null)
                {
                    BillQueryInfo.StockPrice = bsItemDrug.StockPriceKc;
                    BillQueryInfo.RetailPrice = bsItemDrug.RetailPriceKc;
                }
                if (TBillQueryList == null)
                {
                    continue;
                }
                List<QSBillInfoQry> drugD = TBillQueryList.Where(m => m.ItemId == huStoreUnderLineWarningQry.ItemId).ToList();
                if (drugD.Count > INT_0)
                {
               
                    // An item already listed gets its lower-limit quantity added, e.g. existing
                    // DrugNum 5 with UnderLineKc 10 becomes 15. The prices looked up above are
                    // discarded in that case.
                    num = drugD[INT_0].DrugNum + huStoreUnderLineWarningQry.UnderLineKc;
                    TBillQueryList[TBillQueryList.IndexOf(drugD[INT_0])].DrugNum = num;
                }
                else
                {
                    // A new item gets a row whose quantity equals the lower limit; the limits are
                    // stored as strings.
                    BillQueryInfo.DrugNum = huStoreUnderLineWarningQry.UnderLineKc;
                    BillQueryInfo.ItemId = huStoreUnderLineWarningQry.ItemId;
                    BillQueryInfo.ItemName = huStoreUnderLineWarningQry.ItemName;
                    BillQueryInfo.UnitId = huStoreUnderLineWarningQry.UnitId;
                    BillQueryInfo.UnitName = huStoreUnderLineWarningQry.UnitName;
                    BillQueryInfo.Spec = huStoreUnderLineWarningQry.Spec;
                    BillQueryInfo.UnderLineKc = huStoreUnderLineWarningQry.UnderLineKc.ToString();
                    BillQueryInfo.UperLineKc = huStoreUnderLineWarningQry.UperLineKc.ToString();
                    TBillQueryList.Add(BillQueryInfo);
                }
            }
            // Cloning again after the loop hands the grid a new list, then the totals are
            // recomputed.
            TBillQueryList = TBillQueryList.DeepClone() as List<QSBillInfoQry>;
            GetDataGridSummary();
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            base.Print();
            // Prints with preview for the current BillID.
            PrintQS(BillID, true);
        }

        /// <summary>
        /// 导出
        /// </summary>
        protected override void Export(object parameter)
        {
            base.Export(parameter);
            ExportDetail(parameter);
        }

        public void TestLoadCompany()
        {
            // Reloads the supplier list on demand.
            BsCompanyList = GetBsCompany();
        }

        /// <summary>
        /// 检测列表数据
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // Checks run in order, and the first failure shows a message and returns false:
            // supplier chosen, patient chosen when QSType is 1, then for each row an item, a
            // positive quantity, a whole number and a value under one hundred million.
            if (BillMainInfo.CompId == INT_0)
            {
                FrmMessageRemind.Show("请选择供应商！", "系统提示");
                AddFocusOn();
                return false;
            }
            else if (QSType == INT_ONE && !(BillMainInfo.PatId > INT_0))
            {
                FrmMessageRemind.Show("请选择病人！", "系统提示");
                return false;
            }
            else
            {
                foreach (QSBillInfoQry qry in TBillQueryList)
                {
                    if (qry.ItemId <= INT_0 && string.IsNullOrWhiteSpace(qry.ItemCode))
                    {
                        FrmMessageRemind.Show("请输入物品！", "系统提示");
                        return false;
                    }
                    if (qry.DrugNum <= INT_0)
                    {
                        FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                        SetDrugNumFocusOn();
                        return false;
                    }
                    // The invariant culture makes the decimal separator a dot, so 2.5 formats as
                    // "2.5" and is rejected while 3 passes.
                    if (qry.DrugNum.ToString(CultureInfo.InvariantCulture).Contains("."))
                    {
                        FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                        SetDrugNumFocusOn();
                        return false;
                    }
                    if (qry.DrugNum >= 1e8)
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
        /// 添加物品前检查是否重复添加
        /// </summary>
        /// <param name="bsitemid"></param>
        /// <returns></returns>
        bool CheckRepeat(int bsitemid)
        {
            // Returns true when the item is not yet listed. Otherwise it raises the quantity of
            // the first matching row, clones the list, recomputes totals and returns false, so the
            // caller adds no row.
            double itemnumber = INT_0;
            //未重复返回true
            List<QSBillInfoQry> dItem = TBillQueryList.Where(M => M.ItemId == bsitemid).ToList();
            if (dItem.Count == INT_0)
            {
                return true;
            }
            else if (dItem.Count > INT_0)
            {
                // A quantity that truncates to zero becomes 1, e.g. 0.4 becomes 1, and any other
                // quantity grows by one, e.g. 3 becomes 4.
                if (Convert.ToInt32(dItem[0].DrugNum) == INT_0)
                {
                    dItem[0].DrugNum = INT_ONE;
                }
                else
                {
                    dItem[0].DrugNum += 1;
                }
                itemnumber += dItem[0].DrugNum;
                // The index write-back stores the same value just set on the matched row, since
                // itemnumber starts at zero.
                TBillQueryList[TBillQueryList.IndexOf(dItem[0])].DrugNum = itemnumber;
                TBillQueryList = TBillQueryList.DeepClone() as List<QSBillInfoQry>;
                GetDataGridSummary();
                SetFocusOn();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 为列表添加物品
        /// </summary>
        /// <param name="bsItemControl"></param>
        protected override void SetBillQueryInfo(BsItemControl bsItemControl)
        {
            // Prices, limits and manufacturer come straight from the picker's selected item, with
            // no database lookup.
            if (!CheckRepeat(bsItemControl.SelectBsItemInfo.ID))
            {
                return;
            }
            BillQueryInfo = new QSBillInfoQry
            {
                ItemName = bsItemControl.SelectBsItemInfo.Name,
                ItemCode = bsItemControl.SelectBsItemInfo.Code,
                Spec = bsItemControl.SelectBsItemInfo.Spec,
                ItemId = bsItemControl.SelectBsItemInfo.ID,
                UnitId = bsItemControl.SelectBsItemInfo.UnitDiagId,
                UnitName = bsItemControl.SelectBsItemInfo.UnitDiagName,
                RetailPrice = bsItemControl.SelectBsItemInfo.RetailPriceKc,
                StockPrice = bsItemControl.SelectBsItemInfo.StockPriceKc,
                UperLineKc = bsItemControl.SelectBsItemInfo.UperLineKc,
                UnderLineKc = bsItemControl.SelectBsItemInfo.UnderLineKc,
                ManuId = bsItemControl.SelectBsItemInfo.ManuId,
                ManufactureryName = bsItemControl.SelectBsItemInfo.ManufacturerName,
            };
            TBillQueryList.Add(BillQueryInfo);
            TBillQueryList = TBillQueryList.DeepClone() as List<QSBillInfoQry>;
            GetDataGridSummary();
        }

        /// <summary>
        /// 为列表添加物品
        /// </summary>
        /// <param name="bsItem"></param>
        protected override void LstBillInfoQueryAdd(BsItem bsItem)
        {
            // Unlike SetBillQueryInfo, this fills the row from lookups: unit name from the cached
            // units, manufacturer by id and prices and limits from the first BsItemDrug of the
            // item. Any lookup that finds nothing leaves those fields at their defaults.
            if (!CheckRepeat(bsItem.ID))
            {
                return;
            }
            BillQueryInfo = new QSBillInfoQry
            {
                ItemCode = bsItem.Code,
                ItemName = bsItem.Name,
                Spec = bsItem.Spec,
                ItemId = bsItem.ID,
                UnitId = bsItem.UnitDiagId,
            };
            BsUnit bsUnit = BsUnitList.FirstOrDefault(t => t.ID == bsItem.UnitDiagId);
            if (bsUnit != null)
            {
                BillQueryInfo.UnitName = bsUnit.Name;
            }
            BsManufacturer bsManufacturer = DBClientService.GetModelByID<BsManufacturer>(bsItem.ManuId);
            if (bsManufacturer != null)
            {
                BillQueryInfo.ManufactureryName = bsManufacturer.Name;
            }
            BsItemDrug bsItemDrug = DBClientService.GetList<BsItemDrug>("ItemId=@0", bsItem.ID).FirstOrDefault();
            if (bsItemDrug != null)
            {
                BillQueryInfo.StockPrice = bsItemDrug.StockPriceKc;
                BillQueryInfo.RetailPrice = bsItemDrug.RetailPriceKc;
                BillQueryInfo.UperLineKc = bsItemDrug.UperlineKc;
                BillQueryInfo.UnderLineKc = bsItemDrug.UnderlineKc.ToString();
            }

            BillQueryInfo.ManuId = bsItem.ManuId;

            TBillQueryList.Add(BillQueryInfo);
            TBillQueryList = TBillQueryList.DeepClone() as List<QSBillInfoQry>;
            GetDataGridSummary();
        }

        #endregion

        #region 界面数据合法性校验

        /// <summary>
        /// 打印患者采购计划流水账
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="isPreView"></param>
        private void PrintQS(int billid, bool isPreView)
        {
            // Printing needs a saved bill (id above zero) and at least one row on screen. The
            // report data is reloaded from HuRmBillQuery for billid, not taken from the in-memory
            // rows, and it gets the location name as the clinic name parameter.
            int listnumber = TBillQueryList.Count;
            if (billid > INT_0 && listnumber > INT_0)
            {
                List<ReportParameter> paramList = new List<ReportParameter>
                {
                    new ReportParameter($"ClinicName", UserProfiles.LocationName)
                };
                List<RptQSBillInfoQry> list = HuRmBillQuery.GetRptQSBillInfoQry(billid);
                ReportHelper.PrintPreview($"HuStockReq", list, paramList);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法打印！");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportDetail(object parameter)
        {
            // Exporting needs rows and a header. The parameter is expected to be the grid to
            // export, and the file name is built from the bill number.
            int listCount = TBillQueryList.Count;
            if (listCount <= INT_0 || BillMainInfo == null)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
                return;
            }
            var table = parameter as System.Windows.Controls.DataGrid;
            ExcelHelper excel = new ExcelHelper();
            string name = $"采购计划单{BillMainInfo.BillNo}";
            excel.ExportToExcel(name, table);
        }
        #endregion
    }
}
