/*
 * Drives the consumable requisition record screen: it keeps one set of search conditions, queries
 * requisition rows with them, totals the rows for the grid footer, and hands the same rows to
 * report previews or an Excel export. Construction wires the commands, then builds default
 * conditions, which runs a search at once, so the screen opens with data. The item picker feeds
 * the item filter through its key-down and lost-focus commands. The view supplies callbacks for
 * clearing that picker and for returning to the previous window, and Reset rebuilds the conditions
 * and searches again.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Model.EnumDefine;
using AlneDor.Toolkit;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Reports;
using System.Windows;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 耗材申领记录视图模型类
    /// </summary>
    public class ApplyRecordViewModel : HuRmViewModelBase
    {
        #region 变量设置
        /// <summary>
        /// 列表统计
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        /// <summary>
        /// 申领记录结果集
        /// </summary>
        private List<uspApplyRecord> _lstApplyRecord = new List<uspApplyRecord>();
        /// <summary>
        /// 查询条件
        /// </summary>
        private ApplyRecordSearchCondition _searchConditionInfo;
        /// <summary>
        /// 报表参数集合
        /// </summary>
        private List<ReportParameter> _parameterList;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ApplyRecordViewModel()
        {
            // Both calls are needed before the object is used: Search reads SearchConditionInfo,
            // which stays null until InitCondition assigns it, and InitCondition ends by
            // searching.
            InitCommand();
            InitCondition();
        }
        #endregion
        #region 命令/方法
        /// <summary>
        /// 初始化命令并处理相关功能
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Each command only forwards its event information to a private handler; the key-down
            // and lost-focus pair keep ItemId in step with the item picker.
            this.BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(
                delegate(EventInformation<RoutedEventArgs> eventInfo)
                {
                    BsItem_KeyDownEvent(eventInfo);
                });
            this.BsItemControlLostFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(
                delegate(EventInformation<RoutedEventArgs> eventInfo)
                {
                    BsItem_LostFocusEvent(eventInfo);
                });
            this.PrintApplyRecordCommand = new ViewModelCommand(
                delegate(object parameter)
                {
                    PrintApplyRecord(parameter);
                });
        }
        /// <summary>
        /// 打印申领记录
        /// </summary>
        private void PrintApplyRecord(object p)
        {
            // The parameters are rebuilt on every print from the current conditions, while the
            // rows are those of the last search, so dates changed without searching appear in the
            // header but not in the rows.
            _parameterList = new List<ReportParameter>();
            _parameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            _parameterList.Add(new ReportParameter("BeginTime", SearchConditionInfo.HappenTimeBegin.ToString()));
            // The end time is printed one day later than stored, e.g. a stored end of 10:00 on one
            // day prints as 10:00 on the next; ToString uses the current culture's format.
            _parameterList.Add(new ReportParameter("EndTime", SearchConditionInfo.HappenTimeEnd.AddDays(1).ToString()));
            // The command parameter must be a string or this cast throws; a null or unlisted value
            // matches no case, so nothing is printed.
            string reportType = (string)p;
            // All four report layouts get the same rows and parameters; only the report name
            // differs.
            switch (reportType)
            {
                case "1"://每日申领记录
                    ReportHelper.PrintPreview("ApplyRecord", _lstApplyRecord, _parameterList);
                    break;
                case "2"://汇总申领记录
                    ReportHelper.PrintPreview("ApplyRecordNotByDate", _lstApplyRecord, _parameterList);
                    break;
                case "3"://科室申领汇总
                    ReportHelper.PrintPreview("ApplyRecordByLocation", _lstApplyRecord, _parameterList);
                    break;
                case "4"://操作员申领汇总
                    ReportHelper.PrintPreview("ApplyRecordByOper", _lstApplyRecord, _parameterList);
                    break;
            }
        }
        /// <summary>
        /// EXCEL导出信息
        /// </summary>
        protected override void Export(object parameter)
        {
            // The grid comes from the command parameter; the name is a fixed prefix plus the
            // server date as yyyyMMdd, so exports on the same server day get the same name.
            DataGrid dataGrid = parameter as DataGrid;
            ExcelHelper excel = new ExcelHelper();
            string fileName = "申领记录" + ServerTime.ToString("yyyyMMdd");
            excel.ExportToExcel(fileName, dataGrid);
        }
        /// <summary>
        /// 执行重置事件
        /// </summary>
        protected override void Previous()
        {
            // Reset rebuilds the default conditions from scratch, which also clears the item
            // picker through its callback and reruns the search.
            InitCondition();
        }
        #endregion
        #region 属性
        /// <summary>
        /// 获取或设置申领记录
        /// </summary>
        public List<uspApplyRecord> LstApplyRecord
        {
            get { return _lstApplyRecord; }
            set { SetProperty(ref _lstApplyRecord, value, true); }
        }
        /// <summary>
        /// 获取或设置查询条件
        /// </summary>
        public ApplyRecordSearchCondition SearchConditionInfo
        {
            get { return _searchConditionInfo; }
            set { SetProperty(ref _searchConditionInfo, value, true); }
        }
        /// <summary>
        /// 获取列表统计对象
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            private set { SetProperty(ref _dataGridSummary, value, true); }
        }

        /// <summary>
        /// 操作员集合
        /// </summary>
        public List<BsUser> LstBsUser { get; set; }

        /// <summary>
        /// 打印申领记录命令
        /// </summary>
        public ICommand PrintApplyRecordCommand { get; protected set; }

        /// <summary>
        /// 物资控件回车命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; private set; }

        /// <summary>
        /// 物资控件离开焦点命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemControlLostFocusCommand { get; private set; }

        #endregion
        #region 窗口相关事件
        /// <summary>
        /// 设置BASE表
        /// </summary>
        protected override void SetBaseTable()
        {
            // Base tables load first; each list here then gets one empty entry before sorting.
            base.SetBaseTable();
            LstBsUser = GetAllBsUser();
            LstBsUser.Add(new BsUser());
            // The list is sorted by name, so the blank entry, which has no name, comes first.
            LstBsUser = LstBsUser.OrderBy(t => t.Name).ToList();
            // Locations and storehouses follow the same add-blank-then-sort pattern as users.
            LstBsLocation = GetBsLocation();
            LstBsLocation.Add(new BsLocation());
            LstBsLocation = LstBsLocation.OrderBy(t => t.Name).ToList();
            LstBsHouse=GetBsHouse();
            LstBsHouse.Add(new BsHouse());
            LstBsHouse = LstBsHouse.OrderBy(t => t.Name).ToList();
        }
        /// <summary>
        /// 查询操作
        /// </summary>
        protected override void Search()
        {
            // All six filters are passed as they stand, including the zero operator and item IDs
            // that InitCondition sets by default; the result replaces the list and the footer is
            // rebuilt from it.
            LstApplyRecord = HuRmBillQuery.GetApplyRecord(SearchConditionInfo.HappenTimeBegin, SearchConditionInfo.HappenTimeEnd, SearchConditionInfo.OperId, SearchConditionInfo.HouseId, SearchConditionInfo.LocationId, SearchConditionInfo.ItemId);
            GetDataGridSummary();
        }
        #endregion
        #region 物资
        /// <summary>
        /// 初始化物资列表框控件
        /// </summary>
        /// <param name="ubsItem">物资列表框控件</param>
        public void InitItemControl(BsItemControl ubsItem)
        {
            // IsCode and the type list are passed to the control as they are; clearing
            // SelectBsItemInfo starts the picker with no item chosen.
            ubsItem.IsCode = false;
            ubsItem.LsRpType = "1,2,3,9";
            ubsItem.Name = "ubsItemID";
            ubsItem.SelectBsItemInfo = null;
        }
        /// <summary>
        /// 响应回车事件
        /// </summary>
        /// <param name="eventInfo">事件变量</param>
        private void BsItem_KeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Only item controls are handled; the filter takes the selected item's ID, or 0 when
            // none is selected. ItemId is changed on the existing condition object, so
            // SearchConditionInfo itself raises no change.
            if (eventInfo != null && eventInfo.Sender is BsItemControl)
            {
                BsItemControl sender = eventInfo.Sender as BsItemControl;
                if (sender.SelectBsItemInfo != null)
                {
                    SearchConditionInfo.ItemId = sender.SelectBsItemInfo.ID;
                }
                else
                {
                    SearchConditionInfo.ItemId = 0;
                }
            }
        }
        /// <summary>
        /// 响应离开文本框事件
        /// </summary>
        /// <param name="eventInfo">事件变量</param>
        private void BsItem_LostFocusEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Leaving the control only clears the filter when nothing is selected; it never copies
            // a selected item's ID, so a choice reaches ItemId only through the key-down command.
            BsItemControl sender = eventInfo.Sender as BsItemControl;
            if (sender.SelectBsItemInfo == null)
            {
                SearchConditionInfo.ItemId = 0;
            }
        }
        #endregion

        /// <summary>
        /// 列表统计信息
        /// </summary>
        private void GetDataGridSummary()
        {
            // Rows counts the records; StockTotal and RetailTotal add up each row's price times
            // ApplyNum, e.g. rows of 2.5×4 and 1×3 give a StockTotal of 13. With a null list the
            // summary stays as newly created.
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (LstApplyRecord != null)
            {
                dataGridSummary.Rows = LstApplyRecord.Count();
                dataGridSummary.StockTotal = LstApplyRecord.Sum(t => t.BuyInPrice*t.ApplyNum);
                dataGridSummary.RetailTotal = LstApplyRecord.Sum(t=>t.RetailPrice*t.ApplyNum);
            }
            // Assigning null first gives bound controls a separate change to an empty summary
            // before the new one arrives.
            this.DataGridSummary = null;
            this.DataGridSummary = dataGridSummary;
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitCondition()
        {
            ApplyRecordSearchCondition serachCondition = new ApplyRecordSearchCondition();
            // The default range runs from seven days before server time up to server time, e.g. a
            // server time of 10:00 gives a begin of 10:00 seven days earlier.
            serachCondition.HappenTimeBegin = ServerTime.AddDays(-7);
            serachCondition.HappenTimeEnd = ServerTime;
            serachCondition.OperId = 0;
            serachCondition.ItemId = 0;
            // The picker is cleared through the view's callback, which does nothing if the view
            // has not set one.
            ItemControlReset();
            // Storehouse and location default to those of the signed-in user's profile.
            serachCondition.HouseId = UserProfiles.HouseID;
            serachCondition.LocationId = UserProfiles.LocationID;
            // The property is set only after the new object is fully filled, so bindings see
            // complete defaults; the null step mirrors the summary refresh.
            SearchConditionInfo = null;
            SearchConditionInfo = serachCondition;
            // Search reads the conditions just assigned and already rebuilds the summary itself.
            Search();
            GetDataGridSummary();
        }

        #region 关闭窗口回调
        /// <summary>
        /// 返回上一窗口回调
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }
        /// <summary>
        /// 重置回调
        /// </summary>
        public Action ResetItemControl { private get; set; }

        /// <summary>
        /// Returns to the previous window through the view's callback; without one, End does
        /// nothing.
        /// </summary>
        protected override void End()
        {
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }
        }

        /// <summary>
        /// When called from the constructor the callback cannot be set yet, so only later resets
        /// actually clear the picker.
        /// </summary>
        private void ItemControlReset()
        {
            if (ResetItemControl != null)
            {
                ResetItemControl();
            }
        }
        #endregion
    }
}
