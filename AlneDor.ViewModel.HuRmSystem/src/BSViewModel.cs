/*
 * Builds a loss bill (bill type 报损单, an outbound act) from batch stock held by the current house.
 * Choosing an item in SetBillQueryInfo creates the pending entry BillQueryInfo and loads that
 * item's batches into LstHuOUTStoresInfoQry. Pressing Enter on a batch row, or selecting one,
 * validates the pending entry and moves its quantity out of that batch into a new line of
 * LstBillInfoQuery. Any quantity the batch cannot cover stays pending for another batch. Bound
 * lists are set to null and back so views refresh, and both grid summaries are recomputed after
 * each change.
 */
namespace AlneDor.ViewModel.HuRmSystem
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Reporting.WinForms;
    using AlneDor.Client.Base;
    using AlneDor.Client.Base.BaseControl;
    using AlneDor.Config;
    using AlneDor.Config.Service;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
    using AlneDor.Model.EnumDefine;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Reports;

    public class BSViewModel : HuRmBillViewModel<HuLose, HuLoseDtl, BSBillInfoQry>
    {
        #region 属性

        /// <summary>
        /// Batches of the currently chosen item; StockNum is lowered in memory as lines are taken
        /// from it, and exhausted batches are removed.
        /// </summary>
        private List<HuOUTStoresInfoQry> _lstHuOUTStoresInfoQry;

        /// <summary>
        /// Holds the batch list only while LstHuOUTStoresInfoQry is set to null and back.
        /// </summary>
        private List<HuOUTStoresInfoQry> _lstHuOutTemp;

        /// <summary>
        /// Last loss reason entered; SetBillQueryInfo copies it into the next pending entry so the
        /// reason need not be retyped, and LoadBillQueryInfo clears it.
        /// </summary>
        private string _reason;

        private DataGridSummary _dataGridSummary = new DataGridSummary();

        /// <summary>
        /// Set only by DrugNum_Changed, so it shows the pending entry's totals rather than the
        /// bill's; the bill totals live in GridSummary.
        /// </summary>
        private double _totalRetail;

        private double _totalPrice;

        /// <summary>
        /// 零售总金额
        /// </summary>
        public double TotalRetail
        {
            get
            {
                return _totalRetail;
            }
            set
            {
                SetProperty<double>(ref _totalRetail, value);
            }
        }

        /// <summary>
        /// 进价总金额
        /// </summary>
        public double TotalPrice
        {
            get
            {
                return _totalPrice;
            }
            set
            {
                SetProperty<double>(ref _totalPrice, value);
            }
        }

        /// <summary>
        /// 报损原因回车事件
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> ReasonKeyDownCommand { get; private set; }

        /// <summary>
        /// 数量改变事件,用于计算零售金额和进价金额
        /// </summary>
        public ICommand DrugNumChangedEventCommand { get; private set; }

        /// <summary>
        /// 批次下拉框选择事件
        /// </summary>
        public ICommand ItemSelectEventCommand { get; private set; }

        /// <summary>
        /// DataGrid键盘回车事件
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DataGridKeyDownEventCommand { get; private set; }

        /// <summary>
        /// 科室出库物品数据集
        /// </summary>
        public List<HuOUTStoresInfoQry> LstHuOUTStoresInfoQry
        {
            get
            {
                return _lstHuOUTStoresInfoQry;
            }

            set
            {
                SetProperty<List<HuOUTStoresInfoQry>>(ref _lstHuOUTStoresInfoQry, value);
            }
        }

        /// <summary>
        /// 合计
        /// </summary>
        public DataGridSummary OutGridSummary
        {
            get
            {
                return _dataGridSummary;
            }
            set
            {
                SetProperty<DataGridSummary>(ref _dataGridSummary, value);
            }
        }
        #endregion
        #region 构造函数

        /// <summary>
        /// 报损单构造函数
        /// </summary>
        public BSViewModel()
        {
            BillType = EnumHuRmBillTypeCode.报损单;

            ActType = EnumHuActType.出库;

            IsOutBill = true;

            // The auto-audit flag is read once here, when the view model is built.
            IsAutoAudit = GetIsAutoAudit();
        }

        #endregion

        #region 重写父类方法

        protected override void WindowLoadData()
        {
            base.WindowLoadData();

            LoadMaxBillInfo();
        }

        protected override void InitCommand()
        {
            base.InitCommand();

            /**** 绑定数量改变事件,用于计算进价金额合计和零售金额合计  ****/
            DrugNumChangedEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((eventInfo) =>
            {
                this.DrugNum_Changed(eventInfo);
            });

            /**** 绑定物品选择事件  ****/
            ItemSelectEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((eventInfo) =>
            {
                this.ItemSelect(eventInfo);
            });

            /***** 绑定DataGrid快捷键事件   *****/
            this.DataGridKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((eventInfo) =>
            {
                this.DataGrid_KeyDown(eventInfo);
            });
        }

        #endregion

        #region 键盘事件方法

        /// <summary>
        /// DataGrid键盘下事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DataGrid_KeyDown(EventInformation<RoutedEventArgs> eventInfo)
        {
            // In view (查看) mode nothing is added; the prompt only shows once an item's batches have
            // been loaded, so an idle grid stays silent.
            if (FormStatus == ToolbarStatus.查看)
            {

                if (LstHuOUTStoresInfoQry != null)
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");

                return;
            }
            // Only Return is acted on; e.Handled is set only after validation passes, so other
            // keys and a failed check leave the grid's own handling in place.
            KeyEventArgs e = eventInfo.EventArgs as KeyEventArgs;
            if (e.Key == Key.Return)
            {

                // Checks the pending entry against the total stock of all listed batches before
                // any one batch is used.
                if (!CheckBillDetailValidate())
                {
                    return;
                }
                DataGrid dg = eventInfo.Sender as DataGrid;
                if (dg.SelectedItem != null)
                {


                    BSBillInfoQry BillInfoQry = new BSBillInfoQry();

                    HuOUTStoresInfoQry OutStoresInfoQry = dg.SelectedItem as HuOUTStoresInfoQry;

                    // A second line for the same item and batch is refused before anything
                    // changes.
                    if (!CheckItem(OutStoresInfoQry.ItemId, OutStoresInfoQry.ID))
                        return;

                    // The temp list receives the new line and is then assigned back through null,
                    // which updates the bound detail grid.
                    LstBillInfoQueryTemp = LstBillInfoQuery;
                    //科室出库表

                    if (OutStoresInfoQry.StockNum >= BillQueryInfo.DrugNum)
                    {

                        BillInfoQry.DrugNum = BillQueryInfo.DrugNum;

                        // Finds the batch by ID and lowers its stock in place, so the batch grid
                        // shows what is left.
                        for (int i = 0; i < LstHuOUTStoresInfoQry.Count; i++)
                        {
                            if (LstHuOUTStoresInfoQry[i].ID == OutStoresInfoQry.ID)
                            {
                                LstHuOUTStoresInfoQry[i].StockNum = LstHuOUTStoresInfoQry[i].StockNum - BillQueryInfo.DrugNum;
                                break;
                            }
                        }

                        BillQueryInfo.DrugNum = 0;

                        SetFocusOn();
                    }
                    else
                    {
                        // The shortfall stays in the pending entry, and the focus returns to the
                        // quantity so another batch can supply the rest.
                        BillQueryInfo.DrugNum = BillQueryInfo.DrugNum - OutStoresInfoQry.StockNum;


                        FrmMessageRemind.Show("此批次物品数量不够！\r\n可选择另一批次的物品补充！", "系统提示");

                        SetDrugNumFocusOn();

                        BillInfoQry.DrugNum = OutStoresInfoQry.StockNum;

                        // The exhausted batch is dropped, so it cannot be taken again and no
                        // longer counts toward the total stock in CheckBillDetailValidate.
                        LstHuOUTStoresInfoQry.Remove(dg.SelectedItem as HuOUTStoresInfoQry);

                    }
                    BillInfoQry.PNo = OutStoresInfoQry.PNo;

                    BillInfoQry.ItemId = OutStoresInfoQry.ItemId;

                    BillInfoQry.UnitId = OutStoresInfoQry.UnitId;

                    BillInfoQry.Reason = BillQueryInfo.Reason;

                    BillInfoQry.ItemName = OutStoresInfoQry.ItemName;

                    BillInfoQry.InBatchId = OutStoresInfoQry.ID;

                    BillInfoQry.UnitName = OutStoresInfoQry.UnitName;

                    BillInfoQry.Spec = OutStoresInfoQry.Spec;

                    BillInfoQry.StockPrice = OutStoresInfoQry.StockPrice;

                    BillInfoQry.RetailPrice = OutStoresInfoQry.RetailPrice;

                    // Line totals use the batch's own prices times the quantity actually taken;
                    // with StockPrice 2 and 4 taken, TotalPrice is 8.
                    BillInfoQry.TotalPrice = OutStoresInfoQry.StockPrice * BillInfoQry.DrugNum;
                    BillInfoQry.TotalRetail = OutStoresInfoQry.RetailPrice * BillInfoQry.DrugNum;
                    BillInfoQry.ItemCode = OutStoresInfoQry.ItemCode;

                    BillInfoQry.ManufactureryName = OutStoresInfoQry.ManufactureryName;

                    // Remembered so the next item chosen starts with the same reason.
                    _reason = BillQueryInfo.Reason;

                    LstBillInfoQueryTemp.Add(BillInfoQry);

                    // Setting null first makes each assignment a change of value, so bound views
                    // refresh even though the same object is put back.
                    LstBillInfoQuery = null;

                    LstBillInfoQuery = LstBillInfoQueryTemp;

                    _lstHuOutTemp = LstHuOUTStoresInfoQry;

                    LstHuOUTStoresInfoQry = null;

                    LstHuOUTStoresInfoQry = _lstHuOutTemp;

                    // Same refresh for the pending entry, whose DrugNum is now 0 or the remaining
                    // shortfall.
                    BSBillInfoQry detail = BillQueryInfo;
                    BillQueryInfo = null;
                    BillQueryInfo = detail;

                    // Both summaries are rebuilt because a line was added and batch stock changed.
                    GetDataGridSummary();
                    GetOutDataGridSummary();

                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// 批次下拉框选择事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void ItemSelect(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Runs the same steps as the Enter handler in DataGrid_KeyDown, started by choosing a
            // batch instead; a change to one of the two methods should be made in the other as
            // well.
            if (FormStatus == ToolbarStatus.查看)
            {

                if (LstHuOUTStoresInfoQry != null)
                    FrmMessageRemind.Show("请在新增或修改状态下进行此操作！", "系统提示");

                return;
            }

            if (!CheckBillDetailValidate())
            {
                return;
            }
            DataGrid dg = eventInfo.Sender as DataGrid;
            if (dg.SelectedItem != null)
            {


                BSBillInfoQry BillInfoQry = new BSBillInfoQry();

                HuOUTStoresInfoQry OutStoresInfoQry = dg.SelectedItem as HuOUTStoresInfoQry;

                if (!CheckItem(OutStoresInfoQry.ItemId, OutStoresInfoQry.ID))
                    return;

                LstBillInfoQueryTemp = LstBillInfoQuery;
                //科室出库表

                if (OutStoresInfoQry.StockNum >= BillQueryInfo.DrugNum)
                {
                    BillInfoQry.DrugNum = BillQueryInfo.DrugNum;

                    for (int i = 0; i < LstHuOUTStoresInfoQry.Count; i++)
                    {
                        if (LstHuOUTStoresInfoQry[i].ID == OutStoresInfoQry.ID)
                        {
                            LstHuOUTStoresInfoQry[i].StockNum = LstHuOUTStoresInfoQry[i].StockNum - BillQueryInfo.DrugNum;
                            break;
                        }
                    }

                    BillQueryInfo.DrugNum = 0;

                    SetFocusOn();
                }
                else
                {
                    BillQueryInfo.DrugNum = BillQueryInfo.DrugNum - OutStoresInfoQry.StockNum;


                    FrmMessageRemind.Show("此批次物品数量不够！\r\n可选择另一批次的物品补充！", "系统提示");

                    SetDrugNumFocusOn();

                    BillInfoQry.DrugNum = OutStoresInfoQry.StockNum;

                    // Removing the row changes the grid's selection; this method is driven by
                    // selection, so it can run again for whichever row is then selected.
                    LstHuOUTStoresInfoQry.Remove(dg.SelectedItem as HuOUTStoresInfoQry);




                }

                BillInfoQry.PNo = OutStoresInfoQry.PNo;

                BillInfoQry.ItemId = OutStoresInfoQry.ItemId;

                BillInfoQry.UnitId = OutStoresInfoQry.UnitId;

                BillInfoQry.Reason = BillQueryInfo.Reason;

                BillInfoQry.ItemName = OutStoresInfoQry.ItemName;

                BillInfoQry.InBatchId = OutStoresInfoQry.ID;

                BillInfoQry.UnitName = OutStoresInfoQry.UnitName;

                BillInfoQry.Spec = OutStoresInfoQry.Spec;

                BillInfoQry.StockPrice = OutStoresInfoQry.StockPrice;

                BillInfoQry.RetailPrice = OutStoresInfoQry.RetailPrice;

                BillInfoQry.TotalPrice = OutStoresInfoQry.StockPrice * BillInfoQry.DrugNum;
                BillInfoQry.TotalRetail = OutStoresInfoQry.RetailPrice * BillInfoQry.DrugNum;
                BillInfoQry.ItemCode = OutStoresInfoQry.ItemCode;

                BillInfoQry.ManufactureryName = OutStoresInfoQry.ManufactureryName;
                _reason = BillQueryInfo.Reason;
                LstBillInfoQueryTemp.Add(BillInfoQry);

                LstBillInfoQuery = null;

                LstBillInfoQuery = LstBillInfoQueryTemp;

                _lstHuOutTemp = LstHuOUTStoresInfoQry;

                LstHuOUTStoresInfoQry = null;

                LstHuOUTStoresInfoQry = _lstHuOutTemp;

                BSBillInfoQry detail = BillQueryInfo;
                BillQueryInfo = null;
                BillQueryInfo = detail;

                GetDataGridSummary();
                GetOutDataGridSummary();

            }
        }

        #endregion

        #region  计算方法

        /// <summary>
        /// DataGrid中的数量改变后触发的事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DrugNum_Changed(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Example: DrugNum 3 and RetailPrice 2.5 give a TotalRetail of 7.5; the pending totals
            // are copied to TotalPrice and TotalRetail for display.
            if (BillQueryInfo != null)
            {
                BillQueryInfo.TotalRetail = BillQueryInfo.DrugNum * BillQueryInfo.RetailPrice; //计算零售总额
                BillQueryInfo.TotalPrice = BillQueryInfo.DrugNum * BillQueryInfo.StockPrice;   //计算进价总额
                TotalPrice = BillQueryInfo.TotalPrice;             //计算单据列表进价总额
                TotalRetail = BillQueryInfo.TotalRetail;           //计算单据列表零售总额
            }
        }

        #endregion

        #region 检验单据中的数据是否合法

        /// <summary>
        /// 添加单据中的物品是否合法
        /// </summary>
        private bool CheckBillDetailValidate()
        {
            // With no pending entry the focus goes to the add control and no message is shown.
            if (BillQueryInfo == null)
            {
                AddFocusOn();
                return false;
            }
            // ItemId 0 means no item has been chosen yet.
            if (BillQueryInfo.ItemId == 0)
            {
                FrmMessageRemind.Show("请选择一种物品！", "系统提示");

                SetFocusOn();

                return false;
            }

            // Requests may span batches but not exceed their sum; with batches of 4 and 5, a
            // request of 9 passes and 10 is refused.
            double TotalStock = 0; //总出库数量

            //循环求出总出库数量
            foreach (HuOUTStoresInfoQry stockMain in LstHuOUTStoresInfoQry)
            {
                TotalStock += stockMain.StockNum;
            }

            // The stock check comes before the sign check; a zero or negative quantity passes it
            // and is caught by the next test.
            if (BillQueryInfo.DrugNum > TotalStock)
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
            // The upper bound is exclusive: 99999999 passes and 100000000 is refused.
            if (BillQueryInfo.DrugNum >= 100000000)
            {
                FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                SetDrugNumFocusOn();
                return false;
            }
            // A reason never typed is null (at a store with no earlier bill) and is refused too.
            if (string.IsNullOrEmpty(BillQueryInfo.Reason))
            {
                FrmMessageRemind.Show("“报损原因”为必填项！", "系统提示");
                SetReasonFocusOn();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加单据中的物品是否合法
        /// </summary>
        protected override bool CheckValidate()
        {
            // Checks every detail line and stops at the first failure; a line fails when it has
            // neither a positive ItemId nor a non-blank ItemCode.
            foreach (BSBillInfoQry detail in LstBillInfoQuery)
            {
                if (detail.ItemId <= 0 && string.IsNullOrWhiteSpace(detail.ItemCode))
                {
                    FrmMessageRemind.Show("请输入物品！", "系统提示");
                    return false;
                }
                if (detail.DrugNum <= 0)
                {
                    FrmMessageRemind.Show("数量必须大于零！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                // Whole numbers are tested on the printed value; 2.5 prints with a dot and is
                // refused.
                if (detail.DrugNum.ToString().Contains("."))
                {
                    FrmMessageRemind.Show("数量必须是整数！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
                if (detail.DrugNum >= 100000000)
                {
                    FrmMessageRemind.Show("数量必须小于一亿！", "系统提示");
                    SetDrugNumFocusOn();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 输入物品信息时检查物品是否重复(只允许相同的物品同一物品名下只允许一个产地一个批次）
        /// </summary>
        /// <param name="itemid"></param>
        /// <param name="inbatchid"></param>
        /// <returns></returns>
        private bool CheckItem(int itemid, int inbatchid)
        {
            // Only the pair of item and batch counts as a duplicate, so the same item may appear
            // again from another batch.
            foreach (var item in LstBillInfoQuery)
            {
                if (itemid == item.ItemId && inbatchid == item.InBatchId)
                {
                    FrmMessageRemind.Show("单据中的物品不能有多条相同批次的记录！", "系统提示");

                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 出库表数据集带出的合计部分
        /// </summary>
        private void GetOutDataGridSummary()
        {
            // Totals of the batch grid are summed from each batch row's TotalPrice and
            // TotalRetail; a null or empty list gives zero rows and zero totals.
            DataGridSummary dgs = new DataGridSummary();

            if (LstHuOUTStoresInfoQry == null || LstHuOUTStoresInfoQry.Count == 0)
            {
                dgs.RetailTotal = 0;

                dgs.StockTotal = 0;

                dgs.Rows = 0;
            }
            else
            {
                dgs.Rows = LstHuOUTStoresInfoQry.Count();

                dgs.StockTotal = LstHuOUTStoresInfoQry.Sum(m => m.TotalPrice);

                dgs.RetailTotal = LstHuOUTStoresInfoQry.Sum(m => m.TotalRetail);

            }

            // Set through null so the summary binding refreshes.
            OutGridSummary = null;
            OutGridSummary = dgs;
        }

        /// <summary>
        /// 报损单明细数据集带出的合计部分
        /// </summary>
        private void GetDataGridSummary()
        {
            // Same totals for the bill lines; RetailTotal sums TotalRetail and StockTotal sums
            // TotalPrice.
            DataGridSummary dgs = new DataGridSummary();

            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                dgs.RetailTotal = 0;

                dgs.StockTotal = 0;

                dgs.Rows = 0;
            }
            else
            {

                dgs.Rows = LstBillInfoQuery.Count();
                //零售总金额
                dgs.RetailTotal = LstBillInfoQuery.Sum(m => m.TotalRetail);
                //成本总金额
                dgs.StockTotal = LstBillInfoQuery.Sum(m => m.TotalPrice);
            }

            GridSummary = null;
            GridSummary = dgs;
        }

        #endregion

        #region  根据单号获得一个完整的报损单

        protected override void LoadBillQueryInfo()
        {
            // Replaces the detail lines with those saved for BillID, and clears the remembered
            // reason so the next item starts blank.
            LstBillInfoQuery = HuRmBillQuery.GetBSBillInfoQry(BillID);

            _reason = string.Empty;

            GetDataGridSummary();

            SetFocusOn();

        }

        #endregion

        #region 打印并预览报损单

        /// <summary>
        /// 打印预览报损单
        /// </summary>
        protected override void Print()
        {
            base.Print();
            PrintBS(BillID, true);
        }
        /// <summary>
        /// Static, so a bill can be printed by ID without this view model; isPreView picks a
        /// preview window over direct printing of the HuLose report.
        /// </summary>
        public static void PrintBS(int Billid, bool isPreView)
        {
            List<ReportParameter> parameters = new List<ReportParameter>();
            // The report receives the location name from the user profile as ClinicName.
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            List<RptBSBillInfoQry> billInfo = HuRmBillQuery.GetRptBSBillInfoQry(Billid);
            if (isPreView)
            {
                ReportHelper.PrintPreview("HuLose", billInfo, parameters);
            }
            else
            {
                ReportHelper.Print("HuLose", billInfo, parameters);
            }
        }

        #endregion

        #region 从账单InfoQuery脱离出来
        /// <summary>
        /// 账单详细信息
        /// </summary>
        protected override void SetBillQueryInfo(BsItemControl sender)
        {
            // Builds a fresh pending entry from the chosen item using its stock-side prices and
            // the remembered reason; its DrugNum keeps its default until the user enters one.
            BSBillInfoQry BQ = new BSBillInfoQry();

            BQ.ItemName = sender.SelectBsItemInfo.Name;

            BQ.ItemCode = sender.SelectBsItemInfo.Code;

            BQ.Spec = sender.SelectBsItemInfo.Spec;

            BQ.ItemId = sender.SelectBsItemInfo.ID;

            BQ.UnitId = sender.SelectBsItemInfo.UnitDiagId;

            BQ.UnitName = sender.SelectBsItemInfo.UnitDiagName;

            BQ.StockPrice = sender.SelectBsItemInfo.StockPriceKc;

            BQ.RetailPrice = sender.SelectBsItemInfo.RetailPriceKc;

            BQ.Reason = _reason;

            BillQueryInfo = BQ;

            // Reloads batches for this item from the store, replacing the list and any in-memory
            // stock reductions made for the previous item.
            SetLstHuOUTStoresInfoQry(sender.SelectBsItemInfo.ID);

        }

        /// <summary>
        /// Assigned by the view; the getter is private, so only this class can invoke it.
        /// </summary>
        private Action _setReasonFocus;
        /// <summary>
        /// 设置报损原因Action
        /// </summary>
        public Action SetReasonFocus
        {
            private get { return _setReasonFocus; }
            set { _setReasonFocus = value; }
        }

        private void SetReasonFocusOn()
        {
            // With no action assigned, asking for focus on the reason does nothing.
            if (SetReasonFocus != null)
            {
                SetReasonFocus();
            }
        }
        /// <summary>
        /// 设置科室出货表Id集合
        /// </summary>
        public void SetLstHuOUTStoresInfoQry(int ItemId)
        {
            // Queries the batches of one item in the current house and rebuilds the batch summary.
            LstHuOUTStoresInfoQry = HuRmBillQuery.GetHuOUTStoresInfoQry(HoueseID, ItemId);

            GetOutDataGridSummary();
        }

        #endregion

        #region 初始化账单信息

        /// <summary>
        /// 初始化账单信息
        /// </summary>
        protected override void InitialBillInfo()
        {
            // Starts a new bill header with the server time, current user and house, plus empty
            // lists and a blank pending entry; both summaries are then reset to zero.
            HuLose BillMain = new HuLose();

            BillMain.OperTime = ServerTime;

            BillMain.OperId = UserID;

            BillMain.HouseId = HoueseID;

            BillMainInfo = BillMain;

            LstBillInfoQuery = new List<BSBillInfoQry>();

            LstBillInfoQueryTemp = new List<BSBillInfoQry>();

            LstHuOUTStoresInfoQry = new List<HuOUTStoresInfoQry>();

            BillQueryInfo = new BSBillInfoQry();

            GetDataGridSummary();

            GetOutDataGridSummary();

        }

        #endregion

    }
}
