/*
 * Drives the front-desk screen for handing out medicine. Search fetches the pending and handed-out
 * prescription rows for the date range and location on a background task. It also keeps their
 * union in AllOuDrugDistributeList, which hand-out and cancel use to gather every row sharing an
 * InvoNo. Clicking a row marks it selected and loads its patient and detail lists into
 * CurrentPatient, UspDistributeMedicineList and OuRecipeDtlList, which Print reads after a
 * successful hand-out. Hand-out and cancel both call DealOuDrugDistribute, with true and false
 * respectively, and both finish with Search, whose last step clears the loading flags and
 * re-enables the hand-out button.
 */
using System;
using System.Threading.Tasks;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using System.Windows.Input;
using System.Collections.ObjectModel;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;
using System.Linq;
using AlneDor.Model.Parameter;
namespace AlneDor.ViewModel.FrontDesk
{
    public class DistributeMedicineViewModel : ViewModelBase
    {
        private uspHisOuPatientQry _CurrentPatient;
        private uspHisOuPatientQry _currentPatientPrint;
        private List<OuRecipeDtl> _OuRecipeDtlList;
        /// <summary>
        /// Both ends of the range start at the server's current time, not the local clock.
        /// </summary>
        private DateTime _searchStartDate = DBClientService.GetServerTime();
        private DateTime _searchEndDate = DBClientService.GetServerTime();
        private ObservableCollection<OuDrugDistribute> _noOuDrugDistributeObservableCollection = new ObservableCollection<OuDrugDistribute>();
        private List<OuDrugDistribute> _allOuDrugDistributeList = new List<OuDrugDistribute>();
        private ObservableCollection<OuDrugDistribute> _ouDrugDistributeObservableCollection = new ObservableCollection<OuDrugDistribute>();
        /// <summary>
        /// Key true means a loading message is shown, and Value holds that message. Search sets it
        /// for both lists, GetDetailsExcute for the detail list and Cancel for the handed-out list.
        /// </summary>
        private KeyValuePair<bool, string> _noDistributePair = new KeyValuePair<bool, string>(false, string.Empty);
        private KeyValuePair<bool, string> _distributedPair = new KeyValuePair<bool, string>(false, string.Empty);
        private KeyValuePair<bool, string> _recipeDtlPair = new KeyValuePair<bool, string>(false, string.Empty);
        /// <summary>
        /// Turned off while a hand-out is in progress, and turned back on only in Search's final
        /// UI-thread step.
        /// </summary>
        private bool _isDistributeBtnEnabled = true;
        private List<UspDistributeMedicine> _uspDistributeMedicineList = new List<UspDistributeMedicine>();


        public DistributeMedicineViewModel()
        {
            InitCommand();
        }

        #region 属性

        public DateTime SearchStartDate
        {
            get { return _searchStartDate; }
            set { base.SetProperty<DateTime>(ref this._searchStartDate, value); }
        }

        public DateTime SearchEndDate
        {
            get { return _searchEndDate; }
            set { base.SetProperty<DateTime>(ref this._searchEndDate, value); }
        }

        public ObservableCollection<OuDrugDistribute> NoOuDrugDistributeObservableCollection
        {
            get { return _noOuDrugDistributeObservableCollection; }
            set { base.SetProperty<ObservableCollection<OuDrugDistribute>>(ref this._noOuDrugDistributeObservableCollection, value); }
        }

        public List<OuDrugDistribute> AllOuDrugDistributeList
        {
            get { return _allOuDrugDistributeList; }
            set { base.SetProperty<List<OuDrugDistribute>>(ref this._allOuDrugDistributeList, value); }
        }

        public ObservableCollection<OuDrugDistribute> OuDrugDistributeObservableCollection
        {
            get { return _ouDrugDistributeObservableCollection; }
            set { base.SetProperty<ObservableCollection<OuDrugDistribute>>(ref this._ouDrugDistributeObservableCollection, value); }
        }

        public uspHisOuPatientQry CurrentPatient
        {
            get { return _CurrentPatient; }
            set { base.SetProperty<uspHisOuPatientQry>(ref this._CurrentPatient, value); }
        }
        public uspHisOuPatientQry CurrentPatientPrint
        {
            get { return _currentPatientPrint; }
            set { base.SetProperty<uspHisOuPatientQry>(ref this._currentPatientPrint, value); }
        }

        public KeyValuePair<bool, string> NoDistributePair
        {
            get { return _noDistributePair; }
            set { base.SetProperty<KeyValuePair<bool, string>>(ref this._noDistributePair, value); }
        }

        public KeyValuePair<bool, string> DistributedPair
        {
            get { return _distributedPair; }
            set { base.SetProperty<KeyValuePair<bool, string>>(ref this._distributedPair, value); }
        }

        public KeyValuePair<bool, string> RecipeDtlPair
        {
            get { return _recipeDtlPair; }
            set { base.SetProperty<KeyValuePair<bool, string>>(ref this._recipeDtlPair, value); }
        }

        public bool IsDistributeBtnEnabled
        {
            get { return _isDistributeBtnEnabled; }
            set { base.SetProperty<bool>(ref _isDistributeBtnEnabled, value); }
        }


        public List<OuRecipeDtl> OuRecipeDtlList
        {
            get { return _OuRecipeDtlList; }
            set { base.SetProperty<List<OuRecipeDtl>>(ref this._OuRecipeDtlList, value); }
        }

        /// <summary>
        /// 药嘱集合
        /// </summary>
        public List<UspDistributeMedicine> UspDistributeMedicineList
        {
            get { return _uspDistributeMedicineList; }
            set { base.SetProperty<List<UspDistributeMedicine>>(ref this._uspDistributeMedicineList, value); }
        }
        #endregion

        #region 命令
        public ICommand StartTimeSelectedDateChangedCommand { get; private set; }
        public ICommand EndTimeSelectedDateChangedCommand { get; private set; }
        public ICommand GetDetailsCommand { get; private set; }
        public ICommand DistributeMedicineCommand { get; private set; }
        public ICommand ResetClickCommand { get; private set; }
        public ICommand PrintClickCommand { get; private set; }
        #endregion

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            this.StartTimeSelectedDateChangedCommand = new ViewModelCommand((parameter) => { SearchStartDateChangedExcute(); });
            this.EndTimeSelectedDateChangedCommand = new ViewModelCommand((parameter) => { SearchEndDateChangedExcute(); });
            this.SearchCommand = new ViewModelCommand((parameter) => { Search(); });
            this.ResetClickCommand = new ViewModelCommand((parameter) => { Reset(); });
            this.GetDetailsCommand = new ViewModelCommand((parameter) => { GetDetailsExcute(parameter); });
            this.DistributeMedicineCommand = new ViewModelCommand((parameter) => { DistributeMedicineExcute(); });
            this.CancelCommand = new ViewModelCommand((parameter) => { Cancel(parameter); });
            this.PrintClickCommand = new ViewModelCommand((parameter) => { PrintClickExcute(parameter); });

        }
        /// <summary>
        /// The loading flags are set on the calling thread before the task starts. The finally
        /// block marshals their reset to the UI thread, so the messages are cleared and the
        /// hand-out button is re-enabled even when the fetch throws.
        /// </summary>
        protected override void Search()
        {
            this.NoDistributePair = new KeyValuePair<bool, string>(true, "正在加载中...");
            this.DistributedPair = new KeyValuePair<bool, string>(true, "正在加载中...");
            //异步加载数据
            DispatcherHelper.Initialize();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    DrugDistributeAll DrugDistributeAll = OuPatient.GetDrugDistributeAll(SearchStartDate, SearchEndDate, UserProfiles.LocationID);
                    this.NoOuDrugDistributeObservableCollection = DrugDistributeAll.NoOuDrugDistribute.ToObservableCollection();
                    this.OuDrugDistributeObservableCollection = DrugDistributeAll.OuDrugDistribute.ToObservableCollection();
                    // Union drops repeated items by their default equality, so an item present in
                    // both lists appears once. This combined list is the source that hand-out and
                    // cancel search by InvoNo.
                    this.AllOuDrugDistributeList = this.NoOuDrugDistributeObservableCollection.Union(this.OuDrugDistributeObservableCollection).ToList();
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);
                }
                finally
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        this.NoDistributePair = new KeyValuePair<bool, string>(false, string.Empty);
                        this.DistributedPair = new KeyValuePair<bool, string>(false, string.Empty);
                        this.IsDistributeBtnEnabled = true;
                    });
                }
            });

        }
        /// <summary>
        /// 重置
        /// </summary>
        private void Reset()
        {
            // AllOuDrugDistributeList is not cleared here, so it holds the last search's rows
            // until the next Search.
            CurrentPatient = null;
            UspDistributeMedicineList = new List<UspDistributeMedicine>();
            SearchStartDate = DBClientService.GetServerTime();
            SearchEndDate = DBClientService.GetServerTime();
            this.NoOuDrugDistributeObservableCollection.Clear();
            this.OuDrugDistributeObservableCollection.Clear();
            OuRecipeDtlList = new List<OuRecipeDtl>();
        }

        /// <summary>
        /// 点击某一病人时候执行的方法
        /// </summary>
        /// <param name="parameter"></param>
        private void GetDetailsExcute(Object parameter)
        {
            // Any other parameter type, including null, is ignored.
            if (!(parameter is OuDrugDistribute))
            {
                return;
            }

            this.RecipeDtlPair = new KeyValuePair<bool, string>(true, "加载处方信息中...");
            this.OuRecipeDtlList = new List<OuRecipeDtl>();
            // Clearing every flag first means that at most one pending row is left selected by
            // this click.
            foreach (var item in this.NoOuDrugDistributeObservableCollection)
            {
                item.IsSelected = false;
            }
            OuDrugDistribute ouDrugDistribute = parameter as OuDrugDistribute;
            // FirstOrDefault returns null if no pending row has this InvoNo, for example when a
            // handed-out row is clicked. No pending row is then selected.
            OuDrugDistribute selectedRow = this.NoOuDrugDistributeObservableCollection.Where(t => t.InvoNo == ouDrugDistribute.InvoNo).FirstOrDefault();
            // The match is null when the clicked row's InvoNo is not among the pending rows; the
            // flags then stay cleared.
            if (selectedRow != null)
                selectedRow.IsSelected = true;
            // The collection is replaced with a deep clone through the property setter, so the
            // bound view receives a new collection instance after the selection flags change.
            this.NoOuDrugDistributeObservableCollection = this.NoOuDrugDistributeObservableCollection.DeepClone() as ObservableCollection<OuDrugDistribute>;
            CancellingTheCurrentRegisteredPatient(ouDrugDistribute);
        }
        /// <summary>
        /// 加载当前选择病人的处方明细
        /// </summary>
        private void CancellingTheCurrentRegisteredPatient(OuDrugDistribute ouDrugDistribute)
        {
            // The patient record is fetched on the calling thread before the task starts, so
            // CurrentPatient changes at once while the two detail lists arrive later.
            CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(ouDrugDistribute.MzRegId);
            DispatcherHelper.Initialize();
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // These locals shadow the properties of the same names; the this.-qualified
                    // lines below publish them.
                    List<UspDistributeMedicine> UspDistributeMedicineList = OuPatient.GetMedicineDetailsByRecipeIdlist(ouDrugDistribute.MzRegId, ouDrugDistribute.InvoId);
                    List<OuRecipeDtl> OuRecipeDtlList = OuPatient.GetByRecipeId(ouDrugDistribute.MzRegId, ouDrugDistribute.InvoId);

                    this.UspDistributeMedicineList = UspDistributeMedicineList;
                    this.OuRecipeDtlList = OuRecipeDtlList;
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);
                }
                finally
                {
                    // Clears the detail loading message whatever the outcome of the fetch.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        RecipeDtlPair = new KeyValuePair<bool, string>(false, string.Empty);
                    });
                }
            });
        }
        /// <summary>
        /// 发药操作
        /// </summary>
        private void DistributeMedicineExcute()
        {
            // Returns without acting when the permission check fails.
            if (!IsCanAccessThisModule("前台咨询", "药房发药", "打开"))
                return;
            List<OuDrugDistribute> saveOuDrugDistributeList = new List<OuDrugDistribute>();

            #region 取出选中Item并存入集合中。
            // Only pending rows with IsSelected set are handed out.
            List<OuDrugDistribute> NoOuDrugDistributeList = this.NoOuDrugDistributeObservableCollection.Where(t => t.IsSelected == true).ToList();
            #endregion              

            Medicine(saveOuDrugDistributeList, NoOuDrugDistributeList);

        }
        /// <summary>
        ///  发药
        /// </summary>
        /// <param name="saveOuDrugDistributeList">要进行发药的数据集</param>
        /// <param name="NoOuDrugDistributeList">选中的未发药数据</param>
        private void Medicine(List<OuDrugDistribute> saveOuDrugDistributeList, List<OuDrugDistribute> NoOuDrugDistributeList)
        {

            // An empty selection stops here with a reminder, before any dialog or service call.
            if (!(NoOuDrugDistributeList.Count > 0))
            {
                FrmMessageRemind.Show("请选择要确认的处方！");
                return;
            }

            // For each selected row, every row in AllOuDrugDistributeList with the same InvoNo is
            // added, whether pending or handed out, so rows sharing one invoice number go to the
            // service together. If two selected rows share one InvoNo, that group is added twice.
            foreach (OuDrugDistribute NoOuDrugDistribute in NoOuDrugDistributeList)
            {

                //取得患者信息带出相关此患者的所有数据
                List<OuDrugDistribute> ll = this.AllOuDrugDistributeList.Where(t => t.InvoNo == NoOuDrugDistribute.InvoNo).ToList();
                foreach (OuDrugDistribute drugDistribute in ll)
                {
                    saveOuDrugDistributeList.Add(drugDistribute);
                }
            }
            List<string> invoNos = saveOuDrugDistributeList.CopyTo("PatName").Distinct().ToList();
            string str = string.Empty;
            // Builds the confirmation text by appending each selected patient name in 【】 brackets.
            // For example, rows for patients X and Y give 【X】【Y】.
            foreach (var drug in NoOuDrugDistributeList)
            {
                str = string.Format("{0}【{1}】", str, drug.PatName);
            }

            // Any result other than an explicit true from the dialog cancels, and nothing is sent.
            if (FrmMessageBox.ShowDialog(string.Format("是否确认{0}发药？", str), "系统提示") != true)
            {
                return;
            }

            // The button stays disabled until the Search started in DealOuDrugDistributeExcute's
            // finally block reaches its UI-thread step.
            IsDistributeBtnEnabled = false;
            DispatcherHelper.Initialize();
            // This runs on the calling thread, unlike the background task used by cancel.
            DealOuDrugDistributeExcute(saveOuDrugDistributeList);
        }

        private void DealOuDrugDistributeExcute(List<OuDrugDistribute> saveOuDrugDistributeList)
        {
            try
            {

                // The first argument true selects hand-out, while AmendStock passes false to
                // cancel. An ErrorCode of 0 is treated as success.
                ReturnValue result = OuPatient.DealOuDrugDistribute(true, saveOuDrugDistributeList, UserProfiles.UserID, UserProfiles.LocationID);
                if (result.ErrorCode == 0)
                {
                    // Printing happens only when blnPassTest is false. It must come before the
                    // resets below, because Print reads CurrentPatient and the two detail lists
                    // loaded by the last row click.
                    if (UserProfiles.blnPassTest == false)
                    {
                        Print();
                    }
                    CurrentPatient = null;
                    UspDistributeMedicineList = new List<UspDistributeMedicine>();
                    OuRecipeDtlList = new List<OuRecipeDtl>();
                    FrmMessageRemind.Show("发药成功！");
                }
                else
                {
                    FrmMessageRemind.Show("发药异常！" + result.ErrorMsg);
                }

            }
            catch (Exception ex)
            {
                BaseForm.FrmShowError.Show(ex);
            }
            finally
            {
                // Search runs whether the call succeeded, failed or threw, so both lists are
                // refreshed and the button is re-enabled.
                Search();
            }
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        private void Cancel(Object parameter)
        {
            // Returns without acting when the permission check for deleting or voiding fails.
            if (!IsCanAccessThisModule("前台咨询", "药房发药", "删除/作废"))
                return;
            if (!(parameter is OuDrugDistribute))
            {
                return;
            }

            OuDrugDistribute ouDrugDistribute = parameter as OuDrugDistribute;

            if (ouDrugDistribute == null)
                return;
            // This loading message is cleared only by the Search that AmendStock runs afterwards.
            this.DistributedPair = new KeyValuePair<bool, string>(true, "正在取消中...");
            DispatcherHelper.Initialize();
            AmendStock(ouDrugDistribute);
        }
        /// <summary>
        /// 执行矫正库存
        /// </summary>
        private void AmendStock(OuDrugDistribute ouDrugDistribute)
        {
            // Gathers every row sharing the clicked row's InvoNo, so cancelling one row cancels
            // its whole invoice group. DealOuDrugDistribute is then called with false, and its
            // result is passed as the argument of the UI-thread callback that reports success or
            // the error message.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    List<OuDrugDistribute> saveOuDrugDistributeList = new List<OuDrugDistribute>();
                    List<OuDrugDistribute> ll = this.AllOuDrugDistributeList.Where(t => t.InvoNo == ouDrugDistribute.InvoNo).ToList();
                    foreach (OuDrugDistribute drugDistribute in ll)
                    {
                        saveOuDrugDistributeList.Add(drugDistribute);
                    }
                    ReturnValue result = OuPatient.DealOuDrugDistribute(false, saveOuDrugDistributeList, UserProfiles.UserID, UserProfiles.LocationID);
                    DispatcherHelper.CheckBeginInvokeOnUI(Result =>
                    {
                        if (Result.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("取消成功！");
                        }
                        else
                        {
                            FrmMessageRemind.Show("取消异常！" + Result.ErrorMsg);
                        }
                    }, result);
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);
                }
                finally
                {
                    // Search is called from the background task in every case, and Search clears
                    // the loading messages on the UI thread.
                    Search();
                }
            });
        }

        /// <summary>
        /// 执行预览
        /// </summary>
        private void PrintClickExcute(object parameter)
        {
            if (parameter == null || !(parameter is OuDrugDistribute))
                return;

            List<UspDistributeMedicine> OuRecipeDetailAccountList;
            List<OuRecipeDtl> _OuRecipeDtlList = new List<OuRecipeDtl>();

            OuDrugDistribute ouDrugDistribute = parameter as OuDrugDistribute;
            ouDrugDistribute = ouDrugDistribute.DeepClone() as OuDrugDistribute;
            // The preview loads everything on the calling thread into CurrentPatientPrint and
            // local lists, leaving untouched the CurrentPatient and detail lists that Print uses.
            CurrentPatientPrint = OuClinicDiagnosis.GetOuPatientQry(ouDrugDistribute.MzRegId);
            OuRecipeDetailAccountList = OuPatient.GetMedicineDetailsByRecipeIdlist(ouDrugDistribute.MzRegId, ouDrugDistribute.InvoId);
            _OuRecipeDtlList = OuPatient.GetByRecipeId(ouDrugDistribute.MzRegId, ouDrugDistribute.InvoId);
            // A null patient lookup shows the reminder to choose a patient. If either detail list
            // is null, nothing is printed and no message appears.
            if (CurrentPatientPrint != null)
            {
                if (_OuRecipeDtlList != null && OuRecipeDetailAccountList != null)
                    PrintHelper.DistributeMedicinePrint("DistributeMedicineReport", _OuRecipeDtlList, OuRecipeDetailAccountList, CurrentPatientPrint);
            }
            else

                FrmMessageRemind.Show("请先选择病人！");
        }
        /// <summary>
        /// 执行打印
        /// </summary>
        private void Print()
        {
            // Prints from the state loaded by the last row click. With no patient loaded, it shows
            // the reminder instead.
            if (CurrentPatient != null)
            {
                if (OuRecipeDtlList != null && UspDistributeMedicineList != null)
                    PrintHelper.DistributeMedicinePrint("DistributeMedicineReport", OuRecipeDtlList, UspDistributeMedicineList, CurrentPatient);
            }
            else

                FrmMessageRemind.Show("请先选择病人！");
        }
        /// <summary>
        /// Only the date parts are compared, and the end is moved only when the start passes it.
        /// With today as day 10 and the end on day 9, a start on day 12 moves the end to day 12,
        /// and a start on day 9.5's date of day 9 leaves the range alone. With the end on day 5, a
        /// start on day 8 moves the end to today, day 10.
        /// </summary>
        private void SearchStartDateChangedExcute()
        {
            DateTime now = DBClientService.GetServerTime().Date;
            if (SearchStartDate.Date > SearchEndDate.Date && SearchStartDate.Date > now)
            {
                SearchEndDate = SearchStartDate;
            }
            else if (SearchStartDate.Date > SearchEndDate.Date && SearchStartDate.Date <= now)
            {
                SearchEndDate = now;
            }
        }

        /// <summary>
        /// Only the date parts are compared, and the start is moved only when the end falls before
        /// it. With today as day 10 and the start on day 15, an end on day 12 pulls the start back
        /// to day 10. An end on day 7 with the start on day 9 sets the start to day 7.
        /// </summary>
        private void SearchEndDateChangedExcute()
        {
            DateTime now = DBClientService.GetServerTime().Date;
            if (SearchEndDate.Date < SearchStartDate.Date && SearchEndDate.Date > now)
            {
                SearchStartDate = now;
            }
            else if (SearchEndDate.Date < SearchStartDate.Date && SearchEndDate.Date <= now)
            {
                SearchStartDate = SearchEndDate;
            }
        }
    }
}
