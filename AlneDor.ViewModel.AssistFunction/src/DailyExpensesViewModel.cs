/*
 * Keeps a register of miscellaneous daily expenses for the user's location over a date range. It
 * builds on the generic assist-function base, whose LstQryInfo holds the loaded
 * uspDailyExpensesQry rows and QryInfo the single row on screen. The constructor sets the range to
 * the last seven days up to now and calls Search, which checks the range, sets the toolbar to view
 * mode and reloads the list. A new entry starts from InitDailyExpensesDtl with the next sequence
 * number, and choosing a grid row puts a deep copy into QryInfo. Saves convert QryInfo to
 * AFDailyExpenses with EmitService, send new rows to the service and edits to
 * DBClientService.Update, and re-run Search on success; printing covers either the listed range or
 * a daily report for the end date.
 */
using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame;
using AlneDor.MvvmFrame.Auxiliary;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Toolkit;
using AlneDor.Framework.Services;
using System.Windows.Controls;
using AlneDor.ViewModel;
using AlneDor.ViewModel.AssistFunction;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.AssistFunction
{
    /// <summary>
    /// 日常杂支登记本
    /// </summary>
    public class DailyExpensesViewModel : AssistFunctionViewModel<AFDailyExpenses, uspDailyExpensesQry>
    {


        #region 私有
        /// <summary>
        /// 查询条件
        /// </summary>
        PMAssistFunction _dailySearchCondition;
        /// <summary>
        /// 支出类型表
        /// </summary>
        List<BsExpensesType> _lstExpensesType;

        /// <summary>
        /// Attendance users for the pick list, loaded in SetBaseTable.
        /// </summary>
        List<BsUser> _lstBsUser;
        #endregion

        #region 属性
        public List<BsUser> LstBsUser
        {
            get { return _lstBsUser; }
            set
            {
                SetProperty<List<BsUser>>(ref _lstBsUser, value);
            }
        }

        /// <summary>
        /// 支付方式列表
        /// </summary>
        public List<KeyValuePair<int, string>> LstPayType { get; set; }


        /// <summary>
        /// 查询条件
        /// </summary>
        public PMAssistFunction DailySearchCondition
        {
            get { return _dailySearchCondition; }
            set { SetProperty(ref _dailySearchCondition, value); }
        }


        /// <summary>
        /// 支出类型表
        /// </summary>
        public List<BsExpensesType> LstExpensesType
        {
            get { return _lstExpensesType; }
            set { SetProperty<List<BsExpensesType>>(ref _lstExpensesType, value); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Bound to the grid's row-change event; GridRowChanged reads the selection from the
        /// event's sender.
        /// </summary>
        public RelayCommand<EventInformation<System.Windows.RoutedEventArgs>> GridRowChangedCommand { get; private set; }
        /// <summary>
        /// Prints the daily report for the end date of the range, independent of the loaded list.
        /// </summary>
        public ICommand PrintDaliyReportCommand { get; private set; }
        #endregion
        #region 方法

        public DailyExpensesViewModel()
            : base()
        {
            // Search reads the range and location, so InitCondition must run before it.
            InitCondition();
            Search();

        }

        /// <summary>
        /// 初始化检索条件
        /// </summary>
        private void InitCondition()
        {
            _dailySearchCondition = new PMAssistFunction();
            // The range starts at midnight seven days back and ends at the current server time,
            // including its time of day.
            _dailySearchCondition.BeginTime = ServerTime.AddDays(-7).Date;
            _dailySearchCondition.EndTime = ServerTime;
            _dailySearchCondition.LocationId = UserProfiles.LocationID;
        }

        protected override void InitCommand()
        {
            base.InitCommand();

            GridRowChangedCommand = new RelayCommand<EventInformation<System.Windows.RoutedEventArgs>>(eventInfo => GridRowChanged(eventInfo));
            PrintDaliyReportCommand = new ViewModelCommand(parameter => PrintDaliyReport());
        }

        protected override void Print()
        {
            // Print goes through PrintExpenses.
            PrintExpenses(true);
        }

        private void PrintExpenses(bool isPreView)
        {
            // Only a non-empty list is printed; otherwise a reminder is shown. Begin and end are
            // passed as their dates at midnight, formatted by ToString.
            if (LstQryInfo != null && LstQryInfo.Count > 0)
            {
                //报表参数
                List<ReportParameter> para = new List<ReportParameter>();
                para.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                para.Add(new ReportParameter("BeginTime", _dailySearchCondition.BeginTime.Date.ToString()));
                para.Add(new ReportParameter("EndTime", _dailySearchCondition.EndTime.AddDays(0).Date.ToString()));
                ReportHelper.PrintPreview("DailyExpenses", LstQryInfo, para);
            }
            else
                FrmMessageRemind.Show("列表为空，无法打印！");
        }

        /// <summary>
        /// 初始化日常杂支登记明细
        /// </summary>
        protected override void InitDailyExpensesDtl()
        {
            // After the base initialisation, QryInfo is replaced by a new row stamped with the
            // current time, user and location.
            base.InitDailyExpensesDtl();

            uspDailyExpensesQry dailyExDtl = new uspDailyExpensesQry();
            // The next number is the stored maximum plus one, e.g. 57 becomes 58. Two users
            // starting new rows at the same time can get the same number, and SaveNewInfo reports
            // that through its unique-constraint branch.
            dailyExDtl.SequenceNo = DBClientService.GetMaxField<AFDailyExpenses>("t=>t.SequenceNo", "AlneDor.Model") + 1;//用最大值+1来取确保序列是连续的，且不会出现NULL值
            dailyExDtl.HappenTime = ServerTime;
            dailyExDtl.OperTime = ServerTime;
            dailyExDtl.OperId = UserID;
            dailyExDtl.OperName = UserName;
            dailyExDtl.LocationId = UserProfiles.LocationID;
            QryInfo = null;
            QryInfo = dailyExDtl;
        }

        /// <summary>
        /// 打印日报表
        /// </summary>
        public void PrintDaliyReport()
        {

            //报表参数
            List<ReportParameter> para = new List<ReportParameter>();
            // ReportDate carries the full end time, and the same EndTime is what the DataAnalysis
            // calls below use.
            para.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            para.Add(new ReportParameter("OperName", UserProfiles.UserName));
            para.Add(new ReportParameter("ReportDate", _dailySearchCondition.EndTime.ToString()));

            // The pay-way totals come back as a single object, wrapped in a one-item list so it
            // can feed the "DaliySubReport" sub-report data source.
            PayWayAccountOfDaliyReport rptData = DataAnalysis.GetPayWayCountOfDaliyReport(UserProfiles.LocationID, _dailySearchCondition.EndTime);
            List<PayWayAccountOfDaliyReport> lstPayWayReport = new List<PayWayAccountOfDaliyReport>();
            lstPayWayReport.Add(rptData);
            List<ReportDataSource> lstSubSource = new List<ReportDataSource>();
            lstSubSource.Add(new ReportDataSource("DaliySubReport", lstPayWayReport));

            // The item lines for that day form the main data set; unlike PrintExpenses, nothing
            // here checks for an empty list.
            List<InvItemOfDaliyReport> lstData = DataAnalysis.GetInvItemOfDaliyReport(UserProfiles.LocationID, _dailySearchCondition.EndTime);
            ReportHelper.PrintPreview("DaliyReport", lstData, lstSubSource, para);
        }

        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // Fills the users, expense types and pay types for the pick lists; pay types are
            // converted from the enum named by the string.
            LstBsUser = GetAttendanceUser();
            LstExpensesType = GetBsExpensesType();
            LstPayType = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.LsPayType");
        }

        protected override void SetLstQryInfo()
        {
            // Reloads the range from the service and clears QryInfo, so no row is on screen after
            // a search.
            LstQryInfo = AlneDor.Config.Service.AssistFunction.GetuspDailyExpensesInfo(_dailySearchCondition);
            QryInfo = null;
        }

        private void GridRowChanged(EventInformation<System.Windows.RoutedEventArgs> eventInfo)
        {
            // Does nothing unless the sender is a DataGrid with at least one selected cell.
            DataGrid dataGrid = eventInfo.Sender as DataGrid;

            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                // Picking a row during an add leaves add mode for view mode, dropping the unsaved
                // new row.
                if (FormStatus == ToolbarStatus.新增)
                {
                    SetControlStatus(ToolbarStatus.查看);
                }
                QryInfo = null;
                // The first selected cell's Item is the row object. It is deep-cloned so edits in
                // the form do not touch the grid's row before a save.
                QryInfo = dataGrid.SelectedCells[0].Item.DeepClone() as uspDailyExpensesQry;
                // 修改中另选一行：取消还原的是这一行
                if (FormStatus == ToolbarStatus.Modify)
                    Modify();
                SetFocusOn();
            }
        }



        protected override bool CheckValidate()
        {
            // Checks in order and stops at the first failure: a chosen type, a non-blank item
            // name, then an amount above zero, so 0.0 or a negative amount is refused.
            if (QryInfo.ExpensesTypeId == 0)
            {
                FrmMessageRemind.Show("请选择类别！", "系统提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(QryInfo.ItemName))
            {
                FrmMessageRemind.Show("请填写支出明细！", "系统提示");
                return false;
            }
            if (QryInfo.Amount <= 0.0)
            {
                FrmMessageRemind.Show("请填写总金额！", "系统提示");
                return false;
            }
            return true;
        }

        protected override void Search()
        {

            // The end date is moved on by one day so a range within a single day passes. Begin and
            // end both on the 10th compares the 10th with the 11th and goes on; begin on the 11th
            // with end on the 10th compares the 11th with the 11th and is refused.
            if (_dailySearchCondition.BeginTime.Date >= _dailySearchCondition.EndTime.AddDays(1).Date)
            {
                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
                SetFocusOn();
                return;
            }
            // Resets the toolbar to view mode before reloading, so any add or edit in progress is
            // left.
            SetControlStatus(ToolbarStatus.查看);
            SetLstQryInfo();
            SetFocusOn();
        }

        protected override bool SaveNewInfo()
        {
            // The entity that is saved is the one EmitService.ConvertTo builds from QryInfo.
            AFDailyExpenses dailyExpenses = new AFDailyExpenses();
            //设置保存的实体类
            dailyExpenses = EmitService.ConvertTo<uspDailyExpensesQry, AFDailyExpenses>(QryInfo);

            ReturnValue = AlneDor.Config.Service.AssistFunction.SaveDailyExpensesQry(dailyExpenses);

            // An ErrorCode of 0 is treated as success; Search then reloads the list, returns to
            // view mode and clears QryInfo.
            if (ReturnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                Search();
                return true;
            }
            else if (ReturnValue.ErrorMsg == "ORA-00001: 违反唯一约束条件 (WPF.IX_AFDAILYEXPENSES)")
            {
                // The duplicate sequence number is recognised only by an exact match on the
                // database error text; any other failure shows the message as returned.
                FrmMessageRemind.Show("保存失败:与他人保存的编码冲突，请重试保存！", "系统提示");
                return false;
            }
            else
            {
                FrmMessageRemind.Show("保存失败:" + ReturnValue.ErrorMsg, "系统提示");
                return false;
            }
        }

        protected override bool SaveModifyInfo()
        {
            AFDailyExpenses dailyExpenses = EmitService.ConvertTo<uspDailyExpensesQry, AFDailyExpenses>(QryInfo);
            // IsModify is set on the entity, and the location is taken from the search condition
            // rather than the edited row, before Update.
            dailyExpenses.IsModify = true;
            dailyExpenses.LocationId = _dailySearchCondition.LocationId;
            // Update's result picks the message; success reloads through Search, as for new rows.
            if (DBClientService.Update(dailyExpenses))
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                Search();
                return true;
            }
            else
            {
                FrmMessageRemind.Show("保存失败！", "系统提示");
                return false;
            }
        }

        protected override bool CheckDataValidate()
        {
            // A second amount check with the same zero-or-negative rule as CheckValidate, which
            // also returns focus to the form.
            if (QryInfo.Amount <= 0.0)
            {
                FrmMessageRemind.Show("总金额必须大于零！", "系统提示");
                SetFocusOn();
                return false;
            }
            return true;
        }
        #endregion

    }
}
