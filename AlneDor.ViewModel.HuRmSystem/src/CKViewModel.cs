/*
 * Backs an outbound stock bill screen: it keeps a bill header (`HuOut`) in `BillMainInfo` and a
 * list of per-batch lines (`CKBillInfoQry`) in `LstBillInfoQuery`. Lines come from three sources:
 * items picked in the stock tree, 13-digit barcodes, and requisition lines received through
 * `FQViewModel`'s event aggregator. Most edits build a deep copy of the line list, change it, and
 * swap it back in. `GetDataGridSummary` then recomputes each line's totals and the grid summary.
 * When an item has one stock batch, its line is added directly; when it has several, an import
 * splits the quantity across batches, and a manual pick opens the tree at that item so a batch can
 * be chosen. `CheckValidate` checks every line against `LstHouseItemStockInfo` by item and batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.Model.EnumDefine;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// CK出库视图模型
    /// </summary>
    public class CKViewModel : HuRmBillViewModel<HuOut, HuOutDtl, CKBillInfoQry>
    {
        /// <summary>
        /// 申请编号
        /// </summary>
        private string _applyNo;
        /// <summary>
        /// Shows the bill number of the requisition linked to the current header. `GetApplyNo`
        /// keeps it in step with `BillMainInfo.ApplyId` and sets it to empty when that id is 0.
        /// </summary>
        public string ApplyNo
        {
            get { return _applyNo; }
            set { SetProperty(ref _applyNo, value); }
        }

        /// <summary>
        /// `GetList` sets this to 1 when an imported item has no stock in this house. Nothing in
        /// this class sets it back to 0, so once set it stays 1 for the life of the instance.
        /// </summary>
        public int IdentificationStateId = 0;

        /// <summary>
        /// 门诊处方单的内部单据信息
        /// </summary>
        private IList<FQBillInfoQry> _lstFQBillInfoQry;

        /// <summary>
        /// 领药申请表对象
        /// </summary>
        private RmAppDrug _rmAppDrug;

        /// <summary>
        /// 物品库存临时信息
        /// </summary>
        private uspHouseItemInfo _houseItemStockInfo;

        /// <summary>
        /// 【出库】所有部门都不能导出执行单
        /// </summary>
        private bool _canExport;
        /// <summary>
        /// 是否可以导出执行单
        /// </summary>
        public bool CanExport
        {
            get { return _canExport; }
            set
            {
                SetProperty(ref _canExport, value);
            }
        }

        protected override string RightScreen { get { return "物品出库"; } }

        /// <summary>
        /// 是否可以修改
        /// </summary>
        public bool IsCanModify
        {
            get
            {
                // Editing is allowed only when the current user holds the 编辑 right on the 物品出库
                // screen of the 库存管理 module. Every other case returns false.
                if (!base.IsCanAccessThisModule("库存管理", "物品出库", "编辑"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 自己的事件聚合器
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(CKViewModel));

        /// <summary>
        /// 条码获取
        /// </summary>
        public ICommand GetItemByBarCodeCommand { get; private set; }

        /// <summary>
        /// 导入领药申请命令
        /// </summary>
        public ICommand ImportCommand { get; private set; }

        /// <summary>
        /// 物品查询统计
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        public DataGridSummary OutGridSummary
        {
            get { return _dataGridSummary; }
            private set
            {
                this.SetProperty(ref _dataGridSummary, value);
            }
        }

        /// <summary>
        /// 聚焦库位
        /// </summary>
        private Action _setLocationFocus;
        /// <summary>
        /// 聚焦库位
        /// </summary>
        public Action SetLocationFocus
        {
            // The callback is assigned from outside, but the getter is private, so only
            // `LocationFocus` in this class ever reads and invokes it.
            private get { return _setLocationFocus; }
            set { _setLocationFocus = value; }
        }

        /// <summary>
        /// 构造函数 
        /// </summary>
        public CKViewModel()
        {
            // Marks the bill as an outbound CK bill before anything else runs, so the base class
            // methods called later see the right bill type and direction.
            this.BillType = EnumHuRmBillTypeCode.CK;
            this.ActType = EnumHuActType.Out;
            this.IsOutBill = true;

            // The constructor sets this to false, and no code in this class sets it to true.
            CanExport = false;
            IsAutoAudit = GetIsAutoAudit();

            // The barcode command passes its command parameter straight to `GetItemByBarCode`,
            // which acts only when that parameter is a string. The import command ignores its
            // parameter.
            GetItemByBarCodeCommand = new ViewModelCommand(p => this.GetItemByBarCode(p));
            ImportCommand = new ViewModelCommand(parameter => this.PublishInit());

            // Subscribing in the constructor means requisition data published through
            // `FQViewModel`'s aggregator reaches this instance from the moment it is created.
            SubscribeInit();            

            LstBsLocation = GetBsLocation();
        }


        /// <summary>
        /// 设置聚焦库位
        /// </summary>
        private void LocationFocus()
        {
            // Does nothing while no focus callback has been assigned, so validation can run
            // without a view attached.
            if (SetLocationFocus != null)
            {
                SetLocationFocus();
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        protected override void WindowLoadData()
        {
            base.WindowLoadData();
            this.LoadMaxBillInfo();
        }

        /// <summary>
        ///  加载单据信息
        /// </summary>
        protected override void LoadBillInfo()
        {
            base.LoadBillInfo();
            // `ApplyNo` is not stored on the header itself, so it must be looked up again after
            // every reload; otherwise a previous bill's requisition number would stay on screen.
            this.GetApplyNo();
        }

        /// <summary>
        /// 事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            // Uses the aggregator registered under `FQViewModel`'s type, so only payloads
            // published on that channel arrive here. The payload pairs the requisition header with
            // its lines.
            IEventAggregator fqEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FQViewModel));
            fqEventAggregator.Subscribe<KeyValuePair<RmAppDrug, List<FQBillInfoQry>>>(this, (keyvaluelstQry) =>
            {
                this._lstFQBillInfoQry = keyvaluelstQry.Value;
                this._rmAppDrug = keyvaluelstQry.Key;
                // Both fields are written before `GetList` runs because it reads the requisition
                // header for the bill header and the line list for the items to import.
                this.GetList();
            });
        }

        /// <summary>
        /// 查询单据列表
        /// </summary>
        protected override void SearchBillListExecute()
        {
            // Index 0 lists bills from the last 7 days and index 1 those from the last month. Any
            // other index leaves `QueryBillInfo` as it was and only rebuilds the tree and
            // reselects.
            if (SelectIndex == 0)
            {
                this.QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0,this.HoueseID), DateTime.Now.AddDays(-7), DateTime.Now, 2);
            }
            if (SelectIndex == 1)
            {
                this.QueryBillInfo = HuRmBillQuery.SearchBillList(new KeyValuePair<int, int>(0, this.HoueseID), DateTime.Now.AddMonths(-1), DateTime.Now, 2);
            }
            this.BuildTreeView();
            // Selects the first bill found. When the list is empty, null is passed, and
            // `SelectionChangedQueryExecute` then falls back to `LoadMaxBillInfo`.
            this.SelectionChangedQueryExecute(this.QueryBillInfo.FirstOrDefault());
        }

        /// <summary>
        /// 选择单据编号queryId
        /// </summary>
        /// <param name="parmeter"></param>
        public override void SelectionChangedQueryExecute(object parmeter)
        {            
            // Only a `BillInfoBase` loads a bill. Null resets the screen, and any other object
            // type is ignored.
            if (parmeter is BillInfoBase)
            {
                BillInfoBase selectChangeQ = parmeter as BillInfoBase;
                // The header is found by matching `BillNo` against the trimmed `BillId` of the
                // selected entry, and the first match is taken.
                this.BillMainInfo = DBClientService.GetList<HuOut>("BillNo =@0", new object[] { selectChangeQ.BillId.Trim() }).FirstOrDefault();
                // `BillID` is set before the status update below because `SetControlStatus` uses a
                // zero `BillID` to disable the edit and audit buttons.
                this.BillID = this.BillMainInfo.ID;
                this.GetApplyNo();

                // Lines are loaded by the header's database id, not by the bill number used in the
                // lookup above.
                this.LstBillInfoQuery = HuRmBillQuery.GetCKBillInfoQry(this.BillMainInfo.ID);
                this.SetControlStatus(ToolbarStatus.HaveSelectQueryId);
                this.GetDataGridSummary();
                this.SetFocusOn();
            }
            else
            {
                // 还原为新建时状态
                if (parmeter == null)
                {
                    this.LoadMaxBillInfo();
                }                
            }
        }

        /// <summary>
        /// 获取申请单号
        /// </summary>
        private void GetApplyNo()
        {
            // With no header there is nothing to look up, and `ApplyNo` keeps its previous value.
            if (BillMainInfo == null)
                return;
            // An `ApplyId` of 0 means no requisition is linked. Any other value is read as the id
            // of a `RmAppDrug` record whose `BillNo` is displayed.
            if (BillMainInfo.ApplyId != 0)
            {
                RmAppDrug rmAppDrug = DBClientService.GetModelByID<RmAppDrug>(BillMainInfo.ApplyId);
                this.ApplyNo = rmAppDrug.BillNo;
            }
            else
            {
                this.ApplyNo = string.Empty;
            }
        }

        /// <summary>
        /// 检查工具栏状态
        /// </summary>
        /// <param name="toolBarStatus">状态</param>
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            base.SetControlStatus(toolBarStatus);

            // A `BillID` of 0 means the bill has not been stored yet. The base status is kept, but
            // delete, modify, audit and cancel-audit are switched off because there is no stored
            // record for them to act on.
            if (this.BillID == 0)
            {
                this.ButtonEnabled.Delete = false;
                this.ButtonEnabled.Modify = false;
                this.ButtonEnabled.Audit = false;
                this.ButtonEnabled.CancelAudit = false;
            }
        }

        /// <summary> 
        /// 获取从外部导入的信息
        /// </summary>
        private void GetList()
        {
            // Import is skipped entirely when the base class refuses outside edits, so neither the
            // header nor the lines change.
            if (RefusedOutsideEditing())
                return;
            HuOut hu = new HuOut();
            hu = this.BillMainInfo;

            // Only when a requisition came with the payload are its operator, time and id copied
            // onto the header. The id then lets `GetApplyNo` show the requisition number.
            if (_rmAppDrug != null)
            {
                hu.YFOperId = _rmAppDrug.OperId;
                hu.YFOperTime = _rmAppDrug.OperTime;
                hu.ApplyId = _rmAppDrug.ID; 
            }
            // Setting null first makes the following assignment a change from null, so the same
            // header object is assigned as a new value.
            BillMainInfo = null;
            BillMainInfo = hu;
            this.GetApplyNo();
            List<uspHouseItemInfo> lstTemp = new List<uspHouseItemInfo>();

            //复制一份现有LstBillInfoQuery单据列表
            List<CKBillInfoQry> temp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;

            // Without a stock list no line can be matched to a batch, so the import stops here.
            // The header changes made above are kept.
            if (LstHouseItemStockInfo == null) return;
            string error = "";
            // Each requisition line is matched to every stock batch of the same item. Missing
            // items are gathered into one message instead of stopping the loop.
            foreach (FQBillInfoQry apply in _lstFQBillInfoQry)
            {
                //查询当前库存是否有此物品
                var ItemsSummary = LstHouseItemStockInfo.Where(m => m.ItemId == apply.ItemId);
                if (ItemsSummary == null) continue;
                lstTemp = ItemsSummary.ToList();

                // An item with no batch in stock is named in the error text, marks
                // `IdentificationStateId`, and adds no line.
                if (lstTemp == null || lstTemp.Count == 0)
                {
                    error += "【" + apply.ItemName + "】";
                    // Once set to 1 by any missing item in an import, this value stays 1.
                    this.IdentificationStateId = 1;
                    continue;
                }

                //只有一个批次
                if (lstTemp.Count == 1)
                {
                    // With exactly one batch, the whole requisition quantity goes to that batch.
                    // Here it is not compared with `StockNum`; `CheckValidate` does that later.
                    var item = lstTemp.FirstOrDefault();

                    //批次存在相同的物品则继续累加
                    CKBillInfoQry sameBatchLine = temp.Find(m => m.ItemId == item.ItemId && m.InBatchId == item.InBatchId);
                    // A new line is created only when the copy has no line for this item and
                    // batch. Otherwise the requisition quantity is added to the existing line, so
                    // repeated imports accumulate.
                    if (sameBatchLine == null)
                    {
                        BillQueryInfo = new CKBillInfoQry();

                        BillQueryInfo.InBatchId = item.InBatchId;
                        BillQueryInfo.InBatchNo = item.InBatchNo;
                        BillQueryInfo.ItemCode = item.ItemCode;
                        BillQueryInfo.PNo = item.PNo;
                        BillQueryInfo.ItemName = item.ItemName;

                        BillQueryInfo.LimitDate = item.Date;
                        BillQueryInfo.Spec = item.Spec;
                        BillQueryInfo.DrugNum = apply.DrugNum;
                        BillQueryInfo.ItemId = item.ItemId;
                        BillQueryInfo.UnitId = item.UnitId;
                        BillQueryInfo.UnitName = item.UnitName;
                        BillQueryInfo.StockNum = item.StockNum;
                        BillQueryInfo.StockPrice = item.StockPrice;
                        BillQueryInfo.RetailPrice = item.RetailPrice;
                        temp.Add(BillQueryInfo);
                    }
                    else
                    {
                        sameBatchLine.DrugNum += apply.DrugNum;
                    }

                }
                else
                {
                    // Several batches: `AddWhenImportMultipleBatches` spreads the quantity over
                    // them in the order they appear in the stock list.
                    AddWhenImportMultipleBatches(apply, lstTemp, temp);
                }
            }
            // One message lists every item that had no stock, for example 物品【A】【B】没有库存！
            if (!string.IsNullOrEmpty(error))
            {
                AlneDor.Toolkit.MessageBox.Show("物品" + error + "没有库存！");
            }

            // The edited copy replaces the bound list only after all requisition lines are
            // processed, so a failure partway through leaves the list unchanged.
            LstBillInfoQuery = null;
            LstBillInfoQuery = temp;
            GetDataGridSummary();
        }

        /// <summary>
        /// 汇总
        /// </summary>
        public override void GetDataGridSummary()
        {
            // A fresh summary object is built on every call. An empty or null line list yields
            // zero rows and zero totals.
            DataGridSummary summary = new DataGridSummary();
            if (LstBillInfoQuery == null || LstBillInfoQuery.Count == 0)
            {
                summary.RetailTotal = 0;
                summary.StockTotal = 0;
                summary.Rows = 0;

            }
            else
            {
                // Line totals are recomputed here before summing. For example, `DrugNum` 3 with
                // `StockPrice` 2.5 and `RetailPrice` 4 gives `TotalPrice` 7.5 and `TotalRetail`
                // 12.
                LstBillInfoQuery.ForEach(m => { m.TotalPrice = m.DrugNum * m.StockPrice; m.TotalRetail = m.DrugNum * m.RetailPrice; });
                summary.Rows = LstBillInfoQuery.Count();
                summary.StockTotal = LstBillInfoQuery.Sum(m => m.TotalPrice);
                summary.RetailTotal = LstBillInfoQuery.Sum(m => m.TotalRetail);
            }
            // The result goes to `GridSummary` from the base class; it is set to null first so the
            // same assignment pattern as the line list applies.
            GridSummary = null;
            GridSummary = summary;
        }

        /// <summary>
        /// 导入处方信息时按批次读取
        /// </summary>
        /// <param name="apply">申请列表</param>
        /// <param name="items">物品列表</param>
        /// <param name="temp">自身出库列表</param>
        private void AddWhenImportMultipleBatches(FQBillInfoQry apply, List<uspHouseItemInfo> items, List<CKBillInfoQry> temp)
        {
            // `Num` is the part of the requisition quantity still to be placed; `value` is the
            // amount placed on the current batch.
            double Num = apply.DrugNum;//处方的物品数量
            double value = 0;//库存中每个批次的数量
            double OutNum = 0;//单据中该物品的总量
            // `OutNum` totals what the bill already holds for this item across all its batches, so
            // earlier lines count against the available stock.
            var currentOut = temp.Where(m => m.ItemId == apply.ItemId).ToList();
            if (currentOut != null && currentOut.Count > 0)
            {
                OutNum = currentOut.Sum(m => m.DrugNum);
            }
            var itemNum = items.Sum(m => m.StockNum);//物品的总量
            // `diff` is the stock left after the bill's existing quantity and this requisition.
            // Example: batches of 10 and 5, 3 already on the bill, 8 requested gives 15 - 3 - 8 =
            // 4.
            double diff = itemNum - OutNum - apply.DrugNum;
            //库存总量大于单据物品量与处方量之和
            if (diff > 0)
            {
                // Enough stock: batches are filled in list order, each up to its `StockNum`, until
                // `Num` reaches 0.
                foreach (uspHouseItemInfo item in items)
                {
                    if (Num == 0)
                    {
                        break;
                    }
                    CKBillInfoQry m = temp.Find(q => q.ItemId == item.ItemId && q.InBatchId == item.InBatchId);
                    if (m != null)
                    {
                        // An existing line is topped up only to its batch stock. Continuing the
                        // example, a line of 3 on the batch of 10 takes 7, leaving `Num` at 1.
                        if (m.DrugNum < item.StockNum)
                        {
                            if (Num >= item.StockNum - m.DrugNum)
                            {
                                value = item.StockNum - m.DrugNum;
                            }
                            else
                            {
                                value = Num;
                            }
                            m.DrugNum += value;
                            Num -= value;
                        }
                        else
                        {
                            // A batch whose line already holds its full stock is skipped, and the
                            // remainder moves on to the next batch.
                            continue;
                        }
                    }
                    else
                    {
                        // A batch with no line yet gets a new line of at most its `StockNum`. In
                        // the example, the batch of 5 gets a line of 1, and `Num` becomes 0.
                        if (Num >= item.StockNum)
                        {
                            value = item.StockNum;
                        }
                        else
                        {
                            value = Num;
                        }
                        BillQueryInfo = new CKBillInfoQry();
                        BillQueryInfo.PNo = item.PNo;
                        BillQueryInfo.ItemId = item.ItemId;
                        BillQueryInfo.UnitId = item.UnitId;
                        BillQueryInfo.ItemName = item.ItemName;
                        BillQueryInfo.InBatchId = item.InBatchId;
                        BillQueryInfo.InBatchNo = item.InBatchNo;
                        BillQueryInfo.DrugNum = value;
                        BillQueryInfo.UnitName = item.UnitName;
                        BillQueryInfo.Spec = item.Spec;
                        BillQueryInfo.StockPrice = item.StockPrice;
                        BillQueryInfo.RetailPrice = item.RetailPrice;
                        BillQueryInfo.ItemCode = item.ItemCode;
                        BillQueryInfo.LimitDate = item.Date;
                        BillQueryInfo.StockNum = item.StockNum;
                        temp.Add(BillQueryInfo);
                        Num -= value;
                    }
                }
            }
            //库存总量不足
            else
            {
                // Stock not above demand (`diff` ≤ 0): `flag` marks the first batch in the list,
                // which takes the shortfall on top of its own stock.
                bool flag = true;
                for (int i = 0; i < items.Count; i++)
                {
                    // Lines are matched per item and batch, so a batch already on the bill is
                    // updated in place instead of duplicated.
                    CKBillInfoQry m = temp.Find(q => q.ItemId == items[i].ItemId && q.InBatchId == items[i].InBatchId);
                    if (m == null)
                    {
                        BillQueryInfo = new CKBillInfoQry();
                        BillQueryInfo.PNo = items[i].PNo;
                        BillQueryInfo.ItemId = items[i].ItemId;
                        BillQueryInfo.UnitId = items[i].UnitId;
                        BillQueryInfo.ItemName = items[i].ItemName;
                        BillQueryInfo.InBatchId = items[i].InBatchId;
                        BillQueryInfo.InBatchNo = items[i].InBatchNo;
                        BillQueryInfo.UnitName = items[i].UnitName;
                        BillQueryInfo.Spec = items[i].Spec;
                        BillQueryInfo.StockPrice = items[i].StockPrice;
                        BillQueryInfo.RetailPrice = items[i].RetailPrice;
                        BillQueryInfo.ItemCode = items[i].ItemCode;
                        BillQueryInfo.LimitDate = items[i].Date;
                        BillQueryInfo.StockNum = items[i].StockNum;
                        if (flag)
                        {
                            // Because `diff` is 0 or negative, this is stock plus shortfall.
                            // Example: batches of 10 and 5, empty bill, 20 requested gives `diff`
                            // -5, so the first line is 15 and the second is 5, totaling 20;
                            // `CheckValidate` then reports the 15 as exceeding the batch of 10.
                            BillQueryInfo.DrugNum = items[i].StockNum - diff;
                            flag = false;
                            temp.Add(BillQueryInfo);
                        }
                        else
                        {
                            BillQueryInfo.DrugNum = items[i].StockNum;
                            temp.Add(BillQueryInfo);
                        }
                    }
                    else
                    {
                        if (flag)
                        {
                            // For an existing first-batch line, the shortfall is added to its
                            // current quantity when that already exceeds stock, or otherwise to
                            // the batch stock.
                            if (m.DrugNum > m.StockNum)
                            {
                                m.DrugNum = m.DrugNum - diff;
                            }
                            else
                            {
                                m.DrugNum = m.StockNum - diff;
                            }
                            flag = false;
                        }
                        else
                            m.DrugNum = m.StockNum;
                    }
                }
            }
        }

        /// <summary>
        /// 单据查询
        /// </summary>
        protected override void LoadBillQueryInfo()
        {
            //查询单据列表
            this.LstBillInfoQuery = HuRmBillQuery.GetCKBillInfoQry(this.BillID);
            // The summary is recomputed right after the reload, so totals always describe the
            // lines just read for `BillID`.
            this.GetDataGridSummary();
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            // The print action always opens a preview, because it passes true for `isPreView` to
            // `PrintCK`.
            base.Print();

            //打印
            PrintCK(this.BillID, true);
        }

        /// <summary>
        /// 检查是否重复
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="inBatchId">入库批次</param>
        /// <param name="DistinguishId">区分领退标识 0：领退；1：退药申请；</param>
        /// <returns>是否重复</returns>
        private bool CheckRepeat(int id, int inBatchId, int DistinguishId = 0)
        {
            // Returns true when no line has this item and batch, meaning a new line may be added,
            // and false when such a line already exists. Callers read false as "add one to the
            // existing line".
            List<CKBillInfoQry> repeatItem = LstBillInfoQuery.Where(m => m.ItemId == id && m.InBatchId == inBatchId).ToList();
            if (repeatItem.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 选择物品后设置单据明细
        /// </summary>
        /// <param name="sender">指定物品界面</param>
        protected override void SetBillQueryInfo(BsItemControl sender)
        {
            // With no stock list loaded, picking an item has no effect.
            if (LstHouseItemStockInfo == null)
                return;
            // All stock batches of the picked item are collected; their count decides between
            // adding directly and choosing a batch in the tree.
            var stock = LstHouseItemStockInfo.FindAll(m => m.ItemId == sender.SelectBsItemInfo.ID);
            if (stock == null || stock.Count == 0)
            {
                FrmMessageRemind.Show("此物品已经没有库存！", "系统提示");
                return;
            }
            //只有一个批次
            if (stock.Count == 1)
            {
                uspHouseItemInfo item = stock.FirstOrDefault();
                List<CKBillInfoQry> lstTemp;
                // A new line copies the batch's details and stock from the stock record. Its
                // quantity is not set here.
                if (CheckRepeat(item.ItemId, item.InBatchId))
                {
                    BillQueryInfo = new CKBillInfoQry();

                    BillQueryInfo.InBatchId = item.InBatchId;
                    BillQueryInfo.InBatchNo = item.InBatchNo;
                    BillQueryInfo.ItemCode = item.ItemCode;
                    BillQueryInfo.PNo = item.PNo;
                    BillQueryInfo.ItemName = item.ItemName;
                    BillQueryInfo.LimitDate = item.Date;
                    BillQueryInfo.Spec = item.Spec;
                    BillQueryInfo.ItemId = item.ItemId;
                    BillQueryInfo.UnitId = item.UnitId;
                    BillQueryInfo.UnitName = item.UnitName;
                    BillQueryInfo.StockNum = item.StockNum;
                    BillQueryInfo.StockPrice = item.StockPrice;
                    BillQueryInfo.RetailPrice = item.RetailPrice;

                    lstTemp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
                    lstTemp.Add(BillQueryInfo);
                }
                else
                {
                    foreach (CKBillInfoQry m in LstBillInfoQuery)
                    {
                        if (m.ItemId == item.ItemId && m.InBatchId == item.InBatchId)
                        {
                            // An existing line for this batch gains 1 per pick. The change is made
                            // on the bound list, and a copy is then taken to rebind.
                            m.DrugNum += 1;
                            break;
                        }
                    }
                    lstTemp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
                }

                // The list is replaced through null and then the copy, the same rebind pattern
                // used after every line change in this class.
                LstBillInfoQuery = null;
                LstBillInfoQuery = lstTemp;
                GetDataGridSummary();
            }
            else
            {
                // More than one batch: no line is added. The tree is rebuilt with the item
                // selected so the user picks a batch.
                RefreshTreeView(sender.SelectBsItemInfo.GroupMainId, sender.SelectBsItemInfo.ID);
            }
        }

        /// <summary>
        /// 从列表中删除行
        /// </summary>
        /// <param name="parameter"></param>
        public override void SelectDel(object parameter)
        {
            // Only the first selected cell's row is removed, so removing several rows takes one
            // call per row.
            DataGrid dataGrid = parameter as DataGrid;
            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                //删除选中行
                CKBillInfoQry rowItem = dataGrid.SelectedCells[0].Item as CKBillInfoQry;
                if (rowItem != null)
                {
                    LstBillInfoQuery.Remove(rowItem);
                    // Rebinding to a deep copy after the removal replaces the bound list, so the
                    // grid shows the list without the removed row.
                    LstBillInfoQuery = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
                    GetDataGridSummary();
                }
            }
        }

        /// <summary>
        /// 验证数据是否合格
        /// </summary>
        protected override bool CheckValidate()
        {
            // Checks stop at the first failure, and each one shows its own message. Header checks
            // come before line checks.
            if (this.BillMainInfo == null)
            {
                FrmMessageRemind.Show("请选择单据！", "系统提示");
                return false;
            }
            // A `RoomId` of 0 counts as no department chosen, and focus is moved to the location
            // picker if a callback is set.
            if (BillMainInfo.RoomId == 0)
            {
                FrmMessageRemind.Show("请选择部门！", "系统提示");
                LocationFocus();
                return false;
            }

            // Every line must name an item, have a quantity above zero, match a batch in stock,
            // and not exceed that batch's `StockNum`.
            foreach (var bill in LstBillInfoQuery)
            {
                // A line fails only when it has neither an item id above zero nor a non-blank item
                // code.
                if (bill.ItemId <= 0 && String.IsNullOrWhiteSpace(bill.ItemCode))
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

                // The matched stock record is kept in `_houseItemStockInfo` after the loop,
                // holding the last line checked.
                _houseItemStockInfo = LstHouseItemStockInfo.Find(m => m.ItemId == bill.ItemId && m.InBatchId == bill.InBatchId);
                if (_houseItemStockInfo == null || _houseItemStockInfo.ItemId == 0)
                {
                    FrmMessageBox.ShowDialog("物品【" + bill.ItemName + "】没有库存！", "系统提示");
                    return false;
                }

                // Quantities are compared per batch, not per item. A line of 15 against a batch of
                // 10 fails even if other batches hold more.
                if (bill.DrugNum > _houseItemStockInfo.StockNum)
                {                    
                    // Before the message, the tree is rebuilt with the short batch selected so the
                    // user can see which batch is meant.
                    RefreshTreeView(_houseItemStockInfo.GroupId, bill.ItemId, bill.InBatchId);
                    FrmMessageBox.ShowDialog("物品【" + bill.ItemName + "】的对应批次库存不足！", "系统提示");
                    return false;
                }
            }

            return true;
        }

        public override void SetBillMainInfo(bool FySign, bool IsSign, int DepotId)
        {
            // Copies the three flags given by the caller onto the current header; a header must
            // already be loaded.
            BillMainInfo.YFSign = FySign;
            BillMainInfo.IsSign = IsSign;
            BillMainInfo.DepotId = DepotId;
        }

        /// <summary>
        /// 验证药库药房是否正常
        /// </summary>
        /// <param name="HouseId"></param>
        /// <returns></returns>
        public override bool ValidationHouse(int HouseId)
        {
            // True only when the given house id equals the house on the current header.
            return HouseId == BillMainInfo.HouseId;
        }

        /// <summary>
        /// 判断当前登陆科室是否为出库科室
        /// </summary>
        /// <returns></returns>
        public override bool GetBillMainInfoResult()
        {
            // True when the header's department is the location of the logged-in user.
            return BillMainInfo.RoomId == UserProfiles.LocationID;
        }

        /// <summary>
        /// 打印出库单
        /// </summary>
        /// <param name="Billid"></param>
        /// <param name="isPreView"></param>
        public static void PrintCK(int Billid, bool isPreView)
        {
            // A `Billid` of 0 means no saved bill, so nothing is printed or previewed.
            if (Billid == 0)
                return;

            //报表参数
            List<Microsoft.Reporting.WinForms.ReportParameter> lstParameter = new List<Microsoft.Reporting.WinForms.ReportParameter>();
            // The report title is the user's location name followed by 物品出库单.
            lstParameter.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName",UserProfiles.LocationName + "物品出库单"));
            List<RptCKBillInfoQry> lstAppForm = HuRmBillQuery.GetRptCKBillInfoQry(Billid);

            // Both paths use the `HuOut` report with the same data and parameters; only preview
            // versus direct print differs.
            if (isPreView)
            {
                ReportHelper.PrintPreview("HuOut", lstAppForm, lstParameter);
            }
            else
            {
                ReportHelper.Print("HuOut", lstAppForm, lstParameter);
            }

        }

        protected override void InitialBillInfo()
        {
            HuOut hu = new HuOut();
            // The operation time comes from the server rather than the local clock, and the
            // department defaults to the user's location.
            hu.OperTime = DBClientService.GetServerTime();
            hu.OperId = this.UserID;
            hu.HouseId = this.HoueseID;
            hu.BillNO2 = String.Empty;
            hu.RoomId = UserProfiles.LocationID;
            BillMainInfo = hu;
            this.GetApplyNo();

            // A new bill starts with an empty line list, and the summary is reset to zero rows and
            // totals.
            this.LstBillInfoQuery = new List<CKBillInfoQry>();
            this.GetDataGridSummary();
        }

        protected override void LstBillInfoQueryAdd(PropertyItemNode info)
        {
            // A tree pick for a batch already on the bill adds 1 to that line and rebinds the same
            // list object through null rather than copying it.
            if (!CheckRepeat(info.ID, info.InBatchId))
            {
                foreach (CKBillInfoQry m in LstBillInfoQuery)
                {
                    if (m.ItemId == info.ID && m.InBatchId == info.InBatchId)
                    {
                        m.DrugNum += 1;
                        break;
                    }
                }

                var obj = LstBillInfoQuery;
                LstBillInfoQuery = null;
                LstBillInfoQuery = obj;
                GetDataGridSummary();
                return;
            }
            BillQueryInfo = new CKBillInfoQry();

            BillQueryInfo.InBatchId = info.InBatchId;
            BillQueryInfo.InBatchNo = info.InBatchNo;
            BillQueryInfo.ItemCode = info.Code;
            BillQueryInfo.PNo = info.PNo;
            // `Flag` on the node decides whether `Name` or `ParentId` supplies the line's item
            // name.
            if (info.Flag)
            {
                BillQueryInfo.ItemName = info.Name;
            }
            else
            {
                BillQueryInfo.ItemName = info.ParentId;
            }
            BillQueryInfo.Spec = info.Spec;
            BillQueryInfo.LimitDate = info.LimitDate;
            BillQueryInfo.ItemId = info.ID;
            BillQueryInfo.UnitId = info.UnitId;
            BillQueryInfo.UnitName = info.UnitName;
            BillQueryInfo.StockNum = info.Num;
            BillQueryInfo.StockPrice = info.StockPrice;
            BillQueryInfo.RetailPrice = info.RetailPrice;

            // A new line is added to a deep copy, which then replaces the bound list, and the
            // summary is refreshed.
            List<CKBillInfoQry> temp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
            temp.Add(BillQueryInfo);

            LstBillInfoQuery = null;
            LstBillInfoQuery = temp;
            GetDataGridSummary();
        }

        private void RefreshTreeView(int groupId, int itemId)
        {           
            // Both the stock list and the group list are needed to build the tree, so it is not
            // built if either is missing.
            if (LstHouseItemStockInfo == null || _lstBsGroup == null)
            {
                FrmMessageBox.ShowDialog("获取基础数据失败！", "系统提示");
                return;
            }
            List<PropertyItemNode> lstItems = new List<PropertyItemNode>();
            foreach (BsGroup group in _lstBsGroup)
            {
                PropertyItemNode groupItem = new PropertyItemNode()
                {
                    ID = group.ID,
                    ParentId = "G0",
                    Name = group.Name,
                    SetFontWeight = FontWeights.Bold,
                    SetForeground = System.Windows.Media.Colors.Blue
                };
                // Child nodes are filled per group by `ForeachPropertyNode`; groups left with no
                // children are dropped from the tree.
                ForeachPropertyNode(groupItem, group.ID);
                if (groupItem.Children != null && groupItem.Children.Count != 0)
                {
                    // Only the target group is expanded, and within it only the first child with
                    // the matching item id is expanded and selected.
                    if (groupId == group.ID)
                    {
                        groupItem.IsExpanded = true;
                        foreach (PropertyItemNode item in groupItem.Children)
                        {
                            if (item.ID == itemId)
                            {
                                item.IsExpanded = true;
                                item.IsSelected = true;
                                break;
                            }
                        }
                    }
                    lstItems.Add(groupItem);
                }
            }
            // The new node list replaces the old one through null, so the whole tree is rebuilt
            // rather than patched.
            LstTreeItems = null;
            LstTreeItems = lstItems;
        }

        /// <summary>
        /// This overload selects a batch node under the item; it is used by validation to show
        /// which batch is short.
        /// </summary>
        private void RefreshTreeView(int groupId, int itemId, int inBatchId)
        {
            if (LstHouseItemStockInfo == null || _lstBsGroup == null)
            {
                FrmMessageBox.ShowDialog("获取基础数据失败！", "系统提示");
                return;
            }
            List<PropertyItemNode> lstItems = new List<PropertyItemNode>();
            foreach (BsGroup group in _lstBsGroup)
            {
                PropertyItemNode groupItem = new PropertyItemNode()
                {
                    ID = group.ID,
                    ParentId = "G0",
                    Name = group.Name,
                    SetFontWeight = FontWeights.Bold,
                    SetForeground = System.Windows.Media.Colors.Blue
                };
                ForeachPropertyNode(groupItem, group.ID);
                if (groupItem.Children != null && groupItem.Children.Count != 0)
                {
                    if (groupId == group.ID)
                    {
                        groupItem.IsExpanded = true;
                        foreach (PropertyItemNode item in groupItem.Children)
                        {
                            if (item.ID == itemId)
                            {
                                // When the item has batch children, the child with the matching
                                // `InBatchId` is selected and the item expanded. An item without
                                // children is selected itself.
                                if (item.Children != null && item.Children.Count != 0)
                                {
                                    foreach (PropertyItemNode batch in item.Children)
                                    {
                                        if (batch.InBatchId == inBatchId)
                                        {
                                            item.IsExpanded = true;
                                            batch.IsSelected = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    item.IsSelected = true;
                                    break;
                                }                                

                                break;
                            }
                        }
                    }
                    lstItems.Add(groupItem);
                }
            }
            LstTreeItems = null;
            LstTreeItems = lstItems;
        }

        /// <summary>
        /// 扫描或输入条码获取
        /// </summary>
        /// <param name="param">条码值</param>
        private void GetItemByBarCode(object param)
        {
            // Non-string parameters and a missing stock list are ignored without any message.
            if (!(param is String) || LstHouseItemStockInfo == null)
                return;
            var barCode = param.ToString().Trim();
            // Only text of exactly 13 digits after trimming is treated as a barcode. Any other
            // input is ignored silently.
            Regex reg = new Regex(@"^[0-9]{13}$");
            if (reg.IsMatch(barCode))
            {
                // Batches are matched on the stock record's `BarCode`, so one barcode can map to
                // several batches.
                var stock = LstHouseItemStockInfo.FindAll(m => m.BarCode == barCode);
                if (stock == null || stock.Count == 0)
                {
                    FrmMessageRemind.Show("此物品已经没有库存！", "系统提示");
                    return;
                }
                //只有一个批次
                if (stock.Count == 1)
                {
                    uspHouseItemInfo item = stock.FirstOrDefault();
                    List<CKBillInfoQry> lstTemp;
                    // A single batch follows the same add-or-increment rule as picking an item,
                    // using `CheckRepeat` and a deep copy.
                    if (CheckRepeat(item.ItemId, item.InBatchId))
                    {
                        BillQueryInfo = new CKBillInfoQry();

                        BillQueryInfo.InBatchId = item.InBatchId;
                        BillQueryInfo.InBatchNo = item.InBatchNo;
                        BillQueryInfo.ItemCode = item.ItemCode;
                        BillQueryInfo.PNo = item.PNo;
                        BillQueryInfo.ItemName = item.ItemName;
                        BillQueryInfo.LimitDate = item.Date;
                        BillQueryInfo.Spec = item.Spec;
                        BillQueryInfo.ItemId = item.ItemId;
                        BillQueryInfo.UnitId = item.UnitId;
                        BillQueryInfo.UnitName = item.UnitName;
                        BillQueryInfo.StockNum = item.StockNum;
                        BillQueryInfo.StockPrice = item.StockPrice;
                        BillQueryInfo.RetailPrice = item.RetailPrice;

                        lstTemp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
                        lstTemp.Add(BillQueryInfo);
                    }
                    else
                    {
                        //批次存在相同的物品则数量+1
                        foreach (CKBillInfoQry m in LstBillInfoQuery)
                        {
                            if (m.ItemId == item.ItemId && m.InBatchId == item.InBatchId)
                            {
                                m.DrugNum += 1;
                                break;
                            }
                        }
                        lstTemp = LstBillInfoQuery.DeepClone() as List<CKBillInfoQry>;
                    }

                    LstBillInfoQuery = null;
                    LstBillInfoQuery = lstTemp;
                    GetDataGridSummary();
                }
                else
                {
                    // With several batches, the tree opens at the item of the first matching batch
                    // so the user picks the batch.
                    RefreshTreeView(stock.FirstOrDefault().GroupId, stock.FirstOrDefault().ItemId);
                }
            }
        }

        /// <summary>
        /// 发布者初始化
        /// </summary>
        private void PublishInit()
        {
            // Nothing is published when the line list is null; an empty list is still published.
            if (this.LstBillInfoQuery != null)
            {
                // The current lines are sent on this view model's own aggregator, with key 0
                // paired with the list object itself.
                KeyValuePair<int, List<CKBillInfoQry>> valuelst = new KeyValuePair<int, List<CKBillInfoQry>>(0, this.LstBillInfoQuery);
                SelfEventAggregator.Publish<KeyValuePair<int, List<CKBillInfoQry>>>(valuelst);
            }
        }
    }
}
