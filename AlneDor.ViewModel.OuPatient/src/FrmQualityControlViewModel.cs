/*
 * Backs a laboratory quality-control screen. Choosing an analyzer loads its QC rules, the newest
 * batch of each reagent lot and its test items. Search then fetches QC results for the chosen lot,
 * item, rule and date range, builds a one-row uspQCount summary of mean, SD and CV, passes data
 * sources and parameters to the ReportShow callback set by the view, and runs ShowQCOutofcontrol.
 * That check walks the results in OpenTime order against the rules switched on by the QC13s to QC9
 * toggles; if any rule fires, it adds a uspQCRunaway record and asks whether to open its handling
 * view. Run counters live partly in a per-call QCOutofcontrol object and partly in fields that
 * persist between searches, while other commands open dialogs, print the lists, clear them on
 * unload or save results outside the QCstandardremove2 to QCstandardadd2 band.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Windows;
using System.Collections.ObjectModel;
using Microsoft.Reporting.WinForms;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Reports;
using System.Windows.Controls;
using AlneDor.Framework.Services;
using System.Data;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 质控界面viemodel层实现
    /// </summary>  
	public class FrmQualityControlViewModel : ViewModelBase
    {

        List<AlneDor.Model.Custom.uspQCDetection> _listuspQCDetection = new List<AlneDor.Model.Custom.uspQCDetection>();
        /// <summary>
        /// Both search bounds start at the server time read once when the view model is built, so a
        /// first search covers only the current day after the date filter in SearchExecute.
        /// </summary>
        DateTime _searchSendTime = Service.DBClientService.GetServerTime();
        DateTime _searchEndSendTime = Service.DBClientService.GetServerTime();
        List<AlneDor.Model.QCstandard> _lstBsQCstandard = new List<AlneDor.Model.QCstandard>();
        List<AlneDor.Model.QCReagentBatches> _lstQCReagentBatches = new List<AlneDor.Model.QCReagentBatches>();
        ObservableCollection<AlneDor.Model.BsTjItem> _lstBsTjItem = new ObservableCollection<AlneDor.Model.BsTjItem>();
        ObservableCollection<AlneDor.Model.Custom.uspQCount> _listuspQCount = new ObservableCollection<AlneDor.Model.Custom.uspQCount>();
        object _layoutDisplayContent = null;
        /// <summary>
        /// Arming flags for 4_1s, 10_X and 9_X. ShowQCOutofcontrol sets all three when a result
        /// falls outside the QCstandardremove2 to QCstandardadd2 band with QC12s on, and clears one
        /// whenever its rule's run restarts. As fields they keep their value from one search to the
        /// next.
        /// </summary>
        bool qc4_1s;
        bool qc10_x;
        bool qc9_x;
        /// <summary>
        /// 检验方法
        /// </summary>
        public string Testmethod;
        /// <summary>
        /// Field initializers, including the two server-time reads, run before Init wires the
        /// commands.
        /// </summary>
        public FrmQualityControlViewModel()
        {
            Init();
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        private void Init()
        {
            // Commands are bound by the view; each delegate receives the view's CommandParameter.
            AddQCstandardCommand = new ViewModelCommand(AddQCstandardExecute);           
            AddQCReagentBatchesCommand = new ViewModelCommand(AddQCReagentBatchesExecute);
            SelectedDateChangedCommand = new ViewModelCommand(SelectedDateChangedExecute);
            SelectionChangedCKMCommand = new ViewModelCommand(SelectionChangedCKMExecute);//计算分析机
            SearchCommand = new ViewModelCommand(SearchExecute);
            UserControlUnLoadedCommand = new ViewModelCommand(UserControlUnLoadedExecute);//菡普界面关闭
            UserControlUnLoadedCommandtwo = new ViewModelCommand(UserControlUnLoadedtwoExecute);//失控的记录菡普界面关闭
            PrintRunawayCommand = new ViewModelCommand(PrintRunawayExecute);//打印
            SeachQCCommand = new ViewModelCommand(SeachQCExecute);//查询
            SaveQCommand = new ViewModelCommand(SaveQCExecute);//保存
            ButtonPrintCommand = new ViewModelCommand(ButtonPrintExecute);//质控报表
        }
        /// <summary>
        /// 质控报表
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonPrintExecute(object parameter)
        {
            // The report gets no parameters, only the current ListuspQCDetection as data, so it
            // shows whatever the last search left, or an empty list after unload.
            List<ReportParameter> parameters = new List<ReportParameter>();
            ReportHelper.PrintPreview("QCDetection", ListuspQCDetection, parameters);
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveQCExecute(object parameter)
        {
            // Saving needs the edit right on the QC module; without it a box is shown and nothing
            // is sent.
            if (!IsCanAccessThisModule("诊疗业务", "QC质控", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有编辑权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // Keeps results whose numeric value lies above QCstandardadd2 or below
            // QCstandardremove2, each row using its own limits. For example, with limits 8.0 and
            // 12.0, "12.5" and "7.9" are kept and "10" is not. Every TjResult must parse as a
            // double, since double.Parse throws on other text.
            List<AlneDor.Model.Custom.uspQCDetection> list = ListuspQCDetection.Where(t=> double.Parse(t.TjResult)>t.QCstandardadd2|| double.Parse(t.TjResult) < t.QCstandardremove2).ToList();
            // When no result is outside the band, nothing is sent and no message appears.
            if (list.Count >0)
            {
                ReturnValue result = Service.OuClinicDiagnosis.SaveQC(list);
                FrmMessageRemind.Show(result.ErrorMsg);
            }
        }

        /// <summary>
        /// s查询
        /// </summary>
        /// <param name="parameter"></param>
        private void SeachQCExecute(object parameter)
        {
            // The window comes from the role-module helper; a null return means no window is
            // opened. ShowDialog blocks until the user closes it.
            Window window = RoleModuleTreeHelper.SelectWindow("FrmQCSeach");
            if (window != null)
            {
                window.Topmost = true;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Sends the three free-text fields and QcgroupName as report parameters with
        /// ListuspQCRunaway as data. The record built by ShowQCOutofcontrol is therefore printed
        /// with whatever handling notes the user typed.
        /// </summary>
        private void PrintRunawayExecute(object parameter)
        {
            List<ReportParameter> listReportParameter = new List<ReportParameter>();
            listReportParameter.Add(new ReportParameter("EffectResult", EffectResult));
            listReportParameter.Add(new ReportParameter("RunawayProcess", RunawayProcess));
            listReportParameter.Add(new ReportParameter("CauseAnalysis", CauseAnalysis));
            listReportParameter.Add(new ReportParameter("QcgroupName", QcgroupName));
            ReportHelper.PrintPreview("Runaway", ListuspQCRunaway, listReportParameter);
        }
        /// <summary>
        /// 离开菡普界面清除数据
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedtwoExecute(object parameter)
        {
            // Replacing the collection through the setter raises the change notice, so bound lists
            // empty as the runaway view unloads.
            ListuspQCRunaway = new ObservableCollection<AlneDor.Model.Custom.uspQCRunaway>();
        }

        string _qCReagentlot = "";
        /// <summary>
        /// The selected reagent lot. SearchExecute refuses to run while it is empty and matches it
        /// against LstQCReagentBatches to fill QCReagentName. ShowQCOutofcontrol stores it as the
        /// record's QCSpecimenCode.
        /// </summary>
        public string QCReagentlot
        {
            get { return _qCReagentlot; }
            set { SetProperty(ref _qCReagentlot, value); }
        }
        string _qCReagentName;
        public string QCReagentName
        {
            get { return _qCReagentName; }
            set { SetProperty(ref _qCReagentName, value); }
        }
        ObservableCollection<AlneDor.Model.Custom.uspQCRunaway> _listuspQCRunaway = new ObservableCollection<AlneDor.Model.Custom.uspQCRunaway>();
        public ObservableCollection<AlneDor.Model.Custom.uspQCRunaway> ListuspQCRunaway
        {
            get { return _listuspQCRunaway; }
            set { SetProperty(ref _listuspQCRunaway, value); }
        }
        public Action ShowQCDetection { get; set; }
        /// <summary>
        /// A plain List: the setter notifies when the list is replaced, not when items are added or
        /// removed, so code that changes it must assign a new list.
        /// </summary>
        public List<AlneDor.Model.Custom.uspQCDetection> ListuspQCDetection
        {
            get { return _listuspQCDetection; }
            set { SetProperty(ref _listuspQCDetection, value); }
        }
        /// <summary>
        /// 离开菡普界面清除数据
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // The summary list becomes null here, while SearchExecute sets an empty collection on
            // no results; bindings to ListuspQCount must accept both.
            ListuspQCount = null;
            ListuspQCDetection = new List<AlneDor.Model.Custom.uspQCDetection>();
            total = 1;
        }

        /// <summary>
        /// 查询质控数据并统计
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchExecute(object parameter)
        {
            // A lot is required because the service query and the report header both depend on it.
            if (string.IsNullOrEmpty(QCReagentlot))
            {
                FrmMessageRemind.Show("请选择质控试剂");
                return;
            }
            // The service filters by date range, item, analyzer, rule and lot. Rows with blank
            // results are dropped, and the rest are sorted by OpenTime, the order
            // ShowQCOutofcontrol relies on for its consecutive-run rules.
            List<AlneDor.Model.Custom.uspQCDetection> listAll = Service.OuClinicDiagnosis.SearchQualityControl(SearchSendTime, SearchEndSendTime, 1710116, ItemId, CKMId, QCstandId, QCReagentlot)
                .Where(t => !string.IsNullOrWhiteSpace(t.TjResult.Trim()))
                .OrderBy(t => t.OpenTime)
                .ToList();
            // Keeps only rows whose OpenTime date falls within the chosen days, both ends
            // inclusive; start and end on the same day keep only that day's rows. listAll is left
            // unfiltered, so the aggregate statistics below can cover more rows than the actual
            // ones. If the start date is after the end date, no row passes and the empty-result
            // branch runs.
            ListuspQCDetection = listAll.Where(t => t.OpenTime.Date >= SearchSendTime.Date && t.OpenTime.Date <= SearchEndSendTime.Date && !string.IsNullOrWhiteSpace(t.TjResult.Trim())).ToList();
            if (ListuspQCDetection.Count > 0)
            {
                List<ReportDataSource> dataSources = new List<ReportDataSource>();
                dataSources.Add(new ReportDataSource("QCDetectionReport", ListuspQCDetection));

                ListuspQCount = new ObservableCollection<uspQCount>();
                uspQCount qcCount = new uspQCount();
                // The item record supplies the summary's name and the Testmethod report parameter;
                // Testmethod is overwritten here with the item's TestMethod.
                BsTjItem tjItem = Service.CommonServices.GetModelByID<BsTjItem>(ItemId);
                QCItemName = qcCount.QCItemName = tjItem.Name;
                Testmethod = tjItem.TestMethod;
                qcCount.TotalCount = ListuspQCDetection.Count;
                // The sample SD divides by n - 1 and is only computed for more than two rows. With
                // one or two rows, AggregateSD keeps the value the new uspQCount gave it, and the
                // CV below is derived from that.
                if (listAll.Count > 2)
                {
                    // Deviations are taken from each row's own target mean Theaverage, not from
                    // the computed mean, and each is rounded to two places before squaring. For
                    // example, results 10.2, 9.8 and 10.4 with Theaverage 10 give 0.04 + 0.04 +
                    // 0.16 = 0.24. Then 0.24 / 2 = 0.12, and its square root 0.346 rounds to 0.35.
                    double sumAll = listAll.Sum(t => Math.Pow(Math.Round(double.Parse(t.TjResult) - t.Theaverage, 2), 2d));
                    qcCount.AggregateSD = Math.Round(Math.Sqrt(sumAll / (listAll.Count - 1)), 2);
                }
                // Mean of all fetched rows; listAll holds at least the rows of ListuspQCDetection,
                // so it is not empty here. For the example above, (10.2 + 9.8 + 10.4) / 3 =
                // 10.133, rounded to 10.13.
                qcCount.AggregateX = Math.Round(listAll.Sum(t => double.Parse(t.TjResult)) / listAll.Count, 2);
                // CV as a percentage of the mean: 0.35 / 10.13 × 100 = 3.455, rounded to 3.46. A
                // mean of zero gives an infinite or NaN CV rather than an exception, since this is
                // double division.
                qcCount.AggregateCV = Math.Round(qcCount.AggregateSD / qcCount.AggregateX * 100d, 2);
                qcCount.ActualX = Math.Round(ListuspQCDetection.Sum(t => double.Parse(t.TjResult)) / ListuspQCDetection.Count, 2);
                // Same formula as the aggregate figures, applied only to rows within the chosen
                // dates.
                if (ListuspQCDetection.Count > 2)
                {
                    double sumActual = ListuspQCDetection.Sum(t => Math.Pow(Math.Round(double.Parse(t.TjResult) - t.Theaverage, 2), 2d));
                    qcCount.ActualSD = Math.Round(Math.Sqrt(sumActual / (ListuspQCDetection.Count - 1)), 2);
                }
                qcCount.ActualCV = Math.Round(qcCount.ActualSD / qcCount.ActualX * 100d, 2);
                // The set values come from the first row in OpenTime order, so all rows are taken
                // to share one target mean, SD and CV.
                qcCount.SetX = Math.Round(ListuspQCDetection[0].Theaverage, 2);
                qcCount.SetSD = Math.Round(ListuspQCDetection[0].SD, 2);
                qcCount.SetCV = Math.Round(ListuspQCDetection[0].CV, 2);
                // Constant deviation is a fraction, not a percentage: ActualX 10.13 against SetX
                // 10 gives 0.013, rounded to 0.01. A SetX of zero yields an infinite or NaN value.
                qcCount.Constantdeviation = Math.Round((qcCount.ActualX - qcCount.SetX) / qcCount.SetX, 2);
                ListuspQCount.Add(qcCount);

                List<ReportParameter> parameters = new List<ReportParameter>();
                // Looks the lot up in the batches loaded by the analyzer selection; when none
                // matches, QCReagentName keeps its previous value.
                AlneDor.Model.QCReagentBatches reagentBatch = LstQCReagentBatches.Where(t => t.QCReagentlot == QCReagentlot).FirstOrDefault();
                if (reagentBatch != null)
                {
                    QCReagentName = reagentBatch.QCReagentName;
                }
                string ckName = Service.DBClientService.GetModelByID<CKMachine>(CKMId).Name;
                // The item parameter uses the first row's GroupItemName rather than QCItemName.
                parameters.Add(new ReportParameter("TjItemName", ListuspQCDetection[0].GroupItemName));
                parameters.Add(new ReportParameter("QCReagentName", QCReagentName));
                parameters.Add(new ReportParameter("CKName", ckName));
                parameters.Add(new ReportParameter("Testmethod", Testmethod));
                dataSources.Add(new ReportDataSource("uspQCount", ListuspQCount));
                // ReportShow is a callback set by the view and is invoked without a null check, so
                // the view must assign it before Search runs. The data sources carry the detection
                // rows and the one-row summary.
                ReportShow(1, dataSources, parameters, null);
                // The rule check runs after the report is handed over and reads the same
                // ListuspQCDetection, already sorted by OpenTime.
                ShowQCOutofcontrol();
            }
            else
            {
                ListuspQCount = new ObservableCollection<uspQCount>();
                FrmMessageRemind.Show("查询结果为空");
            }
        }

        /// <summary>
        /// 拼接已选的质控规则
        /// </summary>
        private void TestMethod()
        {
            // Builds a comma-terminated list of the selected rule names in a fixed order; for
            // example, QC13s and QCR4s on give "1_3s,R_4s,". QC12s has no entry here.
            Testmethod = "";
            if (QC13s)
            {
                Testmethod += "1_3s,";
            }
            if (QC22s)
            {
                Testmethod += "2_2s,";
            }
            if (QC31S)
            {
                Testmethod += "3_1S,";
            }
            if (Qc32s)
            {
                Testmethod += "2/3_2s,";
            }
            if (QC41s)
            {
                Testmethod += "4_1s,";
            }
            if (QC9)
            {
                Testmethod += "9_X,";
            }
            if (QC10)
            {
                Testmethod += "10_X,";
            }
            if (QCR4s)
            {
                Testmethod += "R_4s,";
            }
        }

        /// <summary>
        /// 切换分析机，加载质控规则、质控试剂和项目
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectionChangedCKMExecute(object parameter)
        {
            // Only a boxed int is accepted; any other parameter, including null, leaves the lists
            // unchanged.
            if (parameter is int)
            {
                int ckmId = int.Parse(parameter.ToString());
                LstBsQCstandard = Service.DBClientService.GetList<AlneDor.Model.QCstandard>("CKMId = @0", ckmId).ToList();
                // Starts from an empty list so batches from the previously selected analyzer do
                // not remain.
                LstQCReagentBatches = new List<AlneDor.Model.QCReagentBatches>();
                List<AlneDor.Model.QCReagentBatches> batches = Service.DBClientService.GetList<AlneDor.Model.QCReagentBatches>("CKMId = @0", ckmId).ToList();
                if (batches.Count > 0)
                {
                    // Anonymous types compare by value, so Distinct yields one entry per lot
                    // string.
                    var lots = batches.Select(p => new { p.QCReagentlot }).Distinct().ToArray();
                    foreach (var item in lots)
                    {
                        List<AlneDor.Model.QCReagentBatches> sameLot = batches.FindAll(t => t.QCReagentlot == item.QCReagentlot);
                        // Keeps the batch with the highest ID for each lot; for example, lot rows
                        // with IDs 3 and 7 keep ID 7.
                        int id = sameLot.Max(t => t.ID);
                        AlneDor.Model.QCReagentBatches latest = sameLot.Find(t => t.ID == id);
                        LstQCReagentBatches.Add(latest);
                    }
                }
                // The batches were added to the list in place, which raises no notice; assigning
                // the cloned list back goes through SetProperty, so bound selectors refresh.
                LstQCReagentBatches = LstQCReagentBatches.DeepClone() as List<AlneDor.Model.QCReagentBatches>;
                LstBsTjItem = Service.OuClinicDiagnosis.GetListbstjitem(ckmId, 130).ToObservableCollection();
            }
        }

        /// <summary>
        /// 搜索日期变更
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedDateChangedExecute(object parameter)
        {
            // Only warns: the dates are kept as entered, and a search with the start after the end
            // returns nothing.
            if (SearchEndSendTime.Date < SearchSendTime.Date)
            {
                FrmMessageRemind.Show("搜索开始时间不能超过结束时间");
            }
        }

        /// <summary>
        /// 添加质控试剂
        /// </summary>
        /// <param name="parameter"></param>
        private void AddQCReagentBatchesExecute(object parameter)
        {
            // Same edit right as saving; without it the reagent window is not opened.
            if (!IsCanAccessThisModule("诊疗业务", "QC质控", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            Window window = RoleModuleTreeHelper.SelectWindow("FrmQCReagentBatches");
            if (window != null)
            {
                window.Topmost = true;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 添加质控标准
        /// </summary>
        /// <param name="parameter"></param>
        private void AddQCstandardExecute(object parameter)
        {
            // Same edit right as saving; without it the standard window is not opened.
            if (!IsCanAccessThisModule("诊疗业务", "QC质控", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            Window window = RoleModuleTreeHelper.SelectWindow("FrmQCstandard");
            if (window != null)
            {
                window.Topmost = true;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 搜索开始时间
        /// </summary>
        public DateTime SearchSendTime
        {
            get { return _searchSendTime; }
            set { SetProperty(ref _searchSendTime, value); }
        }

        /// <summary>
        /// 搜索结束时间
        /// </summary>
        public DateTime SearchEndSendTime
        {
            get { return _searchEndSendTime; }
            set { SetProperty(ref _searchEndSendTime, value); }
        }

        /// <summary>
        /// 质控规则下拉框集合
        /// </summary>
        public List<QCstandard> LstBsQCstandard
        {
            get { return _lstBsQCstandard; }
            set { SetProperty(ref _lstBsQCstandard, value); }
        }
        /// <summary>
        /// 质控试剂下拉框集合
        /// </summary>
        public List<Model.QCReagentBatches> LstQCReagentBatches
        {
            get { return _lstQCReagentBatches; }
            set { SetProperty(ref _lstQCReagentBatches, value); }
        }
        /// <summary>
        /// Arguments are an int, the data sources, the parameters and a further sequence;
        /// SearchExecute passes 1 for the first and null for the last.
        /// </summary>
        public Action<int, List<ReportDataSource>, List<ReportParameter>, IEnumerable> ReportShow { get; set; }


        /// <summary>
        /// 仪器下拉框集合
        /// </summary>
        public ObservableCollection<AlneDor.Model.BsTjItem> LstBsTjItem
        {
            get { return _lstBsTjItem; }
            set { SetProperty(ref _lstBsTjItem, value); }
        }

        /// <summary>
        /// 质控成绩统计
        /// </summary>
        public ObservableCollection<uspQCount> ListuspQCount
        {
            get { return _listuspQCount; }
            set { SetProperty(ref _listuspQCount, value); }
        }

        /// <summary>
        /// 分析机
        /// </summary>
        int _cKMId;
        /// <summary>
        /// Selected analyzer ID; SearchExecute passes it to the service and reads the analyzer's
        /// Name for the report header.
        /// </summary>
        public int CKMId
        {
            get { return _cKMId; }
            set { SetProperty(ref _cKMId, value); }
        }
        /// <summary>
        /// 质控规则
        /// </summary>
        int _qCstandId;
        /// <summary>
        /// Setting the ID also sets QCstandName from LstBsQCstandard, so the ID must belong to a
        /// rule loaded for the current analyzer. Find returns null otherwise, and reading QCName
        /// then throws.
        /// </summary>
        public int QCstandId
        {
            get { return _qCstandId; }
            set
            {
                SetProperty(ref _qCstandId, value);
                QCstandName = LstBsQCstandard.Find(t => t.ID == _qCstandId).QCName;
            }
        }
        /// <summary>
        /// 标本号
        /// </summary>        
        int _specimenCodeQC;
        public int SpecimenCodeQC
        {
            get { return _specimenCodeQC; }
            set { SetProperty(ref _specimenCodeQC, value); }
        }
        /// <summary>
        /// 项目
        /// </summary>
        int _itemId;
        public int ItemId
        {
            get { return _itemId; }
            set { SetProperty(ref _itemId, value); }
        }
        string _qCstandName;

        public string QCstandName
        {
            get { return _qCstandName; }
            set { SetProperty(ref _qCstandName, value); }
        }
        string _qCItemName;

        public string QCItemName
        {
            get { return _qCItemName; }
            set { SetProperty(ref _qCItemName, value); }
        }
        #region command        
        /// <summary>
        /// 界面加载
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 添加质控标准
        /// </summary>
        public ICommand AddQCstandardCommand { get; private set; }
        /// <summary>
        /// 添加质控试剂
        /// </summary>
        public ICommand AddQCReagentBatchesCommand { get; private set; }

        /// <summary>
        /// 搜索日期变更
        /// </summary>
        public ICommand SelectedDateChangedCommand { get; private set; }

        /// <summary>
        /// 计算分析机
        /// </summary>        
        public ICommand SelectionChangedCKMCommand { get; private set; }
        public ICommand SearchCommand { get; private set; }
        /// <summary>
        /// 菡普界面关闭
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }
        /// <summary>
        /// 菡普界面关闭
        /// </summary>
        public ICommand UserControlUnLoadedCommandtwo { get; private set; }
        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintRunawayCommand { get; private set; }
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SeachQCCommand { get; private set; }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveQCommand { get; private set; }
        /// <summary>
        /// 质控报表
        /// </summary>
        public ICommand ButtonPrintCommand { get; private set; }
        #endregion
        int total = 1;

        #region 质控规则判断
        /// <summary>
        /// Holds the element shown in the layout region; ShowQCOutofcontrol puts the runaway
        /// handling element here when the user confirms.
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }
        /// <summary>
        /// The toggles below choose which rules ShowQCOutofcontrol checks. A rule whose toggle is
        /// off neither flags values nor advances its hit counters, though the ci counters still
        /// advance on each result.
        /// </summary>
        bool _qC13s;
        public bool QC13s
        {
            get { return _qC13s; }
            set
            {
                SetProperty(ref  _qC13s, value);
            }
        }
        /// <summary>
        /// A 1_2s hit adds the value to the record and arms 4_1s, 10_X and 9_X, but adds no rule
        /// name, so 1_2s alone produces no runaway record.
        /// </summary>
        bool _qC12s;
        public bool QC12s
        {
            get { return _qC12s; }
            set
            {
                SetProperty(ref  _qC12s, value);
            }
        }
        bool _qC22s;
        public bool QC22s
        {
            get { return _qC22s; }
            set
            {
                SetProperty(ref  _qC22s, value);
            }
        }
        bool _qCR4s;
        public bool QCR4s
        {
            get { return _qCR4s; }
            set
            {
                SetProperty(ref  _qCR4s, value);
            }
        }
        bool _qC41s;
        public bool QC41s
        {
            get { return _qC41s; }
            set
            {
                SetProperty(ref  _qC41s, value);
            }
        }
        bool _qC10;
        public bool QC10
        {
            get { return _qC10; }
            set
            {
                SetProperty(ref  _qC10, value);
            }
        }
        bool _qc32s;
        public bool Qc32s
        {
            get { return _qc32s; }
            set
            {
                SetProperty(ref  _qc32s, value);
            }
        }
        bool _qc31s;
        public bool QC31S
        {
            get { return _qc31s; }
            set
            {
                SetProperty(ref  _qc31s, value);
            }
        }
        bool _qC9;
        public bool QC9
        {
            get { return _qC9; }
            set
            {
                SetProperty(ref  _qC9, value);
            }
        }

        /// <summary>
        /// 原因分析
        /// </summary>        
        string _causeAnalysis;
        /// <summary>
        /// Free-text handling notes typed in the runaway view and sent as parameters by
        /// PrintRunawayExecute.
        /// </summary>
        public string CauseAnalysis
        {
            get { return _causeAnalysis; }
            set { SetProperty(ref _causeAnalysis, value); }
        }
        /// <summary>
        /// 失控处理
        /// </summary> 
        string _runawayProcess;
        public string RunawayProcess
        {
            get { return _runawayProcess; }
            set { SetProperty(ref _runawayProcess, value); }
        }
        /// <summary>
        /// 效果确认
        /// </summary> 
        string _effectResult;
        public string EffectResult
        {
            get { return _effectResult; }
            set { SetProperty(ref _effectResult, value); }
        }
        /// <summary>
        /// 失控记录
        /// </summary>
        string _qcgroupName;
        public string QcgroupName
        {
            get { return _qcgroupName; }
            set { SetProperty(ref _qcgroupName, value); }
        }
        /// <summary>
        /// 质控规则判断
        /// </summary>
        /// <returns></returns>
        void ShowQCOutofcontrol()
        {
            List<QCOutofcontrol> lst = new List<QCOutofcontrol>();
            // Created fresh for each call, so its hit counters start at zero, while the ci
            // counters and the three arming flags are fields carried over from earlier calls.
            QCOutofcontrol qCOutofcon = new QCOutofcontrol();
            // One record gathers every flagged value and every fired rule name for the whole list.
            AlneDor.Model.Custom.uspQCRunaway qCRunaway = new Model.Custom.uspQCRunaway();
            // Ensures a value is appended to TjResult once even when several rules flag it.
            bool risk = false;
            AlneDor.Model.Custom.uspQCDetection prevQC = null;
            foreach (var item in ListuspQCDetection)
            {
                // Every ci counter advances once per result, so it counts results since its last
                // reset. A rule treats its hits as consecutive when its hit counter in qCOutofcon
                // equals its ci counter. On the first search both start at zero, so a run that
                // begins at the first result lines up.
                ci41s++;
                ci41sadd++;
                ci10++;
                ci10add++;
                twoci10add++;
                ci32s++;
                ci32sadd++;
                twoci32sadd++;
                ci31s++;
                twoci31sadd++;
                ci31sadd++;
                ci9++;
                twoci9add++;
                ci9add++;
                ci22s++;
                twoci41s++;
                twoci10++;
                twoci32s++;
                twoci31s++;
                twoci9++;
                twoci22s++;
                twodel41s++;
                twoci41sadd++;
                twoadd41s++;

                QCadd10++;
                QCdel10++;
                risk = false;//本次质控值是否已加入失控结果
                // Values are compared with each row's own limits, so limits may differ between
                // rows.
                if ((double.Parse(item.TjResult) < item.QCstandardremove2 || double.Parse(item.TjResult) > item.QCstandardadd2) && QC12s)
                {
                    qCRunaway.TjResult += item.TjResult + ",";
                    risk = true; qc4_1s = true; qc10_x = true; qc9_x = true;
                    qCOutofcon.QC12s = true;
                }
                // A single value outside the QCstandardremove3 to QCstandardadd3 band names 1_3s
                // at once.
                if ((double.Parse(item.TjResult) < item.QCstandardremove3 || double.Parse(item.TjResult) > item.QCstandardadd3) && QC13s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    qCOutofcon.QC13s = true;
                    if (!qCRunaway.QCcombination.Contains("1_3s,")) qCRunaway.QCcombination += "1_3s,";
                }
                // On a first search, hits on results 1 and 2 make ci22s and QC22s both 2, so 2_2s
                // is named. Hits on results 1 and 3 give QC22s 2 against ci22s 3, so no name is
                // added and both reset to 1. Either limit counts, so the two hits may lie on
                // opposite sides.
                if ((double.Parse(item.TjResult) < item.QCstandardremove2 || double.Parse(item.TjResult) > item.QCstandardadd2) && QC22s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    // QC22s is not counted past 2. A pair that is not consecutive, or any later
                    // hit, restarts the count at 1. The rule is named only when the two hits fall
                    // on consecutive results.
                    if (qCOutofcon.QC22s != 2)
                    {
                        qCOutofcon.QC22s++;
                        if (qCOutofcon.QC22s == 2 && qCOutofcon.QC22s == ci22s)
                        {
                            if (!qCRunaway.QCcombination.Contains("2_2s,")) qCRunaway.QCcombination += "2_2s,";
                        }
                    }
                    if (qCOutofcon.QC22s != ci22s)
                    {
                        qCOutofcon.QC22s = 1;
                        ci22s = 1;
                    }
                }
                // R_4s: this result and the one before it lie beyond the 2SD limits on opposite sides.
                if (prevQC != null && ((double.Parse(item.TjResult) < item.QCstandardremove2 && double.Parse(prevQC.TjResult) > prevQC.QCstandardadd2) || (double.Parse(item.TjResult) > item.QCstandardadd2 && double.Parse(prevQC.TjResult) < prevQC.QCstandardremove2)) && QCR4s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    qCOutofcon.QCR4s = true;
                    if (!qCRunaway.QCcombination.Contains("R_4s,")) qCRunaway.QCcombination += "R_4s,";
                }
                // 4_1s, low side: four consecutive values below QCstandardremove1 name the rule
                // only while qc4_1s is armed. For example, results 1 to 4 below the limit on a
                // first search, with result 1 also a 1_2s hit, bring QC41s and ci41s both to 4 and
                // name 4_1s. A hit that breaks alignment restarts both at 1 and clears qc4_1s, so
                // a new run needs another 1_2s hit to be named.
                if (double.Parse(item.TjResult) < item.QCstandardremove1 && QC41s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;

                    if (qCOutofcon.QC41s != 4)
                    {
                        qCOutofcon.QC41s++;
                        if (qCOutofcon.QC41s == 4 && qCOutofcon.QC41s == ci41s && qc4_1s)
                        {
                            if (!qCRunaway.QCcombination.Contains("4_1s,")) qCRunaway.QCcombination += "4_1s,";
                        }
                    }
                    if (qCOutofcon.QC41s != ci41s)
                    {
                        qCOutofcon.QC41s = 1;
                        ci41s = 1;
                        qc4_1s = false;
                    }
                }
                // High side, counted separately with QC41sadd and ci41sadd but sharing qc4_1s, so
                // a restart on either side disarms both.
                if (double.Parse(item.TjResult) > item.QCstandardadd1 && QC41s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC41sadd != 4)
                    {
                        qCOutofcon.QC41sadd++;
                        if (qCOutofcon.QC41sadd == 4 && qCOutofcon.QC41sadd == ci41sadd && qc4_1s)
                        {
                            if (!qCRunaway.QCcombination.Contains("4_1s,")) qCRunaway.QCcombination += "4_1s,";
                        }
                    }
                    if (qCOutofcon.QC41sadd != ci41sadd)
                    {
                        qCOutofcon.QC41sadd = 1;
                        ci41sadd = 1;
                        qc4_1s = false;
                    }
                }
                // 10_X: ten consecutive values above Theaverage, counted by QC10 and ci10, with
                // qc10_x armed. A value equal to Theaverage counts on neither side but still
                // advances the ci counters, so the next hit on either side no longer lines up.
                if (double.Parse(item.TjResult) > item.Theaverage && QC10)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC10 != 10)
                    {
                        qCOutofcon.QC10++;
                        if (qCOutofcon.QC10 == 10 && qCOutofcon.QC10 == ci10 && qc10_x)
                        {
                            if (!qCRunaway.QCcombination.Contains("10_X,")) qCRunaway.QCcombination += "10_X,";
                        }
                    }
                    if (qCOutofcon.QC10 != ci10)
                    {
                        qCOutofcon.QC10 = 1;
                        ci10 = 1;
                        qc10_x = false;
                    }
                }
                // Below-mean side, counted by QC10add and ci10add; both sides share qc10_x.
                if (double.Parse(item.TjResult) < item.Theaverage && QC10)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC10add != 10)
                    {
                        qCOutofcon.QC10add++;
                        if (qCOutofcon.QC10add == 10 && qCOutofcon.QC10add == ci10add && qc10_x)
                        {
                            if (!qCRunaway.QCcombination.Contains("10_X,")) qCRunaway.QCcombination += "10_X,";
                        }
                    }
                    if (qCOutofcon.QC10add != ci10add)
                    {
                        qCOutofcon.QC10add = 1;
                        ci10add = 1;
                        qc10_x = false;
                    }
                }
                // The low side of 2/3_2s uses QC32S and ci32s. Hits on results 5 and 7 leave ci32s
                // at 2 when the second hit comes, so the rule is named. Hits on 5 and 9 find ci32s
                // at 4, so QC32S drops to 0 and the hit on 9 starts a new count. Once QC32S
                // reaches 2, it stays there for the rest of the call.
                if (double.Parse(item.TjResult) < item.QCstandardremove2 && Qc32s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;

                    // For 2/3_2s, the first hit sets ci32s to 0. The rule is named if a second
                    // hit comes while ci32s is at most 2, so both hits lie within three results.
                    // A later hit starts a new count.
                    if (qCOutofcon.QC32S != 2 || qCOutofcon.QC32S == 0)
                    {
                        if (qCOutofcon.QC32S == 1 && ci32s > 2) qCOutofcon.QC32S = 0;
                        qCOutofcon.QC32S++;
                        if (ci32s <= 2 && qCOutofcon.QC32S == 2)
                        {
                            if (!qCRunaway.QCcombination.Contains("2/3_2S,")) qCRunaway.QCcombination += "2/3_2S,";
                        }
                        if (qCOutofcon.QC32S == 1)
                        {
                            ci32s = 0;
                        }

                    }
                    if (ci32s == 3 && qCOutofcon.QC32S < 2)
                    {
                        qCOutofcon.QC32S = 0;
                    }
                }
                // High side, counted separately with QC32Sadd and ci32sadd, so both hits of a pair
                // must lie on the same side; it appends the same "2/3_2S," name.
                if (double.Parse(item.TjResult) > item.QCstandardadd2 && Qc32s)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC32Sadd != 2 || qCOutofcon.QC32Sadd == 0)
                    {
                        if (qCOutofcon.QC32Sadd == 1 && ci32sadd > 2) qCOutofcon.QC32Sadd = 0;
                        qCOutofcon.QC32Sadd++;
                        if (ci32sadd <= 2 && qCOutofcon.QC32Sadd == 2)
                        {
                            if (!qCRunaway.QCcombination.Contains("2/3_2S,")) qCRunaway.QCcombination += "2/3_2S,";
                        }
                        if (qCOutofcon.QC32Sadd == 1)
                        {
                            ci32sadd = 0;
                        }
                    }
                    if (ci32sadd == 3 && qCOutofcon.QC32Sadd < 2)
                    {
                        qCOutofcon.QC32Sadd = 0;
                    }
                }
                // 3_1s: three consecutive values below QCstandardremove1 name the rule, and unlike
                // 4_1s there is no arming flag. For example, hits on results 1 to 3 of a first
                // search bring QC31S and ci31s both to 3.
                if (double.Parse(item.TjResult) < item.QCstandardremove1 && QC31S)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC31S != 3)
                    {
                        qCOutofcon.QC31S++;


                        if (qCOutofcon.QC31S == ci31s && qCOutofcon.QC31S == 3)
                        {
                            if (!qCRunaway.QCcombination.Contains("3_1s,")) qCRunaway.QCcombination += "3_1s,";
                        }
                    }
                    if (qCOutofcon.QC31S != ci31s)
                    {
                        qCOutofcon.QC31S = 1;
                        ci31s = 1;

                    }
                }
                // High side, counted with QC31Sadd and ci31sadd.
                if (double.Parse(item.TjResult) > item.QCstandardadd1 && QC31S)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC31Sadd != 3)
                    {
                        qCOutofcon.QC31Sadd++;


                        if (qCOutofcon.QC31Sadd == ci31sadd && qCOutofcon.QC31Sadd == 3)
                        {
                            if (!qCRunaway.QCcombination.Contains("3_1s,")) qCRunaway.QCcombination += "3_1s,";
                        }
                    }
                    if (qCOutofcon.QC31Sadd != ci31sadd)
                    {
                        qCOutofcon.QC31Sadd = 1;
                        ci31sadd = 1;
                    }

                }
                // 9_X: nine consecutive values above Theaverage, with qc9_x armed. A break resets
                // the count to 1 and disarms qc9_x for both sides.
                if (double.Parse(item.TjResult) > item.Theaverage && QC9)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC9 != 9)
                    {
                        qCOutofcon.QC9++;
                        if (qCOutofcon.QC9 == ci9 && qCOutofcon.QC9 == 9 && qc9_x)
                        {
                            if (!qCRunaway.QCcombination.Contains("9_X,")) qCRunaway.QCcombination += "9_X,";
                        }
                    }
                    if (qCOutofcon.QC9 != ci9)
                    {
                        qCOutofcon.QC9 = 1;
                        ci9 = 1;
                        qc9_x = false;
                    }
                }
                // Below-mean side, counted with QC9add and ci9add.
                if (double.Parse(item.TjResult) < item.Theaverage && QC9)
                {
                    if (!risk) qCRunaway.TjResult += item.TjResult + ",";
                    risk = true;
                    if (qCOutofcon.QC9add != 9)
                    {
                        qCOutofcon.QC9add++;
                        if (qCOutofcon.QC9add == ci9add && qCOutofcon.QC9add == 9 && qc9_x)
                        {
                            if (!qCRunaway.QCcombination.Contains("9_X,")) qCRunaway.QCcombination += "9_X,";
                        }
                    }
                    if (qCOutofcon.QC9add != ci9add)
                    {
                        qCOutofcon.QC9add = 1;
                        ci9add = 1;
                        qc9_x = false;
                    }
                }
                // Set after all checks, so R_4s compares each result with the one just before it;
                // the first result has no partner.
                prevQC = item;
            }
            // A record is kept only when some rule name was added; flagged values alone, such as
            // 1_2s hits, are dropped with it.
            if (!string.IsNullOrEmpty(qCRunaway.QCcombination))
            {
                // Client local time, unlike the server time used for the search dates.
                qCRunaway.QCDateTime = DateTime.Now;//生成时间
                qCRunaway.QCdoctName = UserProfiles.UserName;//操作人
                // The lot is stored in the specimen-code field; QCThenumber below is always 1.
                qCRunaway.QCSpecimenCode = QCReagentlot;//标本号
                qCRunaway.QCThenumber = 1;//那一批次
                qCRunaway.QCtjItemName = QCItemName;//检查项目
                // The status text joins the three result-name fields of the first row.
                qCRunaway.QCRunaway = ListuspQCDetection[0].TjResultName1 + ListuspQCDetection[0].TjResultName2 + ListuspQCDetection[0].TjResultName3;//失控状态
                // QCtotal is the number of results scanned.
                qCRunaway.QCtotal = ListuspQCDetection.Count;//第几次

                // The record feeds PrintRunawayExecute; the dialog below blocks until answered.
                ListuspQCRunaway.Add(qCRunaway);
                bool? FrmQC = FrmMessageBox.ShowDialog("该质控样本出现失控，是否处理失控？", "系统提示");
                // Yes loads the runaway handling element into LayoutDisplayContent. Any other
                // answer, including a closed dialog, replaces ListuspQCRunaway with an empty
                // collection and so discards the record.
                if (FrmQC == true)
                {
                    LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmQCRunaway");
                }
                else
                {
                    ListuspQCRunaway = new ObservableCollection<AlneDor.Model.Custom.uspQCRunaway>();
                }
            }
        }
        /// <summary>
        /// Per-call hit counters for ShowQCOutofcontrol, with one instance per call. The int fields
        /// count hits in the current run of a rule, and the bools mark rules that fired. For the
        /// sided rules, the plain field counts one side and the add field the other.
        /// </summary>
        public class QCOutofcontrol
        {
            /// <summary>
            /// 1_3s
            /// </summary>
            public bool QC13s = false;
            /// <summary>
            /// 1_2s
            /// </summary>
            public bool QC12s = false;
            /// <summary>
            /// 2_2s
            /// </summary>
            public int QC22s = 0;
            public int QCtwo22s = 0;
            /// <summary>
            /// R_4s
            /// </summary>
            public bool QCR4s = false;
            /// <summary>
            /// 4_1s
            /// </summary>
            public int QC41s = 0;
            public int QC41sadd = 0;
            public int QCtwo41s = 0;
            public int QCtwo41sadd = 0;
            /// <summary>
            /// 10_X
            /// </summary>
            public int QC10 = 0;
            public int QC10ciadd = 0;
            public int QC10add = 0;
            public int QCtwo10 = 0;
            /// <summary>
            /// 9_X
            /// </summary>
            public int QC9 = 0;
            public int QC9add = 0;
            public int QCtwoci9 = 0;
            public int QCtwo9 = 0;
            /// <summary>
            /// 2/3_2S
            /// </summary>
            public int QC32S = 0;
            public int QC32Sadd = 0;
            public int QC32Sciadd = 0;
            public int QCtwo32S = 0;
            /// <summary>
            /// 3_1s
            /// </summary>
            public int QC31S = 0;
            public int QC31Sadd = 0;
            public int QC31ciSadd = 0;
            public int QCtwo31S = 0;
            //质控失控算法
            public int twodel41s = 0;
            public int twoadd41s = 0;
            public int QCadd10 = 0;
            public int QCdel10 = 0;
            public int threeQC22s = 0;
            public int threeQC41s = 0;
            public int threeQC41sadd = 0;
            public int threetwoqc41s = 0;
            public int threetwoqc41sadd = 0;
            public int threeQC10 = 0;
            public int threeQC10add = 0;
            public int threeQC10del = 0;
            public int threeQC32Sciadd = 0;
            public int threeQC32Sci1 = 0;
            public int threeQC32Sci2 = 0;
            public int threeQC32Sci3 = 0;
            public int threeQC9del = 0;
            public int threeQC9add = 0;
        }
        /// <summary>
        /// 4_1s
        /// </summary>
        int ci41s = 0;
        int ci41sadd = 0;
        /// <summary>
        /// 10_X
        /// </summary>
        int ci10 = 0;
        int ci10add = 0;
        int twoci10add = 0;
        /// <summary>
        /// 2/3_2s
        /// </summary>
        int ci32s = 0;
        int ci32sadd = 0;
        int twoci32sadd = 0;
        /// <summary>
        /// 3_1s
        /// </summary>
        int ci31s = 0;
        int twoci31sadd = 0;
        int ci31sadd = 0;
        /// <summary>
        ///9_X
        /// </summary>
        int ci9 = 0;
        int twoci9add = 0;
        int ci9add = 0;
        /// <summary>
        /// 2_2S
        /// </summary>
        int ci22s = 0;
        int twoci41s = 0;
        int twoci10 = 0;
        int twoci32s = 0;
        int twoci31s = 0;
        int twoci9 = 0;
        int twoci22s = 0;
        //质控失控算法
        int twodel41s = 0;
        int twoci41sadd = 0;
        int twoadd41s = 0;
        int QCadd10 = 0;
        int QCdel10 = 0;
        int threeqc22s = 0;
        int threeqc41s = 0;
        int threeqc41sadd = 0;
        int threeqctwo41s = 0;
        int threeqctwo41sadd = 0;
        int threeqc10 = 0;
        int threeQCadd10 = 0;
        int threeQCdel10 = 0;
        int threeci32sadd = 0;
        int threeqc9sadd = 0;
        int threeqc9del = 0;
        #endregion
    }
    
}
