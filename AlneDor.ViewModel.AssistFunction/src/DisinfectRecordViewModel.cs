/*
 * Keeps a register of disinfection uses for the user's location over a date range, on the same
 * generic base as the expense register. LstQryInfo holds the loaded uspDisinfectRecordQry rows and
 * QryInfo the one on screen. The constructor sets the range to the last seven days up to now and
 * calls Search, which checks the range, returns to view mode and reloads. New entries start from
 * InitDailyExpensesDtl with the next sequence number, and grid selections are deep-copied into
 * QryInfo. Saves convert QryInfo to AFDisinfectRecord, send new rows to the service and edits to
 * DBClientService.Update, and re-run Search on success.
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
    /// 消毒使用登记本
    /// </summary>
    public class DisinfectRecordViewModel : AssistFunctionViewModel<AFDisinfectRecord, uspDisinfectRecordQry>
    {
        #region 私有
        /// <summary>
        /// 查询条件
        /// </summary>
        PMAssistFunction _disinfectSearchCondition;
        /// <summary>
        /// 消毒方式表
        /// </summary>
        List<BsDisinfectMethod> _disinfectMethod;

        /// <summary>
        /// 消毒类型表
        /// </summary>
        List<BsDisinfectType> _disindectType;

        /// <summary>
        /// Attendance users for the pick list, set in SetBaseTable.
        /// </summary>
        List<BsUser> _lstBsUser;
        #endregion

        #region 属性
        public List<BsUser> LstBsUser
        {
            get { return _lstBsUser; }
            set{ SetProperty<List<BsUser>>(ref _lstBsUser, value); }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        public PMAssistFunction DisinfectSearchCondition
        {
            get { return _disinfectSearchCondition; }
            set { SetProperty(ref _disinfectSearchCondition, value); }
        }


        /// <summary>
        /// 消毒方式表
        /// </summary>
        public List<BsDisinfectMethod> LstDisinfectMethod
        {
            get { return _disinfectMethod; }
            set { SetProperty<List<BsDisinfectMethod>>(ref _disinfectMethod, value); }
        }

        /// <summary>
        /// 消毒类型表
        /// </summary>
        public List<BsDisinfectType> LstDisindectType
        {
            get { return _disindectType; }
            set { SetProperty<List<BsDisinfectType>>(ref _disindectType, value); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Bound to the grid's row-change event; GridRowChanged reads the selection from the event
        /// sender.
        /// </summary>
        public RelayCommand<EventInformation<System.Windows.RoutedEventArgs>> GridRowChangedCommand { get; private set; }
        #endregion

        #region 方法
        public DisinfectRecordViewModel()
            : base()
        {
            // Search needs the condition that InitCondition builds.
            InitCondition();
            Search();
        }

        /// <summary>
        /// 初始化检索条件
        /// </summary>
        private void InitCondition()
        {
            _disinfectSearchCondition = new PMAssistFunction();
            // Starts at midnight seven days back; the end is the current server time with its time
            // of day.
            _disinfectSearchCondition.BeginTime = ServerTime.AddDays(-7).Date;
            _disinfectSearchCondition.EndTime = ServerTime;
            _disinfectSearchCondition.LocationId = UserProfiles.LocationID;
        }

        protected override void InitCommand()
        {
            base.InitCommand();

            GridRowChangedCommand = new RelayCommand<EventInformation<System.Windows.RoutedEventArgs>>(eventInfo => GridRowChanged(eventInfo));
        }
        protected override void Print()
        {
            // Print goes through PrintDisinfect.
            PrintDisinfect(true);
        }
        private void PrintDisinfect(bool isPreView)
        {
            // A null or empty list shows a reminder instead of printing; begin and end are sent as
            // their dates at midnight.
            if (LstQryInfo != null && LstQryInfo.Count > 0)
            {
                //报表参数
                List<ReportParameter> para = new List<ReportParameter>();
                para.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                para.Add(new ReportParameter("BeginTime", _disinfectSearchCondition.BeginTime.Date.ToString()));
                para.Add(new ReportParameter("EndTime", _disinfectSearchCondition.EndTime.AddDays(0).Date.ToString()));
                ReportHelper.PrintPreview("DisinfectRecord", LstQryInfo, para);
            }
            else
                FrmMessageRemind.Show("列表为空，无法打印！");
        }

        protected override bool CheckValidate()
        {
            // Stops at the first failure. Disinfect content must not be blank, and both a type and
            // a method must be chosen, since an id of 0 is refused.
            if (string.IsNullOrWhiteSpace(QryInfo.DisinfectContent))
            {
                FrmMessageRemind.Show("请填写消毒内容！", "系统提示");
                return false;
            }
            if (QryInfo.DisinfectTypeId == 0)
            {
                FrmMessageRemind.Show("请选择消毒类型！", "系统提示");
                return false;
            }
            if (QryInfo.DisinfectMethodId == 0)
            {
                FrmMessageRemind.Show("请选择消毒方式！", "系统提示");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 初始化消毒使用登记明细
        /// </summary>
        protected override void InitDailyExpensesDtl()
        {
            base.InitDailyExpensesDtl();

            uspDisinfectRecordQry disRecDtl = new uspDisinfectRecordQry();
            // The next number is the stored maximum plus one, e.g. 120 gives 121. A clash with
            // another user's save of the same number comes back through the unique-constraint
            // branch of SaveNewInfo.
            disRecDtl.SequenceNo = DBClientService.GetMaxField<AFDisinfectRecord>("t=>t.SequenceNo", "AlneDor.Model") + 1;//用最大值+1来取确保序列是连续的，且不会出现NULL值
            disRecDtl.DisinfectTime = ServerTime;
            disRecDtl.OperTime = ServerTime;
            disRecDtl.OperId = UserID;
            disRecDtl.OperName = UserName;
            disRecDtl.LocationId = UserProfiles.LocationID;
            QryInfo = null;
            QryInfo = disRecDtl;
        }

        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // Loads users, disinfect methods and disinfect types for the pick lists after the base
            // tables.
            LstBsUser = GetAttendanceUser();
            LstDisinfectMethod = GetBsDisinfectMethod();
            LstDisindectType = GetBsDisinfectType();
        }

        protected override void SetLstQryInfo()
        {
            // Reloads for the current range and clears QryInfo, so no record is on screen.
            LstQryInfo = AlneDor.Config.Service.AssistFunction.GetDisinfectRecordInfo(_disinfectSearchCondition);
            QryInfo = null;
        }

        private void GridRowChanged(EventInformation<System.Windows.RoutedEventArgs> eventInfo)
        {
            DataGrid dataGrid = eventInfo.Sender as DataGrid;

            // Nothing happens unless the sender is a DataGrid with a selected cell.
            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                // Selecting a row during an add drops back to view mode, discarding the unsaved
                // entry.
                if (FormStatus == ToolbarStatus.新增)
                {
                    SetControlStatus(ToolbarStatus.查看);
                }
                QryInfo = null;
                // A deep copy of the first selected cell's row object, so form edits stay off the
                // grid until saved.
                QryInfo = dataGrid.SelectedCells[0].Item.DeepClone() as uspDisinfectRecordQry;
                // 修改中另选一行：取消还原的是这一行
                if (FormStatus == ToolbarStatus.Modify)
                    Modify();
                SetFocusOn();
            }
        }

        protected override void Search()
        {
            // Moving the end on by a day lets a begin and end on the same date pass; only a begin
            // date later than the end date is refused.
            if (_disinfectSearchCondition.BeginTime.Date >= _disinfectSearchCondition.EndTime.AddDays(1).Date)
            {
                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
                SetFocusOn();
                return;
            }
            // View mode is set before the reload, so any add or edit in progress is left.
            SetControlStatus(ToolbarStatus.查看);
            SetLstQryInfo();
            SetFocusOn();
        }

        protected override bool SaveNewInfo()
        {
            AFDisinfectRecord disinfectRecord = new AFDisinfectRecord();
            //设置保存的实体类
            disinfectRecord = EmitService.ConvertTo<uspDisinfectRecordQry, AFDisinfectRecord>(QryInfo);

            // An ErrorCode of 0 counts as success. The unique-constraint case is matched on the
            // exact error text, and any other failure shows the message as returned.
            ReturnValue = AlneDor.Config.Service.AssistFunction.SaveDisinfectRecord(disinfectRecord);

            if (ReturnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                Search();
                return true;
            }
            else if (ReturnValue.ErrorMsg == "ORA-00001: 违反唯一约束条件 (WPF.IX_AFDISINFECTRECORD)")
            {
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


            AFDisinfectRecord disinfectRecord = EmitService.ConvertTo<uspDisinfectRecordQry, AFDisinfectRecord>(QryInfo);
            // The location comes from the search condition rather than the edited record, and
            // IsModify is set before Update.
            disinfectRecord.LocationId = _disinfectSearchCondition.LocationId;
            disinfectRecord.IsModify = true;
            // Update's result picks the message; success reloads through Search.
            if (DBClientService.Update(disinfectRecord))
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
        #endregion

    }
}
