/*
 * Drives a two-level stock query: a totals list of items, and a detail list for one selected item.
 * Search checks the date ranges and builds a SQL where-clause from SearchConditionInfo. It fetches
 * totals through a stored procedure chosen by StoresSearchType, and lets subclasses filter and
 * total the rows. It then loads details for the first row. The clause is kept in _whereCondition,
 * so later row selections fetch details under the same filters. Commands connect search, reset,
 * print and Excel export to these lists, and InitCondition restores the default conditions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Service;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using AlneDor.Utilities;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存查询ViewModel
    /// </summary>
    public partial class SearchViewModel<TStoresTotal,TStroesDetail> : HuRmViewModelBase
        where TStoresTotal : class, new()
        where TStroesDetail : class, new()

    {
        #region 字段与属性
        /// <summary>
        /// Picks the house-based or room-based procedures and key column. Derived constructors set
        /// it after this constructor's InitCondition has run.
        /// </summary>
        private EnumStoresType _storesSearchType;
        
        //库存条件信息
        private StockSearchConditionInfo _searchConditionInfo;

        private List<BsCompany> _lstBsCompany;

        private List<BsGroup> _lstBsGroup;

        private List<TStoresTotal> _lstStoresTotal;

        private List<TStroesDetail> _lstStroesDetail;

        /// <summary>
        /// _itemName and _itemCode hold the item whose details are shown. They are set from the
        /// first total row or the selected grid row, and used in detail printing and export.
        /// </summary>
        private string _itemName;

        private string _itemCode;
        /// <summary>
        /// 库存主列表 所有查询条件组合成的where 条件
        /// </summary>
        private string _whereCondition = "";

        /// <summary>
        /// 主列表合计行
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();

        /// <summary>
        /// 明细列表合计行
        /// </summary>
        private DataGridSummary _dataGridDetailSummary = new DataGridSummary();

        /// <summary>
        /// 重置命令
        /// </summary>
        public ICommand ResettingCommand { get; private set; }

        /// <summary>
        /// 导出命令总
        /// </summary>
        public ICommand ExportTotalCommand { get; private set; }

        /// <summary>
        /// 导出命令明细
        /// </summary>
        public ICommand ExportDetailCommand { get; private set; }

        /// <summary>
        /// 打印命令总
        /// </summary>
        public ICommand PrintTotalCommand { get; private set; }

        /// <summary>
        /// 打印命令明细
        /// </summary>
        public ICommand PrintRetailCommand { get; private set; }

        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemControlLostFocusCommand { get; private set; }

        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; private set; }

        /// <summary>
        /// 选择行有改动触发
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> GridRowChangedCommand { get; private set; }
        
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SearchViewModel()
        {
            // Runs before any derived constructor body, so the virtual summary methods called
            // inside InitCondition see null lists here.
            InitCondition();
        }

        #endregion

        #region 属性  private 
        /// <summary>
        /// 库存查询方式
        /// </summary>
        protected EnumStoresType StoresSearchType
        {
            get { return _storesSearchType; }
            set { _storesSearchType = value; }
        }

        /// <summary>
        /// 公司
        /// </summary>
        public List<BsCompany> LstBsCompany
        {
            get { return _lstBsCompany; }
            set { SetProperty(ref _lstBsCompany, value, true); }
        }

        /// <summary>
        /// 药品分组
        /// </summary>
        public List<BsGroup> LstBsGroup
        {
            get { return _lstBsGroup; }
            set { SetProperty(ref _lstBsGroup, value, true); }
        }

        /// <summary>
        /// 库存列表(汇总)
        /// </summary>
        public List<TStoresTotal> LstStoresTotal
        {
            get
            {
                return _lstStoresTotal;
            }
            set
            {
                SetProperty(ref _lstStoresTotal, value, true);
            }
        }

        public List<TStroesDetail> LstStoresDetail
        {
            get
            {
                return _lstStroesDetail;
            }
            set
            {
                SetProperty(ref _lstStroesDetail, value, true);
            }
        }

        /// <summary>
        /// 主列表合计行
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            set { SetProperty(ref _dataGridSummary, value, true); }
        }

        /// <summary>
        /// 明细列表合计行
        /// </summary>
        public DataGridSummary DataGridDetailSummary
        {
            get { return _dataGridDetailSummary; }
            set { SetProperty(ref _dataGridDetailSummary, value, true); }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 库存查询条件实体
        /// </summary>
        public StockSearchConditionInfo SearchConditionInfo
        {
            get { return _searchConditionInfo; }
            set { SetProperty(ref _searchConditionInfo, value, true); }
        }
        #endregion

        #region 方法
        #region 设置库存主列表方法

        /// <summary>
        /// 设置库存列表
        /// </summary>
        protected override void Search()
        {
            //得到查询条件
            var sqlCondition = GetSqlCondition();

            //验证入库时间和有效期查询条件
            if (_searchConditionInfo.IsSearchStoreDate)
            {
                // CheckDateTime returns true for an invalid range, so equal begin and end dates
                // pass. On failure the method returns before the query, leaving the previous lists
                // and _whereCondition unchanged.
                if (CheckDateTime(_searchConditionInfo.StoreDateBegin, _searchConditionInfo.StoreDateEnd))
                {
                    FrmMessageRemind.Show("生产日期开始时间不能大于结束时间！", "系统提示");
                    return;
                }
            }

            if (_searchConditionInfo.IsSearchLimitDate)
            {
                if (CheckDateTime(_searchConditionInfo.LimitDateBegin, _searchConditionInfo
                    .LimitDateEnd))
                {
                    FrmMessageRemind.Show("有效期查询开始时间不能大于结束时间！", "系统提示");
                    return;
                }
            }
            _whereCondition = sqlCondition;
            //查询
            LstStoresTotal = null;            

            // The two modes differ only in procedure name; the where-clause has already been
            // shaped for the mode by GetSqlCondition.
            if (_storesSearchType == EnumStoresType.HuStores)
            {
                LstStoresTotal = CommonServices
                               .Find<TStoresTotal>
                               ("uspHustoresTotal", sqlCondition,"");
            }
            else
            {
                LstStoresTotal = CommonServices
               .Find<TStoresTotal>
               ("uspRmstoresTotal", sqlCondition,"");
            }
           
            //上限 下限过滤
            UderOrUperLine(_searchConditionInfo.IsSearchUnderLineKc, _searchConditionInfo.IsSearchUperLineKc);

            //重新 获取dataGrid 合计信息
            GetDataGridSummary();

            if (LstStoresTotal == null || LstStoresTotal.Count == 0)
            {
                //清空明细信息数据集
                SetStoresDetail("");
            }
            else
            {
                // The total rows are generic, so ItemCode, ItemName and ID are read by property
                // name. Each row type must expose them with non-null values for ToString to work.
                _itemCode = Common.GetPropertyValue(LstStoresTotal.FirstOrDefault(), "ItemCode").ToString();
                _itemName = Common.GetPropertyValue(LstStoresTotal.FirstOrDefault(), "ItemName").ToString();
                //设置明细信息数据集
                SetStoresDetail(Common.GetPropertyValue(LstStoresTotal.FirstOrDefault(), "ID").ToString());
            }
            //得到dataGridDetail 合计行
            GetDataGridDetailSummary();
        }
        #endregion

        /// <summary>
        /// 检查开始时间和结束时间的连通性
        /// </summary>
        /// <param name="BeginTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <returns></returns>
        private bool CheckDateTime(DateTime BeginTime, DateTime EndTime)
        {
            // Returns true only when the range is reversed, which callers treat as an error.
            if (BeginTime > EndTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 上限 下限过滤
        /// </summary>
        /// <param name="uder"></param>
        /// <param name="uper"></param>
        protected virtual void UderOrUperLine(bool uder, bool uper)
        {
        }

        /// <summary>
        /// 根据相应的汇总科目得到主列表合计行
        /// </summary>
        protected virtual void GetDataGridSummary()
        {
        }

        /// <summary>
        /// 根据相应的汇总科目得到买细列表合计行
        /// </summary>
        protected virtual void GetDataGridDetailSummary()
        {
        }


        #region 得到查询条件--私有
        /// <summary>
        /// 查询条件
        /// </summary>
        /// <returns></returns>
        private string GetSqlCondition()
        {
            // Builds the filter text step by step. For example, HuStores with HouseId 3 and CompId
            // 7 gives "HouseId = 3 AND IsOnlyForSys = 1 AND CompId =7 ".
            string condition = "";
            if(_storesSearchType==EnumStoresType.HuStores)
            {
                condition = string.Format("HouseId = {0} AND IsOnlyForSys = {1}", _searchConditionInfo.HouseId, 1);
            }
            else
            {
                condition = string.Format("RoomId = {0} AND IsOnlyForSys = {1} ", _searchConditionInfo.RoomId, 1);
            }

            // ItemCode and ItemName must be non-null, since Trim is called on them; InitCondition
            // sets both to "". A code takes precedence, and the name is only used when no code is
            // entered.
            if (_searchConditionInfo.ItemCode.Trim() != "")
            {
                // Single quotes in the value are doubled, so it stays inside the SQL string
                // literal.
                condition = string.Format("{0} AND ItemCode = '{1}'", condition, _searchConditionInfo.ItemCode.Replace("'", "''"));
            }
            else if (_searchConditionInfo.ItemName.Trim() != "")
                condition = string.Format("{0} AND (ItemName  LIKE '%{1}%' OR PYCode LIKE '%{1}%' OR WBCode LIKE '%{1}%')", condition
                    , _searchConditionInfo.ItemName.Trim().Replace("'", "''"));
            // Zero means no filter; that matches the "全部" entries with ID 0 added in SetBaseTable.
            if (_searchConditionInfo.GroupMainID > 0)
                condition = string.Format("{0} AND Groupmainid ={1} ", condition, _searchConditionInfo.GroupMainID);

            if (_searchConditionInfo.CompId > 0) condition = string.Format("{0} AND CompId ={1} ", condition, _searchConditionInfo.CompId);

            //入库日期
            if (_searchConditionInfo.IsSearchStoreDate)
            {
                // The begin bound uses only the date part, formatted invariantly; the filter
                // applies to the ProduceDate column.
                condition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')", condition, _searchConditionInfo.StoreDateBegin.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "ProduceDate >=");
                condition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')", condition, _searchConditionInfo.StoreDateEnd.Date.ToString("yyyy-MM-dd 23:59:59", CultureInfo.InvariantCulture), "ProduceDate < ");
            }

            //有效期
            if (_searchConditionInfo.IsSearchLimitDate)
            {
                // Here the DateTime is formatted with an explicit pattern so the text matches the
                // to_date mask; the end day is included as for the store date.
                condition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')", condition, _searchConditionInfo.LimitDateBegin.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), "LIMITDATE >=");
                // The end bound is built from the date part with a fixed time of 23:59:59, in the
                // same pattern as the ProduceDate end.
                condition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')", condition, _searchConditionInfo.LimitDateEnd.Date.ToString("yyyy-MM-dd 23:59:59", CultureInfo.InvariantCulture), "LIMITDATE < ");
            }

            return condition;
        }
        #endregion

        #region 重置查询条件信息
        /// <summary>
        /// Reset replaces the whole condition object and empties both lists, rather than rerunning
        /// a search.
        /// </summary>
        private void Resetting()
        {
            InitCondition();
        }
        #endregion

        /// <summary>
        /// 基础数据转换操作
        /// </summary>
        protected override void SetBaseTable()
        {
            // The base loads its own tables first; derived overrides call this and then add their
            // own lists.
            base.SetBaseTable();
            //加载公司
            LstBsCompany = GetBsCompany();

            //加载药品分组
            LstBsGroup = GetBsGroup();

            // The "全部" entries go last, and their ID 0 is the value GetSqlCondition skips.
            LstBsCompany.Add(new BsCompany() { ID = 0, Name = "全部" });
            LstBsGroup.Add(new BsGroup() { ID = 0, Name = "全部" });
        }

        #region 命令相关
        /// <summary>
        /// 初始化按钮
        /// </summary>
        protected override void InitCommand()
        {
            // SearchCommand is declared in the base; the other commands are only created here, so
            // they stay null until InitCommand runs.
            SearchCommand = new ViewModelCommand(parameter => Search());

            BsItemControlLostFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(BsItem_LostFocusEvent);
            ResettingCommand = new ViewModelCommand(parameter => Resetting());
            BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(BsItem_KeyDownEvent);

            GridRowChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(GridRowChanged);

            ExportTotalCommand = new ViewModelCommand(ExportTotal);

            ExportDetailCommand = new ViewModelCommand(ExportDetail);

            PrintTotalCommand = new ViewModelCommand(parameter => PrintTotal());

            PrintRetailCommand = new ViewModelCommand(parameter => PrintDetail());
        }

        /// <summary>
        /// 药品离焦事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void BsItem_LostFocusEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Clearing ItemCode when nothing is selected means the next search falls back to the
            // name filter, or to no item filter.
            BsItemControl bsItemSender = eventInfo.Sender as BsItemControl;
            if (bsItemSender.SelectBsItemInfo == null)
            {
                SearchConditionInfo.ItemCode = "";
            }
        }

        /// <summary>
        /// 药品的选中事件
        /// </summary>
        /// <param name="eventInfo"></param>
        private void BsItem_KeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Checks the sender type before casting, so other senders leave the condition
            // unchanged.
            if (eventInfo != null && eventInfo.Sender is BsItemControl)
            {
                var itemRtlControl = eventInfo.Sender as BsItemControl;
                if (itemRtlControl.SelectBsItemInfo != null)
                {
                    SearchConditionInfo.ItemCode = itemRtlControl.SelectBsItemInfo.Code;
                }
                else
                {
                    SearchConditionInfo.ItemCode = "";
                }
            }
        }
        /// <summary>
        /// 打印总
        /// </summary>
        private void PrintTotal()
        {
            // Guards against printing an empty report and shows a message instead.
            if (LstStoresTotal == null || LstStoresTotal.Count == 0)
            {
                FrmMessageRemind.Show("基本信息列表中没有数据！", "系统提示");
                return;
            }
            List<ReportParameter> ParamList = new List<ReportParameter>();
            // The clinic name comes from the user profile and is passed as a report parameter next
            // to the rows.
            ParamList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            ReportHelper.PrintPreview("HuStoreTotal", LstStoresTotal, ParamList);
        }
        /// <summary>
        /// 打印明细
        /// </summary>
        private void PrintDetail()
        {
            if (LstStoresDetail == null || LstStoresDetail.Count == 0)
            {
                FrmMessageRemind.Show("明细信息列表中没有数据！", "系统提示");
                return;
            }
            List<ReportParameter> ParamList = new List<ReportParameter>();
            ParamList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            // Name and code come from the last detail load, either the first total row after
            // Search or the row selected in the grid.
            ParamList.Add(new ReportParameter("ItemName",_itemName));
            ParamList.Add(new ReportParameter("ItemCode", _itemCode));
            ReportHelper.PrintPreview("HuStoreDtail", LstStoresDetail, ParamList);
        }

        /// <summary>
        /// 导出Excel总
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportTotal(object parameter)
        {
            if (LstStoresTotal == null || LstStoresTotal.Count == 0)
            {
                FrmMessageRemind.Show("基本信息列表中没有数据！", "系统提示");
                return;
            }
            // The grid to export is passed as the command parameter; the check above only looks at
            // the bound list.
            var dgSender = parameter as DataGrid;
            ExcelHelper excelHelper = new ExcelHelper();
            // The file name is "库存查询" followed by the server date as yyyyMMdd.
            string fileName = string.Format("{0}{1:yyyyMMdd}", "库存查询", ServerTime);            
            excelHelper.ExportToExcel(fileName, dgSender);
        }

        /// <summary>
        /// 导出Excel明细
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportDetail(object parameter)
        {
            // Unlike ExportTotal, the helper is created before the empty check, which still
            // returns before exporting.
            var dgSender = parameter as DataGrid;
            ExcelHelper excelHelper = new ExcelHelper();
            if (LstStoresDetail == null || LstStoresDetail.Count == 0)
            {
                FrmMessageRemind.Show("明细信息列表中没有数据！", "系统提示");
                return;
            }
            // The file name is "物品", then the current item name, then "库存".
            string fileName = string.Format("{0}{1}{2}", "物品", _itemName, "库存");
            excelHelper.ExportToExcel(fileName, dgSender);
        }

        /// <summary>
        /// 选择行发生改变
        /// </summary>
        /// <param name="eventInfo"></param>
        private void GridRowChanged(EventInformation<RoutedEventArgs> eventInfo)
        {
            var grid = eventInfo.Sender as DataGrid;
            // Reads the row object behind the first selected cell. Because ID, ItemCode and
            // ItemName are read by name, this works for any total row type that has them.
            if (grid != null && grid.SelectedCells.Count != 0)
            {
                var selObj = grid.SelectedCells[0].Item;
                _itemCode = Common.GetPropertyValue(selObj, "ItemCode").ToString();
                _itemName = Common.GetPropertyValue(selObj, "ItemName").ToString();
                // Loading the details also recalculates the detail summary, inside
                // SetStoresDetail.
                SetStoresDetail(Common.GetPropertyValue(selObj, "ID").ToString());
            }
        }

        /// <summary>
        /// 根据总表ID查询明细表
        /// </summary>
        /// <param name="itemId">物品ID</param>
        public void SetStoresDetail(string itemId)
        {
            //清空数据
            if(string.IsNullOrEmpty(itemId))
            {
                // This branch does not recompute the detail summary; Search calls
                // GetDataGridDetailSummary afterwards to reset it.
                LstStoresDetail = null;
            }
            else
            {
                // Narrows the saved total filter to one item with positive stock. For example,
                // "HouseId = 3 AND IsOnlyForSys = 1" and item id 17 become "HouseId = 3 AND
                // IsOnlyForSys = 1 and ItemId=17 and StockNum>0".
                string condition = string.Format("{0} and ItemId={1} and StockNum>0",
                                   _whereCondition, itemId);
                //查询
                if (_storesSearchType == EnumStoresType.HuStores)
                {
                    // Each procedure is called with "ID" as its third argument, while the totals
                    // query passes "".
                    LstStoresDetail = CommonServices
                                   .Find<TStroesDetail>
                                   ("uspHustoresDtail", condition, "ID");
                }
                else
                {
                    LstStoresDetail = CommonServices
                   .Find<TStroesDetail>
                   ("uspRmstoresDtail", condition, "ID");
                }

                //得到dataGrid 合计信息
                GetDataGridDetailSummary();
            }
        }
        #endregion

        #region  初始化条件集合

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitCondition()
        {
            // A new condition object is built and swapped in, instead of editing the current one
            // field by field.
            StockSearchConditionInfo searchInfo = new StockSearchConditionInfo();
            // Clears the item picker through the ReSetubsItem callback. During construction the
            // callback is not yet assigned, so nothing happens then.
            ReSetItem();
            searchInfo.ItemCode = "";
            searchInfo.ItemName = "";
            searchInfo.StoreDateBegin = ServerTime;
            searchInfo.StoreDateEnd = ServerTime;
            searchInfo.LimitDateBegin = ServerTime;
            // By default the expiry range runs from the server time to 30 days later.
            searchInfo.LimitDateEnd = ServerTime.AddDays(30);
            searchInfo.IsSearchLimitDate = false;
            searchInfo.IsSearchStoreDate = false;
            searchInfo.IsSearchUnderLineKc = false;
            searchInfo.IsSearchUperLineKc = false;
            // HoueseID and RoomID come from the base; only one of them is used, depending on
            // StoresSearchType.
            searchInfo.HouseId = HoueseID;
            searchInfo.RoomId = RoomID;
            searchInfo.CompId = 0;
            searchInfo.GroupMainID = 0;
            SearchConditionInfo = null;
            SearchConditionInfo = searchInfo;
            LstStoresTotal = null;
            LstStoresDetail = null;
            // With both lists null, the summary overrides produce zero totals and zero rows.
            GetDataGridSummary();
            GetDataGridDetailSummary();
        }

        /// <summary>
        /// Sets up the item picker: code mode, a fixed type list, a control name and no selection.
        /// </summary>
        public void InitItemControl(BsItemControl ubsItem)
        {
            ubsItem.IsCode = true;
            ubsItem.LsRpType = "1,2,3,9";
            //这个名字 ui 控件名 相同自动赋值 上面绑定不到的时候 赋默认值 问题解决 
            ubsItem.Name = "ubsItemID";
            ubsItem.SelectBsItemInfo = null;//赋默认值
        }
        /// <summary>
        /// Set only from outside and invoked only when assigned; ReSetItem uses it to clear the
        /// item picker.
        /// </summary>
        public Action ReSetubsItem { private get; set; }


        /// <summary>
        /// Invoked from End when assigned, to hand control back to the calling window.
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        protected override void End()
        {
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }

        }

        /// <summary>
        /// Virtual so derived view models can replace how the item picker is cleared.
        /// </summary>
        protected virtual void ReSetItem()
        {
            if (ReSetubsItem != null)
            {
                ReSetubsItem();
            }
        }

        #region 自定义类型枚举
        /// <summary>
        /// 库存查询方式 HuStores 以核算单元查询 RmStores 以核算单元下库房查询
        /// </summary>
        protected enum EnumStoresType
        {
            /// <summary>
            /// HuStores queries by HouseId with the uspHustores procedures; RmStores queries by
            /// RoomId with the uspRmstores procedures.
            /// </summary>
            HuStores,
            RmStores
        }
        #endregion
        #endregion
        #endregion

    }
}
