/*
 * View model for the requisition bill screen, specialising the generic bill view model with
 * RmAppDrug headers and FQBillInfoQry rows. Window loading fills the warehouse, location, user and
 * unit lookups and shows the newest bill. Searching fetches recent bills, rebuilds the tree and
 * selects the first one, which loads the header by bill number and then its rows. Items chosen
 * from a picker either raise the quantity of a row that already has the same item or append a new
 * row, and each of these paths recomputes the grid summary. The import command publishes the
 * selected bill and its rows through an event aggregator, addressed to CKViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 申领单
    /// </summary>
    public class FQViewModel : HuRmBillViewModel<RmAppDrug, RmAppDrugDtl, FQBillInfoQry>
    {
        #region 保存显示列表
        /// <summary>
        /// Written only by the constructor, which sets it to false, and by the CanExport setter.
        /// </summary>
        private bool _canExport;
        /// <summary>
        /// 是否允许导出
        /// </summary>
        public bool CanExport
        {
            get { return _canExport; }
            set { this.SetProperty(ref _canExport, value, true); }
        }
        #endregion

        #region 事件委托
        /// <summary>
        /// 物品数量输入回车事件
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DrugNumKeyDownCommand { get; private set; }
        public System.Windows.Input.ICommand DrugNumChangedEventCommand { get; private set; }
        /// <summary>
        /// 导入命令
        /// </summary>
        public System.Windows.Input.ICommand ImportCommand { get; private set; }
        #endregion

        /// <summary>
        /// True only when the current user holds the edit right on the item requisition page of the
        /// stock management module; it is checked again on every read, not cached.
        /// </summary>
        public bool AuCanModify
        {
            get
            {
                if (!IsCanAccessThisModule("库存管理", "物品申领", "编辑"))//编辑
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Aggregator obtained for this view model type; PublishInit sends the selected bill
        /// through it.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FQViewModel));

        /// <summary>
        /// 构造函数
        /// </summary>
        public FQViewModel()
        {
            // Tells the base class that this screen handles the requisition bill type and that it
            // is not an outbound bill.
            BillType = EnumHuRmBillTypeCode.FQ;//单据类型
            IsOutBill = false;//传输出类型
            _canExport = false;
        }

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        protected override void SetBaseTable()
        {
            // If no warehouse comes back, the user is warned and the location and user lists are
            // not loaded, so they keep whatever they held before.
            LstBsHouse = this.GetBsHouse();
            if (LstBsHouse.Count == 0)
            {
                FrmMessageRemind.Show("未获取到仓库！\r\n请确认数据库有仓库信息！", "系统提示");
            }
            else
            {
                LstBsLocation = this.GetBsLocation();
                LstBsUser = this.GetAllBsUser();
            }
        }

        protected override void WindowLoadData()
        {
            // Base loading runs first, then the newest bill is loaded, then units come from the
            // local cache; a null cache result becomes an empty list so later unit lookups never
            // see null.
            base.WindowLoadData();
            LoadMaxBillInfo();
            LstUnit = UtilsLocCache.GetCacheAll<BsUnit>("BsUnit", true);
            if (LstUnit == null) LstUnit = new List<BsUnit>();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();

            this.ImportCommand = new ViewModelCommand((parameter) => PublishInit());
        }
        private void PublishInit()
        {
            // Nothing is published while the row list is null; when there are rows but no selected
            // header, the user is asked to choose a bill first.
            if (LstBillInfoQuery != null)
            {
                if (BillMainInfo == null)
                {
                    FrmMessageRemind.Show("请选择要导出的单据", "系统提示");
                    return;
                }
                // Header and rows travel together as one key/value pair, so the receiver gets both
                // in a single message.
                SelfEventAggregator.Publish(new KeyValuePair<RmAppDrug, List<FQBillInfoQry>>(this.BillMainInfo, this.LstBillInfoQuery), typeof(CKViewModel));
            }
        }
        /// <summary>
        /// 查询单据列表信息
        /// </summary>
        protected override void SearchBillListExecute()
        {
            // Index 0 searches the last seven days and index 1 the last month, both for the
            // current warehouse with the same fixed last argument 5; any other index keeps the
            // previous QueryBillInfo. For example, index 0 at noon on the 10th searches from noon
            // on the 3rd.
            if (SelectIndex == 0)
            {
                QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, this.HoueseID), DateTime.Now.AddDays(-7), DateTime.Now, 5);
            }
            if (SelectIndex == 1)
            {
                QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, this.HoueseID), DateTime.Now.AddMonths(-1), DateTime.Now, 5);
            }
            this.BuildTreeView();
            // The first bill is selected, or null when none was found; null makes
            // SelectionChangedQueryExecute load the newest bill instead.
            this.SelectionChangedQueryExecute(this.QueryBillInfo.FirstOrDefault());
        }

        public override void SelectionChangedQueryExecute(object parmeter)
        {
            // A BillInfoBase finds the header by matching its trimmed BillId against BillNo, then
            // loads rows by the header's ID; any other non-null value is ignored.
            if (parmeter is BillInfoBase)
            {
                BillInfoBase key = parmeter as BillInfoBase;
                this.BillMainInfo = DBClientService.GetList<RmAppDrug>("BillNo =@0", key.BillId.Trim()).FirstOrDefault();
                this.BillID = this.BillMainInfo.ID;
                this.LstBillInfoQuery = HuRmBillQuery.GetFQBillInfoQry(this.BillMainInfo.ID);
                this.SetControlStatus(ToolbarStatus.Selected);
                GetDataGridSummary();

                //右边单据子表列表选中....................//
                SetFocusOn();
            }
            else if (parmeter == null)
            {
                LoadMaxBillInfo();
            }
        }

        /// <summary>
        /// 加载单据物品列表
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Reloads the rows for the current BillID, recomputes the totals and moves focus to
            // the rows.
            this.LstBillInfoQuery = HuRmBillQuery.GetFQBillInfoQry(this.BillID);
            GetDataGridSummary();
            //右边单据子表列表选中....................//
            SetFocusOn();
        }

        /// <summary>
        /// Returns true when no row has this item, so the caller appends a new row. Otherwise the
        /// first matching row gains one unit; a quantity that Convert.ToInt32 rounds to 0 becomes
        /// 1, so 0.4 becomes 1 and 3 becomes 4. It then refreshes the list and totals and returns
        /// false, so no duplicate row is added.
        /// </summary>
        private bool CheckRepeat(int id)
        {
            double totalCount = 0;
            var info = LstBillInfoQuery.Where(m => m.ItemId == id).ToList();
            if (info.Count == 0 || info == null)
            {
                return true;
            }
            else if (info.Count > 0)
            {
                if (Convert.ToInt32(info[0].DrugNum) == 0)
                {
                    info[0].DrugNum = 1;
                }
                else
                {
                    info[0].DrugNum = info[0].DrugNum + 1;
                }
                totalCount = totalCount + info[0].DrugNum;
                this.LstBillInfoQuery[this.LstBillInfoQuery.IndexOf(info[0])].DrugNum = totalCount;
                var list = LstBillInfoQuery;
                // Assigning null and then the same list changes the property twice, so anything
                // bound to it sees a new value even though the reference is the same.
                LstBillInfoQuery = null;
                LstBillInfoQuery = list;
                GetDataGridSummary();
                SetFocusOn();
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// 物品列表添加一行
        /// </summary>
        protected override void LstBillInfoQueryAdd(Model.BsItem info)
        {
            // A repeated item only raises the quantity of the existing row, so a new row is built
            // only for items not yet listed.
            if (!CheckRepeat(info.ID)) return;//重复性检测..........//

            BillQueryInfo = new FQBillInfoQry();
            BillQueryInfo.ItemCode = info.Code;
            BillQueryInfo.ItemName = info.Name;
            BillQueryInfo.Spec = info.Spec;
            BillQueryInfo.ItemId = info.ID;
            BillQueryInfo.UnitId = info.UnitDiagId;
            if (LstUnit != null)
            {
                // The unit name comes from the cached units by the item's UnitDiagId; if no unit
                // matches, the row has no unit name.
                var lstUnits = this.LstUnit.Where(t => t.ID == info.UnitDiagId).FirstOrDefault();
                if (lstUnits != null)
                {
                    BillQueryInfo.UnitName = lstUnits.Name;
                }
            }
            // The retail price is read from the item's drug record; an item without one keeps the
            // row's default price.
            var itemDrug = DBClientService.GetList<Model.BsItemDrug>("ItemId=@0", info.ID).FirstOrDefault();
            if (itemDrug != null)
            {
                BillQueryInfo.RetailPrice = itemDrug.RetailPriceKc;
            }
            // The new row is appended to a deep clone, and the clone is assigned, so the bound
            // list is replaced rather than changed in place.
            LstBillInfoQueryTemp = Extension.DeepClone(LstBillInfoQuery) as List<FQBillInfoQry>;
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            LstBillInfoQuery = null;
            LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }

        /// <summary>
        /// 单据初始化
        /// </summary>
        protected override void InitialBillInfo()
        {
            // A new header takes the server time, the current warehouse, the current user and the
            // user's location; the rows and the edit row start empty, so the summary shows zero.
            BillMainInfo = new RmAppDrug()
            {
                OperTime = ServerTime,
                HouseId = this.HoueseID,
                OperId = this.UserID,
                RoomId = UserProfiles.LocationID
            };
            LstBillInfoQuery = new List<FQBillInfoQry>();
            BillQueryInfo = new FQBillInfoQry();
            GetDataGridSummary();
        }

        public override void GetDataGridSummary()
        {
            DataGridSummary summary = new DataGridSummary();
            // A null or empty list gives zero rows and totals. Otherwise each row's TotalRetail is
            // recomputed as DrugNum × RetailPrice (3 × 2.5 = 7.5) before summing, so the totals
            // follow edited quantities; StockTotal is not set on this path.
            if (this.LstBillInfoQuery == null || this.LstBillInfoQuery.Count == 0)
            {
                summary.RetailTotal = 0;
                summary.StockTotal = 0;
                summary.Rows = 0;
            }
            else
            {
                summary.Rows = this.LstBillInfoQuery.Count();
                foreach (var bill in LstBillInfoQuery)
                {
                    bill.TotalRetail = bill.DrugNum * bill.RetailPrice;
                }
                summary.RetailTotal = this.LstBillInfoQuery.Sum(m => m.TotalRetail);
            }
            // Same null-then-assign step as for the rows, so the summary binding always refreshes.
            GridSummary = null;
            GridSummary = summary;
        }

        //打印
        protected override void Print()
        {
            // Base printing runs first, then the requisition report for the current bill.
            base.Print();
            PrintFQ(this.BillID, true);
        }

        /// <summary>
        /// 检查输入有效性
        /// </summary>
        protected override bool CheckValidate()
        {
            // Header checks come first: no bill, then a missing warehouse or operator; focus goes
            // to the warehouse when both are missing.
            if (BillMainInfo == null)
            {
                FrmMessageRemind.Show("请选择需改的单据！", "系统提示");
                return false;
            }
            if (BillMainInfo.HouseId == 0 || BillMainInfo.OperId == 0)
            {
                FrmMessageRemind.Show("请选择申请部门或申请人！", "系统提示");
                if (BillMainInfo.HouseId == 0)
                    AddFocusOn();
                else if (BillMainInfo.OperId == 0)
                    SetUserFocusOn();
                return false;
            }

            // Each row needs an item (an ID above 0 or a non-blank code) and a whole quantity from
            // 1 to 99,999,999; 2.5 fails the whole-number check and 100000000 fails the upper
            // bound. The first failing row stops validation.
            foreach (FQBillInfoQry billInfo in LstBillInfoQuery)
            {
                if (billInfo.ItemId <= 0 && string.IsNullOrWhiteSpace(billInfo.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                if (billInfo.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (billInfo.DrugNum.ToString().Contains("."))
                {
                    FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (billInfo.DrugNum >= 100000000)
                {
                    FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设置选择的物品
        /// </summary>
        /// <param name="sender"></param>
        protected override void SetBillQueryInfo(Client.Base.BaseControl.BsItemControl sender)
        {
            // Same duplicate rule as LstBillInfoQueryAdd, but the unit name and retail price come
            // straight from the picker's selected item instead of cache and database lookups.
            if (!CheckRepeat(sender.SelectBsItemInfo.ID)) return;//重复性检测..........//

            BillQueryInfo = new FQBillInfoQry();
            BillQueryInfo.ItemName = sender.SelectBsItemInfo.Name;
            BillQueryInfo.ItemCode = sender.SelectBsItemInfo.Code;
            BillQueryInfo.Spec = sender.SelectBsItemInfo.Spec;
            BillQueryInfo.ItemId = sender.SelectBsItemInfo.ID;
            BillQueryInfo.UnitId = sender.SelectBsItemInfo.UnitDiagId;
            BillQueryInfo.UnitName = sender.SelectBsItemInfo.UnitDiagName;
            BillQueryInfo.RetailPrice = sender.SelectBsItemInfo.RetailPriceKc;
            LstBillInfoQueryTemp = Extension.DeepClone(LstBillInfoQuery) as List<FQBillInfoQry>;
            LstBillInfoQueryTemp.Add(BillQueryInfo);
            LstBillInfoQuery = null;
            LstBillInfoQuery = LstBillInfoQueryTemp;
            GetDataGridSummary();
        }

        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="Billid"></param>
        private void PrintFQ(int Billid, bool isPreView)
        {
            // Prints only when there are rows and the bill ID is positive; the report gets the
            // location name as ClinicName and its data fetched by bill ID.
            if (LstBillInfoQuery != null && LstBillInfoQuery.Count > 0 && Billid > 0)
            {
                List<Microsoft.Reporting.WinForms.ReportParameter> parm = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                parm.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName", UserProfiles.LocationName));

                var info = HuRmBillQuery.GetRptFQBillInfo(Billid);
                Reports.ReportHelper.PrintPreview("HuAppDrug", info, parm);
            }
            else
                FrmMessageRemind.Show("列表为空，无法打印！");
        }


        #region 库存通用视图:焦点定位
        /// <summary>
        /// 申请人聚焦
        /// </summary>
        private Action setUserFocus;
        /// <summary>
        /// Only the view sets the focus action; SetUserFocusOn calls it only when one has been set.
        /// </summary>
        public Action SetUserFocus
        {
            private get { return setUserFocus; }
            set { setUserFocus = value; }
        }

        private void SetUserFocusOn()
        {
            if (this.SetUserFocus != null)
            {
                this.SetUserFocus();
            }
        }
        #endregion
    }
}
