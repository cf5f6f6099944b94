/*
 * Queries stock in/out log rows for a house or room and exposes them to a view for display,
 * printing and Excel export. The constructor runs InitCommand and then InitCondition, which sets a
 * default seven-day search window from ServerTime and clears any results. Search builds a filter
 * string from SearchConditionInfo in GetSqlCondition and passes it to CommonServices.Find with a
 * procedure name chosen by the log type. The result list and a row-count summary are then
 * replaced. The item control's lost-focus and Enter commands keep SearchConditionInfo.ItemCode in
 * step with the selected item, and the view supplies the ReSetubsItem and ReturnPrewWindow
 * callbacks.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IServices.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 出入日志类
    /// </summary>
    public class StoreLogViewModel<TStoresLog>
        : HuRmViewModelBase
        where TStoresLog : class, new()
    {
        #region 字段
        /// <summary>
        /// 日志类型
        /// </summary>
        protected enum EnumLogType { HuLog, RmLog };

        /// <summary>
        /// 日志类型
        /// </summary>
        private EnumLogType _logType;

        /// <summary>
        /// 查询条件
        /// </summary>
        private LogSearchConditionInfo _searchConditionInfo;

        /// <summary>
        /// 单据明细信息列表
        /// </summary>
        private List<TStoresLog> _lstStoreLog;

        /// <summary>
        /// 查询条件语句
        /// </summary>
        private string _whereCondition = "";
        /// <summary>
        /// 操作类型集合
        /// </summary>
        private List<KeyValuePair<int, string>> _lstBillType;
        #endregion

        #region 属性
        /// <summary>
        /// 操作类型
        /// </summary>
        public List<KeyValuePair<int, string>> LstBillType
        {
            get { return _lstBillType; }
            set { _lstBillType = value; }
        }
        /// <summary>
		/// 查询条件
		/// </summary>
        public LogSearchConditionInfo SearchConditionInfo
        {
            get { return _searchConditionInfo; }
            set { SetProperty(ref _searchConditionInfo, value); }
        }

        /// <summary>
        /// F5合计行数据集
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();
        /// <summary>
        /// Replaced with a new instance on every refresh rather than updated in place.
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            private set { SetProperty(ref _dataGridSummary, value); }
        }

        /// <summary>
        /// 日志类型
        /// </summary>
        protected EnumLogType LogType
        {
            get { return _logType; }
            set { _logType = value; }
        }
        /// <summary>
        /// 药品控件失去焦点
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemControlLostFocusCommand { get; private set; }
        /// <summary>
        /// 回车查询
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; private set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// InitCommand runs first so the commands exist before InitCondition reads HoueseID, RoomID
        /// and ServerTime from the base class.
        /// </summary>
        public StoreLogViewModel()
        {
            InitCommand();
            InitCondition();
        }
        #endregion

        #region 方法

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            BsItemControlLostFocusCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => BsItem_LostFocusEvent(eventInfo));
            BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => BsItem_KeyDownEvent(eventInfo));
        }

        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            // Looks up the current house so its name can be sent as the HouseName report
            // parameter.
            BsHouse bh = LstBsHouse.Where(m => m.ID == HoueseID).FirstOrDefault();
            List<ReportParameter> lstReportParameter = new List<ReportParameter>();
            lstReportParameter.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

            // The default ToString is used, so the printed time format follows the current
            // culture.
            lstReportParameter.Add(new ReportParameter("BeginTime", _searchConditionInfo.HappenTimeBegin.ToString()));
            lstReportParameter.Add(new ReportParameter("EndTime", _searchConditionInfo.HappenTimeEnd.ToString()));
            lstReportParameter.Add(new ReportParameter("HouseName", bh.Name));

            // Previews the StoreLog report with the list loaded by the last Search.
            ReportHelper.PrintPreview("StoreLog", this._lstStoreLog, lstReportParameter);
        }
       
        /// <summary>
        /// 导出
        /// </summary>
        protected override void Export(object parameter)
        {
            // Exports only when the last search returned rows; the grid to export arrives as the
            // command parameter.
            if (LstStoresLog != null && LstStoresLog.Count > 0)
            {
                var dataGrid = parameter as System.Windows.Controls.DataGrid;
                AlneDor.Config.ExcelHelper helper = new ExcelHelper();
                // The file name is a fixed prefix plus the server date in yyyyMMdd form.
                string fileName = "进出日志" +
                    string.Format("{0:yyyyMMdd}", this.ServerTime);
                helper.ExportToExcel(fileName, dataGrid);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
            }
        }

        /// <summary>
        /// 统计
        /// </summary>
        private void GetDataGridSummary()
        {
            DataGridSummary dataGridSummary = new DataGridSummary();
            // When no search has run the list is null and Rows is left at its default.
            if (LstStoresLog != null)
            {
                dataGridSummary.Rows = LstStoresLog.Count();
            }
            // Clearing before assigning gives bindings a change even when a summary is already
            // shown.
            this.DataGridSummary = null;
            this.DataGridSummary = dataGridSummary;
        }

        /// <summary>
        ///重置
        /// </summary>
        protected override void Previous()
        {
            InitCondition();
        }

        /// <summary>
        /// Supplied by the view; the private getter means only this class can invoke it.
        /// </summary>
        public Action ReSetubsItem { private get; set; }

        public Action ReturnPrewWindow { private get; set; }

        /// <summary>
        /// 结束
        /// </summary>
        protected override void End()
        {
            if (this.ReturnPrewWindow != null)
            {
                this.ReturnPrewWindow();
            }
        }

        /// <summary>
        /// 设置下拉列表的数据 
        /// </summary>
        protected override void SetBaseTable() 
        {
            // The operation-type list is built from the enum named by this string before the base
            // tables are loaded.
            LstBillType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumHuActTypeName");  
            base.SetBaseTable();
        }

        /// <summary>
        /// 输入药品组件失去焦点事件
        /// </summary>
        private void BsItem_LostFocusEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // The sender is cast directly, so this handler expects to be bound to a BsItemControl.
            BsItemControl bsItem = eventInfo.Sender as BsItemControl;

            // Leaving the control with no selection clears the code, so a stale code is not
            // searched. A selection left without pressing Enter does not change ItemCode.
            if (bsItem.SelectBsItemInfo == null)
            {
                this.SearchConditionInfo.ItemCode = "";
            }
        }

        /// <summary>
        /// 输入药品组件回车
        /// </summary>
        private void BsItem_KeyDownEvent(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Enter copies the selected item's code into the condition, or clears it when nothing
            // is selected.
            if (eventInfo != null && eventInfo.Sender is BsItemControl)
            {
                BsItemControl bsItem = eventInfo.Sender as BsItemControl;
                if (bsItem.SelectBsItemInfo != null)
                {
                    this.SearchConditionInfo.ItemCode = bsItem.SelectBsItemInfo.Code;
                }
                else
                {
                    this.SearchConditionInfo.ItemCode = "";
                }
            }
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        private void InitCondition()
        {
            LogSearchConditionInfo searchCondition = new LogSearchConditionInfo();

            // ItemCode starts as an empty string because GetSqlCondition calls Trim on it without
            // a null check.
            searchCondition.ItemCode = "";

            // During construction the callback cannot be assigned yet, so this call only clears
            // the control on later resets.
            ReSetItem();

            searchCondition.HouseId = this.HoueseID;
            searchCondition.RoomId = this.RoomID;

            // If ServerTime falls on day D, the window is D-7 to D. GetSqlCondition widens it to
            // midnight of D-7 up to, but not including, midnight of D+1, which covers eight
            // calendar days.
            searchCondition.HappenTimeBegin = this.ServerTime.AddDays(-7);
            searchCondition.HappenTimeEnd = this.ServerTime;

            // Clearing before assigning makes bound controls reload every condition field.
            SearchConditionInfo = null;
            SearchConditionInfo = searchCondition;
            // Results and the summary are cleared so the screen does not show rows that do not
            // match the reset conditions.
            LstStoresLog = null;
            GetDataGridSummary();
        }

        /// <summary>
        /// 初始化药品组件
        /// </summary>
        /// <param name="ubsItem">药品控件</param>
        public void InitItemControl(BsItemControl ubsItem)
        {
            // Configures the item picker to match by code and limits it to the listed item kinds.
            ubsItem.IsCode = true;
            ubsItem.LsRpType = "1,2,3,9";
            ubsItem.Name = "ubsItemID";
            ubsItem.SelectBsItemInfo = null;
        }

        /// <summary>
        /// 查询
        /// </summary>
        protected override void Search()
        {
            string sqlCodition = GetSqlCondition();
            _whereCondition = sqlCodition;
            this.LstStoresLog = null;
            // Only the HuLog branch calls the Order hook after loading.
            if (this._logType == EnumLogType.HuLog)
            {
                this.LstStoresLog = CommonServices.Find<TStoresLog>("usphustorelogdynamic", sqlCodition, "");  
                Order();
            }
            else
            {
                this.LstStoresLog = CommonServices.Find<TStoresLog>("usprmstorelogdynamic", sqlCodition, "");  
            }

            GetDataGridSummary();
        }

        /// <summary>
        /// Empty hook a subclass can override to reorder LstStoresLog after a HuLog search.
        /// </summary>
        protected virtual void Order()
        { 
        }

        /// <summary>
        /// 获得查询的sql语句
        /// </summary>
        private string GetSqlCondition()
        {

            string sqlCodition = "";

            // The trailing space in each fragment keeps the following " AND" clauses separated.
            if (this._logType == EnumLogType.HuLog)
                sqlCodition = string.Format("HouseId = {0} ", this._searchConditionInfo.HouseId);
            else
                sqlCodition = string.Format("RoomId = {0} ", this._searchConditionInfo.RoomId);

            // Single quotes are doubled before embedding. For HouseId 3 and code A'1 the string
            // becomes "HouseId = 3  AND ItemCode = 'A''1' ".
            if (this._searchConditionInfo.ItemCode.Trim() != "")
                sqlCodition = string.Format("{0} AND ItemCode = '{1}' ",
                    sqlCodition,
                    this._searchConditionInfo.ItemCode.Replace("'", "''"));

            // The begin bound is truncated to midnight and formatted with the invariant culture to
            // match the to_date pattern YYYY-MM-DD HH24:MI:SS.
            sqlCodition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')",
                 sqlCodition,
                 this._searchConditionInfo.HappenTimeBegin.Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                 "HappenTime >=");

            // The end bound is the next midnight compared with "<", so every time on the end day
            // is included.
            sqlCodition = string.Format("{0} AND {2} to_date('{1}','YYYY-MM-DD HH24:MI:SS')",
                 sqlCodition,
                 this._searchConditionInfo.HappenTimeEnd.AddDays(1).Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                 "HappenTime <");
            // PNo is null-checked because InitCondition never sets it.
            if (this._searchConditionInfo.PNo != null && this._searchConditionInfo.PNo.Trim() != "")
                sqlCodition = string.Format("{0} AND PNo = '{1}' ",
                                             sqlCodition,
                                             this._searchConditionInfo.PNo.Replace("'", "''"));

            // An ActType of 0 means any operation type and adds no filter.
            if (this._searchConditionInfo.ActType != 0)
                sqlCodition = string.Format("{0} AND ActType = {1} ",
                                             sqlCodition,
                                             this._searchConditionInfo.ActType);

            return sqlCodition;
        }

        /// <summary>
        /// 药品组件清空
        /// </summary>
        public void ReSetItem()
        {
            // Delegates clearing of the item control to the view callback; when no callback is
            // set, nothing happens.
            if (this.ReSetubsItem != null)
            {
                this.ReSetubsItem();
            }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 单据明细信息列表
        /// </summary>
        public List<TStoresLog> LstStoresLog
        {
            get { return _lstStoreLog; }
            // Search sets this to null before loading, so a failed or empty load does not leave
            // the old rows in place.
            set { SetProperty(ref _lstStoreLog, value); }
        }
        #endregion
    }
}
