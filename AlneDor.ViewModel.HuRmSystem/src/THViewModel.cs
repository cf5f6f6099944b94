/*
 * Drives a stock-return bill of type TH that draws quantities out of specific stock batches. A
 * line is added in one of three ways: from a tree node (LstBillInfoQueryAdd), from an item picker
 * (SetBillQueryInfo), or by pressing Enter on or selecting a row in the batch grid
 * (DataGrid_KeyDown and ItemSelect). The batch-grid route splits the typed quantity across batches
 * and lowers each batch's StockNum in the grid. After each edit the line list and the batch list
 * are reassigned through null, and their row counts and totals are recomputed. On save,
 * CheckValidate checks every line against LstHouseItemStockInfo, matching on item and batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Config;
using AlneDor.Toolkit;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using System.Windows;
using AlneDor.Model.EnumDefine;
using AlneDor.Framework.Services;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// The base class receives HuBack as the bill header, HuBackDtl as the detail type and
    /// THBillInfoQry as the row type held in LstBillInfoQuery.
    /// </summary>
    public class THViewModel : HuRmBillViewModel<HuBack, HuBackDtl, THBillInfoQry>
    {
        /// <summary>
        /// Holds the batches of the current item for the warehouse. DataGrid_KeyDown and ItemSelect
        /// lower a batch's StockNum in place, or remove the batch, as quantity is drawn from it.
        /// </summary>
        private List<HuOUTStoresInfoQry> _lstHuOUTStoresInfoQry;
        /// <summary>
        /// Holds the batch list only while LstHuOUTStoresInfoQry is set to null and then restored.
        /// </summary>
        private List<HuOUTStoresInfoQry> _lstHuOutTemp;
        private List<BsCompany> _lstBsCompany;
        /// <summary>
        /// Holds the stock record found for the line CheckValidate is checking at that moment.
        /// </summary>
        private uspHouseItemInfo _houseItemStockInfo;
        /// <summary>
        /// Set to the entry line's VoucherNo whenever a batch line is added, and cleared when a
        /// stored bill's lines are loaded.
        /// </summary>
        private string _voucherNo;
        /// <summary>
        /// Together with TotalPrice, DrugNum_Changed sets this to the entry line's totals each time
        /// the quantity changes.
        /// </summary>
        private double _totalRetail;
        private double _totalPrice;

        public double TotalRetail
        {
            get { return _totalRetail; }
            set { SetProperty(ref _totalRetail, value); }
        }

        public double TotalPrice
        {
            get { return _totalPrice; }
            set { SetProperty(ref _totalPrice, value); }
        }
        public List<BsCompany> LstBsCompany
        {
            get { return _lstBsCompany; }
            set { SetProperty(ref _lstBsCompany, value); }
        }

        /// <summary>
        /// 数量键盘事件Command
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DrugNumKeyDownCommand { get; private set; }
        /// <summary>
        /// 物品库存DataGrid键盘事件Command
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DataGridKeyDownEventCommand { get; private set; }
        /// <summary>
        /// 改变数量触发的Command
        /// </summary>
        public ICommand DrugNumChangedEventCommand { get; private set; }
        /// <summary>
        /// 选择Combobox触发的Command
        /// </summary>
        public ICommand ItemSelectEventCommand { get; private set; }
        /// <summary>
        ///  出库库存Grid 数据动态绑定 
        /// </summary>
        public List<HuOUTStoresInfoQry> LstHuOUTStoresInfoQry
        {
            get { return _lstHuOUTStoresInfoQry; }
            set { SetProperty(ref _lstHuOUTStoresInfoQry, value); }
        }
        /// <summary>
        /// 物品抬头
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        /// <summary>
        /// Row count, purchase total and retail total of the batch grid, filled in by
        /// GetOutDataGridSummary.
        /// </summary>
        public DataGridSummary OutGridSummary
        {
            get { return _dataGridSummary; }
            set { SetProperty(ref _dataGridSummary, value); }
        }
        /// <summary>
        /// Fixes the bill type to TH and marks the bill as outgoing. Whether bills audit themselves
        /// is read once, when the view model is built.
        /// </summary>
        public THViewModel()
        {
            this.BillType = EnumHuRmBillTypeCode.TH;
            this.ActType = EnumHuActType.BuildCheck;
            this.IsOutBill = true;
            this.IsAutoAudit = GetIsAutoAudit();
        }

        /// <summary>
        /// LstHuOUTStoresInfoQry.Add基础方法
        /// </summary>
        /// <param name="info">列表项</param>
        protected override void LstBillInfoQueryAdd(PropertyItemNode info)
        {
            // A duplicate item and batch raises the existing line's quantity instead of adding a
            // line. Passing 1 lets CheckRepeat add one to a non-zero quantity.
            if (CheckRepeat(info.ID, info.InBatchId, 1) == false) return;
            // BillQueryInfo is replaced with a new row, so it now points at the line about to be
            // added rather than the previous entry.
            BillQueryInfo = new THBillInfoQry();
            //待出库批次Id
            BillQueryInfo.InBatchId = info.InBatchId;
            //待出批次批次号
            BillQueryInfo.InBatchNo = info.InBatchNo;
            //物品编码
            BillQueryInfo.ItemCode = info.Code;
            //拼音码
            BillQueryInfo.PNo = info.PNo;
            //物品名称 需要先判断大类还是物品dataGrid里名称用的ItemName
            if (info.Flag)
            {
                BillQueryInfo.ItemName = info.Name;
            }
            else
            {
                // When Flag is false, the node's ParentId is used as the item name.
                BillQueryInfo.ItemName = info.ParentId;
            }
            //物品规格
            BillQueryInfo.Spec = info.Spec;
            //物品Id
            BillQueryInfo.ItemId = info.ID;
            //物品单位
            BillQueryInfo.UnitId = info.UnitId;
            BillQueryInfo.UnitName = info.UnitName;
            //生产厂家
            BillQueryInfo.ManufactureryName = info.ManuName;
            //库存数量
            BillQueryInfo.StockNum = info.Num;
            BillQueryInfo.StockPrice = info.StockPrice;
            BillQueryInfo.RetailPrice = info.RetailPrice;
            // The rows are deep-cloned into a new list, so the property receives a different list
            // object and the rows already shown are not edited in place.
            List<THBillInfoQry> lstInfo = this.LstBillInfoQuery.DeepClone() as List<THBillInfoQry>;
            lstInfo.Add(BillQueryInfo);
            //每次添加记录之前先将生成选择的清空，这是值发生了变化的提示
            LstBillInfoQuery = null;
            //重新为集合赋值
            LstBillInfoQuery = lstInfo;
            // Row count and totals are recomputed after every add.
            GetDataGridSummary();
        }
        /// <summary>
        /// 修改
        /// </summary>
        protected override void Modify()
        {
            // Copies the current stock of each line's batch from LstHouseItemStockInfo, matching
            // on item and batch. A line keeps its old StockNum when no match is found or the stock
            // is zero or below.
            for (int i = 0; i < LstBillInfoQuery.Count; i++)
            {
                var v = LstHouseItemStockInfo.Find(m => (m.ItemId == LstBillInfoQuery[i].ItemId) && (m.InBatchId == LstBillInfoQuery[i].InBatchId));
                if (v != null && v.StockNum > 0)
                {
                    LstBillInfoQuery[i].StockNum = v.StockNum;
                }
            }
        }
        /// <summary>
        /// 检查重复
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool CheckRepeat(int id, int inBatchId, int DistinguishId = 0)
        {
            // Returns true when no line has this item and batch. Otherwise it changes the first
            // matching line and returns false, and the caller then does not add a new line.
            double sum = 0;
            List<THBillInfoQry> checkRepeat = new List<THBillInfoQry>();
            List<THBillInfoQry> obj = LstBillInfoQuery.Where(m => (m.ItemId == id) && (m.InBatchId == inBatchId)).ToList();
            if (obj.Count == 0 || obj == null)
            {
                return true;
            }
            else if (obj.Count > 0)
            {
                // A matching line whose quantity truncates to 0 is set to 1 whatever DistinguishId
                // is. With a non-zero quantity, only a non-zero DistinguishId adds one. For
                // example, a line at 3 becomes 4 from the tree, which passes 1, and stays 3 from
                // the item picker, which passes 0.
                if (Convert.ToInt32(obj[0].DrugNum) == 0)
                {
                    obj[0].DrugNum = 1;
                }
                else
                {
                    if (DistinguishId != 0)
                    {
                        obj[0].DrugNum = obj[0].DrugNum + 1;
                    }
                }
                // sum starts at 0, so it is just the new quantity, and it is written back to the
                // same row found by IndexOf.
                sum = sum + obj[0].DrugNum;
                LstBillInfoQuery[LstBillInfoQuery.IndexOf(obj[0])].DrugNum = sum;

                // checkRepeat is the same list object, so the null step is what makes the
                // reassignment differ from the current value.
                checkRepeat = LstBillInfoQuery;
                //每次添加记录之前先将生成选择的清空，这是值发生了变化的提示
                LstBillInfoQuery = null;
                //重新为集合赋值
                LstBillInfoQuery = checkRepeat;
                //更新合计控件
                GetDataGridSummary();
                SetFocusOn();
                // false tells the caller that the duplicate was merged and no row should be added.
                return false;
            }
            else
                return true;
        }
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            // The base load runs first, and then LoadMaxBillInfo is called.
            LoadMaxBillInfo();
        }
        /// <summary>
        /// 查询退货单
        /// </summary>
        protected override void SearchBillListExecute()
        {
            // Index 0 searches the last 7 days and index 1 the last month. Any other index keeps
            // the previous QueryBillInfo.
            if (this.SelectIndex == 0)
            {
                QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, this.HoueseID),
                    DateTime.Now.AddDays(-7), DateTime.Now, 3);
            }
            //近一个月
            if (this.SelectIndex == 1)
            {
                QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, this.HoueseID),
                    DateTime.Now.AddMonths(-1), DateTime.Now, 3);
            }
            //Tree里面需要做相应的转变
            BuildTreeView();
            // Shows the first bill found. With no results FirstOrDefault gives null, and
            // SelectionChangedQueryExecute then calls LoadMaxBillInfo.
            SelectionChangedQueryExecute(QueryBillInfo.FirstOrDefault());
        }
        /// <summary>
        /// 查询退货单选项变化执行函数
        /// </summary>
        public override void SelectionChangedQueryExecute(object parmeter)
        {
            if (parmeter is BillInfoBase)
            {
                BillInfoBase info = parmeter as BillInfoBase;
                // The header is looked up by BillNo against the trimmed BillId, and the first
                // match is taken.
                BillMainInfo = DBClientService.GetList<HuBack>("BillNo =@0", new object[] { info.BillId.Trim() }).FirstOrDefault();
                BillID = BillMainInfo.ID;
                LstBillInfoQuery = HuRmBillQuery.GetTHBillInfoQry(BillMainInfo.ID);
                // A loaded bill is read-only, so the stock-grid handlers below refuse to add lines
                // until the form leaves that status.
                SetControlStatus(AlneDor.Config.ToolbarStatus.ReadOnly);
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
        /// 查询单据明细信息
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            // Reloads the lines of the bill in BillID and clears the stored voucher number.
            LstBillInfoQuery = HuRmBillQuery.GetTHBillInfoQry(BillID);
            _voucherNo = null;
            GetDataGridSummary();
            SetFocusOn();
        }
        /// <summary>
        /// 命令注册
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // All three commands take the routed event information and pass it straight to their
            // private handlers.
            DrugNumChangedEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo =>
            {
                DrugNum_Changed(eventInfo);
            });
            ItemSelectEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo =>
            {
                ItemSelect(eventInfo);
            });
            DataGridKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo =>
            {
                DataGrid_KeyDown(eventInfo);
            });
        }
        /// <summary>
        /// 库存列表键盘按下事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DataGrid_KeyDown(EventInformation<RoutedEventArgs> eventInfo)
        {
            // In read-only status nothing is added. The message is shown only when a batch list
            // exists, but the handler returns either way.
            if (FormStatus == ToolbarStatus.ReadOnly)
            {
                if (LstHuOUTStoresInfoQry != null)
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                return;
            }
            KeyEventArgs kpea = eventInfo.EventArgs as KeyEventArgs;
            // Only Enter acts. Handled is set for Enter once validation passes, whether or not a
            // row is selected; a failed validation returns before that.
            if (kpea.Key == Key.Return)
            {
                // Needs an entry line with an item and a quantity above zero and below 100000000
                // that the listed batches together can cover.
                if (!CheckBillDetailValidate())
                {
                    return;
                }
                DataGrid sender = eventInfo.Sender as DataGrid;
                if (sender.SelectedItem != null)
                {
                    THBillInfoQry bill = new THBillInfoQry();
                    HuOUTStoresInfoQry item = sender.SelectedItem as HuOUTStoresInfoQry;
                    //判断是否有重复
                    if (!CheckItem(item.ItemId, item.ID)) return;
                    // The temp name refers to the same list object as LstBillInfoQuery, so the Add
                    // below changes the bill list itself.
                    LstBillInfoQueryTemp = LstBillInfoQuery;
                    //到此库存判断已经处理完 
                    //可以出库将选择的批次作为出库批次
                    if (item.StockNum >= BillQueryInfo.DrugNum)
                    {
                        // Enough stock means the whole requested quantity comes from this batch,
                        // the batch's StockNum drops by it and the entry quantity resets to 0. For
                        // example, stock 10 and quantity 8 give a line of 8, leave 2 in the batch
                        // and reset the entry to 0.
                        bill.DrugNum = BillQueryInfo.DrugNum;
                        for (int i = 0; i < LstHuOUTStoresInfoQry.Count; i++)
                        {
                            if (LstHuOUTStoresInfoQry[i].ID == item.ID)
                            {
                                LstHuOUTStoresInfoQry[i].StockNum = LstHuOUTStoresInfoQry[i].StockNum - BillQueryInfo.DrugNum;
                                break;
                            }
                        }
                        BillQueryInfo.DrugNum = 0;
                        SetFocusOn();
                    }
                    else //当库存不够时处理剩余数量的出库操作
                    {
                        //记录剩余数量
                        BillQueryInfo.DrugNum = BillQueryInfo.DrugNum - item.StockNum;
                        // Not enough stock means the batch is used up. The entry keeps the
                        // shortfall, so the user can pick another batch for the rest. For example,
                        // stock 5 and quantity 8 give a line of 5, leave 3 in the entry and remove
                        // the batch from the grid.
                        FrmMessageRemind.Show("此批次物品数量不够！\r\n可选择另一批次的物品补充！", "系统提示");
                        SetDrugNumFocusOn();
                        bill.DrugNum = item.StockNum;
                        // The batch row is removed from the grid list, so it cannot be picked
                        // again for this bill.
                        LstHuOUTStoresInfoQry.Remove(item);
                    }
                    bill.ItemId = item.ItemId;
                    bill.UnitId = item.UnitId;
                    bill.ItemName = item.ItemName;
                    bill.InBatchId = item.ID;
                    bill.InBatchNo = item.InBatchNo;
                    bill.UnitName = item.UnitName;
                    bill.Spec = item.Spec;
                    bill.StockPrice = item.StockPrice;
                    bill.RetailPrice = item.RetailPrice;
                    // Line totals are the unit prices times the quantity taken. For example, a
                    // purchase price of 2.5 with 8 taken gives 20.
                    bill.TotalPrice = item.StockPrice * bill.DrugNum;
                    bill.TotalRetail = item.RetailPrice * bill.DrugNum;
                    bill.ItemCode = item.ItemCode;
                    bill.Memo = BillQueryInfo.Memo;
                    bill.IsMargin = BillQueryInfo.IsMargin;
                    bill.VoucherNo = BillQueryInfo.VoucherNo;
                    _voucherNo = BillQueryInfo.VoucherNo;
                    // Memo, margin flag and voucher number are copied from the entry line, so
                    // every line split from one entry shares them.
                    LstBillInfoQueryTemp.Add(bill);
                    //每次添加记录之前先将生成选择的清空，这是值发生了变化的提示
                    LstBillInfoQuery = null;
                    //重新为集合赋值
                    LstBillInfoQuery = LstBillInfoQueryTemp;
                    //刷新已添加的数据
                    _lstHuOutTemp = LstHuOUTStoresInfoQry;
                    // The batch list is the same object with changed rows, so it is cleared and
                    // restored for the grid to pick up the new stock numbers.
                    LstHuOUTStoresInfoQry = null;
                    LstHuOUTStoresInfoQry = _lstHuOutTemp;
                    //每次点击添加按钮之前重新设置BillQueryInfo
                    var temdata = BillQueryInfo;
                    // BillQueryInfo is cleared and restored the same way, so the entry fields show
                    // the reduced or zeroed quantity.
                    BillQueryInfo = null;
                    BillQueryInfo = temdata;
                    GetDataGridSummary();
                    // Both summaries are recomputed: the bill's and the batch grid's.
                    GetOutDataGridSummary();
                }
                kpea.Handled = true;
            }
        }
        private void ItemSelect(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Runs the same steps as the Enter branch of DataGrid_KeyDown, with no key filter and
            // no Handled flag.
            if (FormStatus == ToolbarStatus.ReadOnly)
            {
                if (LstHuOUTStoresInfoQry != null)
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");
                return;
            }
            if (!CheckBillDetailValidate())
            {
                return;
            }
            DataGrid sender = eventInfo.Sender as DataGrid;
            if (sender.SelectedItem != null)
            {
                THBillInfoQry bill = new THBillInfoQry();
                HuOUTStoresInfoQry item = sender.SelectedItem as HuOUTStoresInfoQry;
                //判断是否有重复
                if (!CheckItem(item.ItemId, item.ID)) return;
                LstBillInfoQueryTemp = LstBillInfoQuery;
                //到此库存判断已经处理完 
                //可以出库将选择的批次作为出库批次
                if (item.StockNum >= BillQueryInfo.DrugNum)
                {
                    bill.DrugNum = BillQueryInfo.DrugNum;
                    for (int i = 0; i < LstHuOUTStoresInfoQry.Count; i++)
                    {
                        if (LstHuOUTStoresInfoQry[i].ID == item.ID)
                        {
                            LstHuOUTStoresInfoQry[i].StockNum = LstHuOUTStoresInfoQry[i].StockNum - BillQueryInfo.DrugNum;
                            break;
                        }
                    }
                    BillQueryInfo.DrugNum = 0;
                    SetFocusOn();
                }
                else //当库存不够时处理剩余数量的出库操作
                {
                    //记录剩余数量
                    BillQueryInfo.DrugNum = BillQueryInfo.DrugNum - item.StockNum;
                    FrmMessageRemind.Show("此批次物品数量不够！\r\n可选择另一批次的物品补充！", "系统提示");
                    SetDrugNumFocusOn();
                    bill.DrugNum = item.StockNum;
                    LstHuOUTStoresInfoQry.Remove(item);
                }
                bill.ItemId = item.ItemId;
                bill.UnitId = item.UnitId;
                bill.ItemName = item.ItemName;
                bill.InBatchId = item.ID;
                bill.InBatchNo = item.InBatchNo;
                bill.UnitName = item.UnitName;
                bill.Spec = item.Spec;
                bill.StockPrice = item.StockPrice;
                bill.RetailPrice = item.RetailPrice;
                bill.TotalPrice = item.StockPrice * bill.DrugNum;
                bill.TotalRetail = item.RetailPrice * bill.DrugNum;
                bill.ItemCode = item.ItemCode;
                bill.Memo = BillQueryInfo.Memo;
                bill.IsMargin = BillQueryInfo.IsMargin;
                bill.VoucherNo = BillQueryInfo.VoucherNo;
                _voucherNo = BillQueryInfo.VoucherNo;
                LstBillInfoQueryTemp.Add(bill);
                //每次添加记录之前先将生成选择的清空，这是值发生了变化的提示
                LstBillInfoQuery = null;
                //重新为集合赋值
                LstBillInfoQuery = LstBillInfoQueryTemp;
                //刷新已添加的数据
                _lstHuOutTemp = LstHuOUTStoresInfoQry;
                LstHuOUTStoresInfoQry = null;
                LstHuOUTStoresInfoQry = _lstHuOutTemp;
                //每次点击添加按钮之前重新设置BillQueryInfo
                var temdata = BillQueryInfo;
                BillQueryInfo = null;
                BillQueryInfo = temdata;
                GetDataGridSummary();
                GetOutDataGridSummary();
            }
        }
        /// <summary>
        /// 数量改变事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DrugNum_Changed(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (BillQueryInfo != null)
            {
                // Recomputes the entry line's totals from its quantity. For example, a quantity of
                // 4 at a retail price of 3.5 gives a retail total of 14. The results are copied to
                // the view-level totals.
                BillQueryInfo.TotalRetail = BillQueryInfo.DrugNum * BillQueryInfo.RetailPrice;
                BillQueryInfo.TotalPrice = BillQueryInfo.DrugNum * BillQueryInfo.StockPrice;
                TotalPrice = BillQueryInfo.TotalPrice;
                TotalRetail = BillQueryInfo.TotalRetail;
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            // The base print runs first, and then a preview of the current bill opens.
            base.Print();
            PrintTH(BillID, true);
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="Billid"></param>
        /// <param name="isPreView"></param>
        public static void PrintTH(int Billid, bool isPreView)
        {
            // A bill ID of 0 means no saved bill, so nothing is printed.
            if (Billid == 0)
                return;
            List<ReportParameter> listParam = new List<ReportParameter>();
            listParam.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            List<RptTHBillInfoQry> info = HuRmBillQuery.GetRptTHBillInfoQry(Billid);
            // Both paths use the "HuBack" report with the location name passed as ClinicName.
            // isPreView picks a preview or a direct print.
            if (isPreView)
            {
                AlneDor.Reports.ReportHelper.PrintPreview("HuBack", info, listParam);
            }
            else
            {
                ReportHelper.Print("HuBack", info, listParam);
            }
        }
        /// <summary>
        ///  查询出库物品
        /// </summary>
        public void SetLstHuOUTStoresInfoQry(int ItemId)
        {
            // Loads the batches of one item for the current warehouse and refreshes the batch grid
            // summary.
            LstHuOUTStoresInfoQry = HuRmBillQuery.GetHuOUTStoresInfoQry(this.HoueseID, ItemId);
            GetOutDataGridSummary();
        }
        /// <summary>
        /// 后台计算库存的Grid统计值
        /// </summary>
        private void GetOutDataGridSummary()
        {
            // An empty or null batch list gives zero rows and zero totals. Otherwise StockTotal
            // sums TotalPrice and RetailTotal sums TotalRetail over the rows.
            DataGridSummary GridSummary = new DataGridSummary();
            if (LstHuOUTStoresInfoQry == null || LstHuOUTStoresInfoQry.Count == 0)
            {
                GridSummary.RetailTotal = 0;
                GridSummary.StockTotal = 0;
                GridSummary.Rows = 0;
            }
            else
            {
                GridSummary.Rows = LstHuOUTStoresInfoQry.Count();
                //这里第一个是进价总额
                GridSummary.StockTotal = LstHuOUTStoresInfoQry.Sum(m => m.TotalPrice);
                //这第二个是零售总额
                GridSummary.RetailTotal = LstHuOUTStoresInfoQry.Sum(m => m.TotalRetail);
            }
            // OutGridSummary is cleared first, so the new summary is always set as a changed
            // value.
            OutGridSummary = null;
            OutGridSummary = GridSummary;
        }
        /// <summary>
        /// 后台计算出入库总统计值
        /// </summary>
        public override void GetDataGridSummary()
        {
            // Builds the same summary as GetOutDataGridSummary, but over the bill lines, and
            // assigns it through null to GridSummary.
            DataGridSummary GridSummary = new DataGridSummary();
            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                GridSummary.RetailTotal = 0;
                GridSummary.StockTotal = 0;
                GridSummary.Rows = 0;
            }
            else
            {
                GridSummary.Rows = LstBillInfoQuery.Count();
                //这里第一个是进价总额
                GridSummary.StockTotal = LstBillInfoQuery.Sum(m => m.TotalPrice);
                //这第二个是零售总额
                GridSummary.RetailTotal = LstBillInfoQuery.Sum(m => m.TotalRetail);
            }
            this.GridSummary = null;
            this.GridSummary = GridSummary;
        }

        protected override void InitialBillInfo()
        {
            // A new bill starts with the server time as operation time and the current user and
            // warehouse. It starts with empty line, temp and batch lists and a blank entry line.
            HuBack loadData = new HuBack();
            loadData.OperTime = DBClientService.GetServerTime();
            loadData.OperId = UserID;//操作人员初始化
            loadData.HouseId = HoueseID;//库房ID
            BillMainInfo = loadData;
            // Each list is created new, so nothing is left over from the last bill. The summaries
            // that follow come out as zero.
            LstBillInfoQuery = new List<THBillInfoQry>();
            LstBillInfoQueryTemp = new List<THBillInfoQry>();
            LstHuOUTStoresInfoQry = new List<HuOUTStoresInfoQry>();
            BillQueryInfo = new THBillInfoQry();
            GetDataGridSummary();
            GetOutDataGridSummary();
        }
        /// <summary>
        /// 检查保存验证
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // A bill whose CompId is 0 is refused.
            if (BillMainInfo.CompId == 0)
            {
                FrmMessageRemind.Show("请选择供应商！", "系统提示");
                AddFocusOn();
                return false;
            }
            foreach (var bill in LstBillInfoQuery)
            {
                // A line fails only when it has neither an item ID above 0 nor a non-blank item
                // code.
                if (bill.ItemId <= 0 && string.IsNullOrWhiteSpace(bill.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                if (bill.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // A quantity whose text has a decimal point is refused. For example, 2.5 fails and
                // 3 passes.
                if (bill.DrugNum.ToString().Contains("."))
                {
                    FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // Each line needs a stock record with a non-zero item ID for its exact item and
                // batch pair.
                _houseItemStockInfo = LstHouseItemStockInfo.Find(m => (m.ItemId == bill.ItemId) && (m.InBatchId == bill.InBatchId));
                if (_houseItemStockInfo == null || _houseItemStockInfo.ItemId == 0)
                {
                    FrmMessageBox.ShowDialog("物品【" + bill.ItemName + "】没有库存！", "系统提示");
                    return false;
                }
                // When the batch holds less than the line asks for, the stock tree is rebuilt with
                // that item selected before the message is shown.
                if (_houseItemStockInfo.StockNum < bill.DrugNum)
                {
                    //刷新树
                    RefreshTreeView(_houseItemStockInfo.GroupId, bill.ItemId);
                    FrmMessageBox.ShowDialog("物品【" + bill.ItemName + "】的对应批次库存不足！", "系统提示");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 保存退货单明细验证
        /// </summary>
        /// <returns></returns>
        private bool CheckBillDetailValidate()
        {
            // A null entry line fails without a message; only the focus moves.
            if (BillQueryInfo == null)
            {
                AddFocusOn();
                return false;
            }
            if (BillQueryInfo.ItemId == 0)
            {
                FrmMessageRemind.Show("请选择一种物品！", "系统提示");
                SetFocusOn();
                return false;
            }
            // Adds up StockNum over every listed batch. For example, batches of 5 and 4 allow at
            // most 9.
            double drugTotal = 0;
            foreach (var b in LstHuOUTStoresInfoQry)
            {
                drugTotal += b.StockNum;
            }
            if (BillQueryInfo.DrugNum > drugTotal)
            {
                FrmMessageRemind.Show("库存数量不够！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            if (BillQueryInfo.DrugNum <= 0)
            {
                FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            // Quantities of 100000000 or more are refused.
            if (BillQueryInfo.DrugNum >= 100000000)
            {
                FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 检查物品是否已经存在
        /// </summary>
        /// <param name="itemid"></param>
        /// <param name="inbatchid"></param>
        /// <returns></returns>
        private bool CheckItem(int itemid, int inbatchid)
        {
            // Any existing line with the same item and batch pair fails the check.
            foreach (var bill in LstBillInfoQuery)
            {
                if (itemid == bill.ItemId && inbatchid == bill.InBatchId)
                {
                    FrmMessageRemind.Show("单据中的物品不能有多条相同批次的记录！", "系统提示");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 重写父类
        /// </summary>
        protected override void SetBillQueryInfo(AlneDor.Client.Base.BaseControl.BsItemControl sender)
        {
            // Without stock data the selection is ignored.
            if (LstHouseItemStockInfo == null)
            {
                return;
            }
            // Collects every stocked batch of the picked item.
            List<uspHouseItemInfo> item = LstHouseItemStockInfo.FindAll(m => (m.ItemId == sender.SelectBsItemInfo.ID));
            //处理是否有此物品
            if (item == null || item.Count == 0)
            {
                FrmMessageRemind.Show("此物品已经没有库存！", "系统提示");
            }
            else
            {
                if (item.Count == 1)
                {
                    uspHouseItemInfo info = item.FirstOrDefault();
                    // With exactly one stocked batch the line is filled straight from it; with
                    // several, the tree is refreshed and expanded on the item so the user picks
                    // the batch. The repeat check pairs the item ID with that batch's InBatchId;
                    // passing 0 means a repeat only lifts a zero quantity to 1.
                    if (CheckRepeat(info.ItemId, info.InBatchId, 0) == false) return;
                    //清除BillQueryInfo数据源
                    BillQueryInfo = new THBillInfoQry();
                    //待出库批次Id
                    BillQueryInfo.InBatchId = info.InBatchId;
                    //待出批次批次号
                    BillQueryInfo.InBatchNo = info.InBatchNo;
                    //显示库存数量
                    BillQueryInfo.StockNum = info.StockNum;
                    //物品编码
                    BillQueryInfo.ItemCode = info.ItemCode;
                    //拼音码
                    BillQueryInfo.PNo = info.PNo;
                    //物品名称
                    BillQueryInfo.ItemName = info.ItemName;
                    //物品规格
                    BillQueryInfo.Spec = info.Spec;
                    //物品Id
                    BillQueryInfo.ItemId = info.ItemId;
                    //物品单位
                    BillQueryInfo.UnitId = info.UnitId;
                    BillQueryInfo.UnitName = info.UnitName;
                    //生产厂家
                    BillQueryInfo.ManufactureryName = info.ManuName;
                    BillQueryInfo.StockPrice = info.StockPrice;
                    BillQueryInfo.RetailPrice = info.RetailPrice;
                    // The list is deep-cloned before the add, as in LstBillInfoQueryAdd, so the
                    // property receives a new list object.
                    List<THBillInfoQry> lstInfo = this.LstBillInfoQuery.DeepClone() as List<THBillInfoQry>;
                    lstInfo.Add(BillQueryInfo);
                    //每次添加记录之前先将生成选择的清空，这是值发生了变化的提示
                    LstBillInfoQuery = null;
                    LstBillInfoQuery = lstInfo;
                    GetDataGridSummary();
                }
                else
                {
                    RefreshTreeView(sender.SelectBsItemInfo.GroupMainId, sender.SelectBsItemInfo.ID);
                }
            }
        }
        /// <summary>
        /// 刷新左边库存树状图
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="itemId"></param>
        private void RefreshTreeView(int groupId, int itemId)
        {
            // Without stock data or the group list, only an error message is shown and the tree is
            // left as it is.
            if (LstHouseItemStockInfo == null || _lstBsGroup == null)
            {
                FrmMessageBox.ShowDialog("获取基础数据失败！", "系统提示");
                return;
            }
            List<PropertyItemNode> lstTreeItems = new List<PropertyItemNode>();
            foreach (var item in _lstBsGroup)
            {
                // Each group becomes a bold blue top-level node whose ParentId is "G0".
                PropertyItemNode model = new PropertyItemNode()
                {
                    ID = item.ID,
                    ParentId = "G0",
                    Name = item.Name,
                    SetFontWeight = FontWeights.Bold,
                    SetForeground = Colors.Blue
                };
                // ForeachPropertyNode is given the node and its group ID. Groups that end up with
                // no children are left out of the tree.
                ForeachPropertyNode(model, item.ID);
                if (model.Children != null && model.Children.Count != 0)
                {
                    // Only the group matching groupId is expanded. Inside it, the first child with
                    // the given itemId is expanded and selected.
                    if (groupId == item.ID)
                    {
                        model.IsExpanded = true;
                        foreach (var child in model.Children)
                        {
                            if (child.ID == itemId)
                            {
                                child.IsExpanded = true;
                                child.IsSelected = true;
                                break;
                            }
                        }
                    }
                    lstTreeItems.Add(model);
                }
            }
            // The tree property is cleared and then set to the newly built list.
            LstTreeItems = null;
            LstTreeItems = lstTreeItems;
        }
    }
}
