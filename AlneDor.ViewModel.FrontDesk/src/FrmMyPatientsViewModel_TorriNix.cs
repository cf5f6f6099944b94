/*
 * Backs a doctor's client list with two views: today's registrations, and older visits over a
 * chosen period. Two BackgroundWorkers fetch from the service into cache fields on a worker
 * thread, and their completed handlers put the caches into the bound lists. Typed text then
 * filters the caches locally, while empty text fetches again. Loading the control starts the
 * older-visits fetch, and the today fetch runs only on an empty today search. Viewing a case
 * publishes the chosen client's PatId as a CollectPat on the aggregator keyed by this type, and
 * the history screen listens on that aggregator. Printing and exporting work from the older-visits
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using System.ComponentModel;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;

namespace AlneDor.ViewModel.FrontDesk
{
    public class FrmMyPatientsViewModel_TorriNix:ViewModelBase
    {
        #region 声明变量;
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel_TorriNix));
        /// <summary>
        /// Each worker runs a service query off the UI thread. DoWork fills a cache field, and
        /// RunWorkerCompleted, raised back on the starting thread's context, assigns the bound
        /// list.
        /// </summary>
        private BackgroundWorker bwGetTodayPatientList = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        private BackgroundWorker bwGetOldPatientList = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        private List<uspHisOuPatientQry> _LstHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// Starts at 1, which the older-visits query maps to the last seven days.
        /// </summary>
        private int _searchSelectedIndex = 1;
        /// <summary>
        /// Holds the full result of the last older-visits fetch. Filtering reads from here, so
        /// narrowing or widening the search needs no new service call.
        /// </summary>
        List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        private List<uspHisOuPatientQry> _lstOldOuHosPatient = new List<uspHisOuPatientQry>();
        private List<CollectPat> _lstCollectPat = new List<CollectPat>();
        private CollectPat _selectCollectPat = new CollectPat();
        private uspHisOuPatientQry _selectPat = new uspHisOuPatientQry();
        private List<uspHisOuPatientQry> _lstOuHosPatient = new List<uspHisOuPatientQry>();
        #endregion
        #region 初始化;
        public FrmMyPatientsViewModel_TorriNix()
        {
            Init();
            SubscribeInit();
        }
        #endregion

        #region 涵盖的Command方法
        /// <summary>
        /// 加载时操作
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 当日患者查询
        /// </summary>
        public ICommand SearchRegisterPatientListCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 老病患者查询
        /// </summary>
        public ICommand SearchOldRegisterPatientListCommand
        {
            get;
            set;
        }
        public ICommand SharchCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 查看病例
        /// </summary>
        public ICommand HistoryCaseClickCommand { get; private set; }
        #endregion

        #region Execute方法
        /// <summary>
        /// 载入时初始加载老病患者
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Unhooking before hooking leaves exactly one handler of each kind however often the
            // control loads. Without it, every load would add another handler, and the query would
            // run once for every load so far.
            bwGetOldPatientList.DoWork -= bwGetOldPatientList_DoWork;
            bwGetOldPatientList.RunWorkerCompleted -= bwGetOldPatientList_RunWorkerCompleted;
            bwGetOldPatientList.DoWork += bwGetOldPatientList_DoWork;
            bwGetOldPatientList.RunWorkerCompleted += bwGetOldPatientList_RunWorkerCompleted;
            // RunWorkerAsync throws on a busy worker, so a load that arrives while a fetch is
            // still running is skipped rather than queued.
            if (!bwGetOldPatientList.IsBusy)
            {
                bwGetOldPatientList.RunWorkerAsync();
            }
        }

        private void SharchExecute(object parameter)
        {
            if (parameter == null)
            { return; }
            string sharchKey = parameter.ToString();
            if (!string.IsNullOrWhiteSpace(sharchKey))
            {
                // Matches the text as a substring of Name in LstCollectPatTemp. Blank text puts
                // the whole temp list back as the bound list.
                this.LstCollectPat = LstCollectPatTemp.FindAll(t => t.Name.Contains(sharchKey));
            }
            else
            {
                this.LstCollectPat = LstCollectPatTemp;
            }
        }
        /// <summary>
        /// 老病患者查询+筛选
        /// </summary>
        /// <param name="obj"></param>
        private void SearchOldRegisterPatientList(object obj)
        {
            if (obj == null) return;
            string condition = obj.ToString().Trim();
            // Empty text after trimming means fetch again from the service with the current
            // period, instead of filtering.
            if (condition == string.Empty)
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();
                }
                return;
            }
            // Prefix match on any of five fields: PyCode and WbCode are compared against the
            // lower-cased text, and CardNo, PatientName and Mobile against the text as typed.
            // Typing "AB" matches a PyCode starting "ab" or a CardNo starting "AB".
            this.LstOldOuHosPatient = _LstOldHisOuPatientQry.FindAll(hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || hos.PatientName.StartsWith(condition) || (hos.Mobile != null && hos.Mobile.StartsWith(condition)));
        }
        /// <summary>
        /// 当日患者查询+筛选
        /// </summary>
        /// <param name="obj"></param>
        private void SearchRegisterPatientList(object obj)
        {
            if (obj == null) return;
            string condition = obj.ToString().Trim();
            if (condition == string.Empty)
            {
                if (!bwGetTodayPatientList.IsBusy)
                {
                    bwGetTodayPatientList.RunWorkerAsync();
                }
                return;
            }
            // Filters the today cache the same way, then sorts again so the narrowed list keeps
            // the order of the full load.
            this.LstOuHosPatient = _LstHisOuPatientQry.FindAll(hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || hos.PatientName.StartsWith(condition) || (hos.Mobile != null && hos.Mobile.StartsWith(condition)));
            this.LstOuHosPatient = TodayPatientSort(this.LstOuHosPatient);
        }

        public List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> list)
        {
            // Sorts by these keys in priority order: IsCharge ascending, TimeSpanId, IsPreReg
            // descending, BeginTime, then OperTime. Each later key only orders rows that tie on
            // all earlier keys. ToList builds a new list, so the caller's list keeps its original
            // order.
            list = list.OrderBy(t => t.IsCharge).ThenBy(t => t.TimeSpanId).ThenByDescending(t => t.IsPreReg).ThenBy(t => t.BeginTime).ThenBy(t => t.OperTime).ToList();
            return list;
        }

        /// <summary>
        /// 查看病例方法
        /// </summary>
        /// <param name="parameter"></param>
        private void HistoryCaseClickExecute(object parameter)
        {
            if (SelectPat == null) return;
            if (SelectPat.PatId > 0)
            {
                // Writes the PatId into this view model's own SelectCollectPat, then publishes
                // that object to subscribers of the aggregator keyed by this type.
                this.SelectCollectPat.PatID = SelectPat.PatId;
                SelfEventAggregator.Publish<CollectPat>(SelectCollectPat);
            }
            else
            {
                FrmMessageRemind.Show("请选择客人！");
            }
        }

        private void PrintExecute(object parameter)
        {
            // Previews the "MyPatient" report over the older-visits field, passing the location
            // name as the ClinicName parameter.
            if (_lstOldOuHosPatient != null)
            {
                List<ReportParameter> _lstParameters = new List<ReportParameter>();
                _lstParameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                ReportHelper.PrintPreview("MyPatient", _lstOldOuHosPatient, _lstParameters);
            }
            else
            {
                FrmMessageRemind.Show("我的客人列表为空，无法打印！");
            }
        }

        private void ExportExecute(object parameter)
        {
            if (this.LstOldOuHosPatient != null && this.LstOldOuHosPatient.Count != 0)
            {
                // The grid passed as the parameter is what gets written to Excel. The list only
                // decides whether the export goes ahead.
                DataGrid dataGrid = parameter as DataGrid;
                ExcelHelper excel = new ExcelHelper();
                string fileName = string.Format("我的客人");
                excel.ExportToExcel(fileName, dataGrid);
            }
            else
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
            }
        }

        #endregion

        #region 其他方法

        #region BackgroundWorker
        void bwGetTodayPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // Today's visits of the signed-in doctor at this location; only the cache field is
            // written here, the bound list is set in the completed handler.
            _LstHisOuPatientQry = Service.OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, Global.CanSeeIllness, string.Empty);
        }
        void bwGetTodayPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success the cache is sorted and shown. On error only the message is shown, and
            // the bound list keeps its previous contents.
            if (e.Error == null && !e.Cancelled)
                this.LstOuHosPatient = TodayPatientSort(_LstHisOuPatientQry);
            else if (e.Error != null)
                FrmMessageRemind.Show(e.Error.Message);
        }
        void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // The end date is today at midnight. The begin date set here, yesterday at midnight,
            // stays for any index outside 0 to 4. With index 2 the begin date becomes 31 days
            // before today, and index 0 uses DateTime.MinValue so there is no lower bound.
            DateTime beginDate = DateTime.Now.AddDays(-1).Date, endDate = DateTime.Now.Date;
            switch (SearchSelectedIndex)
            {
                case 0://全部
                    beginDate = DateTime.MinValue;
                    break;
                case 1://近7天
                    beginDate = DateTime.Now.AddDays(-7).Date;
                    break;
                case 2://近1月
                    beginDate = DateTime.Now.AddDays(-31).Date;
                    break;
                case 3://近3月
                    beginDate = DateTime.Now.AddDays(-93).Date;
                    break;
                case 4://近1年
                    beginDate = DateTime.Now.AddDays(-365).Date;
                    break;
            }
            // Without CanSeeIllness, rows flagged IsHideIllness are dropped after the service
            // returns, so neither the cache nor any later filter includes them.
            if (Global.CanSeeIllness)
            {
                _LstOldHisOuPatientQry = Service.OuClinicDiagnosis.SearchOuPatientQryByDate(beginDate, endDate, UserProfiles.DoctorID, UserProfiles.LocationID, string.Empty);
            }
            else
            {
                _LstOldHisOuPatientQry = Service.OuClinicDiagnosis.SearchOuPatientQryByDate(beginDate, endDate, UserProfiles.DoctorID, UserProfiles.LocationID, string.Empty).Where(t => !t.IsHideIllness).ToList();
            }
        }
        void bwGetOldPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                this.LstOldOuHosPatient = _LstOldHisOuPatientQry;
            else if (e.Error != null)
                FrmMessageRemind.Show(e.Error.Message);
        }

        #endregion

        #region 界面Command方法调用
        private void Init()
        {
            // The today worker is wired once here, while the older-visits worker is wired again on
            // each load.
            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(parameter); });
            SharchCommand = new ViewModelCommand(parameter => { SharchExecute(parameter); });
            SearchRegisterPatientListCommand = new ViewModelCommand(obj => { SearchRegisterPatientList(obj); });
            HistoryCaseClickCommand = new ViewModelCommand(parameter => { HistoryCaseClickExecute(parameter); });
            this.PrintCommand = new ViewModelCommand(parameter => { PrintExecute(parameter); });
            this.ExportCommand = new ViewModelCommand(parameter => { ExportExecute(parameter); });
            SearchOldRegisterPatientListCommand = new ViewModelCommand(obj => { SearchOldRegisterPatientList(obj); });
            bwGetTodayPatientList.DoWork += bwGetTodayPatientList_DoWork;
            bwGetTodayPatientList.RunWorkerCompleted += bwGetTodayPatientList_RunWorkerCompleted;
        }

        private void SubscribeInit()
        {

        }
        #endregion

        #endregion

        #region 声明属性

        /// <summary>
        /// 当日就诊List
        /// </summary>
        public List<uspHisOuPatientQry> LstHisOuPatientQry
        {
            get { return _LstHisOuPatientQry; }
            set
            {
                SetProperty(ref _LstHisOuPatientQry, value);
            }
        }

        /// <summary>
        /// searchSelectedIndex
        /// </summary>
        public int SearchSelectedIndex
        {
            // Read on the worker thread by the older-visits fetch, so a change takes effect on the
            // next fetch, not the one already running.
            get { return _searchSelectedIndex; }
            set
            {
                SetProperty(ref _searchSelectedIndex, value);
            }
        }
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _lstOldOuHosPatient; }
            set
            {
                SetProperty(ref _lstOldOuHosPatient, value);
            }
        }

        /// <summary>
        /// 获取或设置属性 LstCollectPat。
        /// </summary>
        public List<CollectPat> LstCollectPat
        {
            get { return _lstCollectPat; }
            set
            {
                SetProperty(ref _lstCollectPat, value);
            }
        }

        /// <summary>
        /// 获取或设置属性 SelectCollectPat。
        /// </summary>
        public CollectPat SelectCollectPat
        {
            get { return _selectCollectPat; }
            set
            {
                SetProperty(ref _selectCollectPat, value);
            }
        }

        public uspHisOuPatientQry SelectPat
        {
            get { return _selectPat; }
            set { SetProperty(ref _selectPat, value); }
        }


        /// <summary>
        /// A plain auto-property without change notification. It is the source that SharchExecute
        /// filters from and restores from.
        /// </summary>
        public List<CollectPat> LstCollectPatTemp { get; set; }

        public List<uspHisOuPatientQry> LstOuHosPatient
        {
            get { return _lstOuHosPatient; }
            set
            {
                SetProperty(ref _lstOuHosPatient, value);
            }
        }
        #endregion
    }
}
