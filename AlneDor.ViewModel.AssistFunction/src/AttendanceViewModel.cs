/*
 * Keeps the monthly attendance sheet of the logged-in clinic: one record per employee per month,
 * keyed by Year*100+Month, loaded and saved as a whole list. New either creates records for all of
 * the clinic's staff when the month has none, or only for staff missing from an existing sheet.
 * Both paths save the records through the service at once and then enter Modify so the grid can be
 * filled in. Save writes every shown row back, Cancel reloads from the database, and Delete
 * removes the whole shown month. Staff come from SetBaseTable, which keeps only users of the
 * current clinic, and every load drops rows without an employee name.
 */
using System;
using System.Collections.Generic;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using AssistFunctionService = AlneDor.Config.Service.AssistFunction;


namespace AlneDor.ViewModel.AssistFunction
{
    public class AttendanceViewModel : AssistFunctionViewModelBase
    {
        #region 视图绑定
        #region 视图模型属性
        /// <summary>
        /// The Year*100+Month key of the last load.
        /// </summary>
        private int _month;
        /// <summary>
        /// The employees InitDailyExpensesDtl creates records for: all staff for a new sheet, or
        /// only newcomers when adding to an existing one.
        /// </summary>
        private List<BsUser> _lstOfUser;
        /// <summary>
        /// The initializer runs before the base constructor, whose SetBaseTable call then replaces
        /// this list, so it is not reset afterwards.
        /// </summary>
        private List<BsUser> _lstBsUser = new List<BsUser>();
        private List<uspAttendanceRecordQry> _lstAttendanceInfo;
        /// <summary>
        /// Entities built from the shown rows for saving and deleting; after a 新增 it holds the
        /// records the service returned.
        /// </summary>
        private List<AFAttendanceRecord> _lstAttendanceRecord;
        private PMAttendance _searchCondition;

        public List<KeyValuePair<int, int>> LstYear { get; private set; }
        public List<KeyValuePair<string, string>> LstMonth { get; private set; }
        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }
        public List<uspAttendanceRecordQry> LstAttendanceInfo
        {
            get { return _lstAttendanceInfo; }
            set { SetProperty(ref _lstAttendanceInfo, value); }
        }
        public List<AFAttendanceRecord> LstAttendanceRecord
        {
            get { return _lstAttendanceRecord; }
            set { SetProperty(ref _lstAttendanceRecord, value); }
        }
        public PMAttendance SearchCondition
        {
            get { return _searchCondition; }
            set { SetProperty(ref _searchCondition, value); }  
        }
        #endregion



        #endregion

        #region 变量定义
        /// <summary>
        /// 命令返回变量
        /// </summary>
        protected ReturnValue ReturnValue = new ReturnValue();
        #endregion

        #region 外部可调用方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceViewModel()
        {
            // SetBaseTable has already run in the base constructor, so _lstBsUser is filtered
            // before the first search. InitCondition must come before the year and month lists and
            // Search, which all read _searchCondition.
            InitCondition();
            //初始化检索条件
            LstYear = _searchCondition.GetListYear();
            LstMonth = _searchCondition.GetListMonth();
            Search();
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 初始化检索条件
        /// </summary>
        private void InitCondition()
        {
            _searchCondition = new PMAttendance();
            _searchCondition.Year = ServerTime.Year;
            // The month is kept as a two-digit string, so 7 becomes "07"; int.Parse turns it back
            // into a number when the key is built.
            _searchCondition.Month = string.Format("{0:D2}", ServerTime.Month);
            SetControlStatus(ToolbarStatus.Search);
            _searchCondition.LocationId = UserProfiles.LocationID;
        }

        #region 方法
        /// <summary>
        /// 初始化新考勤
        /// </summary>
        private void InitDailyExpensesDtl()
        {
            LstAttendanceRecord = null;
            LstAttendanceRecord = new List<AFAttendanceRecord>();
            AFAttendanceRecord model;
            List<AFAttendanceRecord> lstAttend = new List<AFAttendanceRecord>();
            //用员工列表来添加考勤记录
            for (int i = 1; i <= _lstOfUser.Count; i++)
            {
                model = new AFAttendanceRecord();
                model.OperId = UserID;
                model.OperTime = ServerTime;
                model.EmployeeId = _lstOfUser[i - 1].ID;
                model.LocationId = _searchCondition.LocationId;
                // The key is the year times 100 plus the month, so month "07" gives a key ending
                // in 07, and keys sort by year and then month.
                model.AttendanceMonth = _searchCondition.Year * 100 + int.Parse(_searchCondition.Month);
                lstAttend.Add(model);
            }
            // The records are written now, not by Save, so they stay in the database even if the
            // user cancels afterwards.
            ReturnValue = AssistFunctionService.SaveAttendanceRecord(lstAttend);
            if (ReturnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("新增成功！", "系统提示");
                LstAttendanceRecord = ReturnValue.Returns as List<AFAttendanceRecord>;
                return;
            }
            else if (ReturnValue.ErrorMsg ==
                     "ORA-00001: 违反唯一约束条件 (WPF.IX_AFDISINFECTRECORD)")
            {
                // Matched by exact text against one unique-constraint error. Any other failure
                // shows the service's message.
                FrmMessageRemind.Show("新增失败:与他人保存的编码冲突，请重试新增！", "系统提示");
                return;
            }
            else
            {
                FrmMessageRemind.Show("新增失败:" + ReturnValue.ErrorMsg, "系统提示");
                return;
            }    
        }

        /// <summary>
        /// 设置基础数据，主要获取员工信息LstBsUser,并删除非当前诊所的员工信息
        /// </summary>
        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // Reloaded on every call, so AddEmployee sees staff entered since the form opened.
            _lstBsUser = GetAttendanceUser();
            if (_lstBsUser == null)
                _lstBsUser = new List<BsUser>();
            for (int i = 0; i < _lstBsUser.Count; i++)
            {
                // Users of other clinics are removed in place, and i-- rechecks the slot the next
                // user moved into. For example, [other, other, here] removes both others at index
                // 0 and keeps the third.
                if (!(_lstBsUser[i].LocationId == UserProfiles.LocationID))
                {
                    _lstBsUser.RemoveAt(i);
                    i--;
                }
            }
            if (_lstBsUser.Count == 0)
            {
                // Only a warning; AddNew later refuses to start a sheet while the list is empty.
                AlneDor.Toolkit.MessageBox.Show("当前诊所没有员工，请先录入员工！", "系统提示");
            }
        }
        #endregion


        #endregion

        #region 重写

        protected override bool CanModify()
        {
            // No message: with no rows for the month there is nothing to edit.
            if (LstAttendanceInfo == null || LstAttendanceInfo.Count == 0)
            {
                return false;
            }
            return true;
        }
        protected override void Search()
        {
            SetLstQryInfo();
            SetControlStatus(ToolbarStatus.Search);
            
        }

        /// <summary>
        /// 新增
        /// </summary>
        protected override void AddNew()
        {
            // Reloads the chosen month first, so the choice below goes by the database, not by an
            // older grid.
            SetLstQryInfo();//先判断当月是否有考勤记录

            if (LstAttendanceInfo.Count != 0)
            {
                //当前月份有考勤记录，那么就是添加员工
                AddEmployee();
                
            }
            else
            {//当前月份无考勤记录
                
                // A new sheet takes the whole clinic's staff, not the newcomers 新增 last added
                // to another month's sheet.
                _lstOfUser = _lstBsUser.DeepClone() as List<BsUser>;
                // Empty when the clinic has no staff after filtering; the form stays in Search.
                if (_lstOfUser == null || _lstOfUser.Count == 0)
                {
                    AlneDor.Toolkit.MessageBox.Show("请确保此诊所有员工再新增！", "系统提示");
                    SetControlStatus(ToolbarStatus.Search);
                    return;
                }
                SetControlStatus(ToolbarStatus.Modify);
                LstAttendanceInfo = null;
                // Creates and saves one record per employee. SetLstQryInfo then shows them with
                // their names, and Modify opens them for entry.
                InitDailyExpensesDtl();
                SetLstQryInfo();
                //新增考勤后自动进入修改状态
                Modify();
         
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        protected override void Delete()
        {
            //按月统计的前提下，删除只能按月全部删除
            if (FrmMessageBox.ShowDialog("您确定要删除本月考勤？", "系统提示") != true)
            {
                return;
            }
            // Deletes the month's records shown, which are this clinic's.
            LstAttendanceRecord = EmitService.ConvertTo<uspAttendanceRecordQry, AFAttendanceRecord>(LstAttendanceInfo);
            // Rows that FilterNoUser dropped are not in the shown list, so they are not deleted.
            DBClientService.Delete(LstAttendanceRecord, true);
            Search();
              
        }

        /// <summary>
        /// 修改
        /// </summary>
        protected override void Modify()
        {
            // Only changes state; edits are made directly in the rows of LstAttendanceInfo.
            SetControlStatus(ToolbarStatus.Modify);
        }

        /// <summary>
        /// 取消
        /// </summary>
        protected override void Cancel()
        {
            // Reloading throws away unsaved edits. Records created by 新增 remain, because they were
            // saved when they were created.
            SetControlStatus(ToolbarStatus.Search);
            Search();
        } 

        /// <summary>
        /// 保存
        /// </summary>
        protected override bool Save()
        {
            // -2 means nothing was saved; only the path for states other than Search sets 1.
            int retrunValue = -2;
            if (FormStatus != ToolbarStatus.Search)
            {
                // Every shown row is converted, marked IsModify and saved as one list; rows that
                // FilterNoUser dropped keep their stored values.
                LstAttendanceRecord = EmitService.ConvertTo<uspAttendanceRecordQry, AFAttendanceRecord>(LstAttendanceInfo);
                LstAttendanceRecord.ForEach(m => m.IsModify = true);
                DBClientService.Save(LstAttendanceRecord, false);
                // Reloads, so the grid shows what was saved.
                SetLstQryInfo();
                retrunValue = 1;
            }
           
            if (retrunValue == 1)
            {
                SetControlStatus(ToolbarStatus.Search);
                FrmMessageRemind.Show("保存成功！", "系统提示");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 打印考勤记录
        /// </summary>
        protected override void Print()
        {
            PrintAttendance(true);
        }

        protected override void End()
        {
            if (ReturnPrewWindow != null)
            {
                // Returns to the previous window through the view's callback, if the view set one.
                ReturnPrewWindow();
            }
        }

        protected virtual void SetFocusOn()
        {
            if (SetFocus != null)
            {
                SetFocus();
            }
        }
        #endregion

        #region 自定义


        /// <summary>
        /// 添加员工
        /// </summary>
        private void AddEmployee()
        {
          // Reloads the staff, so employees entered since the form opened are included.
          SetBaseTable();
          _lstOfUser = _lstBsUser.DeepClone() as List<BsUser>;
          // Removes each employee already on the sheet. Staff {1, 2, 3} with a sheet holding 1 and
          // 3 leaves {2}, so only employee 2 gets a new record; break ends the search for that row
          // after its first match.
          foreach(uspAttendanceRecordQry m in LstAttendanceInfo)
          {
          for (int i = 0;i < _lstOfUser.Count;i++)
              {  
                  if(m.EmployeeId == _lstOfUser[i].ID)
                {   
                     _lstOfUser.RemoveAt(i);
                     i--;
                     break;                                     
                }
              }
          }
          // No newcomers: the form stays in Search.
          if (_lstOfUser.Count == 0)
            {
               FrmMessageRemind.Show("无新员工可添加！", "系统提示");
               SetControlStatus(ToolbarStatus.Search);
               return;
            }
          else
            {
                // Creates and saves records for the newcomers only, reloads the sheet and enters
                // Modify.
                InitDailyExpensesDtl();
                SetLstQryInfo();
                Modify();
                FrmMessageRemind.Show("已成功添加新员工！", "系统提示");
            }
          return;

        }

        /// <summary>
        /// 设置考勤记录
        /// </summary>
        private void SetLstQryInfo()
        {
            // Month "07" gives Year*100+7, the same key the new records carry.
            Month = _searchCondition.Year * 100 + int.Parse(_searchCondition.Month);
            LstAttendanceInfo = null;
            // Loads the month's rows for this clinic's LocationId.
            LstAttendanceInfo = AssistFunctionService.GetAttendanceRecordInfo(Month, _searchCondition.LocationId);
            FilterNoUser();
            SetFocusOn();
        }

        /// <summary>
        /// 过滤没有人员信息的记录
        /// </summary>
        private void FilterNoUser()
        {
            // Removes rows without an employee name in place, using the same i-- step as
            // SetBaseTable. Every later save, delete and print sees only the rows left.
            for (int i = 0; i < LstAttendanceInfo.Count; i++)
            {
                if (LstAttendanceInfo[i].EmployeeName == null)
                {
                    LstAttendanceInfo.RemoveAt(i);
                    i--;
                }
            }
        }
       
        private void PrintAttendance(bool isPreView)
        {
            if (isPreView)
            {
                // Only the preview path prints, and only with rows loaded.
                if (LstAttendanceInfo != null&&LstAttendanceInfo.Count >0)
                {
                    List<ReportParameter> lstpara = new List<ReportParameter>();
                    lstpara.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                    string searchTime ;
                    // The period is shown as the year, a dash and the two-digit month, so month
                    // "07" ends in "-07".
                    searchTime = _searchCondition.Year.ToString() + "-" + _searchCondition.Month;
                    lstpara.Add(new ReportParameter("SearchTime", searchTime));
                    ReportHelper.PrintPreview("Attendance", LstAttendanceInfo, lstpara);
                }
                else
                    FrmMessageRemind.Show("列表为空，无法打印！");
                return;
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// Set by the view. The private getters let only this class invoke the callbacks.
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }
        public Action SetFocus { private get; set; }
        #endregion

    }
}
