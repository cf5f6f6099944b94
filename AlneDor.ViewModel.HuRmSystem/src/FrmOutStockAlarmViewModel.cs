/*
 * Builds the list of stock items under their lower stock limit for the current house, lets the
 * user narrow it by group and item, edit the lower limit in the grid, print or export it, and pass
 * selected rows on to purchasing. Search is the hub: the constructor runs it, and it runs again
 * after item key and focus events, cell edits, a successful save, and whenever the bill view
 * model's aggregator publishes true. Search reads SearchCondition, which SetBaseTable creates, so
 * that object must exist before any search runs. Search picks one of two loaders, filters, sorts,
 * clears selection on rows that are not short, and rebuilds the row-count summary. Both loaders
 * publish a ("库存预警", count) pair, and PublishInit publishes the selected rows on the same
 * aggregator. That aggregator is keyed by this object's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
using AlneDor.Utilities;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 低库存警报
    /// </summary>
    public class FrmOutStockAlarmViewModel : HuRmViewModelBase
    {
        #region 字段

        /// <summary>
        /// 查询条件
        /// </summary>
        private PMStockAlarm _searchCondition;
        /// <summary>
        /// 库存预警明细行
        /// </summary>
        private ObservableCollection<uspHuStoreUnderLineWarningQry> _uspHuStoreUnderLineWarningList;
        /// <summary>
        /// 是否能导出采购单
        /// </summary>
        private bool _canExport = false;
        /// <summary>
        /// 一级库权限
        /// </summary>
        private List<BsGroup> _bsGroupList = new List<BsGroup>();
        /// <summary>
        /// Never edited in place; GetDataGridSummary swaps in a new instance on each refresh.
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        #endregion
        /// <summary>
        /// 本类型的事件聚合器（子类StockAlarmViewModel发到自己的类型上）
        /// </summary>
        private IEventAggregator _SelfEventAggregator
        {
            // Resolved on every access from GetType(), so a subclass instance publishes on its own
            // type's aggregator rather than this class's.
            get { return AggregateMediator.Instance.GetEventAggregator(this.GetType()); }
        }

        /// <summary>
        /// Order matters: commands and the subscription are set up before the first Search, and
        /// CanExport is forced back to false afterwards.
        /// </summary>
        public FrmOutStockAlarmViewModel()
        {
            this.InitCommand();
            this.InitSubscribe();
            this.Search();
            this.CanExport = false;
        }
        public bool _isOpen = false;

        #region 基础数据绑定
        protected override void SetBaseTable()
        {
            // A null result is treated as a load failure; an empty list is accepted as is.
            BsGroupList = DBClientService.GetList<BsGroup>("IsActive");
            if (BsGroupList == null)
            {
                FrmMessageBox.ShowDialog("获取一级分组失败！", "系统提示");
            }
            else
            {
                // The "全部" entry is appended last with only its name set; Search applies the group
                // filter only when GroupId is greater than zero.
                BsGroup bsGroup = new BsGroup();
                bsGroup.Name = "全部";
                BsGroupList.Add(bsGroup);
            }
            // Rebuilt on each call, so any earlier item or group filter is dropped; the default
            // shows only alarmed rows for the current house.
            this.SearchCondition = new PMStockAlarm();
            this.SearchCondition.HouseId = this.HoueseID;
            this.SearchCondition.OnlyShowAlarmed = true;
        }
        #endregion

        #region 订阅
        private void InitSubscribe()
        {
            // The aggregator is looked up by the generic type name string of the bill view model;
            // a published true reruns Search and false is ignored.
            IEventAggregator billEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.HuRmSystem.HuRmBillViewModel<Tmain, Tdetail, TBillQuery>");
            billEventAggregator.Subscribe<bool>(this, delegate(bool requireSearch)
            {
                if (requireSearch)
                {
                    this.Search();
                }

            });
        }


        #endregion

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // The import command runs the purchasing hand-off in PublishInit, not the Excel
            // Export.
            this.ImportCommand = new ViewModelCommand(parameter => this.PublishInit());
            this.BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => this.BsItemKeyDownEvent(eventInfo));
            this.BsItemControlLostFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => this.BsItem_LostFocusEvent(eventInfo));
            // Key-up on the item box is bound but does nothing.
            this.BsItemQueryKeyUpCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { });
            this.CellEditCommand = new ViewModelCommand(parameter => this.CellEditExecute(parameter));
        }
        #region 编辑最低库存
        /// <summary>
        /// Only an edit in the "库存下限" column writes anything; an edit in any other column just
        /// reruns Search and the summary.
        /// </summary>
        private void CellEditExecute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            var paramters = parameter as EventInformation<EventArgs>;
            var e = paramters.EventArgs as DataGridCellEditEndingEventArgs;
            uspHuStoreUnderLineWarningQry utdm = e.EditingElement.DataContext as uspHuStoreUnderLineWarningQry;
            if (e.Column.Header.ToString() == "库存下限")
            {
                utdm.IsModify = true;
                // Status is 0 only when stock is strictly above the new limit; for example stock 5
                // with limit 5 gives 1, and Search sorts status 1 rows first.
                utdm.Status = utdm.StockNum > utdm.UnderLineKc ? 0 : 1;
                // The first BsItemDrug for the item is used; with none found, or with the limit
                // unchanged, the method returns early and the grid is not refreshed.
                List<BsItemDrug> bsItemDrugList = DBClientService.GetList<BsItemDrug>("ItemId = @0", utdm.ItemId);
                if (bsItemDrugList == null || bsItemDrugList.Count == INT_0)
                {
                    return;
                }
                BsItemDrug bsItemDrug = bsItemDrugList.FirstOrDefault();
                if (bsItemDrug.UnderlineKc == utdm.UnderLineKc)
                {
                    return;
                }
                bsItemDrug.UnderlineKc = utdm.UnderLineKc;
                // Each edit is written straight away, separately from Save, which batches every
                // row flagged IsModify.
                DBClientService.Update(bsItemDrug);
            }
            // Search replaces the row objects with fresh ones from the server, so the IsModify
            // flags set above do not survive it.
            this.Search();
            this.GetDataGridSummary();
        }
        #endregion


        /// <summary>
        /// 物品回车
        /// </summary>
        /// <param name="eventInfo"></param>
        private void BsItemKeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Ignores events whose sender is not an item picker.
            if (eventInfo == null || eventInfo.Sender == null
                || !(eventInfo.Sender is BsItemControl))
            {
                return;
            }

            var bsItemControl = eventInfo.Sender as BsItemControl;
            if (bsItemControl.SelectBsItemInfo != null)
            {
                // An ItemId of 0 switches the item filter off, because Search filters by item only
                // when ItemId is greater than zero.
                this.SearchCondition.ItemId = bsItemControl.SelectBsItemInfo.ID;
            }
            else
            {
                this.SearchCondition.ItemId = INT_0;
            }
            this.Search();
        }
        /// <summary>
        /// 物品失去焦点
        /// </summary>
        /// <param name="eventInfo"></param>
        private void BsItem_LostFocusEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Runs only when nothing is selected; the filter is cleared, but the list is reloaded
            // only when the text box is also empty, so leftover text keeps the current rows until
            // Enter.
            var bsItemControl = eventInfo.Sender as BsItemControl;
            if (bsItemControl.SelectBsItemInfo == null)
            {
                this.SearchCondition.ItemId = INT_0;
                if (bsItemControl.TxtBsItem.Text.Length == INT_0)
                {
                    this.Search();
                }
            }
        }
        #region 打印（预览）
        /// <summary>
        /// 功能简述：打印
        /// </summary>
        protected override void Print()
        {
            // The report gets the rows currently shown, in their sorted order, plus the location
            // name as "ClinicName".
            this.BsHouseList = GetBsHouseList();

            List<ReportParameter> reportParameters = new List<ReportParameter>();
            reportParameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

            ReportHelper.PrintPreview("StockAlarm", HuStoreUnderLineWarningList, reportParameters);
        }
        #endregion

        /// <summary>
        /// 功能简述：低库存导出Excel表格
        /// 输入：导出参数
        /// </summary>
        protected override void Export(object parameter)
        {
            DataGrid dg = parameter as DataGrid;
            ExcelHelper excel = new ExcelHelper();
            // The file name ends with the server date written as eight digits in yyyyMMdd form.
            string fileName = string.Format("库存不足警报_{0:yyyyMMdd}", this.ServerTime);
            excel.ExportToExcel(fileName, dg);
        }

        /// <summary>
        /// 导出并跳转至采购
        /// </summary>
        private void PublishInit()
        {
            // In process test mode DataFilter is skipped, so the list published below is whatever
            // an earlier call left there; if that is null or empty, nothing is published.
            bool flag = true;
            // 是否是流程测试模式
            if (!UserProfiles.IsProcessTestMode)
            {
                flag = DataFilter();
            }
            if (!flag)
            {
                FrmMessageRemind.Show("请选择同一供应商的药品导出！", "系统提示");
                return;
            }
            // 跳转采购
            this.ExportAndClosePage();
            // 发布选中的物品
            if (this.UspHuStoreUnderLineWarningQryList == null 
                || this.UspHuStoreUnderLineWarningQryList.Count == INT_0)
            {
                return;
            }
            _SelfEventAggregator.Publish<List<uspHuStoreUnderLineWarningQry>>(this.UspHuStoreUnderLineWarningQryList);
        }
        private void GetDataGridSummary()
        {
            // Rows stays at 0 when the warning list is null.
            DataGridSummary dt = new DataGridSummary();
            if (this.HuStoreUnderLineWarningList != null)
            {
                dt.Rows = this.HuStoreUnderLineWarningList.Count();
            }
            // Setting null and then the new summary raises two change notifications for bound
            // controls.
            this.DataGridSummary = null;
            this.DataGridSummary =  dt;
        }
        /// <summary>
        /// 数据过滤
        /// </summary>
        private bool DataFilter()
        {
            // The value -1 marks that no supplier has been seen yet. For example, selected rows
            // with CompId 3 and 3 return true with two rows; 3 then 5 return false at the second
            // row, leaving only the first in the list. No selection returns true with an empty
            // list.
            int tempCompID = -1;
            UspHuStoreUnderLineWarningQryList = new List<uspHuStoreUnderLineWarningQry>();
            foreach (uspHuStoreUnderLineWarningQry m in this.HuStoreUnderLineWarningList)
            {
                if (!m.Selected)
                {
                    continue;
                }
                if (tempCompID == -1)
                {
                    tempCompID = m.CompId;
                }
                else if (tempCompID != m.CompId)
                {
                    return false;
                }
                UspHuStoreUnderLineWarningQryList.Add(m);
            }
            return true;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        protected override void Search()
        {
            List<uspHuStoreUnderLineWarningQry> searchResult = new List<uspHuStoreUnderLineWarningQry>();
            List<RptQSBillInfoQry> qsBillInfoQryList = new List<RptQSBillInfoQry>();
            // Fetched on every search, though only SearchAllItems uses it.
            qsBillInfoQryList = HuRmCommon.GetQSBillDtlQry(this.HoueseID);
            if (this.SearchCondition.OnlyShowAlarmed)
            {// 仅显示报警条目    
                searchResult = this.OnlySearchAlarmed();
            }
            else
            {// 显示所有条目
                searchResult = this.SearchAllItems(qsBillInfoQryList);
            }
            // Filters run after the loader has published its count, so that count ignores the
            // group and item filters.
            if (this.SearchCondition.GroupId > INT_0)
            {// 一级库过滤
                searchResult = searchResult.FindAll(m => m.GroupId == this.SearchCondition.GroupId);
            }
            if (this.SearchCondition.ItemId > INT_0)
            {// 物品筛选
                searchResult = searchResult.FindAll(m => m.ItemId == this.SearchCondition.ItemId);
                if (searchResult.Count == INT_0)
                {
                    // When the chosen item has no rows, the item filter is cleared so the next
                    // search shows everything again.
                    this.SearchCondition.ItemId = INT_0;
                }
            }
            this.HuStoreUnderLineWarningList = new ObservableCollection<uspHuStoreUnderLineWarningQry>();
            // Alarmed rows (Status 1) come first, then rows are ordered by item name.
            searchResult = searchResult.OrderByDescending(m => m.Status).ThenBy(m => m.ItemName).ToList();


            for (int i = 0; i < searchResult.Count; i++)
            {
                // Rows whose stock is above their limit are unselected; other rows keep the
                // Selected value they were loaded with.
                if (searchResult[i].StockNum > searchResult[i].UnderLineKc)
                {
                    searchResult[i].Selected = false;
                }
            }
            this.HuStoreUnderLineWarningList.AddRange(searchResult);
            this.GetDataGridSummary();
        }

        /// <summary>
        /// 查询所有物品的方法
        /// </summary>
        /// <param name="qsBillInfoQryList">出入库单据明细汇总</param>
        private List<uspHuStoreUnderLineWarningQry> SearchAllItems(List<RptQSBillInfoQry> qsBillInfoQryList)
        {
            // Loads every item for the house, using the bill summary passed in.
            List<uspHuStoreUnderLineWarningQry> searchResult = HuRmCommon.GetuspAllItemStoreUnderLineWarning(this.HoueseID, qsBillInfoQryList);
            int count = searchResult.Count();
            _SelfEventAggregator.Publish<KeyValuePair<string, int>>(new KeyValuePair<string, int>("库存预警", count));
            return searchResult;
        }

        /// <summary>
        /// 只查询报警物品的方法
        /// </summary>
        private List<uspHuStoreUnderLineWarningQry> OnlySearchAlarmed()
        {
            List<uspHuStoreUnderLineWarningQry> uspHuStoreWarningList = HuRmCommon.GetuspHuStoreUnderLineWarning(this.HoueseID);
            //满足条件数据显示
            if (uspHuStoreWarningList == null)
            {
                // A null result becomes an empty list, so the publish below sends 0.
                uspHuStoreWarningList = new List<uspHuStoreUnderLineWarningQry>();
            }
            foreach (uspHuStoreUnderLineWarningQry uspHuStoreWarning in uspHuStoreWarningList)
            {
                // Every row from this loader is marked as alarmed.
                uspHuStoreWarning.Status = 1;
                //取采购单未开，额度已取出
                if (uspHuStoreWarningList.Count > INT_0)
                {
                    double kc = uspHuStoreWarning.UnderLineKc - uspHuStoreWarning.StockNum;
                    IEnumerable<uspHuStoreUnderLineWarningQry> result = uspHuStoreWarningList.Where(t => t.ItemId == uspHuStoreWarning.ItemId);

                    if (result.Count() < INT_0)
                    {
                        continue;
                    }
                    uspHuStoreWarning.Memo = "已做采购单";
                }
            }
            // Only rows with IsOnlyForSys set are kept, and the published count is taken after
            // this filter.
            uspHuStoreWarningList = uspHuStoreWarningList.FindAll(t => t.IsOnlyForSys);
            _SelfEventAggregator.Publish<KeyValuePair<string, int>>(new KeyValuePair<string, int>("库存预警", uspHuStoreWarningList.Count));
            return uspHuStoreWarningList;
        }


        /// <summary>
        /// 功能简述：验证
        /// </summary>
        protected override bool CheckValidate()
        {
           return base.CheckValidate();
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
            List<BsItemDrug> bsItemDrugList = new List<BsItemDrug>();
            // Only rows flagged IsModify are saved; each maps to the first BsItemDrug for its
            // item, and items with no match are skipped.
            foreach (uspHuStoreUnderLineWarningQry utdm in this.HuStoreUnderLineWarningList)
            {
                if (!utdm.IsModify)
                {
                    continue;
                }
                List<BsItemDrug> bsItemDrugListException = DBClientService.GetList<BsItemDrug>("ItemId = @0", utdm.ItemId);
                if (bsItemDrugListException == null || bsItemDrugListException.Count == INT_0)
                {
                    continue;
                }
                BsItemDrug bsItemDrug = bsItemDrugListException.FirstOrDefault();
                bsItemDrug.UnderlineKc = utdm.UnderLineKc;
                bsItemDrugList.Add(bsItemDrug);
            }
            // Returns false when nothing was modified, without writing or refreshing.
            if (bsItemDrugList.Count <= INT_0)
            {
                return false;
            }
            // The whole batch is saved in one call; Search runs only when that call succeeds.
            if (DBClientService.Save(bsItemDrugList, false))
            {
                this.Search();
                return true;
            }
            return false;
        }
        #region 导入命令
        public ICommand ImportCommand
        {
            get;
            private set;
        }
        #endregion
        #region 物品keydown命令
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand
        {
            get;
            private set;
        }
        #endregion

        #region 物品LostFocus命令
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemControlLostFocusCommand
        {
            get;
            private set;
        }
        #endregion

        #region 物品搜索命令
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemQueryKeyUpCommand
        {
            get;
            private set;
        }
        #endregion
        public ICommand CellEditCommand
        {
            get;
            private set;
        }

        #region 回到上一个界面
        /// <summary>
        /// 回到上一个界面
        /// </summary>
        public Action ReturnPrewWindow
        {
            private get;
            set;
        }
        #endregion
        #region 退出时调用（关闭时）
        protected override void End()
        {
            // 跳转至上一界面
            if (this.ReturnPrewWindow != null)
            {
                // Returns to the previous screen only if the view has set this callback.
                this.ReturnPrewWindow();
            }
        }
        #endregion

        #region 界面跳转(导出并关闭界面)
        /// <summary>
        /// 导出并跳转界面
        /// </summary>
        public Action ExportAndClose
        {
            private get;
            set;
        }
        /// <summary>
        /// 导出并关闭界面
        /// </summary>
        private void ExportAndClosePage()
        {
            if (this.ExportAndClose != null)
            {
                // Hands navigation to the callback set by the view; with none set nothing happens.
                this.ExportAndClose();
            }
        }
        #endregion
        #region 回到初始界面(导出并关闭界面)
        /// <summary>
        /// 回到初始界面
        /// </summary>
        public Action ReSetubsItem
        {
            private get;
            set;
        }

        #endregion
        #region 属性
        /// <summary>
        /// 库存预警明细行
        /// </summary>
        public ObservableCollection<uspHuStoreUnderLineWarningQry> HuStoreUnderLineWarningList
        {
            get
            {
                return this._uspHuStoreUnderLineWarningList;
            }
            set
            {
                // SetProperty raises change notification, so assigning a new collection rebinds
                // the grid.
                this.SetProperty(ref this._uspHuStoreUnderLineWarningList, value);
            }
        }
        /// <summary>
        /// 选中导出采购的明细行
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> UspHuStoreUnderLineWarningQryList { get; set; }
        /// <summary>
        /// 单据汇总明细行传值
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get
            {
                return this._dataGridSummary; 
            }
            private set
            {
                // Only GetDataGridSummary replaces this from inside the class.
                this.SetProperty(ref this._dataGridSummary, value);
            }
        }
        /// <summary>
        /// 是否能导出采购单
        /// </summary>
        public bool CanExport
        {
            get
            {
                return this._canExport;
            }
            set
            {
                this.SetProperty<bool>(ref this._canExport, value);
            }
        }
        /// <summary>
        /// 一级库权限
        /// </summary>
        public List<BsGroup> BsGroupList
        {
            get
            {
                return this._bsGroupList;
            }
            set
            {
                // Replaced by SetBaseTable on each call, with the "全部" entry appended at the end.
                this.SetProperty(ref this._bsGroupList, value);
            }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public PMStockAlarm SearchCondition
        {
            get
            {
                return this._searchCondition;
            }
            set
            {
                // Search reads this object directly, so it must be set before any search runs.
                this.SetProperty<PMStockAlarm>(ref this._searchCondition, value);
            }
        }
        #endregion
    }
}
