/*
 * Loads outpatient query rows for the signed-in doctor and location over a chosen period on a
 * BackgroundWorker. It keeps the full result in _LstOldHisOuPatientQry as a cache and exposes a
 * copy with one row per card number through LstOldOuHosPatient for binding. The load command wires
 * the worker handlers and starts a fetch. The search command either refetches on blank text or
 * filters the cache in memory without calling the service. SearchSelectedIndex must be set before
 * a fetch starts, because DoWork reads it to pick the start date. Print sends the bound list to a
 * report, export writes the bound DataGrid to Excel, and the row command opens a detail window for
 * the chosen patient.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Utilities;
using System.Windows.Controls;

namespace AlneDor.ViewModel.FrontDesk
{
    public class FrmMyPatientsViewModel_VeldaLix : ViewModelBase
    {
        #region 字段及属性
        BackgroundWorker bwGetTodayPatientList = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        BackgroundWorker bwGetOldPatientList = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_VeldaLix));

        List<uspHisOuPatientQry> _LstHisOuPatientQry = new List<uspHisOuPatientQry>();

        /// <summary>
        /// Defaults to 1, so the first fetch covers the last seven days; any value outside 0 to 4
        /// leaves DoWork's one-day default start in place.
        /// </summary>
        int _searchSelectedIndex = 1;
        public int SearchSelectedIndex
        {
            get { return _searchSelectedIndex; }
            set { SetProperty(ref _searchSelectedIndex, value); }
        }

        /// <summary>
        /// Full, unduplicated result of the last fetch; text searches filter this cache, and every
        /// assignment to LstOldOuHosPatient in this class is derived from it.
        /// </summary>
        List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Bound list shown to the user, backed by the _lstOldOuHosPatient field declared at the
        /// end of the class, which PrintExecute reads directly.
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _lstOldOuHosPatient; }
            set { SetProperty(ref _lstOldOuHosPatient, value); }
        }
        #endregion

        #region 构造函数
        public FrmMyPatientsViewModel_VeldaLix()
        {
            // Commands must exist before the view binds to them, so Init runs here in the
            // constructor; SubscribeInit has an empty body.
            this.Init();
            this.SubscribeInit();
        }
        #endregion

        #region 命令
        /// <summary>
        /// 加载完成命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 患者信息点击命令
        /// </summary>
        public ICommand PatientAllInfoClickCommand { get; private set; }
        /// <summary>
        /// 搜索老患者列表命令
        /// </summary>
        public ICommand SearchOldRegisterPatientListCommand { get; set; }
        #endregion

        #region 命令绑定方法
        /// <summary>
        /// Wraps each execute method in a ViewModelCommand that passes the command parameter
        /// through; for export that parameter is the DataGrid, for search the entered text.
        /// </summary>
        private void Init()
        {
            this.PatientAllInfoClickCommand = new ViewModelCommand((parameter) =>
            {
                this.PatientAllInfoClickExecute(parameter);
            });
            this.UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                this.UserControlLoadedExecute(parameter);
            });
            this.PrintCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintExecute(parameter);
            });
            this.ExportCommand = new ViewModelCommand((parameter) =>
            {
                this.ExportExecute(parameter);
            });
            this.SearchOldRegisterPatientListCommand = new ViewModelCommand(obj =>
            {
                SearchOldRegisterPatientList(obj);
            });
        }
        private void SubscribeInit()
        {

        }


        /// <summary>
        /// 患者信息条目双击执行方法
        /// </summary>
        /// <param name="parameter">行号</param>
        private void PatientAllInfoClickExecute(object parameter)
        {
            // A null parameter means no row was picked and only shows a reminder.
            if (parameter != null)
            {
                uspHisOuPatientQry model = parameter as uspHisOuPatientQry;
                // Only rows with a positive ID open the detail window; other rows are ignored
                // without a message.
                if (model.ID > 0)
                {
                    // The window is resolved by its type name through RoleModuleTreeHelper with
                    // the row passed in, then shown modally, so this call blocks until the window
                    // closes.
                    FrameworkElement element = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix", model);
                    (element as Window).ShowDialog();
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择患者！");
            }
        }
        /// <summary>
        /// 加载执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // The handlers are detached before being attached, so each load leaves a single
            // handler for each event.
            bwGetOldPatientList.DoWork -= new DoWorkEventHandler(bwGetOldPatientList_DoWork);
            bwGetOldPatientList.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwGetOldPatientList_RunWorkerCompleted);
            bwGetOldPatientList.DoWork += new DoWorkEventHandler(bwGetOldPatientList_DoWork);
            bwGetOldPatientList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetOldPatientList_RunWorkerCompleted);
            // A fetch already running is not restarted; the handlers attached above still serve
            // it.
            if (!bwGetOldPatientList.IsBusy)
            {
                bwGetOldPatientList.RunWorkerAsync();
            }

            // This runs right after the worker starts, so it dedupes the previous result, not the
            // one being fetched. FirstPerCardNo hands SetProperty a new list instance.
            LstOldOuHosPatient = FirstPerCardNo(_LstOldHisOuPatientQry);

        }
        /// <summary>
        /// Null or blank text refetches from the service when no fetch is running and lets
        /// RunWorkerCompleted rebuild the list; any other text filters the cached rows locally.
        /// </summary>
        private void SearchOldRegisterPatientList(object obj)
        {
            if (obj == null)
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();
                }
                return;
            }

            // Example: " Zh " becomes "Zh", so the two codes are compared with "zh" while CardNo,
            // Mobile and the name are compared with "Zh".
            var condition = obj.ToString().Trim();
            if (condition == string.Empty)
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();
                }
            }
            else
            {
                // Filters the cached full list and keeps the first row per CardNo. PyCode and
                // WbCode are matched against lower case, CardNo and
                // Mobile by prefix, and the name anywhere in it.
                LstOldOuHosPatient = FirstPerCardNo(_LstOldHisOuPatientQry.FindAll(hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || hos.PatientName.Contains(condition) || (hos.Mobile != null && hos.Mobile.StartsWith(condition))));

            }
        }

        /// <summary>
        /// 打印执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintExecute(object parameter)
        {
            // Only null is refused, so an empty list still opens a preview; the "MyPatient" report
            // gets the deduplicated bound list and the location name as ClinicName.
            if (_lstOldOuHosPatient != null)
            {
                var parameters = new List<ReportParameter>();
                parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                ReportHelper.PrintPreview("MyPatient",  _lstOldOuHosPatient, parameters);
            }
            else
            {
                FrmMessageRemind.Show("我的患者列表为空，无法打印！");
            }
        }
        /// <summary>
        /// 导出执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportExecute(object parameter)
        {
            // At least one bound row is required, but the DataGrid from the command parameter is
            // what is handed to ExcelHelper, under a fixed file name.
            if (LstOldOuHosPatient != null && LstOldOuHosPatient.Count != 0)
            {
                DataGrid grid = parameter as DataGrid;
                ExcelHelper excel = new ExcelHelper();
                string fileName = string.Format("我的患者");
                excel.ExportToExcel(fileName, grid);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
            }
        }
        #endregion

        #region bw搜索方法
        private void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // Start defaults to yesterday at midnight and end is today at midnight; the switch
            // replaces only the start. Example: index 2 gives a start 31 days before today's date.
            DateTime date = DateTime.Now.AddDays(-1).Date;     //检索的开始日期
            DateTime enddate = DateTime.Now.Date;   //检索的结束日期
            switch (this.SearchSelectedIndex)
            {
                case 0:    //所有
                    date = System.DateTime.MinValue;
                    break;
                case 1:    //最近一周
                    date = System.DateTime.Now.AddDays(-7).Date;
                    break;
                case 2:    //最近一月
                    date = System.DateTime.Now.AddDays(-31).Date;
                    break;
                case 3:    //最近三月
                    date = System.DateTime.Now.AddDays(-93).Date;
                    break;
                case 4:    //最近一年
                    date = System.DateTime.Now.AddDays(-365).Date;
                    break;
            }

            // Without the CanSeeIllness right, rows flagged IsHideIllness are dropped before they
            // reach the cache.
            if (Global.CanSeeIllness)
            {
                this._LstOldHisOuPatientQry = Service.OuClinicDiagnosis.SearchOuPatientQryByDate(date, enddate, UserProfiles.DoctorID, UserProfiles.LocationID, string.Empty);
            }
            else
            {
                this._LstOldHisOuPatientQry = Service.OuClinicDiagnosis.SearchOuPatientQryByDate(date, enddate, UserProfiles.DoctorID, UserProfiles.LocationID, string.Empty).Where(t=>!t.IsHideIllness).ToList();
            }

            // Role ID string "2", or a doctor record with IsRecipe, narrows the cache to rows
            // whose DoctorId equals the current UserID; IsRecipe is read only when the role check
            // fails.
            BsUser users = Service.DBClientService.GetModelByID<BsUser>(UserProfiles.DoctorID);
            if (UserProfiles.UserRoleIDs == "2" || users.IsRecipe)
            {
                this._LstOldHisOuPatientQry = this._LstOldHisOuPatientQry.FindAll(t => t.DoctorId == UserProfiles.UserID);
            }

            // Runs on the worker thread and sets the bound list here; RunWorkerCompleted sets it
            // again from the same cache.
            LstOldOuHosPatient = FirstPerCardNo(_LstOldHisOuPatientQry);
        }

        /// <summary>
        /// 每个卡号只留第一行，保持列表顺序（返回新的列表）
        /// </summary>
        private static List<uspHisOuPatientQry> FirstPerCardNo(IEnumerable<uspHisOuPatientQry> rows)
        {
            // HashSet.Add returns false for a card number already seen, so later duplicates are
            // skipped while order is kept. Example: rows with cards 1, 2, 1, 3 give the rows for
            // 1, 2 and 3. Rows with a null CardNo also collapse to the first such row.
            var cardNos = new HashSet<string>();
            var result = new List<uspHisOuPatientQry>();
            foreach (uspHisOuPatientQry item in rows)
            {
                if (cardNos.Add(item.CardNo))
                    result.Add(item);
            }
            return result;
        }
        private void bwGetOldPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error shows its message and leaves both lists as they were; otherwise the bound
            // list is rebuilt from the cache.
            if (e.Error != null)
            {
                FrmMessageRemind.Show("获取患者列表失败：" + e.Error.Message);
                return;
            }
            if (!e.Cancelled)
            {
                // This assignment is replaced at once by the dedupe below, which also runs after
                // a cancel, using whatever the cache then holds.
                this.LstOldOuHosPatient = _LstOldHisOuPatientQry;
            }

            LstOldOuHosPatient = FirstPerCardNo(_LstOldHisOuPatientQry);
        }


        /// <summary>
        ///老患者列表顺序
        /// </summary>
        private List<uspHisOuPatientQry> _lstOldOuHosPatient = new List<uspHisOuPatientQry>();
        #endregion
    }
}
