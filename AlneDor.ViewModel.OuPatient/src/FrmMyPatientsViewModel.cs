/*
 * Backs a doctor's patient view with two lists: today's registered visits and past visits over a
 * chosen period. Each list is fetched by its own BackgroundWorker, whose DoWork fills a cache
 * field and whose completed handler copies the cache to the bound property. A typed search term
 * then filters the cache in memory, while an empty term fetches again from the server. Past visits
 * load on the view's Loaded command, and today's visits load only through a search with an empty
 * term. Browsing history publishes a CollectPat on this type's event aggregator, and print and
 * export both use the past-visit list.
 */
using System;
using System.Windows.Input;

using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model.Custom;

using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config;
using System.ComponentModel;
using System.Data;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using System.Windows.Controls;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmMyPatientsViewModel : ViewModelBase
    {
        /// <summary>
        /// Event aggregator tied to this view model's type; HistoryCaseClickExecute publishes the
        /// selected patient on it.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel));

        #region 变量
        /// <summary>
        /// Fetches today's visits; its handlers are attached once, in Init.
        /// </summary>
        private BackgroundWorker bwGetTodayPatientList = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// Fetches past visits; its handlers are attached again on each load.
        /// </summary>
        private BackgroundWorker bwGetOldPatientList = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// Unfiltered cache of today's visits, written by the worker; searches filter it into
        /// LstOuHosPatient.
        /// </summary>
        private List<uspHisOuPatientQry> _LstHisOuPatientQry = new List<uspHisOuPatientQry>();
        /// <summary>
        /// The default 1 makes the past-visit fetch cover the last 7 days, as set in
        /// bwGetOldPatientList_DoWork.
        /// </summary>
        private int _searchSelectedIndex = 1;
        /// <summary>
        /// Unfiltered cache of past visits; searches filter it into LstOldOuHosPatient.
        /// </summary>
        private List<uspHisOuPatientQry> _LstOldHisOuPatientQry = new List<uspHisOuPatientQry>();
        private List<uspHisOuPatientQry> _lstOldOuHosPatient = new List<uspHisOuPatientQry>();
        private List<CollectPat> _lstCollectPat = new List<CollectPat>();
        /// <summary>
        /// Full list that SharchExecute filters by name into LstCollectPat.
        /// </summary>
        private List<CollectPat> _lstCollectPatTemp;
        private CollectPat _selectCollectPat = new CollectPat();
        private uspHisOuPatientQry _selectPat = new uspHisOuPatientQry();
        private List<uspHisOuPatientQry> _lstOuHosPatient = new List<uspHisOuPatientQry>();

        #endregion

        #region 构造函数
        public FrmMyPatientsViewModel()
        {
            Init();
            SubscribeInit();
        }
        #endregion

        #region  属性
        /// <summary>
        /// 医院门诊病人集合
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
        /// 旧病人显示条件
        /// </summary>
        public int SearchSelectedIndex
        {
            get { return _searchSelectedIndex; }
            set
            {
                SetProperty(ref _searchSelectedIndex, value);
            }
        }
        /// <summary>
        /// 旧病人集合
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _lstOldOuHosPatient; }
            set { SetProperty(ref _lstOldOuHosPatient, value); }
        }
        /// <summary>
        /// 病人信息列表
        /// </summary>
        public List<CollectPat> LstCollectPat
        {
            get { return _lstCollectPat; }
            set { SetProperty(ref _lstCollectPat, value); }
        }
        /// <summary>
        /// 病人信息列表临时用
        /// </summary>
        public List<CollectPat> LstCollectPatTemp
        {
            get { return _lstCollectPatTemp; }
            // Set without raising a change notification.
            set { _lstCollectPatTemp = value; }
        }
        /// <summary>
        /// 选中的病人
        /// </summary>
        public CollectPat SelectCollectPat
        {
            get { return _selectCollectPat; }
            set { SetProperty(ref _selectCollectPat, value); }
        }
        /// <summary>
        /// 选中的病人
        /// </summary>
        public uspHisOuPatientQry SelectPat
        {
            get { return _selectPat; }
            set { SetProperty(ref _selectPat, value); }
        }
        /// <summary>
        /// 患者列表
        /// </summary>
        public List<uspHisOuPatientQry> LstOuHosPatient
        {
            get { return _lstOuHosPatient; }
            set { SetProperty(ref _lstOuHosPatient, value); }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 页面加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 搜索患者命令
        /// </summary>
        public ICommand SearchRegisterPatientListCommand { get; set; }
        /// <summary>
        /// 搜索旧患者命令
        /// </summary>
        public ICommand SearchOldRegisterPatientListCommand { get; set; }
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand SharchCommand { get; private set; }
        /// <summary>
        /// 病历浏览命令
        /// </summary>
        public ICommand HistoryCaseClickCommand { get; private set; }

        #endregion

        #region 命令的执行

        /// <summary>
        /// 页面加载命令的执行体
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
            // The IsBusy check skips the start while a fetch is running, because RunWorkerAsync on
            // a busy BackgroundWorker throws InvalidOperationException.
            if (!bwGetOldPatientList.IsBusy) bwGetOldPatientList.RunWorkerAsync();
        }
        //按姓名查询患者信息
        private void SharchExecute(object parameter)
        {
            // A null parameter is ignored; a non-blank key keeps names that contain it, matched
            // case-sensitively by String.Contains, and a blank key shows the full list again.
            if (parameter == null) return;
            string sharchKey = parameter.ToString();
            if (!string.IsNullOrWhiteSpace(sharchKey))
                LstCollectPat = LstCollectPatTemp.FindAll(t => t.Name.Contains(sharchKey));
            else LstCollectPat = LstCollectPatTemp;
        }
        /// <summary>
        /// 查询历史病人
        /// </summary>
        /// <param name="obj"></param>
        private void SearchOldRegisterPatientList(object obj)
        {
            if (obj == null) return;
            // After trimming, an empty term refetches from the server for the current
            // SearchSelectedIndex; any other term filters the cached list with no server call.
            var condition = obj.ToString().Trim();
            if (condition == "")
            {
                if (!bwGetOldPatientList.IsBusy)
                {
                    bwGetOldPatientList.RunWorkerAsync();
                }
            }
            else
            {
                LstOldOuHosPatient = _LstOldHisOuPatientQry.FindAll(hos => MatchesSearch(hos, condition));
            }
        }

        /// <summary>
        /// The pinyin and wubi codes are compared against the lower-cased term, while the card
        /// number, name and mobile are compared against the term exactly as typed. A null code,
        /// card number or mobile does not match.
        /// </summary>
        private static bool MatchesSearch(uspHisOuPatientQry hos, string condition)
        {
            // Each test is a prefix match: "Zs" matches a PyCode starting "zs", but a card number
            // only if it starts with "Zs" as typed.
            return (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) ||
                (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) ||
                (hos.CardNo != null && hos.CardNo.StartsWith(condition)) ||
                hos.PatientName.StartsWith(condition) ||
                (hos.Mobile != null && hos.Mobile.StartsWith(condition));
        }
        //查询今日患者
        private void SearchRegisterPatientList(object obj)
        {
            if (obj == null) return;
            var condition = obj.ToString().Trim();
            if (condition == "")
            {
                if (!bwGetTodayPatientList.IsBusy)
                {
                    bwGetTodayPatientList.RunWorkerAsync();
                }
            }
            else
            {
                LstOuHosPatient = _LstHisOuPatientQry.FindAll(hos => MatchesSearch(hos, condition));
                // The filtered rows get the same order as the full list.
                LstOuHosPatient = TodayPatientSort(LstOuHosPatient);
            }
        }
        public List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> list)
        {
            // Sorts by IsCharge, then TimeSpanId, then pre-registered first by descending
            // IsPreReg, then BeginTime and OperTime; ToList returns a new list and leaves the
            // input as it was.
            list = list.OrderBy(t => t.IsCharge)
                .ThenBy(t => t.TimeSpanId)
                .ThenByDescending(t => t.IsPreReg)
                .ThenBy(t => t.BeginTime)
                .ThenBy(t => t.OperTime)
                .ToList();
            return list;
        }
        /// <summary>
        /// 病历浏览命令的执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void HistoryCaseClickExecute(object parameter)
        {
            // No selection returns silently; a PatId of 0 or less shows a prompt instead.
            if (SelectPat == null)
            {
                return;
            }
            else if (SelectPat.PatId > 0)
            {
                // Only PatID is set on the existing SelectCollectPat before it is published; its
                // other fields keep earlier values.
                SelectCollectPat.PatID = SelectPat.PatId;
                SelfEventAggregator.Publish<CollectPat>(SelectCollectPat);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="parameter"></param> 
        private void PrintExecute(object parameter)
        {
            // An empty but non-null list still opens the preview; the report "MyPatient" gets the
            // clinic name from the user's location.
            if (_lstOldOuHosPatient != null)
            {
                List<ReportParameter> rptParameters = new List<ReportParameter>();
                rptParameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                ReportHelper.PrintPreview("MyPatient", _lstOldOuHosPatient, rptParameters);
            }
            else
            {
                FrmMessageRemind.Show("我的病人列表为空，无法打印！");
            }
        }
        /// <summary>
        /// 导出
        /// </summary>  
        /// <param name="parameter"></param>
        private void ExportExecute(object parameter)
        {
            if (LstOldOuHosPatient == null || LstOldOuHosPatient.Count == 0)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
                return;
            }
            // The export reads the DataGrid passed as the command parameter, not the list itself;
            // the list is used only to refuse an empty export.
            DataGrid dg = parameter as DataGrid;
            ExcelHelper helper = new ExcelHelper();
            string filename = string.Format("我的病人");
            helper.ExportToExcel(filename, dg);
        }
        #region bwGetTodayPatientList
        private void bwGetTodayPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // Today's visits of the signed-in doctor at this location; only the cache field is
            // written here, the bound list is set in the completed handler.
            _LstHisOuPatientQry = AlneDor.Config.Service.OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, Global.CanSeeIllness, "");
        }
        private void bwGetTodayPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                // Today's visits are sorted before binding, as in a filtered search.
                LstOuHosPatient = TodayPatientSort(_LstHisOuPatientQry);
            }
            else if (e.Error != null)
            {
                // A cancel without an error leaves the list as it was and shows nothing.
                FrmMessageRemind.Show(e.Error.Message);
            }
        }
        #endregion
        #region bwGetOldPatientList
        /// <summary>
        /// 根据选择的时间获取病人
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // The end is always midnight today, and the start is yesterday unless the index
            // changes it: index 1 gives 7 days back, 2 gives 31, 3 gives 93, 4 gives 365, index 0
            // gives DateTime.MinValue, so no lower bound, and any other index keeps yesterday.
            DateTime sd = DateTime.Now.AddDays(-1).Date, ed = DateTime.Now.Date;
            switch (SearchSelectedIndex)
            {
                case 0:
                    sd = DateTime.MinValue;
                    break;
                case 1:
                    sd = DateTime.Now.AddDays(-7).Date;
                    break;
                case 2:
                    sd = DateTime.Now.AddDays(-31).Date;
                    break;
                case 3:
                    sd = DateTime.Now.AddDays(-93).Date;
                    break;
                case 4:
                    sd = DateTime.Now.AddDays(-365).Date;
                    break;
                default:
                    break;
            }
            // When Global.CanSeeIllness is false, rows with IsHideIllness are dropped after the
            // fetch.
            if (Global.CanSeeIllness)
            {
                _LstOldHisOuPatientQry = AlneDor.Config.Service.OuClinicDiagnosis.SearchOuPatientQryByDate(sd, ed, UserProfiles.DoctorID, UserProfiles.LocationID, "");
            }
            else
            {
                _LstOldHisOuPatientQry = AlneDor.Config.Service.OuClinicDiagnosis.SearchOuPatientQryByDate(sd, ed, UserProfiles.DoctorID, UserProfiles.LocationID, "").Where(t => !t.IsHideIllness).ToList();
            }
        }
        /// <summary>
        /// 根据选择的时间段获得病人完成的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetOldPatientList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On an error or a cancel, the list on screen stays as it was, and an error is
            // shown as a message.
            if (e.Error == null && !e.Cancelled)
            {
                LstOldOuHosPatient = _LstOldHisOuPatientQry;
            }
            else if (e.Error != null)
            {
                FrmMessageRemind.Show(e.Error.Message);
            }
        }
        #endregion
        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数中调用
        /// </summary>
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });
            SharchCommand = new ViewModelCommand((parameter) =>
            {
                SharchExecute(parameter);
            });
            SearchRegisterPatientListCommand = new ViewModelCommand((obj) =>
            {
                SearchRegisterPatientList(obj);
            });
            HistoryCaseClickCommand = new ViewModelCommand((parameter) =>
            {
                HistoryCaseClickExecute(parameter);
            });
            PrintCommand = new ViewModelCommand((parameter) =>
            {
                PrintExecute(parameter);
            });
            ExportCommand = new ViewModelCommand((parameter) =>
            {
                ExportExecute(parameter);
            });
            SearchOldRegisterPatientListCommand = new ViewModelCommand((obj) =>
            {
                SearchOldRegisterPatientList(obj);
            });
            // Today's worker is wired once here, unlike the past-visit worker, which
            // UserControlLoadedExecute wires again on every load.
            bwGetTodayPatientList.DoWork += new DoWorkEventHandler(bwGetTodayPatientList_DoWork);
            bwGetTodayPatientList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetTodayPatientList_RunWorkerCompleted);
        }
        #endregion

        private void SubscribeInit()
        {
        }
    }
}
