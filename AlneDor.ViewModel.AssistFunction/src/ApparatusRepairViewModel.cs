/*
 * Keeps the repair register of the logged-in clinic: it searches repair records by date range, and
 * it lets the user add, edit, delete and print them, saving through DBClientService and the
 * assist-function service. The generic base runs the toolbar flow (AddNew, Modify, Cancel, Save,
 * Delete), and this class fills its hooks. SetBaseTable loads the enum lists inside the base
 * constructor, then InitCondition builds the search condition from ServerTime, and the constructor
 * runs a first Search. QryInfo is either a fresh numbered record or a deep copy of a grid row, so
 * form edits leave the list alone until a save reloads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using AlneDor.Config.Business;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using AssistFunctionService = AlneDor.Config.Service.AssistFunction;

namespace AlneDor.ViewModel.AssistFunction
{
    /// <summary>
    /// TMain is the stored entity AFApparatusRepair and TQuery is the row uspApparatusRepairQry
    /// that the grid and form show. Saves turn the row into the entity with EmitService.ConvertTo.
    /// </summary>
    public class ApparatusRepairViewModel : AssistFunctionViewModel<AFApparatusRepair, uspApparatusRepairQry>
    {
        #region 视图绑定
        #region 视图模型属性
        /// <summary>
        /// Shared by Search, new records, updates and printing. Its LocationId is stamped onto
        /// every new or updated record, and its dates become the printed range.
        /// </summary>
        private PMAssistFunction _repairSearchCondition;
        /// <summary>
        /// 维修状态
        /// </summary>
        public List<KeyValuePair<int, string>> LstRepairState { get; set; }
        /// <summary>
        /// 重要程度
        /// </summary>
        public List<KeyValuePair<int, string>> LstImportance { get; set; }
        /// <summary>
        /// 查询条件审核维修状态
        /// </summary>
        public List<KeyValuePair<int, string>> LstRepairTypeSearch { get; set; }


        public PMAssistFunction RepairSearchCondition
        {
            get { return _repairSearchCondition; }
            set { SetProperty(ref _repairSearchCondition, value); }
        }
        #endregion


        #region 视图绑定命令

        /// <summary>
        /// Bound to the grid's selection event; the handler gets the grid itself as the event's
        /// Sender.
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> GridRowChangedCommand { get; private set; }

        #endregion
        #endregion

        #region 变量定义
        #endregion

        #region 外部可调用方法

        /// <summary>
        /// Runs after the base constructors, so ServerTime, the commands and the enum lists already
        /// exist. InitCondition must come before Search, because Search reads
        /// _repairSearchCondition.
        /// </summary>
        public ApparatusRepairViewModel()
        {
            InitCondition();
            Search();
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 初始化检索条件
        /// </summary>
        private void InitCondition()
        {
            _repairSearchCondition = new PMAssistFunction();
            // The range starts at midnight seven days back and ends at the fetched server moment:
            // a ServerTime of day D at 15:20 gives D-7 00:00 to D 15:20.
            _repairSearchCondition.BeginTime = ServerTime.AddDays(-7).Date;
            _repairSearchCondition.EndTime = ServerTime;
            _repairSearchCondition.RepairTypeId = 0;
            // The clinic comes from the user profile and is later copied onto new and updated
            // records.
            _repairSearchCondition.LocationId = UserProfiles.LocationID;  
        }
        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // The save command calls this before Save. The first failed check shows its message
            // and stops the save, so only one prompt appears.
            if (string.IsNullOrWhiteSpace(QryInfo.Title))
            {
                FrmMessageRemind.Show("请填写维修标题！", "系统提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(QryInfo.Description))
            {
                FrmMessageRemind.Show("请填写详细描述！", "系统提示");
                return false;
            }
            // An importance of 0 means none was chosen.
            if (QryInfo.LsImportanceType == 0)
            {
                FrmMessageRemind.Show("请选择重要程度！", "系统提示");
                return false;
            }
            return true;
        }

        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // The lists are built from enum types given by full name. This runs inside the base
            // constructor, before this class's constructor body.
            LstRepairState = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.RepairStates");
            LstImportance = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.EnumLsImportantLevel");
            LstRepairTypeSearch = EumConvertor.ConvertToKeyValueList("AlneDor.Model.EnumDefine.RepairStatesSearch");
            
        }
        /// <summary>
        /// 初始化新信息
        /// </summary>
        protected override void InitDailyExpensesDtl()
        {
            base.InitDailyExpensesDtl();
            uspApparatusRepairQry qry = new uspApparatusRepairQry();
            // The next sequence number is the stored maximum plus one, so a maximum of 41 gives
            // 42. Two users opening new records at the same moment both get 42, and SaveNewInfo's
            // constraint branch reports the second save.
            int sequenceNo = DBClientService.GetMaxField<AFApparatusRepair>("t=>t.SequenceNo", new string[] { typeof(AFApparatusRepair).Namespace });
            qry.SequenceNo = sequenceNo + 1;
            qry.RepairTime = ServerTime;
            qry.OperTime = ServerTime;
            qry.AuthorizeTime = ServerTime;
            qry.OperId = UserID;
            qry.OperName = UserName;
            qry.LocationId = _repairSearchCondition.LocationId;
            // The record prepared by the base InitDailyExpensesDtl is replaced by this numbered
            // one.
            QryInfo = null;
            QryInfo = qry;
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            GridRowChangedCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(delegate(EventInformation<RoutedEventArgs> eventInfo)
            {
                GridRowChanged(eventInfo);
            });

        }
 
        #endregion

        #region 重写

        /// <summary>
        /// 打印维护登记
        /// </summary>
        protected override void Print()
        {
            PrintRepair(true);
        }
        private void PrintRepair(bool isPreView)
        {
            // Prints only when the last search returned rows; a null or empty list shows a message
            // instead.
            if (LstQryInfo != null && LstQryInfo.Count >0)
            {
                List<ReportParameter> lstpara = new List<ReportParameter>();

                // The report gets the search range as dates rather than the rows' own times, plus
                // the clinic name from the user profile.
                lstpara.Add(new ReportParameter("BeginTime", _repairSearchCondition.BeginTime.Date.ToString()));
                lstpara.Add(new ReportParameter("EndTime", _repairSearchCondition.EndTime.AddDays(0).Date.ToString()));
                lstpara.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

                ReportHelper.PrintPreview("ApparatusRepair", LstQryInfo, lstpara);
            }
            else
                FrmMessageRemind.Show("列表为空，无法打印！");
            return;
        }
        /// <summary>
        /// 设置查询出的维修列表
        /// </summary>
        protected override void SetLstQryInfo()
        {
            // The whole condition goes to the service. QryInfo is cleared afterwards, so the form
            // does not keep showing a record that may be missing from the new list.
            LstQryInfo = AssistFunctionService.GetApparatusRepairInfo(_repairSearchCondition);
            QryInfo = null;
        }
        #region 事件
        /// <summary>
        /// 两个datagrid联动
        /// </summary>
        /// <param name="eventInfo"></param>
        private void GridRowChanged(EventInformation<RoutedEventArgs> eventInfo)
        {
            DataGrid _dataGrid = eventInfo.Sender as DataGrid;
            // Events with no selected cell are ignored.
            if (_dataGrid != null && _dataGrid.SelectedCells.Count != 0)
            {
                // Choosing a row while a new record is open leaves New for Search, and the unsaved
                // record is replaced below.
                if (FormStatus == ToolbarStatus.New)
                {
                    SetControlStatus(ToolbarStatus.Search);
                }
                QryInfo = null;
                // A deep copy is edited, so typing in the form leaves the grid row unchanged until
                // a save reloads the list. The cast yields null if the row is of another type.
                QryInfo = _dataGrid.SelectedCells[0].Item.DeepClone() as uspApparatusRepairQry;
                // 修改中另选一行：取消还原的是这一行
                if (FormStatus == ToolbarStatus.Modify)
                    Modify();
                SetFocusOn();
            }
        }
        #endregion

        /// <summary>
        /// 保存修改信息
        /// </summary>
        protected override bool SaveModifyInfo()
        {
            // The entity is built from the edited copy, and its LocationId is taken from the
            // search condition, not from the row.
            AFApparatusRepair model = EmitService.ConvertTo<uspApparatusRepairQry, AFApparatusRepair>(QryInfo);
            model.IsModify = true;
            model.LocationId = _repairSearchCondition.LocationId;
            if (DBClientService.Update(model))
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                // Search reloads the list and returns the toolbar to Search, so the grid shows the
                // row as stored.
                Search();
                return true;
            }
            else
            {
                FrmMessageRemind.Show("保存失败！", "系统提示");
                return false;
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        protected override void Search()
        {
            //检查搜索条件
            if (_repairSearchCondition.BeginTime.Date >= _repairSearchCondition.EndTime.AddDays(1).Date)
            {
                // Reached when the begin date is later than the end date. Adding one day lets both
                // fall on the same day: begin 5th and end 5th gives 5 < 6 and passes, while begin
                // 6th and end 5th gives 6 >= 6 and fails.
                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
                SetFocusOn();
                return;
            }
            SetControlStatus(ToolbarStatus.Search);
            SetLstQryInfo();
            SetFocusOn();
        }

        /// <summary>
        ///  保存新增信息
        /// </summary>
        protected override bool SaveNewInfo()
        {
            AFApparatusRepair model = new AFApparatusRepair();
            model = EmitService.ConvertTo<uspApparatusRepairQry, AFApparatusRepair>(QryInfo);
            // The service reports success with ErrorCode 0; the result stays in the shared
            // ReturnValue field.
            ReturnValue = AssistFunctionService.SaveApparatusRepair(model);
            if (ReturnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                Search();
                return true;
            }
            else if (ReturnValue.ErrorMsg ==
                     "ORA-00001: 违反唯一约束条件 (WPF.IX_AFAPPARATUSREPAIR)")
            {
                // ORA-00001 is Oracle's unique-constraint error, matched here by its exact text.
                // This covers another user having saved the same number first; any other error
                // shows its raw message.
                FrmMessageRemind.Show("保存失败:与他人保存的编码冲突，请重试保存！", "系统提示");
                return false;
            }
            else
            {
                FrmMessageRemind.Show("保存失败:" + ReturnValue.ErrorMsg, "系统提示");
                return false;
            }          
        }

        #endregion
    }
}
