/*
 * Drives an outpatient pharmacy dispensing screen. Search loads every dispensing row for the date
 * range and the user's location on a background task, splits the rows by IsDistributed into a
 * pending list and a dispensed list with one row per InvoNo, and publishes both on the UI thread.
 * GetDetails selects one pending invoice and loads its patient, medicine and recipe detail.
 * DistributeMedicine and Cancel send all rows of the chosen invoices to DealOuDrugDistribute with
 * a true or false flag, then rerun Search. DistributedListAll is the shared source both read from,
 * so it reflects the last Search. The busy pairs drive loading indicators.
 */
namespace AlneDor.ViewModel.OuPatient
{
    #region orgin namespace
    using System.Collections.Generic;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using AlneDor.Config;
    using Service = AlneDor.Config.Service;
    using AlneDor.Config.Service;
    using AlneDor.Framework.Services;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
    using AlneDor.Model.Parameter;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Toolkit;
    using System.Threading.Tasks;
    using System.Data;
    using System.Windows;
    using AlneDor.Client.Base;
    using BaseForm = AlneDor.Client.Base.BaseForm;

    #endregion

    /// <summary>
    /// 发药
    /// </summary>
    public class DistributeMedicineViewModel : ViewModelBase
    {
        #region 公共属性

        /// <summary>
        /// 病人信息
        /// </summary>
        private uspHisOuPatientQry m_CurrentPatient;

        /// <summary>
        /// 病人信息
        /// </summary>
        private uspHisOuPatientQry m_CurrentPatientPrint;
        /// <summary>
        /// Patient loaded by Print(object), kept apart from CurrentPatient so that printing another
        /// row does not replace the patient shown in the detail panel.
        /// </summary>
        public uspHisOuPatientQry CurrentPatientPrint
        {
            get { return m_CurrentPatientPrint; }
            set { base.SetProperty(ref m_CurrentPatientPrint, value); }
        }

        /// <summary>
        /// Set by GetDetails from the row's MzRegId and cleared by Reset and after a successful
        /// dispense; Print() refuses to print while it is null.
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return m_CurrentPatient; }
            set { base.SetProperty(ref m_CurrentPatient, value); }
        }

        #endregion

        #region construction

        /// <summary>
        /// Commands are created here, so every command property is non-null as soon as the view
        /// model exists.
        /// </summary>
        public DistributeMedicineViewModel()
        {
            InitCommand();
        }

        #endregion

        #region forthe component's display

        /// <summary>
        /// Visibility is held as the strings "Visible" and "Collapsed" rather than Visibility
        /// values; nothing in this class changes either one after initialisation.
        /// </summary>
        private string _westernMedicine = "Visible";
        public string WesternMedicine
        {
            get { return _westernMedicine; }
            set { base.SetProperty(ref _westernMedicine, value); }
        }

        private string _tCM = "Collapsed";
        public string TCM
        {
            get { return _tCM; }
            set { base.SetProperty(ref _tCM, value); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        DateTime _searchStartDate = DateTime.Now;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime SearchStartDate
        {
            get
            {
                return _searchStartDate;
            }
            set
            {
                // Assigning the date does not reconcile it with SearchEndDate; that happens only
                // when the view fires SelectedStartDateChangedCommand.
                base.SetProperty(ref _searchStartDate, value);
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        DateTime _searchEndDate = DateTime.Now;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime SearchEndDate
        {
            get
            {
                return _searchEndDate;
            }
            set
            {
                // As with the start date, range correction happens only through
                // SelectedEndDateChangedCommand, not in this setter.
                base.SetProperty(ref _searchEndDate, value);
            }
        }

        /// <summary>
        /// 未转发数据
        /// </summary>
        ObservableCollection<OuDrugDistribute> _noDistributeList = new ObservableCollection<OuDrugDistribute>();

        /// <summary>
        /// 未转发数据
        /// </summary>
        public ObservableCollection<OuDrugDistribute> NoDistributeList
        {
            get
            {
                return _noDistributeList;
            }
            set
            {
                // Search and GetDetails replace the whole collection instead of editing it, so
                // bindings see a new instance each time.
                base.SetProperty(ref _noDistributeList, value);
            }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        bool _isSelectAll = false;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectAll
        {
            get
            {
                return _isSelectAll;
            }
            set
            {
                base.SetProperty(ref _isSelectAll, value);

                // SelectAll runs on every assignment, after the new value is stored, including the
                // assignments made by Reset and after a successful dispense.
                SelectAll();
            }
        }

        private void SelectAll()
        {
            foreach (OuDrugDistribute item in NoDistributeList)
            {
            }
        }

        /// <summary>
        /// 已转发数据
        /// </summary>
        List<OuDrugDistribute> _distributedListAll = new List<OuDrugDistribute>();

        /// <summary>
        /// 已转发数据
        /// </summary>
        public List<OuDrugDistribute> DistributedListAll
        {
            get
            {
                return _distributedListAll;
            }
            set
            {
                // Holds every row of the last search, pending and dispensed, possibly several per
                // InvoNo. DistributeMedicine and Cancel collect the rows they send from here by
                // InvoNo, so it must have been filled by Search for the invoices the user acts on.
                base.SetProperty(ref _distributedListAll, value);
            }
        }


        /// <summary>
        /// One representative row per InvoNo that has any dispensed row, built by Search.
        /// </summary>
        ObservableCollection<OuDrugDistribute> _distributedList = new ObservableCollection<OuDrugDistribute>();

        /// <summary>
        /// 已转发数据
        /// </summary>
        public ObservableCollection<OuDrugDistribute> DistributedList
        {
            get
            {
                return _distributedList;
            }
            set
            {
                base.SetProperty(ref _distributedList, value);
            }
        }
        /// <summary>
        /// Key is the busy flag and Value the message shown while busy; Search sets it to true
        /// before starting its task and back to false in the task's finally block.
        /// </summary>
        KeyValuePair<bool, string> _noDistributePair = new KeyValuePair<bool, string>(false, string.Empty);
        /// <summary>
        /// 查询未转发的正忙标志及正忙内容
        /// </summary>
        public KeyValuePair<bool, string> NoDistributePair
        {
            get
            {
                return _noDistributePair;
            }
            set
            {
                base.SetProperty(ref _noDistributePair, value);
            }
        }

        /// <summary>
        /// Set busy by Search and by Cancel; only Search's finally block clears it.
        /// </summary>
        KeyValuePair<bool, string> _distributedPair = new KeyValuePair<bool, string>(false, string.Empty);
        /// <summary>
        /// 查询已转发的正忙标志及正忙内容
        /// </summary>
        public KeyValuePair<bool, string> DistributedPair
        {
            get
            {
                return _distributedPair;
            }
            set
            {
                base.SetProperty(ref _distributedPair, value);
            }
        }

        /// <summary>
        /// Set busy by GetDetails while its background load runs.
        /// </summary>
        KeyValuePair<bool, string> _recipeDtlPair = new KeyValuePair<bool, string>(false, string.Empty);
        /// <summary>
        /// 查询明细的正忙标志及正忙内容
        /// </summary>
        public KeyValuePair<bool, string> RecipeDtlPair
        {
            get
            {
                return _recipeDtlPair;
            }
            set
            {
                base.SetProperty(ref _recipeDtlPair, value);
            }
        }

        /// <summary>
        /// 是否允许按钮执行
        /// </summary>
        bool _isDistributeBtnEnabled = true;
        /// <summary>
        /// 是否允许按钮执行
        /// </summary>
        public bool IsDistributeBtnEnabled
        {
            // Cleared when a dispense is confirmed and set again only in Search's finally block,
            // which the dispense task always reaches.
            get { return _isDistributeBtnEnabled; }
            set { base.SetProperty(ref _isDistributeBtnEnabled, value); }
        }

        /// <summary>
        /// 处方明细
        /// </summary>
        List<UspOuRecipeDtl> _recipeDtlList;
        /// <summary>
        /// 处方明细
        /// </summary>
        public List<UspOuRecipeDtl> RecipeDtlList
        {
            get { return _recipeDtlList; }
            // Recipe lines of the invoice chosen in GetDetails, filtered by INVONO; Print() uses
            // it together with MedicineDtllist.
            set { base.SetProperty(ref _recipeDtlList, value); }
        }

        List<UspDistributeMedicine> _medicineDtllist = new List<UspDistributeMedicine>();
        /// <summary>
        /// 发药信息
        /// </summary>
        public List<UspDistributeMedicine> MedicineDtllist
        {
            get { return _medicineDtllist; }
            // Medicine lines for the chosen registration and invoice, replaced whole by GetDetails
            // and reset to an empty list after dispensing.
            set { base.SetProperty(ref _medicineDtllist, value); }
        }


        List<UspOuRecipeDtl> _recipeDtlListPrint;
        /// <summary>
        /// 打印明细
        /// </summary>
        public List<UspOuRecipeDtl> RecipeDtlListPrint
        {
            get { return _recipeDtlListPrint; }
            // Filled by Print(object) for the row being printed, independent of RecipeDtlList.
            set { base.SetProperty(ref _recipeDtlListPrint, value); }
        }

        List<UspDistributeMedicine> _medicineDtllistPrint = new List<UspDistributeMedicine>();
        /// <summary>
        /// 打印信息
        /// </summary>
        public List<UspDistributeMedicine> MedicineDtllistPrint
        {
            get { return _medicineDtllistPrint; }
            // Medicine lines fetched by Print(object); kept separate from MedicineDtllist for the
            // same reason.
            set { base.SetProperty(ref _medicineDtllistPrint, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// Bound to SearchStartDateChanged, which pushes the end date forward when the start date
        /// passes it.
        /// </summary>
        public ICommand SelectedStartDateChangedCommand { get; private set; }

        public ICommand SelectedEndDateChangedCommand { get; private set; }

        /// <summary>
        /// 查看明细
        /// </summary>
        public ICommand GetDetailsCommand { get; private set; }

        /// <summary>
        /// 发药命令函数
        /// </summary>
        public ICommand DistributeMedicineCommand { get; private set; }

        /// <summary>
        /// Expects an OuDrugDistributeEXInfo parameter; any other parameter is ignored by
        /// SelectAllForPatient.
        /// </summary>
        public ICommand SelectPatientCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// 初始化Command函数
        /// </summary>
        protected override void InitCommand()
        {
            // Only GetDetails, Cancel, SelectPatient and Print pass the command parameter on; the
            // other commands ignore it.
            this.SelectedStartDateChangedCommand = new ViewModelCommand(parameter => SearchStartDateChanged());

            this.SelectedEndDateChangedCommand = new ViewModelCommand(parameter => SearchEndDateChanged());

            this.SearchCommand = new ViewModelCommand(obj => Search());

            this.ResetCommand = new ViewModelCommand(obj => Reset());

            this.GetDetailsCommand = new ViewModelCommand(obj => GetDetails(obj));

            this.DistributeMedicineCommand = new ViewModelCommand(obj => DistributeMedicine());

            this.CancelCommand = new ViewModelCommand(obj => Cancel(obj));

            this.SelectPatientCommand = new ViewModelCommand(obj => SelectAllForPatient(obj));

            // Binds the parameterised Print overload; the parameterless Print is called only after
            // a successful dispense.
            PrintCommand = new ViewModelCommand(obj => Print(obj));
        }

        #endregion

        #region comand function

        /// <summary>
        /// 初始化查询
        /// </summary>
        protected override void Search()
        {
            // Busy flags are raised on the calling thread before the task starts, so the
            // indicators show at once.
            NoDistributePair = new KeyValuePair<bool, string>(true, "正在加载中...");
            DistributedPair = new KeyValuePair<bool, string>(true, "正在加载中...");
            // Called on the calling thread before the task starts, as each method here does before
            // it uses CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    #region Linq/lambda

                    // Fetches every row in the date range for the current location; the result
                    // replaces DistributedListAll from the background thread.
                    DistributedListAll = Service.OuPatient.GetOuDrugDistributeListByDate(this.SearchStartDate, this.SearchEndDate, UserProfiles.LocationID);

                    // Distinct invoice numbers that have at least one row not yet dispensed.
                    ObservableCollection<string> temp = DistributedListAll.Where(t => !t.IsDistributed).Select(t => t.InvoNo).Distinct().ToObservableCollection();

                    ObservableCollection<OuDrugDistribute> noDistributeList = new ObservableCollection<OuDrugDistribute>();
                    foreach (var item in temp)
                    {

                        // The search runs over all rows, not just pending ones. If invoice A has
                        // pending row ID 5 and dispensed row ID 7, A appears in both temp and
                        // temp2, and both lists get row 7.
                        List<OuDrugDistribute> FindList = DistributedListAll.FindAll(t=>t.InvoNo== item);
                        //查出多个处方信息时只取最大处方信息
                        if (FindList.Count > 1)
                        {
                            // Picks the highest ID; Find then returns the first row with that ID.
                            int id = FindList.Max(t => t.ID);
                            OuDrugDistribute kk = FindList.Find(t => t.ID == id);
                            noDistributeList.Add(kk);
                        }
                        else
                        {
                            // FindList is never empty here, because item was taken from the same
                            // DistributedListAll.
                            noDistributeList.Add(FindList[0]);
                        }
                    }

                    // Same grouping as above for invoices that have at least one dispensed row,
                    // again keeping the row with the largest ID.
                    ObservableCollection<string> temp2 = DistributedListAll.Where(t => t.IsDistributed).Select(t => t.InvoNo).Distinct().ToObservableCollection();
                    ObservableCollection<OuDrugDistribute> DistributedList = new ObservableCollection<OuDrugDistribute>();
                    foreach (var item in temp2)
                    {

                        List<OuDrugDistribute> FindList = DistributedListAll.FindAll(t=>t.InvoNo== item);
                        if (FindList.Count > 1)
                        {
                            int id = FindList.Max(t => t.ID);
                            OuDrugDistribute kk = FindList.Find(t => t.ID == id);
                            DistributedList.Add(kk);
                        }
                        else
                        {
                            DistributedList.Add(FindList[0]);
                        }
                    }
                    // Both collections are built off the UI thread and handed to it in a single
                    // callback, so the two lists are replaced together.
                    DispatcherHelper.CheckBeginInvokeOnUI((noDistributeList, distributedList) =>
                    {
                        NoDistributeList = noDistributeList;
                        this.DistributedList = distributedList;
                    }, noDistributeList, DistributedList);

                    #endregion
                }
                catch (Exception ex)
                {
                    // On failure the lists keep their previous contents; the finally block still
                    // clears the busy state.
                    BaseForm.FrmShowError.Show(ex);
                }
                finally
                {
                    // Runs whether the query succeeded or failed, and also after every dispense
                    // and cancel, since both call Search in their finally blocks.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        NoDistributePair = new KeyValuePair<bool, string>(false, string.Empty);
                        DistributedPair = new KeyValuePair<bool, string>(false, string.Empty);
                        IsDistributeBtnEnabled = true;
                    });
                }
            });
        }

        /// <summary>
        /// 重置函数
        /// </summary>
        void Reset()
        {
            // Clears the detail and search state. DistributedListAll is left as is, but with
            // NoDistributeList emptied nothing can be selected for dispensing until the next
            // Search.
            CurrentPatient = null;
            MedicineDtllist = new List<UspDistributeMedicine>();
            // Assigning the dates through the properties does not fire the date-changed commands,
            // so no range correction runs here.
            SearchStartDate = DateTime.Now;
            SearchEndDate = DateTime.Now;
            // The existing collections are emptied in place rather than replaced.
            NoDistributeList.Clear();
            DistributedList.Clear();
            // This assignment also triggers SelectAll through the setter.
            IsSelectAll = false;
            
            RecipeDtlList = new List<UspOuRecipeDtl>();
        }

        /// <summary>
        /// 查看明细函数
        /// </summary>
        /// <param name="param"></param>
        void GetDetails(object param)
        {
            // Any parameter that is not an OuDrugDistribute is ignored without feedback.
            if (param is OuDrugDistribute)
            {
                RecipeDtlPair = new KeyValuePair<bool, string>(true, "加载处方信息中...");
                RecipeDtlList = new List<UspOuRecipeDtl>();
                var info = param as OuDrugDistribute;
                // Clears every pending selection first, so after this call exactly one invoice is
                // selected, which is the set DistributeMedicine will send.
                foreach (OuDrugDistribute item in NoDistributeList)
                {
                    item.IsSelected = false;
                }
                // Marks the first pending row with the same InvoNo, which is the single row Search
                // kept for that invoice.
                NoDistributeList.Where(t => t.InvoNo == info.InvoNo).FirstOrDefault().IsSelected = true;
                // The collection is reassigned to a deep copy cast back to ObservableCollection,
                // which raises a change for the whole property; info still refers to the object
                // passed in, not to an item of the new list.
                NoDistributeList = NoDistributeList.DeepClone() as ObservableCollection<OuDrugDistribute>;
                // The patient is loaded synchronously on the calling thread before the background
                // task starts.
                CurrentPatient = Service.OuClinicDiagnosis.GetOuPatientQry(info.MzRegId);

                DispatcherHelper.Initialize();
                Task task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // 只取这张单据所收的药品
                        List<UspDistributeMedicine> TempZ = Service.OuPatient.GetMedicineDetailsByRecipeIdlist(info.MzRegId, info.InvoId);

                        // Takes every recipe line of the registration and keeps only those whose
                        // INVONO equals the selected invoice number.
                        List<UspOuRecipeDtl> TempX = Service.OuPatient.GetByRecipeId(info.MzRegId).FindAll(t => t.INVONO == info.InvoNo);
                        // Medicine and recipe lines are published together in one UI callback.
                        DispatcherHelper.CheckBeginInvokeOnUI((z, x) =>
                        {
                            MedicineDtllist = z;
                            RecipeDtlList = x;
                        }, TempZ, TempX);
                    }
                    catch (Exception ex)
                    {
                        BaseForm.FrmShowError.Show(ex);
                    }
                    finally
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // Cleared even on error, in which case RecipeDtlList stays the empty
                            // list set before the task started.
                            RecipeDtlPair = new KeyValuePair<bool, string>(false, string.Empty);
                        });
                    }
                });
            }
        }

        #region 发药方法
        /// <summary>
        /// 发药方法
        /// </summary>
        void DistributeMedicine()
        {
            #region 权限判断
            // Needs the edit right; without it the method returns before any state changes.
            if (!IsCanAccessThisModule("前台咨询", "药房发药", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            #endregion

            var saveList = new List<OuDrugDistribute>();

            // Each selected pending row stands for one invoice.
            List<OuDrugDistribute> _list = NoDistributeList.Where(t => t.IsSelected).ToList();

            if (!(_list.Count > 0))
            {
                FrmMessageRemind.Show("请选择要确认的处方！");
                return;
            }

            foreach (var item in _list)
            {
                // Collects every row with that InvoNo, dispensed or not. An invoice with three
                // rows in the last search sends three rows to the service.
                List<OuDrugDistribute> temp = this.DistributedListAll.Where(t => t.InvoNo == item.InvoNo).ToList();

                foreach (var detail in temp)
                {
                    saveList.Add(detail);
                }
            }

            //           保存            //

            List<string> SaveListName = saveList.CopyTo("PatName").Distinct().ToList();
            // One bracketed patient name per selected invoice, built from _list rather than
            // saveList.
            string strPatName = "";
            foreach (OuDrugDistribute item in _list)
            {
                strPatName += string.Format("【{0}】", item.PatName);
            }
            // ShowDialog returns a nullable bool; only an explicit true proceeds, and closing or
            // declining leaves everything unchanged.
            if (FrmMessageBox.ShowDialog(string.Format("是否确认{0}发药？", strPatName), "系统提示") == true)
            {
                // Stays disabled until Search's finally block runs, which blocks a second dispense
                // while this one is in flight.
                IsDistributeBtnEnabled = false;
                DispatcherHelper.Initialize();
                var task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The true flag dispenses; Cancel makes the same call with false.
                        ReturnValue returnValue = Service.OuPatient.DealOuDrugDistribute(true, saveList, UserProfiles.UserID, UserProfiles.LocationID);//发药
                        DispatcherHelper.CheckBeginInvokeOnUI(Result =>
                        {
                            // ErrorCode 0 is treated as success; any other code shows ErrorMsg and
                            // keeps the current detail.
                            if (Result.ErrorCode == 0)
                            {
                                //发药成功后 打印
                                Print();
                                // Print() has just run on the detail last loaded by GetDetails;
                                // the clearing that follows must stay after it, or it would find
                                // no patient to print.
                                IsSelectAll = false;
                                CurrentPatient = null;
                                MedicineDtllist = new List<UspDistributeMedicine>();
                                RecipeDtlList = new List<UspOuRecipeDtl>();
                                FrmMessageRemind.Show("发药成功！");
                            }
                            else
                            {
                                FrmMessageRemind.Show("发药异常！" + Result.ErrorMsg);
                            }

                        }, returnValue);

                    }
                    catch (Exception ex)
                    {
                        BaseForm.FrmShowError.Show(ex);
                    }
                    finally
                    {
                        // Refreshes both lists whether or not dispensing succeeded, and re-enables
                        // the dispense button.
                        Search();//重新绑定设置页面
                    }
                });
            }
        }
        #endregion


        /// <summary>
        /// 取消发药
        /// </summary>
        /// <param name="param"></param>
        void Cancel(object param)
        {
            #region 权限判断
            // Cancelling needs the delete/void right rather than the edit right that dispensing
            // needs.
            if (!IsCanAccessThisModule("前台咨询", "药房发药", "删除/作废"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有 删除/作废 权限,请与系统管理员联系！", "系统提示");
                return;
            }
            #endregion
            // Any parameter that is not an OuDrugDistribute is ignored.
            if (param is OuDrugDistribute)
            {
                OuDrugDistribute OuDrugDistri = param as OuDrugDistribute;
                if (OuDrugDistri != null)
                {
                    // Only the dispensed list shows as busy; Search clears it afterwards.
                    DistributedPair = new KeyValuePair<bool, string>(true, "正在取消中...");
                    DispatcherHelper.Initialize();
                    var task = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            List<OuDrugDistribute> saveList = new List<OuDrugDistribute>();
                            // All rows of the invoice are sent, not only the row that was clicked.
                            List<OuDrugDistribute> _list = DistributedListAll.Where(t => t.InvoNo == OuDrugDistri.InvoNo).ToList();

                            foreach (var item in _list)
                            {
                                saveList.Add(item);
                            }

                            // The false flag reverses dispensing for these rows.
                            ReturnValue returnValue = Service.OuPatient.DealOuDrugDistribute(false, saveList, UserProfiles.UserID, UserProfiles.LocationID);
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

                            }, returnValue);

                        }
                        catch (Exception ex)
                        {
                            BaseForm.FrmShowError.Show(ex);
                        }
                        finally
                        {
                            // Runs even after an exception, so the lists show the state stored
                            // after the attempt.
                            Search();
                        }
                    });
                }

            }
        }

        /// <summary>
        /// The group flag flips only if some item already equals it, and then every item is set to
        /// the flag. With the flag false and items [true, false], it becomes true and both items
        /// become true. With the flag false and every item true, it stays false and every item is
        /// cleared.
        /// </summary>
        void SelectAllForPatient(object param)
        {
            if (param is OuDrugDistributeEXInfo)
            {
                OuDrugDistributeEXInfo info = param as OuDrugDistributeEXInfo;

                if (info.DrugDistributeList.Any(t => t.IsSelected == info.IsSelectAll))
                    info.IsSelectAll = !info.IsSelectAll;

                foreach (OuDrugDistributeEX item in info.DrugDistributeList)
                {
                    item.IsSelected = info.IsSelectAll;
                }
            }
        }

        /// <summary>
        /// 打印发药单
        /// </summary>
        /// <param name="param"></param>
        void Print(object param)
        {
            // Fetches patient, medicine and recipe data synchronously on the calling thread,
            // independent of the detail panel.
            if (param != null)
            {
                if (param is OuDrugDistribute)
                {
                    RecipeDtlListPrint = new List<UspOuRecipeDtl>();
                    OuDrugDistribute info = param as OuDrugDistribute;
                    // Works on a deep copy of the row, so the bound item is not touched while the
                    // print data is fetched.
                    info = info.DeepClone() as OuDrugDistribute;
                    CurrentPatientPrint = Service.OuClinicDiagnosis.GetOuPatientQry(info.MzRegId);
                    MedicineDtllistPrint = Service.OuPatient.GetMedicineDetailsByRecipeIdlist(info.MzRegId, info.InvoId);
                    RecipeDtlListPrint = Service.OuPatient.GetByRecipeId(info.MzRegId).FindAll(t => t.INVONO == info.InvoNo);
                    // Prints only when the patient is found and both lists are non-null; a null
                    // patient shows a reminder, while null lists skip printing silently.
                    if (CurrentPatientPrint != null)
                    {
                        if (RecipeDtlListPrint != null && MedicineDtllistPrint != null)
                            PrintHelper.DistributeMedicinePrint("DistributeMedicineReport", RecipeDtlListPrint, MedicineDtllistPrint, CurrentPatientPrint);
                    }
                    else
                        FrmMessageRemind.Show("请先选择病人！");
                }
            }
        }
        void Print()
        {

            // Uses the detail state from GetDetails; same null handling as the parameterised
            // overload.
            if (CurrentPatient != null)
            {
                if (RecipeDtlList != null && MedicineDtllist != null)
                    PrintHelper.DistributeMedicinePrint("DistributeMedicineReport", RecipeDtlList, MedicineDtllist, CurrentPatient);
            }
            else
                FrmMessageRemind.Show("请先选择病人！");
        }



        /// <summary>
        /// 开始时间发生变化
        /// </summary>
        void SearchStartDateChanged()
        {
            // Today is taken from the server's clock, not the local machine's, and compared by
            // date only.
            DateTime now = Service.DBClientService.GetServerTime().Date;

            // When the start passes the end, the end becomes the start if the start is after
            // today, otherwise today. With today the 10th and end the 3rd, a start of the 5th
            // moves the end to the 10th, and a start of the 12th moves it to the 12th.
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
        /// 结束时间发生变化
        /// </summary>
        void SearchEndDateChanged()
        {
            // Uses the server's date, as the start-date handler does.
            DateTime now = Service.DBClientService.GetServerTime().Date;

            // When the end falls before the start, the start becomes today if the end is in the
            // future, otherwise the end. With today the 10th, start the 8th and end set to the
            // 6th, the start becomes the 6th; with start the 14th and end set to the 12th, the
            // start becomes the 10th.
            if (SearchEndDate.Date < SearchStartDate.Date && SearchEndDate.Date > now)
            {
                SearchStartDate = now;
            }
            else if (SearchEndDate.Date < SearchStartDate.Date && SearchEndDate.Date <= now)
            {
                SearchStartDate = SearchEndDate;
            }
        }
        #endregion

        /// <summary>
        /// Groups rows under one invoice number and patient with a group-level select-all flag;
        /// SelectAllForPatient reads and updates both the flag and the items.
        /// </summary>
        [Serializable]
        public class OuDrugDistributeEXInfo : ObservableObject
        {
            string _invoNo = "";

            /// <summary>
            /// 处方号
            /// </summary>
            public string InvoNo
            {
                get { return _invoNo; }
                set
                {
                    base.SetProperty(ref _invoNo, value);
                }
            }

            string _patName = "";

            /// <summary>
            /// 病人名称
            /// </summary>
            public string PatName
            {
                get { return _patName; }
                set
                {
                    base.SetProperty(ref _patName, value);
                }
            }

            bool _isSelectAll = false;

            /// <summary>
            /// 是否全选
            /// </summary>
            public bool IsSelectAll
            {
                get { return _isSelectAll; }
                set
                {
                    base.SetProperty(ref _isSelectAll, value);
                }
            }

            ObservableCollection<OuDrugDistributeEX> _drugDistributeList = new ObservableCollection<OuDrugDistributeEX>();

            /// <summary>
            /// 药品集合
            /// </summary>
            public ObservableCollection<OuDrugDistributeEX> DrugDistributeList
            {
                get { return _drugDistributeList; }
                set
                {
                    base.SetProperty(ref _drugDistributeList, value);
                }
            }
        }

        [Serializable]
        public class OuDrugDistributeEX : ObservableObject
        {
            /// <summary>
            /// This selection flag belongs to the wrapper and is separate from the IsSelected of
            /// the wrapped OuDrugDistribute that DistributeMedicine reads.
            /// </summary>
            bool _isSelected = false;
            /// <summary>
            /// 是否选中状态
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    base.SetProperty(ref _isSelected, value);
                }
            }

            /// <summary>
            /// Starts as a new empty OuDrugDistribute, so the wrapped row is non-null unless it is
            /// assigned null.
            /// </summary>
            OuDrugDistribute _drugDistributeInfo = new OuDrugDistribute();

            /// <summary>
            /// 药品信息
            /// </summary>
            public OuDrugDistribute DrugDistributeInfo
            {
                get { return _drugDistributeInfo; }
                set
                {
                    base.SetProperty(ref _drugDistributeInfo, value);
                }
            }
        }
    }
}
