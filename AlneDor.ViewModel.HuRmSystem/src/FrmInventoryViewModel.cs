/*
 * Drives a stock-count screen for one warehouse: it loads count sheets, shows each sheet's rows
 * per batch or folded into one row per item, saves counted quantities, and creates, deletes,
 * carries over, prints and exports sheets. Data flows in one chain. SearchAll fetches rows for
 * BillId, and SearchByBatch deep-clones them into _allHuInventoriesDeatilList, folding batches
 * when CheckByPNo is false. SearchByCondition then filters by GroupId and CKDrugNum into
 * FilterInventoriesList, and SearchByItem narrows by ItemId into the displayed
 * HuInventoriesDeatilList. Focus and item reset go through Action callbacks that the view assigns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.IServices.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 盘点页面ViewModel
    /// </summary>
    public class FrmInventoryViewModel : HuRmViewModelBase
    {
        /// <summary>
        /// Item picked in the item box; 0 means no item filter. SearchByItem narrows the rows only
        /// when this is above 0, and DrugNumChanged uses it to choose how to save and where to move
        /// next.
        /// </summary>
        private int ItemId = 0;
        /// <summary>
        /// ID of the sheet whose rows SearchAll loads; while it is 0, SearchAll returns false
        /// without querying. It is set together with HuCheck wherever a sheet is selected.
        /// </summary>
        private int BillId = 0;

        /// <summary>
        /// Displayed rows sharing the ItemId of EditHuInventories. GetHuCheckDtlList checks its
        /// count to decide whether CheckNumAssigned must spread a difference over several batches.
        /// </summary>
        private List<uspHuInventoriesDeatilQry> TemporaryList;
        /// <summary>
        /// Copy of _allHuInventoriesDeatilList after the group and zero-stock filters, before
        /// narrowing by item. SearchByItem reads from it, and Print sends it to the report.
        /// </summary>
        private List<uspHuInventoriesDeatilQry> FilterInventoriesList;

        /// <summary>
        /// Audit sets this to true when the user declines the carry-over dialog and to false when
        /// the user goes on. While it is true, SetControlStatus does not fall back to ResetAllBtn
        /// for a sheet with no rows.
        /// </summary>
        private bool IsCancel = false;//查询数据为空时，禁用取消按钮

        /// <summary>
        /// 当前诊所的仓库集合
        /// </summary>
        public new List<BsHouse> BsHouseList = null;

        /// <summary>
        /// 取消物品筛选
        /// </summary>
        public void CancelSearch()
        {
            // In the view state, the item filter is dropped and the list rebuilt at once. In the
            // add or edit state, the user must confirm first; declining leaves the filters and the
            // state untouched.
            if (FormStatus == ToolbarStatus.N)
            {
                //查看
                ResetSaveBtn();
            }
            else
            {
                //新增、修改
                if (FrmMessageBox.ShowDialog("如果修改过数据请先保存再取消，否则修改的数据会丢失。是否继续？", "系统提示") == true)
                {
                    ResetSaveBtn();
                    SetControlStatus(ToolbarStatus.N);
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Clears the item box through the view callback and zeroes ItemId and GroupId, so
        /// SearchByCondition rebuilds the list from _allHuInventoriesDeatilList with only the
        /// CKDrugNum filter left.
        /// </summary>
        private void ResetSaveBtn()
        {
            ResetItemControl();
            ItemId = 0;
            GroupId = 0;
            SearchByCondition();
        }

        /// <summary>
        /// Every command below is created in InitCommand, which the constructor calls first; each
        /// one forwards to a private handler further down.
        /// </summary>
        public ICommand UpdtaCommand { get; private set; }
        public ICommand SearchInventoriesCommand { get; private set; }
        public ICommand DrugNumChangedCommand { get; private set; }
        public ICommand SelectedCellsChangedCommand { get; private set; }
        public ICommand CheckByPNoCommand { get; private set; }
        public ICommand SelectLocationCommand { get; private set; }
        public ICommand GroupSelectChangedCommand { get; private set; }
        public ICommand CancelSearchCommand { get; private set; }
        public RelayCommand<EventInformation<RoutedEventArgs>> GridRowChangedCommand { get; private set; }
        public ICommand BsItemKeyDownEventCommand { get; private set; }
        public RelayCommand<EventInformation<RoutedEventArgs>> GotFocusCommand { get; private set; }

        private Visibility _visibility = Visibility.Visible;

        /// <summary>
        /// 权限按钮显示
        /// </summary>
        public Visibility Visibility
        {
            // Collapsed by SetControlStatus and ModifyByItem, made visible again by SearchByItem
            // and, when the user has the audit right, by Cancel.
            get { return _visibility; }
            set
            {
                SetProperty(ref _visibility, value);
            }
        }

        /// <summary>
        /// 当前仓库ID
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 是否批次查看数据
        /// </summary>
        private bool _checkByPNo = false;
        /// <summary>
        /// When true, rows are shown one per batch. When false, SearchByBatch folds adjacent rows
        /// of the same item into one, and DrugNumChanged, Save and GetHuCheckDtlList take their
        /// item-view paths.
        /// </summary>
        public bool CheckByPNo
        {
            get { return _checkByPNo; }
            set
            {
                SetProperty(ref _checkByPNo, value);
            }
        }

        /// <summary>
        /// 盘点时是否统计零库存药品
        /// </summary>
        private bool _ckDrugNum;
        /// <summary>
        /// When true, SearchByCondition keeps only rows with StcokNum above 0. InitCondition sets
        /// it back to false before each new sheet.
        /// </summary>
        public bool CKDrugNum
        {
            get { return _ckDrugNum; }
            set
            {
                SetProperty(ref _ckDrugNum, value);
            }
        }


        /// <summary>
        /// 库存盘点明细视图右键
        /// </summary>
        private uspHuInventoriesDeatilQry _huInventoriesDeatil;
        /// <summary>
        /// Row that an Enter in the count column saves. SelectedCellsChanged, SearchByItem and
        /// ModifyByItem set it, and GetHuCheckNext moves it to the following row.
        /// </summary>
        public uspHuInventoriesDeatilQry EditHuInventories
        {
            get { return _huInventoriesDeatil; }
            set
            {
                SetProperty(ref _huInventoriesDeatil, value);
            }
        }

        /// <summary>
        /// Rows collected by SelectedCellsChanged in the item view. GetHuCheckDtlList prunes this
        /// list to rows still displayed, removes duplicates and saves what is left.
        /// </summary>
        private List<uspHuInventoriesDeatilQry> _huInventoriesDeatilQryList = new List<uspHuInventoriesDeatilQry>();
        /// <summary>
        /// 库存盘点物品集合右键
        /// </summary>
        public List<uspHuInventoriesDeatilQry> EditHuInventoriesList
        {
            get { return _huInventoriesDeatilQryList; }
            set
            {
                SetProperty(ref _huInventoriesDeatilQryList, value);
            }
        }

        /// <summary>
        /// 当前盘点单
        /// </summary>
        private HuCheck _huCheck;
        /// <summary>
        /// Sheet now open. BillIsAudit reads its IsCheck, which is why callers test it for null
        /// first.
        /// </summary>
        public HuCheck HuCheck
        {
            get { return _huCheck; }
            set
            {
                SetProperty(ref _huCheck, value);
            }
        }

        /// <summary>
        /// 盘点单集合
        /// </summary>
        private List<HuCheck> _huCheckList;
        /// <summary>
        /// Sheets of the current warehouse, ordered by descending ID, so index 0 is the newest.
        /// </summary>
        public List<HuCheck> HuCheckList
        {
            get { return _huCheckList; }
            set
            {
                SetProperty(ref _huCheckList, value);
            }
        }

        /// <summary>
        /// 中药房集合
        /// </summary>
        private List<BsGroup> _bsGroupList;
        /// <summary>
        /// Active groups plus one blank entry with ID 0, added in SetBaseTable. Because
        /// SearchByCondition filters only when GroupId is above 0, picking the blank entry shows
        /// every group.
        /// </summary>
        public List<BsGroup> BsGroupList
        {
            get { return _bsGroupList; }
            set
            {
                SetProperty(ref _bsGroupList, value);
            }
        }

        /// <summary>
        /// 药房筛选
        /// </summary>
        private int _groupId;
        /// <summary>
        /// Group filter used by SearchByCondition. ResetSaveBtn sets it back to 0, which means no
        /// filter.
        /// </summary>
        public int GroupId
        {
            get { return _groupId; }
            set
            {
                SetProperty(ref _groupId, value);
            }
        }

        /// <summary>
        /// 用户集合
        /// </summary>
        public List<BsUser> BsUserList { get; private set; }

        /// <summary>
        /// 所有盘点数据
        /// </summary>
        private List<uspHuInventoriesDeatilQry> _allHuInventoriesDeatilList;

        /// <summary>
        /// 当前页面条件查询后的药品
        /// </summary>
        private List<uspHuInventoriesDeatilQry> _huInventoriesDeatilList;
        /// <summary>
        /// Rows bound to the grid. SearchAll first assigns the raw query result here, and
        /// SearchByItem later replaces it with the filtered, possibly folded rows.
        /// </summary>
        public List<uspHuInventoriesDeatilQry> HuInventoriesDeatilList
        {
            get { return _huInventoriesDeatilList; }
            set
            {
                SetProperty(ref _huInventoriesDeatilList, value);
            }
        }

        /// <summary>
        /// Row count and check-value totals for the grid footer, rebuilt by GetDataGridSummary.
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        ///<summary>
        /// 药品列表统计
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            set
            {
                SetProperty(ref _dataGridSummary, value);
            }
        }

        /// <summary>
        /// 盘点汇总单的所有数据，盘点数量为0
        /// </summary>
        public List<uspHuInventoriesDeatilQry> HuInventoriesDeatilListall { get; set; }

        /// <summary>
        /// 返回库存管理页面
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }
        /// <summary>
        /// The view assigns these callbacks. They are called with ?., so nothing happens while one
        /// is unset.
        /// </summary>
        public Action SetFocus { private get; set; }
        public Action SetFocusOnCode { private get; set; }
        public Action ResetItem { private get; set; }

        /// <summary>
        /// Order matters. Commands exist before any binding fires, and InitHuCheckGrid loads the
        /// newest sheet for HoueseID and sets the view state. ResetAllBtn runs last, so its
        /// Add-only button set replaces whatever InitHuCheckGrid chose.
        /// </summary>
        public FrmInventoryViewModel()
        {
            InitCommand();
            InitCondition();
            InitHuCheckGrid();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Runs on a worker thread and fills this class's own BsHouseList, which hides the
                // base field, with the active warehouses of the user's location. The field stays
                // null until this task assigns it, and GetIsSeven, Modify, Delete and Audit read
                // its Count.
                BsHouseList = DBClientService.GetList<BsHouse>("LocationId =@0 and IsActive",
                                  UserProfiles.LocationID).ToList();
            });
            ResetAllBtn();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Search and group change only re-filter the cached rows, without going back to the
            // database. The batch checkbox goes through SearchAll, which refetches so that folding
            // starts again from raw rows.
            SearchInventoriesCommand = new ViewModelCommand(parameter => { SearchByCondition(); });
            GridRowChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { GridRowChanged(eventInfo); });
            BsItemKeyDownEventCommand = new ViewModelCommand(parameter => { BsItemKeyDownEvent(parameter); });
            DrugNumChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { DrugNumChanged(eventInfo); });
            SelectedCellsChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { SelectedCellsChanged(eventInfo); });
            CheckByPNoCommand = new ViewModelCommand(parameter => { SearchAll(); });
            GotFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(parameter => { GotFocusExecute(parameter); });
            SelectLocationCommand = new ViewModelCommand(parameter => { SelectLocationExcute(); });
            GroupSelectChangedCommand = new ViewModelCommand(parameter => { SearchByCondition(); });
            CancelSearchCommand = new ViewModelCommand(parameter => { CancelSearch(); });
            UpdtaCommand = new ViewModelCommand(parameter => { ModifyByItem(parameter); });
        }

        /// <summary>
        /// 调用清除药品名称方法
        /// </summary>
        private void ResetItemControl()
        {
            ResetItem?.Invoke();
        }

        /// <summary>
        /// 页面条件初始化
        /// </summary>
        private void InitCondition()
        {
            CKDrugNum = false;
        }

        /// <summary>
        /// 新增时初始化盘点单
        /// </summary>
        private void InitCheckInfo()
        {
            // Header for a new sheet: server time, current user, current warehouse, and a bill
            // number built by HuRmBillYK for this warehouse. AddNew saves it together with its
            // details.
            HuCheck = new HuCheck();
            HuCheck.OperTime = ServerTime;
            HuCheck.OperId = UserID;
            HuCheck.HouseId = HouseId;
            HuRmBillYK HuRmBill = new HuRmBillYK();
            HuCheck.BillNo = HuRmBill.BuildNewBillNo(EnumHuRmBillTypeCode.YK, HouseId);
        }

        /// <summary>
        /// 设置基础信息，需要根据当前金额进行设置
        /// </summary>
        protected override void SetBaseTable()
        {
            // The base field gets base.GetBsHouseList here, separate from this class's
            // BsHouseList, which the constructor's task fills.
            base.SetBaseTable();
            base.BsHouseList = base.GetBsHouseList();
            BsUserList = GetBsUserList();
            List<BsGroup> bsGroupList = DBClientService.GetList<BsGroup>("IsActive");
            BsGroup bsGroup = new BsGroup();
            bsGroup.ID = 0;
            bsGroup.Name = string.Empty;
            // Blank group with ID 0 so that the group picker can be cleared; SearchByCondition
            // treats 0 as no filter.
            bsGroupList.Add(bsGroup);
            BsGroupList = bsGroupList;
        }

        /// <summary>
        /// DataGrid单元格选择发生变化
        /// </summary>
        /// <param name="eventInfo">事件信息</param>
        private void SelectedCellsChanged(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Only the first selected cell matters, and its row becomes the current row. A cell
            // whose item is not a detail row, for example a new-row placeholder, sends focus back
            // to the item box instead.
            DataGrid dataGrid = eventInfo.Sender as DataGrid;
            if (dataGrid == null || dataGrid.SelectedCells.Count <= 0)
            {
                return;
            }

            EditHuInventories = dataGrid.SelectedCells[0].Item as uspHuInventoriesDeatilQry;

            if (EditHuInventories == null)
            {
                SetFocusOnBsItem();
                return;
            }
            else
            {
                if (!this.CheckByPNo)
                {
                    // In the item view, the row's item batches are found in the displayed list,
                    // and the row is appended to EditHuInventoriesList. Repeated clicks add
                    // duplicates here; GetHuCheckDtlList removes them with Distinct.
                    TemporaryList = HuInventoriesDeatilList.Find("ItemId", this.EditHuInventories.ItemId.ToString());
                    EditHuInventoriesList?.Add(this.EditHuInventories);
                }
            }
        }

        #region gotFocus事件

        private void GotFocusExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            // The grid comes from CommandArgument, not Sender. The method selects every cell, then
            // keeps only the cell in the column headed "盘点数量" of the row whose ID matches the
            // current row. If no cell matches, all cells stay selected.
            DataGrid dataGrid = eventInfo.CommandArgument as DataGrid;
            if (dataGrid.Items.Count <= 0)
            {
                return;
            }

            var temp = this.EditHuInventories;

            dataGrid.SelectAllCells();

            // temp is the current row captured before SelectAllCells. Its ID decides which row's
            // cells are kept.
            var dataGridCellInfo = dataGrid.SelectedCells.Where(s => (s.Item as uspHuInventoriesDeatilQry).ID == temp.ID);
            foreach (var item in dataGridCellInfo)
            {
                if (item.Column.Header.ToString() != "盘点数量")
                {
                    continue;
                }
                dataGrid.SelectedCells.Clear();
                dataGrid.SelectedCells.Add(item);
                break;
            }

        }
        #endregion

        /// <summary>
        /// 定位到下一条盘点数据
        /// </summary>
        private void GetHuCheckNext()
        {
            // The current row is found by matching both InBatchId and ItemId, and the next row
            // becomes current. For example, with rows A, B and C, B moves to C, while C, being
            // last, stays current. In the item view, TemporaryList is refreshed from
            // _allHuInventoriesDeatilList rather than from the displayed list.
            for (int i = 0; i < HuInventoriesDeatilList.Count; i++)
            {
                if (EditHuInventories.InBatchId != HuInventoriesDeatilList[i].InBatchId || EditHuInventories.ItemId != HuInventoriesDeatilList[i].ItemId)
                {
                    continue;
                }

                if (i + 1 != HuInventoriesDeatilList.Count)
                {
                    EditHuInventories = HuInventoriesDeatilList[i + 1];
                    if (!this.CheckByPNo)
                    {
                        TemporaryList = _allHuInventoriesDeatilList.Find("ItemId", this.EditHuInventories.ItemId.ToString());
                    }

                    break;
                }
            }

            SetFocusOn();
        }

        /// <summary>
        /// 盘点按剂型进行分配
        /// </summary>
        private void CheckNumAssigned()
        {
            //一次循环分配完毕
            for (int i = 0; i < TemporaryList.Count; i++)
            {
                //某剂型需要转换成多少单位的药品
                TemporaryList[i].PkNum = TemporaryList[i].CheckNum - TemporaryList[i].StcokNum;

                // A row whose count equals its stock needs no sharing. Its CheckNum is reset to
                // StcokNum and its BalanceNum to 0, and the loop goes on.
                if (TemporaryList[i].PkNum == 0)
                {
                    TemporaryList[i].CheckNum = TemporaryList[i].StcokNum;
                    TemporaryList[i].BalanceNum = 0;
                    continue;
                }

                // The test uses the edited row's PkNum, which DrugNumChanged sets, and not this
                // row's own. If this batch's stock absorbs that difference, the whole difference
                // is booked as this row's BalanceNum and the edited PkNum is zeroed.
                if (TemporaryList[i].StcokNum + EditHuInventories.PkNum >= 0)
                {
                    TemporaryList[i].CheckNum = TemporaryList[i].StcokNum + TemporaryList[i].PkNum;
                    TemporaryList[i].BalanceNum = EditHuInventories.PkNum;
                    EditHuInventories.PkNum = 0;
                }
                else
                {
                    // Here the shortfall exceeds this batch's stock, so BalanceNum takes the whole
                    // stock as a loss and PkNum keeps the remainder. For example, with StcokNum 5
                    // and an edited PkNum of -8, BalanceNum becomes -5 and PkNum becomes -3.
                    TemporaryList[i].CheckNum = TemporaryList[i].StcokNum + TemporaryList[i].PkNum;
                    TemporaryList[i].BalanceNum = 0 - TemporaryList[i].StcokNum;
                    TemporaryList[i].PkNum = EditHuInventories.PkNum + TemporaryList[i].StcokNum;
                }
            }
        }

        /// <summary>
        /// 输入盘点数量后保存
        /// </summary>
        private void DrugNumChanged(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Only Return or Enter saves. A missing row, a sheet already carried over, or a folded
            // multi-batch row in the item view each stop the save with no change.
            KeyEventArgs e = eventInfo.EventArgs as KeyEventArgs;
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                if (EditHuInventories == null)
                {
                    return;
                }
                // 同修改：已结转记账的盘点单不再录入
                if (HuCheck != null && BillIsAudit())
                {
                    FrmMessageRemind.Show("已结转记账的盘点单不能修改！", "系统提示");
                    return;
                }
                // 物品视图里合并成一行的多批次物品不按这一行存（它不是哪一批次的），请按批次录入
                if (this.CheckByPNo != true && !ShowsAllBatches(EditHuInventories.ItemId))
                {
                    FrmMessageRemind.Show("该物品有多个批次，请勾选“按批次”逐批录入盘点数量！", "系统提示");
                    return;
                }
                // The difference between counted and stock quantity feeds CheckNumAssigned. For
                // example, CheckNum 8 and StcokNum 5 give PkNum 3.
                EditHuInventories.PkNum = EditHuInventories.CheckNum - EditHuInventories.StcokNum;
                SetFocusOnBsItem();
                List<HuCheckDtl> huCheckDtlList = new List<HuCheckDtl>();
                // There are three paths. In the item view with an item filter, the collected rows
                // are saved and the view rebuilt for that item. In the item view with no filter,
                // the rows are saved and focus moves to the next row. In the batch view, only the
                // edited row is saved, then focus moves to the next row.
                if (this.CheckByPNo != true && ItemId != 0)
                {
                    huCheckDtlList = GetHuCheckDtlList(huCheckDtlList);

                    // SearchByBatch clones the displayed rows, which here hold only the filtered
                    // item, so _allHuInventoriesDeatilList is rebuilt from that item alone.
                    SearchByBatch();
                    this.SetFocusOn();
                }
                else if (this.CheckByPNo != true && ItemId == 0)
                {
                    huCheckDtlList = GetHuCheckDtlList(huCheckDtlList);
                    GetHuCheckNext();
                }
                else
                {
                    HuCheckDtl huCheckDtl = EditHuInventories.ConvertTo<uspHuInventoriesDeatilQry, HuCheckDtl>();
                    huCheckDtlList.Add(huCheckDtl);
                    // The single converted row is flagged with IsModify before it goes to Save.
                    huCheckDtlList.ForEach(m => m.IsModify = true);
                    DBClientService.Save(huCheckDtlList);
                    GetHuCheckNext();
                }
            }
        }

        /// <summary>
        /// 物品的批次是否全部逐行显示（未合并成一行），只有这样的行才按批次保存
        /// </summary>
        private bool ShowsAllBatches(int itemId)
        {
            // Compares how many rows of the item are displayed with how many SearchAll returned.
            // For example, an item with 3 batches gives 3 and 3 in the batch view, so the result
            // is true. The item view folds those batches into 1 row, so the result is false. An
            // item with a single batch gives 1 and 1, so the result is true in either view.
            return HuInventoriesDeatilList.Count(m => m.ItemId == itemId) == HuInventoriesDeatilListall.Count(m => m.ItemId == itemId);
        }

        /// <summary>
        /// 保存盘点数据
        /// </summary>
        /// <param name="huCheckDtlList">盘点数据集合</param>
        /// <returns>盘点数据集合</returns>
        private List<HuCheckDtl> GetHuCheckDtlList(List<HuCheckDtl> huCheckDtlList)
        {
            // A single batch needs no sharing out, so the edited rows are saved as they are.
            // Several batches first go through CheckNumAssigned to spread the item's difference
            // across them. A row folding several batches (item view: the last batch's ID with the
            // summed stock) is no batch's own, so only rows of items shown with all their batches
            // are saved. Only rows of the grid now shown are saved, each once per Enter: rows clicked before
            // a reload, another view or another sheet would write their old counts back.
            EditHuInventoriesList = EditHuInventoriesList.Where(m => HuInventoriesDeatilList.Contains(m)).Distinct().ToList();
            // Rows of folded items are still passed to Save, but with IsModify false.
            EditHuInventoriesList.ForEach(m => m.IsModify = ShowsAllBatches(m.ItemId));
            // Both branches save the same list. With more than one batch, CheckNumAssigned first
            // rewrites CheckNum, BalanceNum and PkNum on the TemporaryList rows.
            if (TemporaryList.Count == 1)
            {
                DBClientService.Save(EditHuInventoriesList.ConvertTo<uspHuInventoriesDeatilQry, HuCheckDtl>());
            }
            else
            {
                CheckNumAssigned();
                DBClientService.Save(EditHuInventoriesList.ConvertTo<uspHuInventoriesDeatilQry, HuCheckDtl>());
            }

            // The saving happens above. The list passed in is returned without anything being
            // added to it.
            return huCheckDtlList;
        }

        /// <summary>
        /// 汇总统计
        /// </summary>
        private void GetDataGridSummary()
        {
            // Row count plus the sums of RetailPriceCheck and StockPriceCheck over the displayed
            // rows. A null or empty list gives three zeros.
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (HuInventoriesDeatilList == null || HuInventoriesDeatilList.Count == 0)
            {
                dataGridSummary.RetailTotal = 0;
                dataGridSummary.StockTotal = 0;
                dataGridSummary.Rows = 0;
            }
            else
            {
                dataGridSummary.Rows = HuInventoriesDeatilList.Count();
                dataGridSummary.RetailTotal = HuInventoriesDeatilList.Sum(m => m.RetailPriceCheck);
                dataGridSummary.StockTotal = HuInventoriesDeatilList.Sum(m => m.StockPriceCheck);
            }

            // Assigning null before the new summary makes the property change twice, so bindings
            // see it pass through null before receiving the new totals.
            DataGridSummary = null;
            DataGridSummary = dataGridSummary;
        }

        /// <summary>
        /// DataGrid行变化执行
        /// </summary>
        /// <param name="eventInfo"></param>
        private void GridRowChanged(EventInformation<RoutedEventArgs> eventInfo)
        {
            // In any toolbar state other than S or N, the user must confirm before switching
            // sheets, because unsaved counts would be lost.
            if (base.FormStatus != ToolbarStatus.S && base.FormStatus != ToolbarStatus.N)
            {
                if (FrmMessageBox.ShowDialog("如果修改过数据请先保存再按物品查询，否则修改的数据会丢失。是否继续查询？", "系统提示") == false)
                {
                    return;
                }
            }
            DataGrid dataGrid = eventInfo.Sender as DataGrid;
            if (dataGrid == null || dataGrid.SelectedCells.Count <= 0)
            {
                return;
            }
            // The clicked sheet becomes current, and BillId is set from it before SearchAll, which
            // reads BillId.
            HuCheck = dataGrid.SelectedCells[0].Item as HuCheck;

            if (HuCheck == null)
            {
                return;
            }
            BillId = HuCheck.ID;
            SearchAll();

            SetControlStatus(ToolbarStatus.N);

            // Without the audit right, the extra buttons are hidden and Modify is switched off
            // after the view state has been applied.
            if (!_buttonEnabled.Audit)
            {
                Visibility = Visibility.Collapsed;
                _buttonEnabled.Modify = false;
            }
        }

        /// <summary>
        /// 物品名称按键事件
        /// </summary>
        /// <param name="parameter"></param>
        private void BsItemKeyDownEvent(object parameter)
        {
            // The parameter must be the item control itself. An entry that matches no item shows a
            // message and returns focus to the item box.
            if (parameter == null || !(parameter is BsItemControl))
            {
                return;
            }

            BsItemControl item = parameter as BsItemControl;
            if (item.SelectBsItemInfo == null)
            {
                FrmMessageRemind.Show("未找到该物品！", "系统提示");
                SetFocusOnBsItem();
                return;
            }
            else
            {
                // ItemId is stored before the confirmation dialog, so declining keeps the new
                // ItemId for the next search even though no search runs now.
                ItemId = item.ItemID;
                if (FormStatus == ToolbarStatus.N)
                {
                    //查看
                    SearchByItem();
                }
                else
                {
                    //新增、修改
                    if (FrmMessageBox.ShowDialog("如果修改过数据请先保存再按物品查询，否则修改的数据会丢失。是否继续查询？", "系统提示") == true)
                    {
                        SearchByItem();
                    }
                    else { return; }
                }
            }
        }

        /// <summary>
        /// 查看盘点单
        /// </summary>
        private void SelectLocationExcute()
        {
            // Reloads the warehouse's sheets. Declining the dialog in the add or edit state
            // returns before the view state is set.
            if (FormStatus == ToolbarStatus.N)
            {
                GetHuInvoDtl();
            }
            else
            {
                if (FrmMessageBox. ShowDialog("如果修改过数据请先保存再查询，否则修改的数据会丢失。是否继续查询？", "系统提示") == true)
                {
                    GetHuInvoDtl();
                }
                else
                {
                    return;
                }
            }
            SetControlStatus(ToolbarStatus.N);
        }

        /// <summary>
        /// 获得盘点单的明细
        /// </summary>
        private void GetHuInvoDtl()
        {
            // The newest sheet (highest ID) becomes current. With no sheets, only the grid rows
            // are cleared, and HuCheck and BillId keep their earlier values.
            HuCheckList = DBClientService.GetList<HuCheck>("HouseId=@0", HouseId).OrderByDescending(m => m.ID).ToList();
            if (HuCheckList != null && HuCheckList.Count != 0)
            {
                HuCheck = HuCheckList.FirstOrDefault();
                BillId = HuCheck.ID;
                SearchAll();
            }
            else
            {
                HuInventoriesDeatilList = null;
            }
        }

        /// <summary>
        /// 初始化窗体单据列表区域
        /// </summary>
        private void InitHuCheckGrid()
        {
            // Like GetHuInvoDtl, but it takes the warehouse from HoueseID, also clears the current
            // row when there are no sheets, and always ends in the view state with the audit-based
            // button rules.
            HouseId = this.HoueseID;
            HuCheckList = DBClientService.GetList<HuCheck>("HouseId=@0", HouseId).OrderByDescending(m => m.ID).ToList();
            if (HuCheckList != null && HuCheckList.Count != 0)
            {
                HuCheck = HuCheckList.FirstOrDefault();
                BillId = HuCheck.ID;
                SearchAll();
            }
            else
            {
                HuInventoriesDeatilList = null;
                EditHuInventories = null;
            }
            SetControlStatus(ToolbarStatus.N);
            if (!_buttonEnabled.Audit)
            {
                Visibility = Visibility.Collapsed;
                _buttonEnabled.Modify = false;
            }
        }

        /// <summary>
        /// 光标切换输入盘点数量
        /// </summary>
        private void SetFocusOn()
        {
            SetFocus?.Invoke();
        }
        private void SetFocusOnBsItem()
        {
            SetFocusOnCode?.Invoke();
        }

        /// <summary>
        /// 新增权限验证
        /// </summary>
        /// <returns>true可新增，false不可新增</returns>
        private bool GetIsSeven()
        {
            // The checks do not return early. Every failing check shows its message, later checks
            // still run, and the result is false if any of them failed.
            bool canBeAdded = true;
            if (!IsCanAccessThisModule("库存管理", "库存盘点", "编辑"))
            {
                canBeAdded = false;
            }

            if (BsHouseList.Count == 0)
            {
                FrmMessageRemind.Show("当前诊所，未找到对应的仓库！", "系统提示");
                canBeAdded = false;
            }
            if (BsHouseList.Find(m => m.ID == HouseId) == null)
            {
                FrmMessageRemind.Show("您不属于当前仓库，没有权限新增盘点单！", "系统提示");
                SetControlStatus(ToolbarStatus.N);
                canBeAdded = false;
            }
            // Unaudited bills in the warehouse only prompt. Declining calls Cancel, which reloads
            // the current sheet and returns to the view state.
            List<uspSelectHuNotAuthorizeQry> uspSelectHuNotAuthorize = HuRmBillQuery.GetUspSelectHuNotAuthorize(UserProfiles.LocationID, HouseId);
            if (uspSelectHuNotAuthorize.Count > 0 && FrmMessageBox.ShowDialog("药库还有未审核的单据，是否要继续盘点？", "系统提示") == false)
            {
                Cancel();
                canBeAdded = false;
            }

            // Each sheet not yet carried over is inspected. If it has details, a new count is
            // refused. If it has none, it is deleted from the database on the spot. For example,
            // with newest sheet 12 carried over and sheet 11 open but empty, sheet 11 is deleted
            // and the result stays true.
            if (HuCheckList.Count > 0)
            {
                foreach (var item in HuCheckList)
                {
                    if (item.IsCheck)
                    {
                        continue;
                    }

                    if (DBClientService.GetList<HuCheckDtl>("BillId=@0", item.ID).Count > 0)
                    {
                        FrmMessageRemind.Show("未结转记账，不能再次新开盘点！", "系统提示");
                        Cancel();
                        canBeAdded = false;
                        continue;
                    }
                    else
                    {
                        DBClientService.DeleteModelByID<HuCheck>(item.ID);
                    }
                }
            }
            return canBeAdded;
        }

        /// <summary>
        /// 新增
        /// </summary>
        protected override void AddNew()
        {
            // Nothing is created unless every check in GetIsSeven passes.
            bool canBeAdded = GetIsSeven();
            if (!canBeAdded)
            {
                return;
            }

            InitCondition();
            InitCheckInfo();
            HuCheck huCheck = new HuCheck();
            // The newest listed sheet's OperTime marks where the movement-log window starts. With
            // no earlier sheet, the window starts at 1900-01-01.
            if (HuCheckList.Count > 0)
            {
                huCheck = HuCheckList[0];
            }
            else
            {
                huCheck.OperTime = Convert.ToDateTime("1900-01-01");
            }

            List<uspHuStoreLogBatchActtypeSumQry> huStoreLogBatchActtypeSumList = new List<uspHuStoreLogBatchActtypeSumQry>();
            // The log is summed per stock row and action type from that start time up to the
            // server's current time, for the new header's warehouse.
            huStoreLogBatchActtypeSumList = HuRmBillQuery.GetuspHuStoreLogBatchActtypeSum(HuCheck.HouseId, huCheck.OperTime, DBClientService.GetServerTime());
            List<HuStores> huStoresList = new List<HuStores>();
            // Only stock rows with IsBalance false are counted, ordered by ID, so detail rows
            // follow stock-row order.
            huStoresList = DBClientService.GetList<HuStores>("HouseId=@0 and IsBalance=@1", HouseId, false);
            huStoresList = huStoresList.OrderBy(m => m.ID).ToList();
            List<HuCheckDtl> huCheckDtle = new List<HuCheckDtl>();
            huCheckDtle = GetHuCheckDtle(huStoreLogBatchActtypeSumList, huStoresList);
            // The header and its details are saved together, linked through the BillId column. The
            // grid is then reloaded, which selects the new, highest-ID sheet.
            DBClientService.SaveChild<HuCheck, HuCheckDtl>(HuCheck, huCheckDtle, $"BillId", true);
            //更新表格
            InitHuCheckGrid();
        }

        /// <summary>
        /// 新增时生成盘点单
        /// </summary>
        /// <param name="huStoreLogBatchActtypeSumList">业务日志</param>
        /// <param name="huStoresList">库存数据</param>
        /// <returns>盘点单明细的集合</returns>
        private List<HuCheckDtl> GetHuCheckDtle(List<uspHuStoreLogBatchActtypeSumQry> huStoreLogBatchActtypeSumList, List<HuStores> huStoresList)
        {
            // The user chooses once whether every new detail starts with CheckNum equal to its
            // stock or with 0.
            HuCheckDtl huCheckDtl = new HuCheckDtl();
            List<HuCheckDtl> huCheckDtlList = new List<HuCheckDtl>();
            bool hucheck = false;

            if (FrmMessageBox. ShowDialog("是否默认盘点数等于当前库存数量？", "系统提示") == true)
            {
                hucheck = true;
            }

            for (int i = 0, len = huStoresList.Count; i < len; i++)
            {
                huCheckDtl = new HuCheckDtl();
                // Each stock row's own ID becomes the detail's InBatchId, which GetHuCheckNext and
                // CheckNumAssigned later use to tell batches apart.
                huCheckDtl.InBatchId = huStoresList[i].ID;
                huCheckDtl.ItemId = huStoresList[i].ItemId;
                huCheckDtl.CompId = huStoresList[i].CompId;
                huCheckDtl.UnitId = huStoresList[i].UnitId;
                huCheckDtl.Compare = $"3";
                huCheckDtl.StcokNum = huStoresList[i].StockNum;
                huCheckDtl.InstoreNum = huStoresList[i].InstoreNum;
                if (hucheck)
                {
                    huCheckDtl.CheckNum = huCheckDtl.StcokNum;
                }
                else
                {
                    huCheckDtl.CheckNum = 0;
                }
                huCheckDtl.StockPrice = huStoresList[i].StockPrice;
                huCheckDtl.RetailPrice = huStoresList[i].RetailPrice;
                // For each of seven action types, the summary row matching this stock row's ID and
                // that type supplies TotalRetail. Types with no movement in the window leave the
                // field at its default.
                uspHuStoreLogBatchActtypeSumQry Buyin = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.BuyIn);
                if (Buyin != null)
                {
                    huCheckDtl.BuyIn = Buyin.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry OtherIn = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.OtherIn);
                if (OtherIn != null)
                {
                    huCheckDtl.OtherIn = OtherIn.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry BackIn = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.BackIn);
                if (BackIn != null)
                {
                    huCheckDtl.BackIn = BackIn.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry DeptOut = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.DeptOut);
                if (DeptOut != null)
                {
                    huCheckDtl.DeptOut = DeptOut.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry SaleOut = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.SaleOut);
                if (SaleOut != null)
                {
                    huCheckDtl.SaleOut = SaleOut.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry BackOut = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.BackOut);
                if (BackOut != null)
                {
                    huCheckDtl.BackOut = BackOut.TotalRetail;
                }
                uspHuStoreLogBatchActtypeSumQry LoseOut = huStoreLogBatchActtypeSumList.Find(m => m.ID == huStoresList[i].ID && m.lsacttype == (int)ActionTypeEnum.LoseOut);
                if (LoseOut != null)
                {
                    huCheckDtl.LoseOut = LoseOut.TotalRetail;
                }
                huCheckDtlList.Add(huCheckDtl);
            }

            return huCheckDtlList;
        }

        /// <summary>
        /// 修改盘点单
        /// </summary>
        protected override void Modify()
        {
            //验证权限
            if (!IsCanAccessThisModule("库存管理", "库存盘点", "编辑"))
            {
                return;
            }

            // Passing every check only moves focus to the item box; no data changes here.
            if (BsHouseList.Count == 0)
            {
                FrmMessageRemind.Show("当前诊所，未找到对应的仓库！", "系统提示");
                return;
            }

            if (BsHouseList.Find(m => m.ID == HouseId) == null)
            {
                FrmMessageRemind.Show("您不属于当前仓库，没有权限修改盘点单！", "系统提示");
                SetControlStatus(ToolbarStatus.N);
                return;
            }
            if (HuCheck != null && BillIsAudit())
            {
                FrmMessageRemind.Show("已结转记账的盘点单不能修改！", "系统提示");
                SetControlStatus(ToolbarStatus.N);
                return;
            }
            SetFocusOnBsItem();
        }

        /// <summary>
        /// 删除盘点单
        /// </summary>
        protected override void Delete()
        {
            //验证权限
            if (!IsCanAccessThisModule("库存管理", "库存盘点", "删除/作废"))
            {
                return;
            }

            if (BsHouseList.Count == 0)
            {
                FrmMessageRemind.Show("当前诊所，未找到对应的仓库！", "系统提示");
                return;
            }

            // Delete needs its own permission and refuses sheets already carried over.
            if (BsHouseList.Find(m => m.ID == HouseId) == null)
            {
                FrmMessageRemind.Show("您不属于当前仓库，没有权限新增盘点单！", "系统提示");
                return;
            }

            if (HuCheck != null && BillIsAudit())
            {
                FrmMessageRemind.Show("已结转记账的盘点单不能删除！", "系统提示");
                return;
            }

            if (FrmMessageBox.ShowDialog("您确定要删除当前盘点单吗？", "系统提示") == false)
            {
                return;
            }

            try
            {
                // The sheet is deleted by BillId. The catch rethrows, so the grid is reloaded only
                // after a successful delete.
                HuDataBusiness.DeleteHuCheck(BillId);
            }
            catch (Exception)
            {
                throw;
            }
            InitHuCheckGrid();
        }

        /// <summary>
        /// 取消事件：刷新数据
        /// </summary>
        protected override void Cancel()
        {
            // Refetches the current sheet's rows, dropping unsaved edits in the displayed rows,
            // and returns to the view state.
            SearchAll();
            SetControlStatus(ToolbarStatus.N);
            if (_buttonEnabled.Audit)
            {
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns>true保存成功，false保存失败</returns>
        protected override bool Save()
        {
            if (!IsCanAccessThisModule("库存管理", "库存盘点", "编辑"))
            {
                return false;
            }
            // Saving is refused once the sheet is carried over, in both views.
            if (HuCheck != null && BillIsAudit())
            {
                FrmMessageRemind.Show("已结转记账的盘点单不能修改！", "系统提示");
                return false;
            }
            bool isSuccess = false;
            List<HuCheckDtl> huCheckDtlList = new List<HuCheckDtl>();

            List<HuCheckDtl> Details = new List<HuCheckDtl>();

            // Converted from every displayed row, but only the batch-view branch below saves this
            // list.
            huCheckDtlList = HuInventoriesDeatilList.ConvertTo<uspHuInventoriesDeatilQry, HuCheckDtl>();
            try
            {
                if (this.CheckByPNo != true)
                {
                    SetFocusOnBsItem();
                    // Every row shown is stored, as in the batch view. A row folding several
                    // batches (the last batch's ID with the summed stock) is no batch's own, so
                    // only rows of items shown with all their batches are saved.
                    foreach (var row in HuInventoriesDeatilList)
                    {
                        var Detail = row.ConvertTo<uspHuInventoriesDeatilQry, HuCheckDtl>();
                        Detail.IsModify = ShowsAllBatches(row.ItemId);
                        Details.Add(Detail);
                    }
                    isSuccess = DBClientService.Save(Details);
                    // The current row and TemporaryList are cleared after the item-view save. On
                    // success, SearchAll sets them again from fresh data.
                    EditHuInventories = null;
                    TemporaryList = null;
                }
                else
                {
                    huCheckDtlList.ForEach(m => m.IsModify = true);
                    isSuccess = DBClientService.Save(huCheckDtlList);
                }

                // On success, the sheet is refetched and Modify is disabled. On failure or on an
                // exception, false is returned, and only the failure path shows a message.
                if (isSuccess)
                {
                    FrmMessageRemind.Show("保存成功！", "系统提示");
                    SearchAll();
                    _buttonEnabled.Modify = false;
                    return true;
                }

                FrmMessageRemind.Show("保存失败！", "系统提示");

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <returns>true审核成功，false审核失败</returns>
        protected override bool Audit()
        {
            //验证权限
            if (!IsCanAccessThisModule("库存管理", "库存盘点", "编辑"))
            {
                return false;
            }

            // A sheet already carried over returns false without a message.
            if (HuCheck.IsCheck)
            {
                return false;
            }

            if (BsHouseList.Count == 0)
            {
                FrmMessageRemind.Show("当前诊所，未找到对应的仓库！", "系统提示");
                return false;
            }

            if (BsHouseList.Find(m => m.ID == HouseId) == null)
            {
                FrmMessageRemind.Show("您不属于当前仓库，没有权限结转记账！", "系统提示");
                return false;
            }

            if (FrmMessageBox.ShowDialog("结转记账以后将不能再修改，是否要继续？", "系统提示") == false)
            {
                IsCancel = true;
                return false;
            }

            IsCancel = false;
            // Carries over only the sheet's rows flagged IsOnlyForSys, together with the header,
            // its operator and the warehouse. A result of 1 means success.
            int frmAudit = HuRmStoreCheck.HuAccountInventory(HuRmBillQuery.GetuspHuInventoriesDeatil(BillId).FindAll(t => t.IsOnlyForSys), HuCheck, HuCheck.OperId, HouseId);

            // The grid is reloaded whatever the outcome, so the sheet's new IsCheck state shows at
            // once.
            InitHuCheckGrid();

            if (frmAudit == 1)
            {
                FrmMessageRemind.Show("结转记账成功!", "系统提示");
                return true;
            }

            _buttonEnabled.Modify = false;
            return false;
        }

        /// <summary>
        /// 打印报表
        /// </summary>
        protected override void Print()
        {
            // The guard checks the displayed rows, but the report receives FilterInventoriesList,
            // which is the group and zero-stock filtered list before narrowing by item.
            if (HuInventoriesDeatilList == null || HuInventoriesDeatilList.Count <= 0)
            {
                FrmMessageRemind.Show("列表为空，无法打印！");
                return;
            }

            List<ReportParameter> parameters = new List<ReportParameter>();
            ReportParameter parameter = new ReportParameter("ClinicName", UserProfiles.LocationName);
            parameters.Add(parameter);
            List<uspHuInventoriesDeatilQry> rptParams = this.FilterInventoriesList;
            ReportHelper.PrintPreview("HuInventories", rptParams, parameters);
        }

        /// <summary>
        /// 打印汇总盘点单
        /// </summary>
        protected override void Previous()
        {
            // Prints the whole sheet from a query by sheet ID, independent of any filter on the
            // screen.
            if (HuCheck == null || HuCheck.ID <= 0)
            {
                FrmMessageRemind.Show("未找到盘点单！", "系统提示");
                return;
            }

            List<ReportParameter> parameters = new List<ReportParameter>();
            ReportParameter parameter = new ReportParameter("ClinicName", UserProfiles.LocationName);
            parameters.Add(parameter);
            List<RptHuInventoriesDeatilQry> rptParams = HuRmBillQuery.GetRptHuInventoriesDeatil(HuCheck.ID);
            ReportHelper.PrintPreview("HuInventories1", rptParams, parameters);
        }

        /// <summary>
        /// 页面返回事件
        /// </summary>
        protected override void End()
        {
            ReturnPrewWindow?.Invoke();
        }

        #region 不可修改的逻辑代码

        /// <summary>
        /// 查询盘点单的药品时验证数据是否存在
        /// </summary>
        private bool SearchAll()
        {
            // Without a selected sheet, nothing is fetched and the screen keeps its rows.
            if (BillId == 0)
            {
                return false;
            }

            // Both properties first receive the same filtered list. The sort below gives the
            // displayed property a new list, so HuInventoriesDeatilListall keeps query order while
            // holding the same row objects.
            HuInventoriesDeatilListall = HuInventoriesDeatilList = HuRmBillQuery.GetuspHuInventoriesDeatil(BillId).FindAll(t => t.IsOnlyForSys && t.IsOnlyForSys);
            if (HuInventoriesDeatilList == null || HuInventoriesDeatilList.Count == 0)
            {
                VerifyData();
                return false;
            }

            // The sort by ItemId is needed because SearchByBatch folds only adjacent rows of the
            // same item. The stable OrderBy keeps batch order within an item.
            HuInventoriesDeatilList = HuInventoriesDeatilList.OrderBy(m => m.ItemId).ToList();
            SearchByBatch();

            return true;
        }

        #endregion

        #region 物品筛选 begin

        /// <summary>
        /// 勾选批次查看或取消
        /// </summary>
        private void SearchByBatch()
        {
            // Modify is enabled before the empty check, so it stays on even when VerifyData clears
            // everything.
            _buttonEnabled.Modify = true;
            if (HuInventoriesDeatilList == null || HuInventoriesDeatilList.Count == 0)
            {
                VerifyData();
                return;
            }

            // Folding runs on a deep clone, so the summed stock and counts never touch the rows
            // held by HuInventoriesDeatilList and HuInventoriesDeatilListall.
            this._allHuInventoriesDeatilList = HuInventoriesDeatilList.DeepClone() as List<uspHuInventoriesDeatilQry>;

            if (this.CheckByPNo != true)
            {
                int ItemID = 0;
                for (int i = 0; i < _allHuInventoriesDeatilList.Count; i++)
                {
                    if (i == 0)
                    {
                        ItemID = _allHuInventoriesDeatilList[i].ItemId;
                    }
                    else
                    {
                        if (_allHuInventoriesDeatilList[i].ItemId == ItemID)
                        {
                            // Each later batch of an item absorbs the previous row's stock and
                            // count, keeps its own stock in StcokNumDeep and drops the previous
                            // row. For example, two batches with stock 3 and count 2, then stock 5
                            // and count 5, leave the second row with stock 8, count 7, PkNum -1
                            // and StcokNumDeep 5.
                            _allHuInventoriesDeatilList[i].StcokNumDeep = _allHuInventoriesDeatilList[i].StcokNum;
                            _allHuInventoriesDeatilList[i].StcokNum += _allHuInventoriesDeatilList[i - 1].StcokNum;
                            _allHuInventoriesDeatilList[i].CheckNum += _allHuInventoriesDeatilList[i - 1].CheckNum;
                            _allHuInventoriesDeatilList[i].PkNum = _allHuInventoriesDeatilList[i].CheckNum - _allHuInventoriesDeatilList[i].StcokNum;
                            _allHuInventoriesDeatilList.Remove(_allHuInventoriesDeatilList[i - 1]);
                            // Stepping back puts i on the merged row, so the next row is compared
                            // with it and a third batch folds in as well.
                            i--;
                        }
                        ItemID = _allHuInventoriesDeatilList[i].ItemId;
                    }
                }
            }
            SearchByCondition();
        }

        /// <summary>
        /// 查询盘点药品为空时
        /// </summary>
        private void VerifyData()
        {
            // Every cached list and the current row are cleared, so later searches start empty
            // until SearchAll loads data again.
            FrmMessageRemind.Show("检测到查询的数据为空！", "系统提示");
            _allHuInventoriesDeatilList = null;
            FilterInventoriesList = null;
            HuInventoriesDeatilList = null;
            TemporaryList = null;
            EditHuInventories = null;
            GetDataGridSummary();
            SetFocusOnBsItem();
        }

        /// <summary>
        /// 根据条件筛选物品
        /// </summary>
        private bool SearchByCondition()
        {
            // An empty cache clears the screen. Otherwise a fresh deep copy is filtered, so
            // repeated searches never narrow rows that an earlier search already narrowed.
            if (_allHuInventoriesDeatilList != null && _allHuInventoriesDeatilList.Count == 0)
            {
                FilterInventoriesList = null;
                HuInventoriesDeatilList = null;
                TemporaryList = null;
                EditHuInventories = null;
                GetDataGridSummary();
                SetFocusOnBsItem();
                return false;
            }
            else
            {
                FilterInventoriesList = _allHuInventoriesDeatilList.DeepClone() as List<uspHuInventoriesDeatilQry>;
                if (GroupId > 0)
                {
                    //选择中药房筛选
                    FilterInventoriesList = FilterInventoriesList.Where(m => m.GroupId == GroupId).ToList();
                }

                if (CKDrugNum)
                {
                    //勾选筛选
                    FilterInventoriesList = FilterInventoriesList.Where(m => m.StcokNum > 0).ToList();
                }
                // Item narrowing comes last, so the group and stock filters apply before the item
                // filter.
                SearchByItem();
                return true;
            }
        }

        /// <summary>
        /// 筛选包含物品的批次
        /// </summary>
        private void SearchByItem()
        {
            // A null filtered list clears the grid, the current row and the summary.
            if (FilterInventoriesList == null)
            {
                HuInventoriesDeatilList = null;
                TemporaryList = null;
                EditHuInventories = null;
                GetDataGridSummary();
                SetFocusOnBsItem();
                return;
            }

            HuInventoriesDeatilList = new List<uspHuInventoriesDeatilQry>();
            if (ItemId > 0)
            {
                // With an item filter, the displayed rows are the same objects as in
                // FilterInventoriesList. Without one, they are a deep copy.
                HuInventoriesDeatilList = FilterInventoriesList.Where(m => m.ItemId == ItemId).ToList();
            }
            else
            {
                HuInventoriesDeatilList = FilterInventoriesList.DeepClone() as List<uspHuInventoriesDeatilQry>;
            }

            if (HuInventoriesDeatilList != null && HuInventoriesDeatilList.Count == 0)
            {
                EditHuInventories = null;
                TemporaryList = null;
            }
            else
            {
                foreach (var item in HuInventoriesDeatilList)
                {
                    // BalanceNum is counted minus stock, and its sign picks the label: above 0 is
                    // 盘盈, 0 is 正常, below 0 is 盘亏. For example, count 8 and stock 5 give 3,
                    // labelled 盘盈.
                    item.BalanceNum = item.CheckNum - item.StcokNum;
                    item.State = item.BalanceNum > 0 ? "盘盈" : item.BalanceNum == 0 ? "正常" : "盘亏";
                }
                // The first displayed row becomes current, and TemporaryList then holds the rows
                // of that row's item.
                EditHuInventories = HuInventoriesDeatilList.FirstOrDefault();
            }

            if (EditHuInventories == null)
            {
                return;
            }
            TemporaryList = HuInventoriesDeatilList.Find("ItemId", this.EditHuInventories.ItemId.ToString());
            GetDataGridSummary();
            SetFocusOnBsItem();
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 明细修改
        /// </summary>
        /// <param name="parameter">选中行</param>
        private void ModifyByItem(object parameter)
        {
            // Edit buttons are enabled and the extra buttons hidden before any data check, so they
            // stay that way even when the method returns early.
            _buttonEnabled.Modify = true;
            _buttonEnabled.Cancel = true;
            Visibility = Visibility.Collapsed;
            var uspHuInventoriesDeatilQry = parameter as uspHuInventoriesDeatilQry;
            if (HuInventoriesDeatilListall == null)
            {
                HuInventoriesDeatilList = null;
                TemporaryList = null;
                EditHuInventories = null;
                GetDataGridSummary();
                SetFocusOnBsItem();
                return;
            }

            HuInventoriesDeatilList = new List<uspHuInventoriesDeatilQry>();
            if (uspHuInventoriesDeatilQry.ItemId > 0)
            {
                // Shows the clicked item's batches straight from HuInventoriesDeatilListall,
                // unfolded and in query order. The displayed count then equals the raw count, so
                // ShowsAllBatches is true and Enter saves them. A row with ItemId 0 or below
                // leaves the grid empty.
                HuInventoriesDeatilList = HuInventoriesDeatilListall.Where(m => m.ItemId == uspHuInventoriesDeatilQry.ItemId).ToList();
            }

            if (HuInventoriesDeatilList != null && HuInventoriesDeatilList.Count == 0)
            {
                EditHuInventories = null;
                TemporaryList = null;
            }
            else
            {
                foreach (var item in HuInventoriesDeatilList)
                {
                    item.BalanceNum = item.CheckNum - item.StcokNum;
                    item.State = item.BalanceNum > 0 ? "盘盈" : item.BalanceNum == 0 ? "正常" : "盘亏";
                }
                EditHuInventories = HuInventoriesDeatilList.FirstOrDefault();
            }

            if (EditHuInventories == null)
            {
                return;
            }
            TemporaryList = HuInventoriesDeatilList.Find("ItemId", this.EditHuInventories.ItemId.ToString());
            GetDataGridSummary();
            SetFocusOnBsItem();
        }


        #endregion 物品筛选 end

        #region 批量导出

        /// <summary>
        /// 批量导出库存盘点单
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Export(object parameter)
        {
            // Export follows the Print button flag. The file is named from the sheet's BillNo, and
            // the grid passed in is written as displayed.
            if (!_buttonEnabled.Print)
            {
                return;
            }
            else if (HuInventoriesDeatilList == null || HuInventoriesDeatilList.Count <= 0)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
                return;
            }

            DataGrid data = parameter as DataGrid;
            ExcelHelper helper = new ExcelHelper();
            string name = $"盘点单 {HuCheck.BillNo}";
            helper.ExportToExcel(name, data);
        }

        #endregion

        /// <summary>
        /// 判断是否已记账
        /// </summary>
        /// <returns></returns>
        protected override bool BillIsAudit()
        {
            // A sheet counts as carried over once IsCheck is set; Audit sets it through
            // HuAccountInventory. HuCheck must not be null here.
            return this.HuCheck.IsCheck;
        }

        /// <summary>
        /// 根据操作状态设置工具栏后描述事项的状态
        /// </summary>
        /// <param name="toolBarStatus">当前工具栏状态</param>
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {
            // Visibility is collapsed first, and the new state is stored before any button logic
            // runs.
            Visibility = Visibility.Collapsed;
            FormStatus = toolBarStatus;
            if (toolBarStatus == ToolbarStatus.N)
            { //查看
                IsReadOnly = true;
                if (HuCheck == null)
                {
                    ResetAllBtn();
                }
                else
                {
                    if (this.HuCheck != null)
                    {
                        // A sheet with no rows falls back to the Add-only button set only when
                        // delete, modify and audit are all allowed and the last carry-over dialog
                        // was not declined. Every other case goes to ViewButtonStatus.
                        if (HuInventoriesDeatilList == null || (HuInventoriesDeatilList != null && HuInventoriesDeatilList.Count == 0))
                        {//明细为空的情况
                            if (_buttonEnabled.Delete && _buttonEnabled.Modify)
                            {
                                if (_buttonEnabled.Audit && !IsCancel)
                                { //删除权限
                                    ResetAllBtn();
                                    return;
                                }
                            }
                        }
                    }
                    ViewButtonStatus();
                }
            }
            else
            { //修改、新增
                // Rows become editable in the add or edit state only if Modify is enabled.
                if (_buttonEnabled.Modify)
                {
                    IsReadOnly = false;
                }
                AddOrEditButtonStatus();
            }
        }

        /// <summary>
        /// Leaves only Add enabled, turning off every other toolbar flag that this method sets.
        /// </summary>
        private void ResetAllBtn()
        {
            _buttonEnabled.Add = true;
            _buttonEnabled.Modify = false;
            _buttonEnabled.Audit = false;
            _buttonEnabled.Delete = false;
            _buttonEnabled.Save = false;
            _buttonEnabled.Cancel = false;
            _buttonEnabled.Print = false;
            _buttonEnabled.Export = false;
        }
    }
}
