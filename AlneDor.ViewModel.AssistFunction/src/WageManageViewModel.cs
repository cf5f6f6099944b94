/*
 * Drives a monthly wage grid for the employees of the current location: each row is one employee
 * and each wage detail type is a column, grouped as income columns, a gross total, deduction
 * columns and a net total. Search and 新增 turn the chosen add year and month into a month key and
 * load that month's records; when there are none, they create zero-amount records for each
 * employee and type. Save rebuilds the records from the grid and replaces the stored ones.
 * Statistics loads a begin-to-end month range into the same grid, and the label that search or
 * statistics sets decides the title Print uses. The DataTable, the record list and the month key
 * are shared by all of these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using AlneDor.Model.Parameter;
using AlneDor.Model;
using System.Data;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IBusiness.HuRmSystem;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.AssistFunction
{
    public class WageManageViewModel : AssistFunctionViewModelBase
    {
        #region 私有变量
        /// <summary>
        /// Bound grid data. Its columns are built once in the constructor from the wage detail
        /// types, and every load afterwards clears only the rows.
        /// </summary>
        private DataTable _dataTableWage = new DataTable();
        private PMWage _wageSearchConditionInfo = new PMWage();
        /// <summary>
        /// Month key made of the four-digit year followed by the two-digit month, parsed as an int,
        /// so month "03" gives the year times 100 plus 3. It stays 0 until a search or 新增 sets it.
        /// </summary>
        private int _yearMonth = 0;
        private string _labelWageMonthDisplay = "";
        private List<BSWageDetailType> _lstWageDetailType;
        /// <summary>
        /// Employees of the current location. Only this list supplies the names, and only employees
        /// in it get grid rows or new records.
        /// </summary>
        private List<BsUser> _lstAttendanceUser;
        /// <summary>
        /// Current working set of wage records. Each load, create or statistics run replaces it.
        /// </summary>
        private List<AFEmployeeWage> _lstAFEmployeeWage;       
        #endregion

        #region 构造方法
        public WageManageViewModel()
        {
            //初始化下拉框数据
            BsUsers = GetAttendanceUser();
            // Keeps only employees of the current location for the drop-down. The entry inserted
            // at index 0 has ID 0 and stands for all, which matches the UserId != 0 test in
            // WageSearch.
            BsUsers = BsUsers.Where(m => m.LocationId == UserProfiles.LocationID).ToList();
            BsUser all = new BsUser()
            {
                ID = 0,
                Name = "查询全部"
            };
            BsUsers.Insert(0, all);

            LstAddYear = _wageSearchConditionInfo.GetListYear();
            LstAddMonth = _wageSearchConditionInfo.GetListMonth();

            LstBeginYear = _wageSearchConditionInfo.GetListYear();
            LstBeginMonth = _wageSearchConditionInfo.GetListMonth();

            LstEndYear = _wageSearchConditionInfo.GetListYear();
            LstEndMonth = _wageSearchConditionInfo.GetListMonth();

            // The detail types must be loaded before SetGirdDataTabelHeader below, because they
            // define the grid's columns.
            _lstWageDetailType = GetBSWageDetailType();

            // "{0:D2}" pads the month to two digits, so 3 becomes "03". Concatenating the year and
            // month therefore always gives six digits for the month key.
            _wageSearchConditionInfo.AddMonth = string.Format("{0:D2}", ServerTime.Month);
            _wageSearchConditionInfo.AddYear = ServerTime.Year;

            _wageSearchConditionInfo.QueryEndMonth = string.Format("{0:D2}", ServerTime.Month);
            _wageSearchConditionInfo.QueryEndYear = ServerTime.Year;

            _wageSearchConditionInfo.QueryBeginMonth = string.Format("{0:D2}", ServerTime.Month);
            _wageSearchConditionInfo.QueryBeginYear = ServerTime.Year;

            _wageSearchConditionInfo.LocationId = UserProfiles.LocationID;

            SetControlStatus(ToolbarStatus.查询);
            // Fetched again rather than reusing BsUsers, which carries the ID 0 "查询全部" entry that
            // must not receive wage records.
            _lstAttendanceUser = GetAttendanceUser();
            //筛选出当前病区整病区的员工
            for(int i=0;i<_lstAttendanceUser.Count;i++)
            {
                if(_lstAttendanceUser[i].LocationId != UserProfiles.LocationID)
                {
                    // Decrementing i after RemoveAt re-checks the element that has shifted into
                    // the same index. Without the decrement, the element after each removed one
                    // would never be tested.
                    _lstAttendanceUser.RemoveAt(i);
                    i--;
                }
            }
            // Columns are built only after the types are loaded and before any row is added. A row
            // needs every column its cells name.
            SetGirdDataTabelHeader();
            SetLabelWageMonthDisplay();
        }
        #endregion
        #region 公共属性
        public List<AFEmployeeWage> LstAFEmployeeWage
        {
            get { return _lstAFEmployeeWage; }
            private set { _lstAFEmployeeWage = value; }
        }

        public List<BSWageDetailType> LstBSWageDetailType
        {
            get { return _lstWageDetailType; }
            private set { _lstWageDetailType = value; }
        }

        /// <summary>
        /// 列表
        /// </summary>
        public DataTable DataTableWage
        {
            get { return _dataTableWage; }
            set
            {
                SetProperty(ref _dataTableWage, value);
            }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public PMWage WageSearchCondition
        {
            get { return _wageSearchConditionInfo; }
            set
            {
                SetProperty(ref _wageSearchConditionInfo, value);
            }
        }
        /// <summary>
        /// 查询月份描述
        /// </summary>
        public string LabelWageMonthDisplay
        {
            get { return _labelWageMonthDisplay; }
            set { SetProperty(ref _labelWageMonthDisplay, value); }
        }

        /// <summary>
        /// 添加工资年份
        /// </summary>
        public List<KeyValuePair<int, int>> LstAddYear { get; private set; }
        /// <summary>
        /// 添加工资月份
        /// </summary>
        public List<KeyValuePair<string, string>> LstAddMonth { get; private set; }
        /// <summary>
        /// 查询开始年份
        /// </summary>
        public List<KeyValuePair<int, int>> LstBeginYear { get; private set; }
        /// <summary>
        /// 查询开始月份
        /// </summary>
        public List<KeyValuePair<string, string>> LstBeginMonth { get; private set; }
        /// <summary>
        /// 查询结束年份
        /// </summary>
        public List<KeyValuePair<int, int>> LstEndYear { get; private set; }
        /// <summary>
        /// 查询结束月份
        /// </summary>
        public List<KeyValuePair<string, string>> LstEndMonth { get; private set; }
        /// <summary>
        /// 员工下拉框
        /// </summary>
        public List<BsUser> BsUsers { get; set; }
        
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand WageSearchCommand { get; private set; }
        /// <summary>
        /// 统计
        /// </summary>
        public ICommand WageCountCommand { get; private set; }

        /// <summary>
        /// Fixed column names. The wage detail type columns use each type's Name, so type names
        /// must differ from these and from each other, since a DataTable rejects duplicate column
        /// names.
        /// </summary>
        public const string GRID_HEARER_EMID ="EmployeeId";
        public const string GRID_HEARER_NAME = "姓名";
        public const string GRID_HEARER_WAGEAMOUNT = "应发金额";
        public const string GRID_HEARER_WAGEFACT = "实发金额";
        #endregion
        #region 命令初始化,操作(除保存、取消、添加、删除、修改)
        protected override void InitCommand()
        {
            base.InitCommand();

            // Search and statistics commands are added after the base toolbar commands are set up.
            WageSearchCommand = new ViewModelCommand((parameter) => { WageSearch(); });
            WageCountCommand = new ViewModelCommand((parameter) => { WageCount(); });

        }
        #endregion
        #region 穿件
        /// <summary>
        /// 创建
        /// </summary>
        protected override void AddNew()
        {
            //本月创建
            // The month key is recomputed from the year and month boxes on every 新增, as 考勤 does.
            _yearMonth = int.Parse(_wageSearchConditionInfo.AddYear.ToString() + _wageSearchConditionInfo.AddMonth);
            // The label is set to the monthly form before loading, so that Print titles the result
            // as a single-month query.
            SetLabelWageMonthDisplay();
            _lstAFEmployeeWage = GetAFEmployeeWage(_yearMonth);
            // Rows are cleared here so that either branch below can refill the grid from scratch.
            DataTableWage.Rows.Clear();
            
            //本月已有初始化数据
            if (_lstAFEmployeeWage.Count != 0)
            {
                SetWageDataTabel(_lstAFEmployeeWage);
                AddNewEmployeeWage();
                return;
            }            

            //本月无初始化数据，创建初始化数据
            foreach (BsUser user in _lstAttendanceUser)
            {
                foreach (BSWageDetailType wageType in _lstWageDetailType)
                {
                    AFEmployeeWage employeeWage = new AFEmployeeWage();
                    employeeWage.EmployeeId = user.ID;
                    employeeWage.SequenceNo = employeeWage.EmployeeId;
                    employeeWage.Memo = " ";
                    employeeWage.OperId = UserID;
                    employeeWage.WageMonth = _yearMonth;
                    employeeWage.OperTime = ServerTime;

                    employeeWage.WageDetailId = wageType.ID;
                    employeeWage.WageAmount = 0;

                    _lstAFEmployeeWage.Add(employeeWage);
                }
            }

            //添加新序列
            DBClientService.Add<AFEmployeeWage>(_lstAFEmployeeWage, true);
            //添加视图
            SetWageDataTabel(_lstAFEmployeeWage);

            // Only the creation path sets 新增 here. The early-return path gets 新增 only when
            // AddNewEmployeeWage actually adds someone.
            SetControlStatus(ToolbarStatus.新增);

        }
        /// <summary>
        /// 当月已有初始化数据，新增新员工时创建新的员工记录
        /// </summary>
        private void AddNewEmployeeWage()
        {
            try
            {
                List<BsUser> lstUser = new List<BsUser>();

                if (_lstAttendanceUser == null)
                {
                    FrmMessageRemind.Show("未获取到员工信息！", "系统提醒");
                    return;
                }
                // This only aliases the field, but each Where(...).ToList() below builds a new
                // list, so _lstAttendanceUser itself is never filtered.
                lstUser = _lstAttendanceUser;
                // 新增 has just read the month's stored rows into the list.
                foreach (AFEmployeeWage wage in _lstAFEmployeeWage)
                {
                    // Drops each employee who already has a record. An employee with several type
                    // records is filtered again with no further effect.
                    lstUser = lstUser.Where(m => m.ID != wage.EmployeeId).ToList();
                }
                // When nobody is new, the method returns before any write, leaving the grid as 新增
                // drew it and the toolbar status unchanged.
                if (lstUser.Count == 0)
                {
                    FrmMessageRemind.Show("无新员工可添加！", "系统提示");
                    return;
                }
                // The list is replaced with only the new records, so the insert below covers just the
                // new employees; the grid then shows the whole month.
                _lstAFEmployeeWage = new List<AFEmployeeWage>();
                foreach (BsUser user in lstUser)
                {
                    foreach (BSWageDetailType wageType in _lstWageDetailType)
                    {
                        AFEmployeeWage employeeWage = new AFEmployeeWage();
                        employeeWage.EmployeeId = user.ID;
                        employeeWage.SequenceNo = employeeWage.EmployeeId;
                        employeeWage.Memo = " ";
                        employeeWage.OperId = UserID;
                        employeeWage.WageMonth = _yearMonth;
                        employeeWage.OperTime = ServerTime;

                        employeeWage.WageDetailId = wageType.ID;
                        employeeWage.WageAmount = 0;

                        _lstAFEmployeeWage.Add(employeeWage);
                    }
                }
                //添加新序列
                DBClientService.Add<AFEmployeeWage>(_lstAFEmployeeWage, true);
                //添加视图
                DataTableWage.Rows.Clear();
                // The month is read back from storage, and SetWageDataTabel skips employees
                // missing from _lstAttendanceUser, so stored records of other locations never
                // become rows.
                SetWageDataTabel(GetAFEmployeeWage(_yearMonth));

                SetControlStatus(ToolbarStatus.新增);

                lstUser = null;
                FrmMessageRemind.Show("已成功添加新员工工资记录！", "系统提示");
            }
            catch
            {
            }
        }
        #endregion
        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            // Rebuilds every record from the grid, recomputes the totals, and then replaces the
            // month's records of the employees in the grid.
            try
            {
                List<AFEmployeeWage> lstEmpWage = new List<AFEmployeeWage>();
                //获取视图中的数据并计算工资总额与应发工资
                double total = 0;
                double deduct = 0;

                // Each grid row yields one record per wage detail type, read from the column named
                // after that type. An empty cell counts as 0, and non-numeric text throws into the
                // catch before anything is written.
                for (int i = 0; i < _dataTableWage.Rows.Count; i++)
                {
                    total = 0;
                    deduct = 0;
                    foreach (BSWageDetailType wageType in _lstWageDetailType)
                    {
                        AFEmployeeWage employeeWage = new AFEmployeeWage();

                        employeeWage.EmployeeId = int.Parse(_dataTableWage.Rows[i][GRID_HEARER_EMID].ToString());
                        employeeWage.SequenceNo = employeeWage.EmployeeId;
                        employeeWage.Memo = " ";
                        employeeWage.OperId = UserID;
                        employeeWage.OperTime = ServerTime;
                        employeeWage.WageMonth = _yearMonth;

                        employeeWage.WageDetailId = wageType.ID;
                        string strAmount = _dataTableWage.Rows[i][wageType.Name].ToString();
                        if (string.IsNullOrEmpty(strAmount))
                        {
                            employeeWage.WageAmount = 0;
                        }
                        else
                        {
                            employeeWage.WageAmount = double.Parse(strAmount);
                        }

                        lstEmpWage.Add(employeeWage);
                        // Deduction types add to deduct and all others to total. For example,
                        // incomes 3000 and 500 with a 200 deduction give "3500.00" gross and
                        // "3300.00" net, written back to the row as two-decimal text.
                        if (wageType.IsDeduct)
                        {
                            deduct += employeeWage.WageAmount;
                        }
                        else
                        {
                            total += employeeWage.WageAmount;
                        }
                    }
                    _dataTableWage.Rows[i][GRID_HEARER_WAGEAMOUNT] = total.ToString("F2");
                    _dataTableWage.Rows[i][GRID_HEARER_WAGEFACT] = (total - deduct).ToString("F2");
                }

                // Only the month's records of the employees in the grid are replaced; other
                // clinics' staff and staff no longer listed keep theirs.
                //删除旧序列
                DBClientService.Delete(GetAFEmployeeWage(_yearMonth).FindAll(t => lstEmpWage.Exists(m => m.EmployeeId == t.EmployeeId)), true);
                //添加新序列
                DBClientService.Add<AFEmployeeWage>(lstEmpWage, true);
                
                FrmMessageRemind.Show("保存成功！", "系统提示");

                return true;
            }
            catch (Exception)
            {
                // Any exception, whether from parsing or from storage, returns false without a
                // message.
                return false;
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        protected override void Cancel()
        {
            // Discards grid edits by reloading the month through the normal search path. That path
            // may prompt to create data if none exists.
            WageSearch();
        }
        #endregion
        #region 导出excel
        /// <summary>
        /// 导出Excel导出打印
        /// </summary>
        protected override void Export(object parameter)
        {
            if (DataTableWage == null || DataTableWage.Rows.Count == 0)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
                return;
            }
            ExcelHelper excelHelper = new ExcelHelper();
            // The current label, monthly or range, is passed as the export heading together with
            // the grid table.
            if (excelHelper.ExportToExcelSalary(LabelWageMonthDisplay, _dataTableWage))
                FrmMessageRemind.Show("导出成功！", "系统提醒");
        }
        #endregion
        #region 打印
        /// <summary>
        /// 打印
        /// </summary>
        protected override void Print()
        {
            if (LabelWageMonthDisplay == "")
            {
                FrmMessageRemind.Show("请先查询以获取数据！", "系统提醒");
                return;
            }

            if (DataTableWage == null || DataTableWage.Rows.Count == 0)
            {
                FrmMessageRemind.Show("列表为空，无法打印！");
                return;
            }

            List<ReportParameter> lstReportParameter = new List<ReportParameter>();

            //查询界面中选择的查询日期
            if (LabelWageMonthDisplay.Contains("统计"))
            {
                lstReportParameter.Add(new ReportParameter("RePortTitle", UserProfiles.HospitalName + "工资统计"));
                lstReportParameter.Add(new ReportParameter("CountTime", _wageSearchConditionInfo.QueryBeginYear.ToString() + "-" + _wageSearchConditionInfo.QueryBeginMonth + " 到 " + _wageSearchConditionInfo.QueryEndYear.ToString() + "-" + _wageSearchConditionInfo.QueryEndMonth));
            }
            else
            {
                lstReportParameter.Add(new ReportParameter("RePortTitle", UserProfiles.HospitalName + "工资查询"));
                if(_yearMonth > 0)
                {
                    // Substring(0) returns the whole string, and Insert(4, "-") splits the
                    // six-digit key after the year, so a key ending in 03 prints as the year, a
                    // dash and 03. CountTime is omitted while the key is still 0.
                    lstReportParameter.Add(new ReportParameter("CountTime", _yearMonth.ToString().Substring(0).Insert(4, "-")));
                }
            }
            //报表 固定参数需要给定数据源
            ReportDataSource reportDataSource = new ReportDataSource("WageManager", _dataTableWage);
            //调用打印预览 DataTable数据源, ReportParameter 报表参数
            ReportHelper.PrintPreview(reportDataSource, lstReportParameter);
        }
        #endregion
        #region 私有方法
        #region 设置标题
        /// <summary>
        /// 设置月分描述
        /// </summary>
        private void SetLabelWageMonthDisplay()
        {
            // Uses the add year and month, not the query range, so the label matches the month key
            // that search and 新增 compute.
            LabelWageMonthDisplay = _wageSearchConditionInfo.AddYear + "年" + _wageSearchConditionInfo.AddMonth + "月员工工资查询";
        }
        #endregion
        #region 设置表头
        /// <summary>
        /// 创建工资列表数据表头
        /// </summary>
        private void SetGirdDataTabelHeader()
        {
            // Column order is employee ID, name, income types, gross total, deduction types, then
            // net total. For example, income types Base and Bonus with deduction type Tax give
            // EmployeeId, 姓名, Base, Bonus, 应发金额, Tax, 实发金额.
            _dataTableWage.Columns.Clear();
            //添加用户
            _dataTableWage.Columns.Add(new DataColumn(GRID_HEARER_EMID));
            _dataTableWage.Columns.Add(new DataColumn(GRID_HEARER_NAME));
            // Each group keeps the types in their order in _lstWageDetailType.
            List<BSWageDetailType> lstWIncome = _lstWageDetailType.Where(m => m.IsDeduct == false).ToList();
            List<BSWageDetailType> lstWDeduct = _lstWageDetailType.Where(m => m.IsDeduct == true).ToList();
            //添加收入项
            foreach (BSWageDetailType wageType in lstWIncome)
            {
                _dataTableWage.Columns.Add(new DataColumn(wageType.Name));
            }
            _dataTableWage.Columns.Add(new DataColumn(GRID_HEARER_WAGEAMOUNT));
            //添加扣除项
            foreach (BSWageDetailType wageType in lstWDeduct)
            {
                _dataTableWage.Columns.Add(new DataColumn(wageType.Name));
            }
            _dataTableWage.Columns.Add(new DataColumn(GRID_HEARER_WAGEFACT));
        }
        #endregion
        #region 工资查询
        /// <summary>
        /// 查询
        /// </summary>
        private void WageSearch()
        {
            #region 窗口状态处理

            SetControlStatus(ToolbarStatus.查询);

            #endregion

            DataTableWage.Rows.Clear();
            
            // Built the same way as in 新增, from the add year and month rather than the begin and
            // end query boxes.
            _yearMonth = int.Parse(_wageSearchConditionInfo.AddYear.ToString() + _wageSearchConditionInfo.AddMonth);
            SetLabelWageMonthDisplay();

            // 查询数据
            _lstAFEmployeeWage = GetAFEmployeeWage(_yearMonth);
            // 工资表不分诊所：只取本诊所员工的，同表格只列本诊所员工
            _lstAFEmployeeWage = _lstAFEmployeeWage.FindAll(m => _lstAttendanceUser.Exists(u => u.ID == m.EmployeeId));

            // 根据查询条件筛选员工
            if (_wageSearchConditionInfo.UserId != 0)
            {
                if (_lstAFEmployeeWage != null && _lstAFEmployeeWage.Count != 0)
                {
                    _lstAFEmployeeWage = _lstAFEmployeeWage.Where(m => m.EmployeeId == _wageSearchConditionInfo.UserId).ToList();
                }
            }

            // 若查询数据为空，提示创建
            if (_lstAFEmployeeWage == null || _lstAFEmployeeWage.Count == 0)
            {
                //询问是否需要创建初始工资数据
                if (AlneDor.Toolkit.MessageBox.Show("本月无工资数据，是否添加初始数据？", "系统提示", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel)
                {
                    return;
                }
                //创建初始工资
                AddNew();

                // The refreshed list holds the whole stored month for all locations, not the
                // filtered set.
                _lstAFEmployeeWage = GetAFEmployeeWage(_yearMonth);
            }
            // 查询数据不为空，设置视图
            else
            {
                SetWageDataTabel(_lstAFEmployeeWage);
            }
        }
        /// <summary>
        /// Blocks editing when the grid has no rows, for example after the creation prompt was
        /// declined.
        /// </summary>
        protected override bool CanModify()
        {
            if (DataTableWage == null ||
                DataTableWage.Rows == null ||
                DataTableWage.Rows.Count == 0)
            {
                FrmMessageRemind.Show("没有供修改的数据！", "系统提醒");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置视图
        /// </summary>
        /// <param name="lstWage"></param>
        private void SetWageDataTabel(List<AFEmployeeWage> lstWage)
        {
            // Builds one row per distinct employee ID, in first-seen order. Each record's amount
            // goes into its type's column and is added to the gross or deduction sum.
            int[] employeeId = lstWage.Select(t => t.EmployeeId).Distinct().ToArray();
            for (int i = 0; i < employeeId.Count(); i++)
            {
                List<AFEmployeeWage> lstEmployeeWage = lstWage.Where(m => m.EmployeeId == employeeId[i]).ToList();
                DataRow row = _dataTableWage.NewRow();
                row[GRID_HEARER_EMID] = employeeId[i];
                if(_lstAttendanceUser != null)
                {
                    // Employees missing from _lstAttendanceUser get no row. In process test mode,
                    // their records are also dropped from LstAFEmployeeWage.
                    if(_lstAttendanceUser.Where(m => m.ID == employeeId[i]).FirstOrDefault() != null)
                       row[GRID_HEARER_NAME] = _lstAttendanceUser.Where(m => m.ID == employeeId[i]).FirstOrDefault().Name;
                    else
                    {
                        //不是本病区正式人员
                        if(UserProfiles.IsProcessTestMode)
                            LstAFEmployeeWage = LstAFEmployeeWage.Where(m => m.EmployeeId != employeeId[i]).ToList();
                        
                        continue;
                    }
                }
                else
                {
                    // With no employee list, the method stops at the first ID, so no rows are
                    // added.
                    FrmMessageRemind.Show("未获取到员工信息！", "系统提醒");
                    return;
                }
                    

                double total = 0;
                double deduct = 0;
                // A record whose WageDetailId matches no current type is ignored. A type with no
                // record leaves its cell empty, which Save reads as 0.
                foreach (AFEmployeeWage wage in lstEmployeeWage)
                {
                    foreach (BSWageDetailType wageType in _lstWageDetailType)
                    {
                        if (wage.WageDetailId == wageType.ID)
                        {
                            row[wageType.Name] = wage.WageAmount.ToString("F2");
                            if (wageType.IsDeduct)
                            {
                                deduct += wage.WageAmount;
                            }
                            else
                            {
                                total += wage.WageAmount;
                            }
                        }
                    }
                }
                // For example, an income of 2000.5 and a deduction of 100 give "2000.50" gross and
                // "1900.50" net.
                row[GRID_HEARER_WAGEAMOUNT] = total.ToString("F2");
                row[GRID_HEARER_WAGEFACT] = (total - deduct).ToString("F2");
                _dataTableWage.Rows.Add(row);
            }
        }
        /// <summary>
        /// 工资统计
        /// </summary>
        void WageCount()
        {
            SetControlStatus(ToolbarStatus.查询);

            DataTableWage.Rows.Clear();
            
            //查询月份
            SetLabelWageMonthCount();
            // The range bounds are built like the month key, so they compare in calendar order:
            // month 12 of one year is below month 01 of the next year.
            int startMonth = int.Parse(_wageSearchConditionInfo.QueryBeginYear.ToString() + _wageSearchConditionInfo.QueryBeginMonth);
            int endMonth = int.Parse(_wageSearchConditionInfo.QueryEndYear.ToString() + _wageSearchConditionInfo.QueryEndMonth);
            
            // No location or employee filter is applied to the returned records, but
            // SetWageDataTabel still drops employees not in _lstAttendanceUser.
            _lstAFEmployeeWage = AlneDor.Config.Service.AssistFunction.GetAFEmployeeWageCount(startMonth, endMonth);
            SetWageDataTabel(_lstAFEmployeeWage);
        }
        /// <summary>
        /// 设置统计月份描述
        /// </summary>
        private void SetLabelWageMonthCount()
        {
            // The label contains 统计, which Print uses to choose the range title and the
            // begin-to-end period.
            LabelWageMonthDisplay = _wageSearchConditionInfo.QueryBeginYear + "年" + _wageSearchConditionInfo.QueryBeginMonth + "月至" + _wageSearchConditionInfo.QueryEndYear + "年" + _wageSearchConditionInfo.QueryEndMonth + "月员工工资统计";
        }
        #endregion
        #endregion
    }
}
