/*
 * Keeps a month-by-month register of clinical waste for the user's location. The constructor
 * points _searchCondition at the server's current year and month, fills the year and month pick
 * lists from it, and calls Search. Search computes the yyyymm key in Month, loads that month's
 * rows or generates one blank row per day, and rebuilds the report parameters. Save and Delete act
 * on the whole month's list at once. Both print paths hand that list to ReportHelper with the
 * parameters built by the last Search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace AlneDor.ViewModel.AssistFunction
{
    /// <summary>
    /// 各单位进行拆封解体过程中产生的医疗垃圾汇总情况登记本
    /// </summary>
    public class ClinicalWasteRecordViewModel : AssistFunctionViewModelBase
    {
        #region 私有
        /// <summary>
        /// Attendance users for the view's pick list; SetBaseTable replaces this list with the
        /// result of GetAttendanceUser.
        /// </summary>
        List<BsUser> _lstBsUser = new List<BsUser>();
        /// <summary>
        /// Backing field for Month, the year * 100 + month key that loaded rows are matched on and
        /// that generated rows carry.
        /// </summary>
        int _month;
        /// <summary>
        /// 报表文件名
        /// </summary>
        string _reportFileName;

        /// <summary>
        /// 报表参数
        /// </summary>
        List<ReportParameter> _parameterList = new List<ReportParameter>();

        /// <summary>
        /// Year is an int, Month a two-digit string such as "07", and LocationId the user's
        /// location. SetLstQryInfo, InitDailyExpensesDtl and SetReportParameter all read it, so the
        /// list and the report parameters only follow a change once Search runs again. Save reloads
        /// the list but not the parameters.
        /// </summary>
        PMAttendance _searchCondition;
        /// <summary>
        /// 返回上个界面
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }
       
        /// <summary>
        /// 焦点定位
        /// </summary>
        public Action SetFocus { private get; set; }

        /// <summary>
        /// The month's rows, either as loaded from the database or as generated by
        /// InitDailyExpensesDtl; Save, Delete and both print paths work on this whole list.
        /// </summary>
        List<AFClinicalWasteRecord> _lstClinicalWasteInfo;
        #endregion

        #region 属性
        public List<BsUser> LstBsUser
        {
            get { return _lstBsUser; }
            set { SetProperty<List<BsUser>>(ref _lstBsUser , value); }
        }

        /// <summary>
        /// 查询列表年份
        /// </summary>
        public List<KeyValuePair<int, int>> LstYear { get; private set; }

        /// <summary>
        /// 查询列表月份
        /// </summary>
        public List<KeyValuePair<string, string>> LstMonth { get; private set; }



        /// <summary>
        /// 记录月份
        /// </summary>
        public int Month
        {
            get { return _month; }
            set { SetProperty(ref _month, value); }
        }


        /// <summary>
        /// 医疗垃圾登记列表
        /// </summary>
        public List<AFClinicalWasteRecord> LstClinicalWasteInfo
        {
            get { return _lstClinicalWasteInfo; }
            set { SetProperty(ref _lstClinicalWasteInfo, value); }
        }

        /// <summary>
        /// 检索条件
        /// </summary>
        public PMAttendance SearchCondition
        {
            get { return _searchCondition; }
            set { SetProperty(ref _searchCondition, value); }
        }

        /// <summary>
        /// 打印空白表
        /// </summary>
        public ICommand PrintBlankCommand { get; private set; }
        #endregion

        #region 方法
        /// <summary>
        /// InitCondition has to come first, since GetListYear, GetListMonth and Search all read
        /// _searchCondition.
        /// </summary>
        public ClinicalWasteRecordViewModel()
            : base()
        {
            InitCondition();
            LstYear = _searchCondition.GetListYear();
            LstMonth = _searchCondition.GetListMonth();
            Search();
            
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            // Wires the blank-sheet print; the other toolbar commands come from base.InitCommand.
            PrintBlankCommand = new ViewModelCommand(parameter => PrintBlank());
        }

        /// <summary>
        /// 初始化检索条件
        /// </summary>
        private void InitCondition()
        {
            _searchCondition = new PMAttendance();
            _searchCondition.Year = ServerTime.Year;
            _searchCondition.Month = string.Format("{0:D2}", ServerTime.Month);
            _searchCondition.LocationId = UserProfiles.LocationID;
        }

        /// <summary>
        /// 初始化本月医疗垃圾登记明细
        /// </summary>
        private void InitDailyExpensesDtl()
        {
            // Appends to LstClinicalWasteInfo, which must already be a list, one row per day of
            // the selected month. Each row is stamped with the Month key that SetLstQryInfo
            // computed beforehand, the current user and the location.
            AFClinicalWasteRecord dailyExDtl;

            // The next three steps turn today's date into the first day of the selected month:
            // shift the year, shift the month, then step back to day 1. For example, on the 31st
            // with Month "02" selected, AddMonths clamps to February's last day, and AddDays(1 -
            // Day) then lands on the 1st.
            DateTime attendanceMonth = ServerTime.Date;
            attendanceMonth = attendanceMonth.AddYears(_searchCondition.Year - attendanceMonth.Year);
            attendanceMonth = attendanceMonth.AddMonths(int.Parse(_searchCondition.Month) - attendanceMonth.Month);
            attendanceMonth = attendanceMonth.AddDays(1 - attendanceMonth.Day);
            // The row count is the length of the selected month, e.g. 30 for "04", and 28 or 29
            // for "02" depending on the year.
            int days = DateTime.DaysInMonth(_searchCondition.Year, int.Parse(_searchCondition.Month));
            for (int i = 1; i <= days; i++)
            {
                dailyExDtl = new AFClinicalWasteRecord();
                dailyExDtl.RecordDay = i;
                dailyExDtl.RecordMonth = Month;
                dailyExDtl.OperId = UserProfiles.UserID;
                dailyExDtl.OperTime = ServerTime.Date;
                // Row i falls on the first of the month plus i - 1 days, so row 1 is the 1st and
                // row 30 the 30th.
                dailyExDtl.HandDate = attendanceMonth.AddDays(i - 1);
                dailyExDtl.LocationId = _searchCondition.LocationId;
                LstClinicalWasteInfo.Add(dailyExDtl);
                dailyExDtl = null;
            }
        }

        protected override void SetBaseTable()
        {
            base.SetBaseTable();
            // Loads the users for the pick list after the base tables are set.
            LstBsUser = GetAttendanceUser();
        }

        protected override void Search()
        {
            // Reloads the list and rebuilds the report parameters from the current condition;
            // Print relies on the parameters built here.
            SetLstQryInfo();
            SetReportParameter();
        }

        protected override void Delete()
        {
            if (!CheckList())
                return;

            // Only an explicit "yes" goes on to delete; "no" or a null result (dialog closed) cancels.
            bool? b = FrmMessageBox.ShowDialog("您确定要删除本月记录？", "系统提示");

            if (b != true)
                return;

            // Deletes every row in the list, then Search reloads. If the month then has no stored
            // rows, blank day rows are generated again.
            DBClientService.Delete(LstClinicalWasteInfo);
            Search();
        }

        protected override bool Save()
        {
            if (!CheckList())
                return false;

            //返回值
            int resultValue = -2;
            //列表数据
            LstClinicalWasteInfo.ForEach(m => m.IsModify = true);
            // Every row is flagged IsModify before the whole list, generated rows included, is
            // passed to Save.
            DBClientService.Save(LstClinicalWasteInfo);
            // Reloads the month from the database after saving; the report parameters are left as
            // they were.
            SetLstQryInfo();
            resultValue = 1;

            if (resultValue == 1)
            {
                FrmMessageRemind.Show("保存成功！", "系统提示");
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void Print()
        {
            if (!CheckList())
                return;

            // Parameters are rebuilt only when empty, so a print uses the year and month from the
            // last Search, not any later change to the condition.
            if (_parameterList == null || _parameterList.Count == 0)
                SetReportParameter();

            // Prints with the "ClinicalWasteRecord" layout, binding the month's rows together with
            // the clinic name, year and month parameters.
            ReportHelper.PrintPreview("ClinicalWasteRecord", LstClinicalWasteInfo, _parameterList);
        }

        protected override void End()
        {

            // Nothing happens when the view has not supplied ReturnPrewWindow.
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }
        }

        protected virtual void SetFocusOn()
        {

            // Same null guard for SetFocus; SetLstQryInfo calls this after every reload.
            if (SetFocus != null)
            {
                SetFocus();
            }
        }

        /// <summary>
        /// 设置列表信息
        /// </summary>
        private void SetLstQryInfo()
        {

            //设置主键
            Month = _searchCondition.Year * 100 + int.Parse(_searchCondition.Month);

            // Month is set just above as Year * 100 + month, e.g. Year 2020 with "07" gives
            // 202007. The query matches on it and the location, and InitDailyExpensesDtl copies it
            // onto new rows.
            LstClinicalWasteInfo = new List<AFClinicalWasteRecord>();
            LstClinicalWasteInfo = DBClientService.GetList<AFClinicalWasteRecord>("RecordMonth=@0 and LocationId=@1", Month, _searchCondition.LocationId);

            // A null or empty result means nothing is stored for this month and location, so a
            // fresh list of blank day rows is built; they are not written to the database here.
            if (LstClinicalWasteInfo == null || LstClinicalWasteInfo.Count == 0)
            {
                //查询为NULL，新建
                LstClinicalWasteInfo = new List<AFClinicalWasteRecord>();
                InitDailyExpensesDtl();
            }
            SetFocusOn();
        }

        /// <summary>
        /// 检查空值和NULL值
        /// </summary>
        /// <returns></returns>
        private bool CheckList()
        {
            // Returns true only when the list holds rows. On null it also swaps in an empty list,
            // and both null and empty show the no-records reminder, so Delete, Save and the print
            // paths stop.
            if (LstClinicalWasteInfo == null)
            {
                LstClinicalWasteInfo = new List<AFClinicalWasteRecord>();
                FrmMessageRemind.Show("本月无记录！", "系统提示");
                return false;
            }
            if (LstClinicalWasteInfo.Count == 0)
            {
                FrmMessageRemind.Show("本月无记录！", "系统提示");
                return false;
            }
            return true;
        }

        private void SetReportParameter()
        {
            //报表参数
            _parameterList = new List<ReportParameter>();
            // ClinicName is added on every call, so the list is never empty after this runs; year
            // and month are added only when a condition exists.
            _parameterList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            if (_searchCondition != null)
            {
                _parameterList.Add(new ReportParameter("Nian", _searchCondition.Year.ToString()));
                _parameterList.Add(new ReportParameter("Yue", _searchCondition.Month));
            }
        }

        /// <summary>
        /// 空白表打印
        /// </summary>
        private void PrintBlank()
        {
            if (!CheckList())
                return;

            if (_parameterList == null || _parameterList.Count == 0)
                SetReportParameter();

            // The blank-sheet layout name comes from the global setting keyed
            // "WasteReportFileName"; when several rows match, the first is used.
            GblSetting setting = DBClientService.GetList<GblSetting>("KeyNum = @0", "WasteReportFileName").FirstOrDefault();

            // A missing setting shows a reminder and prints nothing.
            if (setting == null)
            {
                FrmMessageRemind.Show("参数:WasteReportFileName获取失败！");
                return;
            }

            _reportFileName = setting.SetValue;

            // Only the two known layout names print; any other stored value falls to default and
            // does nothing.
            switch (_reportFileName)
            {
                case "ClinicalWasteBlank":
                    ReportHelper.PrintPreview(_reportFileName, LstClinicalWasteInfo, _parameterList);
                    break;
                //特殊单位
                case "ClinicalWasteBlank1":
                    // The deep clone keeps the extra unit and contact parameters out of the shared
                    // _parameterList, so a later Print does not receive them.
                    List<ReportParameter> _parameterList2 = _parameterList.DeepClone() as List<ReportParameter>;
                    _parameterList2.Add(new ReportParameter("ReceiveUnit", "示例环保服务公司"));
                    _parameterList2.Add(new ReportParameter("SuperviseUnit", "江门市环境保护局监制"));
                    _parameterList2.Add(new ReportParameter("Contact", "000-0000000、13800000000示例联系人"));
                    ReportHelper.PrintPreview(_reportFileName, LstClinicalWasteInfo, _parameterList2);
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}
