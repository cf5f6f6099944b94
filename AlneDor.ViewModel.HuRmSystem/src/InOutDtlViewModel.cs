/*
 * Backs a screen that lists inbound or outbound stock detail rows for one store and a date range.
 * The search condition object drives the whole flow: Search picks the inbound or outbound query by
 * IsOut and passes the supplier only when one is chosen. It then filters the result by the
 * selected item in memory and rebuilds the row count and price totals. Print and Export read that
 * same result list and condition. Previous restores the default condition and asks the view to
 * reset its item picker, while two commands keep ItemId in step with the item control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Microsoft.Reporting.WinForms;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 药品出入明细表功能
    /// </summary>
    public class InOutDtlViewModel : HuRmViewModelBase
    {
        #region MyRegion //声明DataGridSummary变量
        /// <summary>
        /// Starts non-null so bindings have a summary before the first search; GetDataGridSummary
        /// replaces it after every search or reset.
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        #endregion

        #region 查询入出库明细
        /// <summary>
        /// Raw query result before item filtering; when no item is chosen, LstStoresLog points at
        /// this same list.
        /// </summary>
        private List<uspInOutDtl> _lst = new List<uspInOutDtl>();
        #endregion

        #region 字段
        private InOutDtlSearchConditionInfo _searchConditionInfo;
        private List<uspInOutDtl> _lstStoreLog;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public InOutDtlViewModel()
        {
            // Commands are created before InitCondition runs, and InitCondition relies on HoueseID
            // and ServerTime from the base class.
            InitCommand();
            InitCondition();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 查询入出库明细
        /// </summary>
        public InOutDtlSearchConditionInfo SearchConditionInfo
        {
            get { return _searchConditionInfo; }
            set
            {
                SetProperty(ref _searchConditionInfo, value, true);
            }
        }

        /// <summary>
        /// 供应商字典
        /// </summary>
        public List<BsCompany> LstBsCompany { get; set; }
        /// <summary>
        /// 表格统计
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            private set
            {
                SetProperty(ref _dataGridSummary, value, true);
            }
        }
        /// <summary>
        /// 入出库查询列表
        /// </summary>
        public List<uspInOutDtl> LstStoresLog
        {
            get { return _lstStoreLog; }
            set
            {
                SetProperty(ref _lstStoreLog, value, true);
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 药品KeyDown事件命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; private set; }
        /// <summary>
        /// 药品失去焦点事件命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemControlLostFocusCommand { get; private set; }
        #endregion

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Both commands only forward the event information to the private handlers below,
            // which read the item control from the sender.
            BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((eventInfo) => { BsItem_KeyDownEvent(eventInfo); });
            BsItemControlLostFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => { BsItem_LostFocusEvent(eventInfo); });
        }

        #region 基类方法重写
        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            string memo;
            //供应商
            memo = "供应商为";
            // A CompId of 0 means no supplier was chosen, so the memo is a single space and the
            // report shows no supplier line.
            if (_searchConditionInfo.CompId != 0)
            {
                // Looks the supplier name up in LstBsCompany, which SetBaseTable fills; the name
                // is appended after the fixed prefix.
                memo += LstBsCompany.Where(p => p.ID == _searchConditionInfo.CompId).FirstOrDefault().Name;
            }
            else
            {
                memo = " ";
            }
            List<ReportParameter> ListParas = new List<ReportParameter>();
            ListParas.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            // Times go to the report through the default DateTime ToString, so their format
            // follows the current culture.
            ListParas.Add(new ReportParameter("BeginTime", _searchConditionInfo.HappenTimeBegin.ToString()));
            ListParas.Add(new ReportParameter("EndTime", _searchConditionInfo.HappenTimeEnd.ToString()));
            ListParas.Add(new ReportParameter("OperName", UserProfiles.UserName));
            ListParas.Add(new ReportParameter("Memo", memo));
            // IsOut selects the outbound or inbound report layout; both receive the same filtered
            // list and parameters.
            if (_searchConditionInfo.IsOut)
            {
                ReportHelper.PrintPreview("HuOutDtl", _lstStoreLog, ListParas);
            }
            else
            {
                ReportHelper.PrintPreview("HuInDtl", _lstStoreLog, ListParas);
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Export(object parameter)
        {
            if (LstStoresLog == null || LstStoresLog.Count == 0)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
            }
            else
            {
                DataGrid dataGrid = parameter as DataGrid;
                ExcelHelper excelHelper = new ExcelHelper();
                String fileName;
                if (_searchConditionInfo.IsOut)
                {
                    // The name is the prefix plus the server date as eight digits, year then month
                    // then day, so exports from one day share a name.
                    fileName = "出库查询" + String.Format("{0:yyyyMMdd}", this.ServerTime);
                }
                else
                {
                    fileName = "入库查询" + String.Format("{0:yyyyMMdd}", this.ServerTime);
                }
                excelHelper.ExportToExcel(fileName, dataGrid);
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        protected override void Previous()
        {
            // Restores the default condition and clears the list, then lets the view reset the
            // item control, whose selection the view model does not hold.
            InitCondition();
            RefreshItemControl();
        }
        /// <summary>
        /// 设置基础表  
        /// </summary>
        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // LstBsCompany loaded here is what Print searches to turn CompId into a supplier name.
            LstBsHouse = GetBsHouse();
            LstBsCompany = GetBsCompany();
        }
        /// <summary>
        /// 查询
        /// </summary>
        protected override void Search()
        {
            // The list must be loaded first because the summary is computed from LstStoresLog.
            GetInOutDtlList();
            GetDataGridSummary();
        }
        #endregion

        #region 药品控件
        /// <summary>
        /// 初始化药品控件的条件
        /// </summary>
        /// <param name="ubsItem"></param>
        public void InitItemControl(BsItemControl ubsItem)
        {
            ubsItem.IsCode = false;
            ubsItem.LsRpType = "1,2,3,9";
            ubsItem.Name = "ubsItemID";
            // Clearing the selection means KeyDown or LostFocus will set ItemId to 0 until an item
            // is picked.
            ubsItem.SelectBsItemInfo = null;
        }
        /// <summary>
        /// 药品KeyDown事件
        /// </summary>
        private void BsItem_KeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (eventInfo != null &&
                eventInfo.Sender is BsItemControl)
            {
                BsItemControl btnctr = eventInfo.Sender as BsItemControl;
                // ItemId follows the control on every key press: the chosen item's ID, or 0 when
                // the text no longer matches an item.
                if (btnctr.SelectBsItemInfo != null)
                {
                    SearchConditionInfo.ItemId = btnctr.SelectBsItemInfo.ID;
                }
                else
                {
                    SearchConditionInfo.ItemId = 0;
                }
            }
        }
        private void BsItem_LostFocusEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            BsItemControl btnctr = eventInfo.Sender as BsItemControl;
            // Only clears the filter when nothing is selected; a selection made by key press is
            // left as it is.
            if (btnctr.SelectBsItemInfo == null)
            {
                SearchConditionInfo.ItemId = 0;
            }
        }
        #endregion

        #region 获取出入库查询list
        /// <summary>
        /// 获取出入库查询list
        /// </summary>
        private void GetInOutDtlList()
        {
            // Starts from an empty list, so an item filter over a null or empty result shows no
            // rows rather than null.
            LstStoresLog = new List<uspInOutDtl>();
            if (_searchConditionInfo.IsOut)
            {
                if (_searchConditionInfo.CompId != 0)
                {
                    // The end date is a midnight Date, so adding one day makes the upper bound the
                    // next midnight and keeps the whole end day in range.
                    _lst = HuRmBillQuery.GetOutDtlQry(_searchConditionInfo.HouseId,
                                                      _searchConditionInfo.HappenTimeBegin,
                                                      _searchConditionInfo.HappenTimeEnd.AddDays(1),
                                                      _searchConditionInfo.CompId);
                }
                else
                {
                    // The overload without a supplier is used when CompId is 0, so all suppliers
                    // are returned.
                    _lst = HuRmBillQuery.GetOutDtlQry(_searchConditionInfo.HouseId,
                                                      _searchConditionInfo.HappenTimeBegin,
                                                      _searchConditionInfo.HappenTimeEnd.AddDays(1));
                }
            }
            else
            {
                if (_searchConditionInfo.CompId != 0)
                {
                    _lst = HuRmBillQuery.GetInDtlQry(_searchConditionInfo.HouseId,
                                                     _searchConditionInfo.HappenTimeBegin,
                                                     _searchConditionInfo.HappenTimeEnd.AddDays(1),
                                                     _searchConditionInfo.CompId);
                }
                else
                {
                    _lst = HuRmBillQuery.GetInDtlQry(_searchConditionInfo.HouseId,
                                                     _searchConditionInfo.HappenTimeBegin,
                                                     _searchConditionInfo.HappenTimeEnd.AddDays(1));
                }

            }

            // An ItemId of 0 means no item filter; any positive ID keeps only rows for that item.
            if (_searchConditionInfo.ItemId > 0)
            {
                if (_lst != null && _lst.Count > 0)
                {
                    LstStoresLog = _lst.Where(m => m.ItemId == _searchConditionInfo.ItemId).ToList();
                }
            }
            else
            {
                // Shares the query result directly, which can be null; GetDataGridSummary handles
                // a null list.
                LstStoresLog = _lst;
            }
        }
        #endregion

        #region MyRegion //获取统计内容
        /// <summary>
        /// 获取统计内容
        /// </summary>
        private void GetDataGridSummary()
        {
            // With a null list the new summary keeps its default values, which is how
            // InitCondition produces an empty summary.
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (LstStoresLog != null)
            {
                dataGridSummary.Rows = LstStoresLog.Count();
                // StockTotal sums TotalPrice and RetailTotal sums TotalRetail over the rows
                // currently shown, after item filtering.
                dataGridSummary.StockTotal = LstStoresLog.Sum(t => t.TotalPrice);
                dataGridSummary.RetailTotal = LstStoresLog.Sum(t => t.TotalRetail);
            }

            // Clearing to null first makes bound views see the old summary removed before the new
            // one is assigned.
            this.DataGridSummary = null;
            this.DataGridSummary = dataGridSummary;
        }
        #endregion

        #region 初始化查询条件
        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitCondition()
        {
            // Defaults cover the last seven days through today on server time, with the inbound
            // query selected and no supplier or item filter.
            InOutDtlSearchConditionInfo searchConditionInfo = new InOutDtlSearchConditionInfo
                                      {
                                          HouseId = HoueseID,
                                          HappenTimeBegin = this.ServerTime.AddDays(-7).Date,
                                          HappenTimeEnd = this.ServerTime.Date,
                                          IsOut = false,
                                          CompId = 0,
                                          ItemId = 0
                                      };

            // Clearing to null first makes bindings see the old condition removed before the new
            // object is assigned.
            SearchConditionInfo = null;
            SearchConditionInfo = searchConditionInfo;

            // Clearing the list here is why the summary computed next comes from a null list.
            LstStoresLog = null;

            GetDataGridSummary();
        }
        #endregion

        #region 返回上一窗口

        /// <summary>
        /// 返回上一窗口
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        /// <summary>
        /// 刷新方法
        /// </summary>
        public Action RefreshBsItem { private get; set; }

        /// <summary>
        /// Leaving the screen is handed to the view through ReturnPrewWindow; nothing happens if
        /// the view has not set it.
        /// </summary>
        protected override void End()
        {
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }
        }
        /// <summary>
        /// 刷新控件
        /// </summary>
        private void RefreshItemControl()
        {
            // Called from Previous so the view can reset the item control to match the cleared
            // ItemId.
            if (RefreshBsItem != null)
            {
                RefreshBsItem();
            }
        }
        #endregion
    }
}
