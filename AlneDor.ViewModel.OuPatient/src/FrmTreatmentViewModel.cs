/*
 * Drives an outpatient treatment-plan screen with three tabs: treatment, physiotherapy and check.
 * Selecting a patient may take an edit lock keyed by the patient ID, depending on whether the
 * screen is open. Loading the control starts a background worker that reads fee categories and
 * exam definitions from the local cache. When the worker completes, it binds the chargeable items
 * for the current tab and creates the remaining commands. Each add, edit or delete updates two
 * things together: the displayed UspOuRecipeDtl collection and the OuRecipeDtl list in
 * TreatmentPlanInfo. Collect then recomputes the totals. Saving first builds one recipe per
 * non-empty tab, reconciles the exam summaries, sends the plan and reloads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// IsInModify records whether this view holds the edit lock on the current patient. The locking
    /// paths set it true, and LockPatient releases a lock only while it is true.
    /// </summary>
    public class FrmTreatmentViewModel : ViewModelBase
    {
        #region 变量

        /// <summary>
        /// Written only by the CurrentPatient setter, so every patient change passes through the
        /// lock handling there.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;                //当前处于点击状态的病人
        /// <summary>
        /// The list bound to the item grid. It can be a search-filtered subset of chargeItemAll, or
        /// the package list built by BindingCombination.
        /// </summary>
        private List<BsItem> _chargeItem;                          //收费项目列表
        private List<BsMzFeety> _lstMzFeety;                       //门诊费别列表
        /// <summary>
        /// Unfiltered item list from the last BindingChargeItem run. SearchExecute always filters
        /// this list, so a search shown after the package view still searches plain items.
        /// </summary>
        private List<BsItem> chargeItemAll;                        //所有收费项目列表
        /// <summary>
        /// Filled by bw_DoWork and read by AddTjRecordList to look up default results by exam item
        /// code.
        /// </summary>
        private List<BsTjItem> BsTjItemList;                        //体检明细项目列表
        /// <summary>
        /// Filled by bw_DoWork. AddTjRecordList uses it to find the member exam items of a group
        /// code.
        /// </summary>
        private List<BsTjGroup> BsTjGroupList;                      //体检组合项目列表
        /// <summary>
        /// Started from UserControlLoadedExecute each time the control loads. Its completion
        /// handler binds the item list and then creates the commands other than
        /// UserControlLoadedCommand.
        /// </summary>
        public System.ComponentModel.BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// The plan being edited and saved. It holds recipes, recipe details, exam records and
        /// summaries, plus the ID lists of stored rows to delete. GetPatientChargeInfo and the
        /// unload handler replace it with a fresh instance.
        /// </summary>
        private PMTreatmentPlan TreatmentPlanInfo = new PMTreatmentPlan();    //诊疗计划

        #endregion

        #region 属性

        /// <summary>
        /// 页面是否已经打开
        /// </summary>
        public bool IsOpened
        {
            get { return _isOpened; }
            set
            {
                // Closing the page while this view holds the patient's lock releases it. Closing
                // without holding the lock leaves another user's lock in place.
                if (!value && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify)
                {
                    LockPatient(false);
                }
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // Opening with a patient already selected: the lock dictionary is checked to
                    // see whether anyone, including this user, holds the patient.
                    if (Service.KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))//判断是否有在改病人
                    {
                        if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                        {
                            // The dialog's answer is not read, so the view stays out of modify
                            // mode whatever the user picks.
                            FrmMessageBox.ShowDialog("有其他用户在操作此病人的收费信息，是否继续？", "系统提示");
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // Nobody holds the patient, so this user takes the lock and enters modify
                        // mode.
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                // The new value is stored only after the lock handling, so IsOpened still returns
                // the old value while the branches above run.
                SetProperty(ref _isOpened, value);
            }
        }
        private bool _isOpened = false;

        /// <summary>
        /// 当前处于点击状态的病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                // Only a real patient (non-null, PatId not 0) takes part in locking. Null or PatId
                // 0 skips straight to the assignment below.
                if (value != null && value.PatId != 0)
                {
                    if (Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))//判断是否有在改病人
                    {
                        // While the page is closed, nothing is locked or unlocked here. IsInModify
                        // only reflects whether anyone holds the new patient's lock.
                        if (IsOpened)//页面是否已经打开
                        {
                            if (Service.KeyLockSetting.GetLockDictValue(value.PatId.ToString()) != UserProfiles.UserID.ToString())
                            {
                                // _currentPatient still holds the previous patient at this point,
                                // so this releases this view's lock on that patient, not on the
                                // new one.
                                LockPatient(false);
                                // Both answers set IsInModify to false, so the dialog only informs
                                // the user. The other user's lock on the new patient is left as it
                                // is.
                                if (!FrmMessageBox.ShowDialog("有其他用户在操作此病人的收费信息，是否继续？", "系统提示").GetValueOrDefault())
                                {
                                    IsInModify = false;
                                }
                                else
                                {
                                    IsInModify = false;
                                }
                            }
                            else
                            {
                                // The new patient is already locked under this user's ID. Only the
                                // previous patient's lock is released, and modify mode stays on.
                                LockPatient(false);
                                IsInModify = true;
                            }
                        }
                        else
                        {
                            IsInModify = false;
                        }
                    }
                    else
                    {
                        // The new patient is free. The old patient is unlocked first if this view
                        // held its lock, and then the new one is locked for this user.
                        if (IsOpened)//页面是否已经打开
                        {
                            LockPatient(false);
                            Service.KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                            IsInModify = true;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                }
                // The assignment comes before PatDefaultCost, which reads CurrentPatient to look
                // up the new patient's arrears. When the value is null, DefaultCost keeps its old
                // value.
                _currentPatient = value;
                PatDefaultCost();
                // The nurse name is fetched from the user record only when a nurse ID is set but
                // the name is null, empty or whitespace.
                if (_currentPatient != null && _currentPatient.NurseId != 0
                    && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                {
                    BsUser user = Service.DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (user != null) _currentPatient.NurseName = user.Name;
                }
            }
        }

        /// <summary>
        /// 收费项目列表
        /// </summary>
        public List<BsItem> ChargeItem
        {
            get { return _chargeItem; }
            set { SetProperty(ref _chargeItem, value); }
        }

        /// <summary>
        /// 收费前总价
        /// </summary>
        public double BeforeAmount
        {
            get { return _beforeAmount; }
            set { SetProperty(ref _beforeAmount, value); }
        }
        private double _beforeAmount = 0;

        /// <summary>
        /// 实际收费总价
        /// </summary>
        public double ActualAmount
        {
            get { return _actualAmount; }
            set { SetProperty(ref _actualAmount, value); }
        }
        private double _actualAmount = 0;

        /// <summary>
        /// 上次残欠
        /// </summary>
        public double DefaultCost
        {
            get { return _defaultCost; }
            set { SetProperty(ref _defaultCost, value); }
        }
        private double _defaultCost = 0;

        /// <summary>
        /// 收费后总价
        /// </summary>
        public double AfterAmount
        {
            get { return _afterAmount; }
            set { SetProperty(ref _afterAmount, value); }
        }
        private double _afterAmount = 0;

        /// <summary>
        /// 发票明细只读
        /// </summary>
        public bool DgInvoiceDtlIsReadOnly
        {
            get { return _dgInvoiceDtlIsReadOnly; }
            set { SetProperty(ref _dgInvoiceDtlIsReadOnly, value); }
        }
        private bool _dgInvoiceDtlIsReadOnly = true;

        /// <summary>
        /// 门诊费别列表
        /// </summary>
        public List<BsMzFeety> LstMzFeety
        {
            get { return _lstMzFeety; }
            set { SetProperty(ref _lstMzFeety, value); }
        }

        /// <summary>
        /// Only UserControlLoadedCommand exists after the constructor. The other commands here, and
        /// SearchCommand, are created in Init once the background load finishes, so bindings see
        /// null until then.
        /// </summary>
        public ICommand RadioDictClickCommand { get; private set; }
        public ICommand RadioGropClickCommand { get; private set; }
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand RadioAllClickCommand { get; private set; }
        public ICommand RadioComboClickCommand { get; private set; }
        public ICommand DataGridDoubleClickCommand { get; private set; }
        public ICommand ButtonSaveModifyCommand { get; private set; }
        public ICommand ButtonDeleteClickCommand { get; private set; }
        public ICommand DataGridCellEditEndingCommand { get; private set; }
        public ICommand ButtonPrintCommand { get; private set; }

        /// <summary>
        /// Assigned only in Init, where it points to TabChange. It stays null before Init runs.
        /// </summary>
        private Action TabControlChange
        {
            get;
            set;
        }

        /// <summary>
        /// 显示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }
        private object _layoutDisplayContent = null;

        #region 诊疗计划

        /// <summary>
        /// 0 is treatment, 1 physiotherapy and 2 check, which AddBsItem maps to recipe types 1, 2
        /// and 3. The setter calls TabControlChange after every set, even when the value is
        /// unchanged, so TabIndex must not be set before Init has run.
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            set
            {
                SetProperty(ref _tabIndex, value);
                TabControlChange();
            }
        }

        private int _tabIndex = 0;

        /// <summary>
        /// 诊疗计划-治疗项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> TreatmentDtl
        {
            get { return _treatmentDtl; }
            set { SetProperty(ref _treatmentDtl, value); }
        }

        /// <summary>
        /// The three tab collections start empty. GetPatientChargeInfo replaces them with new
        /// instances rather than filling them.
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> _treatmentDtl = new ObservableCollection<UspOuRecipeDtl>();

        /// <summary>
        /// 诊疗计划-理疗项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> PhysiotherapyDtl
        {
            get { return _physiotherapyDtl; }
            set { SetProperty(ref _physiotherapyDtl, value); }
        }

        private ObservableCollection<UspOuRecipeDtl> _physiotherapyDtl = new ObservableCollection<UspOuRecipeDtl>();


        /// <summary>
        /// 诊疗计划-检查项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> CheckDtl
        {
            get { return _checkDtl; }
            set { SetProperty(ref _checkDtl, value); }
        }

        private ObservableCollection<UspOuRecipeDtl> _checkDtl = new ObservableCollection<UspOuRecipeDtl>();

        /// <summary>
        /// 治疗诊疗计划收费总价
        /// </summary>
        public double TreAmount
        {
            // Set only by Collect, as the sum of Totality over TreatmentDtl. TreAfterAmount is the
            // matching sum of AmountPay. The Phy and Ck pairs do the same for the other two tabs.
            get { return _treAmount; }
            set
            {
                SetProperty(ref _treAmount, value);
            }
        }

        private double _treAmount = 0;

        /// <summary>
        /// 治疗诊疗计划实际缴费总价
        /// </summary>
        public double TreAfterAmount
        {
            get { return _treAfterAmount; }
            set { SetProperty(ref _treAfterAmount, value); }
        }

        private double _treAfterAmount = 0;
        /// <summary>
        /// 理疗诊疗计划收费总价
        /// </summary>
        public double PhyAmount
        {
            get { return _phyAmount; }
            set
            {
                SetProperty(ref _phyAmount, value);
            }
        }

        private double _phyAmount = 0;

        /// <summary>
        /// 理疗诊疗计划实际缴费总价
        /// </summary>
        public double PhyAfterAmount
        {
            get { return _phyAfterAmount; }
            set { SetProperty(ref _phyAfterAmount, value); }
        }

        private double _phyAfterAmount = 0;
        /// <summary>
        /// 检查诊疗计划收费总价
        /// </summary>
        public double CkAmount
        {
            get { return _ckAmount; }
            set
            {
                SetProperty(ref _ckAmount, value);
            }
        }

        private double _ckAmount = 0;

        /// <summary>
        /// 检查诊疗计划实际缴费总价
        /// </summary>
        public double CkAfterAmount
        {
            get { return _ckAfterAmount; }
            set { SetProperty(ref _ckAfterAmount, value); }
        }

        private double _ckAfterAmount = 0;

        #endregion

        /// <summary>
        /// 收费tab是否可以点击
        /// </summary>
        public bool IsTabEnabled
        {
            // Cleared when BindingChargeItem starts and set again on the UI thread once the items
            // arrive. It stays false if loading fails.
            get { return _isTabEnabled; }
            set { SetProperty(ref _isTabEnabled, value); }
        }

        private bool _isTabEnabled = false;

        #endregion

        #region 构造函数
        /// <summary>
        /// Only the loaded command and the event subscriptions are set up here. The worker handlers
        /// are attached once, and the worker is started on each load.
        /// </summary>
        public FrmTreatmentViewModel()
        {
            IsInModify = false;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            UserControlLoadedCommand = new ViewModelCommand((parameter) => UserControlLoadedExecute(parameter));
            SubscribeInit();
        }

        #endregion

        /// <summary>
        /// Runs on the worker thread. Fee categories must be loaded before BindingChargeItem or
        /// BindingCombination look up the category for a tab.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            LstMzFeety = UtilsLocCache.GetCacheAll<BsMzFeety>(true);
            BsTjItemList = UtilsLocCache.GetCacheAll<BsTjItem>(true);
            BsTjGroupList = UtilsLocCache.GetCacheAll<BsTjGroup>(true);
        }

        /// <summary>
        /// BackgroundWorker raises completion on the context that started it, which here is the UI
        /// thread. Items for the current tab are bound first, then the commands are created.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            TabChange();
            Init();
        }

        #region 方法

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Runs after every background load, so each command is replaced by a new instance each
            // time the control loads.
            UserControlUnLoadedCommand = new ViewModelCommand((parameter) => UserControlUnLoadedExecute());
            RadioAllClickCommand = new ViewModelCommand((parameter) => RadioAllExecute());
            RadioComboClickCommand = new ViewModelCommand((parameter) => RadioComboExecute());
            RadioGropClickCommand = new ViewModelCommand((parameter) => RadioGropClickExecute());
            RadioDictClickCommand = new ViewModelCommand((parameter) => RadioDictClickExecute());
            ButtonDeleteClickCommand = new ViewModelCommand((parameter) => ButtonDeleteClickExecute(parameter));
            DataGridCellEditEndingCommand = new ViewModelCommand((parameter) => DataGridCellEditEndingExecute(parameter));
            DataGridDoubleClickCommand = new ViewModelCommand((parameter) => DataGridDoubleClickExecute(parameter));
            ButtonSaveModifyCommand = new ViewModelCommand((parameter) => ButtonSaveModifyExecute(parameter));

            SearchCommand = new ViewModelCommand((parameter) => SearchExecute(parameter));
            // Tab changes call into BindingChargeItem only from here on.
            TabControlChange = TabChange;
        }

        #endregion

        #region 页面最上方

        /// <summary>
        /// 项目字典维护
        /// </summary>
        private void RadioDictClickExecute()
        {
            //权限控制效验
            if (!this.IsCanAccessThisModule("系统维护", "项目字典维护", "打开"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有权限使用此功能,请与系统管理员联系！");
                return;
            }
            // The dictionary screen is shown only after the named-module permission check passes.
            this.LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain");
        }

        /// <summary>
        /// 组合项目维护
        /// </summary>
        private void RadioGropClickExecute()
        {
            // The operation rights for window 41 and the current user are stored in
            // _lstUspWindowOperFunction. The package screen opens only if an entry has FunctionId
            // 1.
            _lstUspWindowOperFunction = Service.CommonServices.GetUspWindowOperFunction(41, UserProfiles.UserID);
            if (_lstUspWindowOperFunction.Where(t => t.FunctionId == 1).ToArray().Length > 0)
            {
                this.LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmGroupPackage");
            }
            else
            {
                FrmMessageRemind.Show("你没有权限使用该项目功能,请与系统管理员联系！");
            }
        }
        #endregion

        #region 页面左方

        #region 订阅的事件

        /// <summary>
        /// 事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            // When a deleted patient matches the current PatId, CurrentPatient is set to null
            // through the setter. A null value skips both the lock handling and the arrears
            // lookup.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", (PatId) =>
                {
                    if (CurrentPatient != null)
                    {
                        if (CurrentPatient.PatId == PatId)
                        {
                            CurrentPatient = null;
                        }
                    }
                });
            // A patient with the same registration ID as the current one is ignored. Any other
            // patient becomes current and has its plan reloaded.
            Action<uspHisOuPatientQry> newPatientEvent = (usp) =>
            {
                if (CurrentPatient != null && CurrentPatient.ID == usp.ID)
                    return;
                CurrentPatient = usp;
                LoadPatientRecipe();
            };
            // The same handler is passed through Publish under the "CurrentPatient" key and
            // subscribed to the charge-info topic, so both routes take the same path.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", newPatientEvent);
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人", newPatientEvent);
            // These two topics are subscribed with empty handlers, so their events cause no action
            // here.
            EventAggregatorInstance.Subscribe<int>(this, "FrmChargeinfoViewModel-要刷新的项目ID", (itemId) => { });
            EventAggregatorInstance.Subscribe<string>(this, "FrmChargeinfoViewModel-刷新收费项目", (str) => { });
        }

        #endregion

        #region 页面初始化

        /// <summary>
        /// userControl加载事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // With no patient selected, a control hosted in a Panel removes itself and prompts the
            // user. Any FrameworkElement parameter returns here without loading.
            if (CurrentPatient == null)
            {
                if (parameter is FrameworkElement)
                {
                    FrameworkElement element = parameter as FrameworkElement;
                    if (element.Parent is Panel)
                    {
                        (element.Parent as Panel).Children.Remove(element);
                        FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    }
                    return;
                }
            }
            // A non-FrameworkElement parameter with no patient still reaches this point. The
            // worker runs, and GetPatientChargeInfo returns at once.
            bw.RunWorkerAsync();
            GetPatientChargeInfo();
            // Users with the price-change right get an editable detail grid. Everyone else gets a
            // read-only one.
            if (IsCanAccessThisModule(FuctionAccess.收费价格修改, true))
                DgInvoiceDtlIsReadOnly = false;
            else
                DgInvoiceDtlIsReadOnly = true;
        }

        #endregion

        #region 页面卸载

        /// <summary>
        /// userControl退出事件
        /// </summary>
        private void UserControlUnLoadedExecute()
        {
            // Clears the tab collections and starts a fresh plan. Totals, DefaultCost and any
            // patient lock are left as they are.
            TreatmentDtl.Clear();
            PhysiotherapyDtl.Clear();
            CheckDtl.Clear();
            TreatmentPlanInfo = new PMTreatmentPlan();
        }

        #endregion

        #region 左侧列表

        /// <summary>
        /// 全部项目数据加载
        /// </summary>
        private void RadioAllExecute()
        {
            // Reloads the plain item list for the current tab, replacing any package list or
            // search filter.
            BindingChargeItem();
        }

        /// <summary>
        /// 组合项目数据加载
        /// </summary>
        private void RadioComboExecute()
        {
            BindingCombination();
        }

        /// <summary>
        /// 初始化项目加载
        /// </summary>
        private void BindingChargeItem()
        {
            IsTabEnabled = false;
            // The patient's sex code is swapped before it is passed to GetTJItems. For example,
            // "M" sends "F", "F" sends "M", and any other value sends "O".
            string sex = CurrentPatient.Sex == "M" ? "F" : (CurrentPatient.Sex == "F" ? "M" : "O");
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() =>
            {
                List<BsItem> tempBsItem = new List<BsItem>();
                try
                {
                    // The check tab loads exam items by sex and location. The other tabs load
                    // treatment items for the fee category of that tab.
                    if (TabIndex == 2)
                    {
                        tempBsItem = Service.OuCharge.GetTJItems(sex, UserProfiles.LocationID);
                    }
                    else
                    {
                        // The fee category is the one whose Code equals TabIndex + 1, so tab 1
                        // uses Code "2". If no category matches, First throws, and the catch below
                        // reports the error.
                        tempBsItem = Service.OuCharge.GetTreatmentItems(LstMzFeety.First(t => t.Code == (TabIndex + 1).ToString()).ID, UserProfiles.LocationID);
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                       {
                           // Both the displayed list and the search source are set to the new
                           // list, which drops any earlier search filter.
                           ChargeItem = chargeItemAll = tempBsItem;
                           IsTabEnabled = true;
                       });
                }
                catch (Exception exc)
                {
                    // On failure the error is shown, and IsTabEnabled stays false because the
                    // success path was never reached.
                    FrmShowError.Show(exc);
                }
            });
        }

        /// <summary>
        /// 项目检索
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchExecute(object parameter)
        {
            // Nothing happens until both a search term and a loaded item list exist.
            if (parameter != null && chargeItemAll != null)
            {
                // An all-space term trims to empty, and Contains("") matches every item, so the
                // full list comes back.
                string searchStr = parameter.ToString().Trim();
                // Name is matched case-sensitively, while PyCode, WbCode and Code are compared
                // upper-cased. For example, "ab" matches an item with Code "XAB1".
                ChargeItem = chargeItemAll.Where(t => t.Name.Contains(searchStr) || t.PyCode.ToUpper().Contains(searchStr.ToUpper())
                    || t.WbCode.ToUpper().Contains(searchStr.ToUpper()) || t.Code.ToUpper().Contains(searchStr.ToUpper())).ToList();
            }
        }

        /// <summary>
        /// 绑定组合项目
        /// </summary>
        private void BindingCombination()
        {
            // Runs synchronously on the UI thread. It keeps active packages whose fee category is
            // the one for the current tab, looked up the same way as in BindingChargeItem.
            List<BsXdRp> tempLstBsXdRp = UtilsLocCache.GetCache<BsXdRp>(t => t.FeeMzId ==
                LstMzFeety.First(m => m.Code == (TabIndex + 1).ToString()).ID
                && t.IsActive, true);
            List<BsItem> tempItem = new List<BsItem>();

            //过滤只有自己能看到的组合项目
            foreach (BsXdRp item in tempLstBsXdRp)
            {
                // Type 3 packages are visible to everyone, type 2 only at the package's own
                // location, and type 1 only to the operator who owns it. Any other type is
                // skipped.
                if (item.LsOpenType == 3)
                {
                    tempItem.Add(BsXdRpToBsItem(item));
                }
                else if (item.LsOpenType == 2)
                {
                    if (item.LocationId == UserProfiles.LocationID)
                    {
                        tempItem.Add(BsXdRpToBsItem(item));
                    }
                }
                else if (item.LsOpenType == 1)
                {
                    if (item.OperId == UserProfiles.UserID)
                    {
                        tempItem.Add(BsXdRpToBsItem(item));
                    }
                }
            }
            // Only the displayed list changes. chargeItemAll still holds plain items, so a later
            // search leaves the package view.
            ChargeItem = tempItem;
        }


        /// <summary>
        /// BsXdRp转换为BsItem
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private BsItem BsXdRpToBsItem(BsXdRp item)
        {
            // The package ID becomes the item ID, and IsXdRp marks the row so
            // AddBsItemIntoUspOuRecipeDtlList expands it into its detail items.
            BsItem bsItem = new BsItem();
            bsItem.ID = item.ID;
            bsItem.Name = item.Name;
            bsItem.FeeMzId = item.FeeMzId;
            // The package's Amount stands in as the item's price for display.
            bsItem.PriceDiag = item.Amount;
            bsItem.IsXdRp = true;
            return bsItem;
        }

        #endregion

        #region 病人选中

        /// <summary>
        /// 获取选中病人的收费信息
        /// </summary>
        public void GetPatientChargeInfo()
        {
            // Returns with no patient, leaving the current plan and collections unchanged.
            if (CurrentPatient == null)
                return;
            // The fresh plan is created before the task starts, so edits made while loading go
            // into an object that the load then fills.
            TreatmentPlanInfo = new PMTreatmentPlan();
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Recipes and exam summaries are read by the patient's registration ID
                    // (CurrentPatient.ID), not by PatId.
                    TreatmentPlanInfo.RecipeList = Service.DBClientService.GetList<OuRecipe>("MzRegId = @0", new object[] { CurrentPatient.ID });
                    TreatmentPlanInfo.TjSummaryList = Service.DBClientService.GetList<TjSummary>("MzRegId = @0", new object[] { CurrentPatient.ID });
                    // One flat list of plan rows for the registration. SetUspOuRecipeDtlList
                    // splits it by recipe ID.
                    List<UspOuRecipeDtl> tempList = Service.OuClinicDiagnosis.GetTreatmentPlanByHosID(CurrentPatient.ID);
                    ObservableCollection<UspOuRecipeDtl> tempTreRecipeDtl = new ObservableCollection<UspOuRecipeDtl>();
                    ObservableCollection<UspOuRecipeDtl> tempPhyRecipeDtl = new ObservableCollection<UspOuRecipeDtl>();
                    ObservableCollection<UspOuRecipeDtl> tempCkRecipeDtl = new ObservableCollection<UspOuRecipeDtl>();

                    if (TreatmentPlanInfo.RecipeList.Count > 0)
                    {
                        foreach (OuRecipe item in TreatmentPlanInfo.RecipeList)
                        {
                            // Recipe type 1 feeds the treatment tab, 2 the physiotherapy tab and 3
                            // the check tab. Other types are not shown.
                            if (item.LsRepType == 1)
                            {
                                tempTreRecipeDtl = SetUspOuRecipeDtlList(item.ID, tempList, 1);
                            }
                            else if (item.LsRepType == 2)
                            {
                                tempPhyRecipeDtl = SetUspOuRecipeDtlList(item.ID, tempList, 2);
                            }
                            else if (item.LsRepType == 3)
                            {
                                tempCkRecipeDtl = SetUspOuRecipeDtlList(item.ID, tempList, 3);
                            }
                        }
                    }
                    // The three collections are handed to the UI thread as arguments, and Collect
                    // runs there after they are assigned, so the totals match the new rows.
                    DispatcherHelper.CheckBeginInvokeOnUI((TreRecipeDtl, PhyRecipeDtl, CkRecipeDtl) =>
                    {
                        TreatmentDtl = TreRecipeDtl;
                        PhysiotherapyDtl = PhyRecipeDtl;
                        CheckDtl = CkRecipeDtl;
                        Collect();
                    }, tempTreRecipeDtl, tempPhyRecipeDtl, tempCkRecipeDtl);
                }
                catch (Exception ex)
                {
                    // Errors are only shown. The collections keep their previous contents, while
                    // TreatmentPlanInfo is already the new instance.
                    FrmShowError.Show(ex);
                }
                finally
                {
                }
            });
        }

        /// <summary>
        /// 从List中将相同处方的项目添加到Uspoure对象中
        /// </summary>
        /// <param name="RecipeID"></param>
        /// <param name="tempList"></param>
        /// <returns></returns>
        private ObservableCollection<UspOuRecipeDtl> SetUspOuRecipeDtlList(int RecipeID, List<UspOuRecipeDtl> tempList, int lsRepType)
        {
            // Returns every row of the recipe for display. As a side effect, it adds the editable
            // rows to TreatmentPlanInfo.RecipeDtlList.
            ObservableCollection<UspOuRecipeDtl> tempRecipeDtl = new ObservableCollection<UspOuRecipeDtl>();
            List<UspOuRecipeDtl> item = tempList.Where(t => t.RecipeId == RecipeID).ToList();
            // Rows with CanModify false are shown but never enter the plan's detail list, so the
            // later edit and delete paths cannot match them there.
            List<UspOuRecipeDtl> items = tempList.Where(t => t.CanModify && t.RecipeId == RecipeID).ToList();
            foreach (var info in item)
            {
                tempRecipeDtl.Add(info);
            }
            foreach (var info in items)
            {
                TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
            }
            return tempRecipeDtl;
        }

        /// <summary>
        /// 处方
        /// </summary>
        /// <param name="item"></param>
        /// <param name="lsRepType"></param>
        /// <returns></returns>
        private OuRecipeDtl SetOuRecipeDtl(UspOuRecipeDtl item, int lsRepType)
        {
            // Maps a grid row to the stored detail. ID comes from RecipeDtlId, so a row loaded
            // from the database keeps its stored detail ID.
            OuRecipeDtl info = new OuRecipeDtl();
            info.ID = item.RecipeDtlId;
            info.ItemName = item.Name;
            info.ItemId = item.ItemID;
            // The diagnosis unit is used for both unit fields, and its name text goes into
            // TestMemo.
            info.UnitDiagId = info.UnitTakeId = item.UnitDiagID;
            info.TestMemo = item.UnitDiag;
            info.PriceDiag = item.PriceDiag;
            // Totality is copied into both Totality and Dosage.
            info.Totality = info.Dosage = item.Totality;
            info.DiscDiag = item.DiscDiag;
            info.RecipeId = item.RecipeId;
            info.GroupNum = item.GroupNum;
            info.Memo = item.Memo;
            info.IsOtherFee = item.IsOtherFee;
            // IsDisposal takes the row's IsDiscounts flag.
            info.IsDisposal = item.IsDiscounts;
            // Every detail is rebuilt as uncharged, unissued, doctor-entered and modified, with
            // the current user's location and doctor ID.
            info.ListNum = 1;
            info.IsAttach = false;
            info.IsCharged = false;
            info.IsIssue = false;
            info.IsBack = false;
            info.IsDoctorInput = true;
            info.LocationId = UserProfiles.LocationID;
            info.DoctorId = UserProfiles.DoctorID;
            info.PatTypeName = CurrentPatient != null ? CurrentPatient.PatTypeName : "";
            info.IsAutoCharge = false;
            info.LsRepType = lsRepType;
            info.TjLocationID = item.TjLocationID;
            info.IsModify = true;
            return info;
        }

        #endregion


        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridDoubleClickExecute(object parameter)
        {
            // A double-click can come from the search control, whose selected item is used, or
            // from a BsItem row. Only an item with a positive ID is added, followed by a recount
            // of the totals.
            if (parameter != null)
            {
                BsItem bsItem = new BsItem();
                if (parameter is SearchBsItemControl)   //搜索项目列表双击添加执行项目
                {
                    bsItem = (parameter as SearchBsItemControl).SelectBsItemInfo;
                }
                else if (parameter is BsItem)   //常用项目双击添加执行项目
                    bsItem = parameter as BsItem;
                if (bsItem != null && bsItem.ID > 0)
                {
                    AddBsItem(bsItem);
                    Collect();
                }
            }
        }

        /// <summary>
        /// 添加BsItem到treatmentPlan
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddBsItem(BsItem bsItem)
        {
            // The row goes into the collection of the current tab. The check tab also gets exam
            // records through AddTjRecordList.
            if (TabIndex == 0)
            {
                AddBsItemIntoUspOuRecipeDtlList(TreatmentDtl, bsItem, 1);
            }
            else if (TabIndex == 1)
            {
                AddBsItemIntoUspOuRecipeDtlList(PhysiotherapyDtl, bsItem, 2);
            }
            else if (TabIndex == 2)
            {
                AddBsItemIntoUspOuRecipeDtlList(CheckDtl, bsItem, 3);
                AddTjRecordList(bsItem);
            }
        }

        /// <summary>
        /// 将Bsitem类型对象添加到USpouRecipeDtl类型集合中
        /// </summary>
        /// <param name="uspOuRecipeDtlList">USpouRecipeDtl类型集合</param>
        /// <param name="info">bsitem类型对象</param>
        private void AddBsItemIntoUspOuRecipeDtlList(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, BsItem info, int lsRepType)
        {
            // Plain item: an existing row for the same item is merged only on the treatment and
            // physiotherapy tabs. Otherwise a new row is appended.
            if (!info.IsXdRp)
            {
                #region 普通项目
                if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
                {
                    for (int i = 0; i < uspOuRecipeDtlList.Count; i++)
                    {
                        if (uspOuRecipeDtlList[i].ItemID == info.ID)
                        {
                            // On the check tab a duplicate needs confirmation. Only an explicit
                            // false cancels; a confirmation lets the scan continue and then append
                            // a new row.
                            if (lsRepType == 3)
                            {
                                if (FrmMessageBox.ShowDialog(string.Format("【{0}】已经存在，是否还需新增？", uspOuRecipeDtlList[i].Name), "系统提示") == false)
                                    return;
                            }
                            else if (uspOuRecipeDtlList[i].CanModify && uspOuRecipeDtlList[i].DiscDiag == 100 && uspOuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                            {
                                // Merging requires an editable row at discount 100 and the same
                                // price. A row with a changed price or discount gets a separate
                                // new row instead.
                                UspOuRecipeDtl temp = uspOuRecipeDtlList[i];
                                uspOuRecipeDtlList.Remove(uspOuRecipeDtlList[i]);
                                temp.Amount += 1;
                                // For example, a row at price 20 going from amount 1 to 2 gets
                                // Totality 40, AmountPay 40 and AmountDiscount 0.
                                temp.AmountDiscount = temp.Amount * temp.PriceDiag * (1 - temp.DiscDiag / 100);
                                temp.AmountPay = temp.Amount * temp.PriceDiag * (temp.DiscDiag / 100);
                                temp.Totality = temp.Amount * temp.PriceDiag;
                                // Removing and re-inserting at the same index makes the
                                // ObservableCollection announce the change, so the grid refreshes
                                // the row in place.
                                uspOuRecipeDtlList.Insert(i, temp);
                                AddOuRecipeDtl(temp, lsRepType);
                                return;
                            }
                        }
                    }
                }

                // Reached when the list is empty, when no row matched, or when a check-tab
                // duplicate was confirmed.
                var model = SetUspOuRecipeDtl(info);
                uspOuRecipeDtlList.Add(model);
                AddOuRecipeDtl(model, lsRepType);
                #endregion
            }
            else
            {
                #region 组合项目
                // A package is expanded into its detail rows. A row already added from the same
                // package (same item, and the package ID as GroupNum) has its amount raised instead.
                List<BsXdRpDtl> lst = Service.DBClientService.GetList<BsXdRpDtl>("XdRpId = @0", new object[] { info.ID });
                // Package: each detail item either raises the amount of a matching row already
                // added from the same package, or is appended as a new row whose GroupNum is the
                // package ID.
                if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
                {
                    foreach (BsXdRpDtl item in lst)
                    {
                        // The count is fixed before the scan, so a row appended during this
                        // detail's scan is not revisited.
                        int count = uspOuRecipeDtlList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Only rows from the same package (GroupNum equals the package ID) are
                            // merged. The same item added alone, or from another package, stays a
                            // separate row.
                            if (uspOuRecipeDtlList[i].CanModify && uspOuRecipeDtlList[i].ItemID == item.ItemId && uspOuRecipeDtlList[i].GroupNum == info.ID)
                            {
                                UspOuRecipeDtl temp = uspOuRecipeDtlList[i];
                                uspOuRecipeDtlList.Remove(uspOuRecipeDtlList[i]);
                                temp.Amount += 1;
                                temp.AmountDiscount = temp.Amount * temp.PriceDiag * (1 - temp.DiscDiag / 100);
                                temp.AmountPay = temp.Amount * temp.PriceDiag * (temp.DiscDiag / 100);
                                temp.Totality = temp.Amount * temp.PriceDiag;
                                uspOuRecipeDtlList.Insert(i, temp);
                                AddOuRecipeDtl(temp, lsRepType);
                                break;
                            }

                            // Reached only on the last index without a match. For example, package
                            // 7 with items A and B, where A already exists in group 7: A's amount
                            // goes up and B is appended.
                            if (i + 1 == count)
                            {
                                // The detail's item definition comes from the local cache, and the
                                // package ID is passed as the group number.
                                var model = SetUspOuRecipeDtl(UtilsLocCache.GetCacheByID<BsItem>(item.ItemId), info.ID);
                                uspOuRecipeDtlList.Add(model);
                                AddOuRecipeDtl(model, lsRepType);
                            }
                        }
                    }
                }
                else
                {
                    // With an empty tab, every package detail becomes a new row with amount 1.
                    foreach (BsXdRpDtl item in lst)
                    {
                        var model = SetUspOuRecipeDtl(UtilsLocCache.GetCacheByID<BsItem>(item.ItemId), info.ID);
                        uspOuRecipeDtlList.Add(model);
                        AddOuRecipeDtl(model, lsRepType);
                    }
                }
                #endregion

            }


        }

        /// <summary>
        /// 向诊疗计划中添加处方集合
        /// </summary>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        private void AddOuRecipeDtl(UspOuRecipeDtl info, int lsRepType)
        {
            // Keeps the plan detail list in step with a row. A detail with the same item, price
            // and discount is replaced by a fresh mapping; otherwise a new detail is appended.
            if (TreatmentPlanInfo.RecipeDtlList != null && TreatmentPlanInfo.RecipeDtlList.Count > 0)
            {
                foreach (OuRecipeDtl item in TreatmentPlanInfo.RecipeDtlList)
                {
                    if (item.ItemId == info.ItemID && item.PriceDiag == info.PriceDiag && item.DiscDiag == info.DiscDiag)
                    {
                        // The method returns right after this removal, so the foreach never
                        // advances over the changed list, which would throw.
                        TreatmentPlanInfo.RecipeDtlList.Remove(item);
                        // On the check tab, the row's own Amount is raised by 1 before the detail
                        // is rebuilt from it.
                        if (lsRepType == 3)
                            info.Amount += 1;
                        TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                        return;
                    }
                }
            }
            TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
        }


        private void AddTjRecordList(BsItem bsItem)
        {
            // Builds one group record for the item code plus one member record for each BsTjGroup
            // entry with that group code. Each record takes its default result from BsTjItemList
            // by code.
            List<BsTjGroup> listTjGroupItem = BsTjGroupList.FindAll(t => t.GroupItemCode == bsItem.Code);
            TjItemRecord tjMaster = new TjItemRecord();
            tjMaster.GroupItemCode = bsItem.Code;
            // The group record uses the item code as both its group code and its item code.
            tjMaster.IsGroup = true;
            tjMaster.TjItemCode = bsItem.Code;
            tjMaster.TjLocationID = bsItem.TjLocationID;
            tjMaster.TjResult = BsTjItemList.Find(t => t.Code == bsItem.Code).DefaultResult;
            tjMaster.ItemId = bsItem.ID;
            TreatmentPlanInfo.TjRecordList.Add(tjMaster);
            // Member records share the group code and ItemId with the group record, which lets
            // RemoveTjItemRecord drop them all together by group code.
            foreach (BsTjGroup item in listTjGroupItem)
            {
                TjItemRecord tjItem = new TjItemRecord();
                tjItem.GroupItemCode = bsItem.Code;
                tjItem.IsGroup = false;
                tjItem.TjItemCode = item.TjItemCode;
                tjItem.TjLocationID = bsItem.TjLocationID;
                tjItem.TjResult = BsTjItemList.Find(t => t.Code == item.TjItemCode).DefaultResult;
                tjItem.ItemId = bsItem.ID;
                TreatmentPlanInfo.TjRecordList.Add(tjItem);
            }
            // Fill is given the PatID and MzRegId property names with the current patient's
            // values, and is applied to every record in the list, not just the new ones.
            TreatmentPlanInfo.TjRecordList.Fill("PatID", CurrentPatient.PatId);
            TreatmentPlanInfo.TjRecordList.Fill("MzRegId", CurrentPatient.ID);
        }
        /// <summary>
        /// 将bsItem类型对象转为UspOuRecipeDtl类型对象
        /// </summary>
        /// <param name="bsItem"></param>
        /// <returns></returns>
        private UspOuRecipeDtl SetUspOuRecipeDtl(BsItem bsItem, int groupNum = 0)
        {
            // New rows start at amount 1 and discount 100. GroupNum is 0 for a single item and the
            // package ID for a package row.
            UspOuRecipeDtl tempUspOuRecipeDtl = new UspOuRecipeDtl();
            tempUspOuRecipeDtl.Name = bsItem.Name;
            tempUspOuRecipeDtl.ItemID = bsItem.ID;
            tempUspOuRecipeDtl.Code = bsItem.Code;
            tempUspOuRecipeDtl.PriceDiag = bsItem.PriceDiag;
            tempUspOuRecipeDtl.UnitDiag = bsItem.UnitDiag;
            tempUspOuRecipeDtl.UnitTakeId = bsItem.UnitTakeId;
            tempUspOuRecipeDtl.UnitTakeName = bsItem.UnitTakeName;
            tempUspOuRecipeDtl.UnitDiagID = bsItem.UnitDiagId;
            tempUspOuRecipeDtl.Amount = 1;
            tempUspOuRecipeDtl.DiscDiag = 100;
            tempUspOuRecipeDtl.GroupNum = groupNum;
            tempUspOuRecipeDtl.IsDiscounts = bsItem.IsDiscounts;
            // With discount 100, AmountDiscount is 0 and AmountPay equals Totality. For example,
            // price 35 gives AmountPay 35 and Totality 35.
            tempUspOuRecipeDtl.AmountDiscount = tempUspOuRecipeDtl.Amount * bsItem.PriceDiag * (1 - tempUspOuRecipeDtl.DiscDiag / 100);
            tempUspOuRecipeDtl.AmountPay = tempUspOuRecipeDtl.Amount * bsItem.PriceDiag * (tempUspOuRecipeDtl.DiscDiag / 100);
            tempUspOuRecipeDtl.Totality = tempUspOuRecipeDtl.Amount * bsItem.PriceDiag;
            tempUspOuRecipeDtl.IsModify = true;
            tempUspOuRecipeDtl.Memo = bsItem.Memo;
            tempUspOuRecipeDtl.TjLocationName = bsItem.TjLocationName;
            tempUspOuRecipeDtl.TjLocationID = bsItem.TjLocationID;
            tempUspOuRecipeDtl.Duration = bsItem.Duration;
            return tempUspOuRecipeDtl;
        }

        /// <summary>
        /// 设置处方的类型
        /// </summary>
        /// <param name="uspOuRecipeDtlList"></param>
        /// <param name="repType"></param>
        private void SetOuRecipe(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, int repType)
        {
            OuRecipe item;
            // A tab with rows needs one recipe of its type. If one exists it is kept; otherwise a
            // new one is added.
            if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
            {
                foreach (var t in TreatmentPlanInfo.RecipeList)
                {
                    item = t;
                    if (item.LsRepType == repType)
                        return;
                }

                // The new recipe has no ID yet. Its location, doctor, hospital and patient fields
                // are filled in by ButtonSaveModifyExecute before saving.
                OuRecipe recipe = new OuRecipe();
                recipe.IsPriority = false;
                recipe.LsRepType = repType;
                TreatmentPlanInfo.RecipeList.Add(recipe);
            }
            else
            {
                // An empty tab drops its recipe of that type. A stored recipe (ID > 0) is queued
                // in DelRecipeIDs, and the return follows the removal so the loop does not
                // continue over the changed list.
                foreach (var t in TreatmentPlanInfo.RecipeList)
                {
                    item = t;
                    if (item.LsRepType == repType)
                    {
                        if (item.ID > 0)
                            TreatmentPlanInfo.DelRecipeIDs.Add(item.ID);
                        TreatmentPlanInfo.RecipeList.Remove(item);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 过滤体检汇总表
        /// </summary>
        private void FilterTjSummary()
        {
            // Makes the exam summaries match the distinct exam locations of the check rows.
            // Summaries whose location no longer appears are dropped, and missing locations get a
            // new summary.
            if (CheckDtl != null && CheckDtl.Count > 0)
            {
                // Collects the distinct TjLocationID values of the check rows as strings, which
                // are parsed back to int for each comparison below.
                List<String> tempLstTjLocationID = CheckDtl.ToList().CopyTo("TjLocationID").Distinct().ToList();
                List<TjSummary> deleteList = new List<TjSummary>();
                foreach (TjSummary item in TreatmentPlanInfo.TjSummaryList)
                {
                    // The loop breaks on a match. Reaching the last index without one marks the
                    // summary for deletion. For example, check rows at locations 5, 5 and 8 with
                    // summaries for 5 and 9: 9 is dropped and 8 is added.
                    for (int i = 0; i < tempLstTjLocationID.Count; i++)
                    {
                        if (item.TjLocationID == int.Parse(tempLstTjLocationID[i]))
                        {
                            break;
                        }
                        if (i + 1 == tempLstTjLocationID.Count)
                            deleteList.Add(item);
                    }
                }
                deleteList = deleteList.Distinct().ToList();
                foreach (TjSummary item in deleteList)
                {
                    // Only stored summaries (ID > 0) are queued in DelTjSummaryIDs. Unsaved ones
                    // are just removed from the list.
                    if (item.ID > 0)
                        TreatmentPlanInfo.DelTjSummaryIDs.Add(item.ID);
                    TreatmentPlanInfo.TjSummaryList.Remove(item);
                }
                foreach (String item in tempLstTjLocationID)
                {
                    if (!TreatmentPlanInfo.TjSummaryList.Any(t => t.TjLocationID == int.Parse(item)))
                    {
                        TjSummary tj = new TjSummary();
                        tj.TjLocationID = int.Parse(item);
                        TreatmentPlanInfo.TjSummaryList.Add(tj);
                    }
                }
                // The patient and registration IDs are filled on every summary, including the
                // newly added ones.
                TreatmentPlanInfo.TjSummaryList.Fill("PatID", CurrentPatient.PatId);
                TreatmentPlanInfo.TjSummaryList.Fill("MzRegId", CurrentPatient.ID);
            }
            else
            {
                // With no check rows, every stored summary is queued for deletion and the list is
                // cleared.
                if (TreatmentPlanInfo.TjSummaryList != null && TreatmentPlanInfo.TjSummaryList.Count > 0)
                {
                    foreach (TjSummary item in TreatmentPlanInfo.TjSummaryList)
                    {
                        if (item.ID > 0)
                            TreatmentPlanInfo.DelTjSummaryIDs.Add(item.ID);
                    }
                }
                TreatmentPlanInfo.TjSummaryList.Clear();
            }
        }

        #region DataGrid操作

        /// <summary>
        /// 删除诊疗计划中对应的项目
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // The row is removed from the collection of the current tab. On the check tab, its
            // exam records are removed as well.
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl info = parameter as UspOuRecipeDtl;
                if (TabIndex == 0)
                    RemoveUspOuRecipeDtl(TreatmentDtl, info);
                else if (TabIndex == 1)
                    RemoveUspOuRecipeDtl(PhysiotherapyDtl, info);
                else if (TabIndex == 2)
                {
                    RemoveUspOuRecipeDtl(CheckDtl, info);
                    RemoveTjItemRecord(info);
                }
            }
        }

        /// <summary>
        /// 根据索引删除items中的项目
        /// </summary>
        /// <param name="uspOuRecipeDtlList"></param>
        /// <param name="info"></param>
        private void RemoveUspOuRecipeDtl(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, UspOuRecipeDtl info)
        {
            // After the grid row is removed, the first plan detail with the same item ID is
            // removed too, whatever its price or group, and a stored detail's ID is queued in
            // DelRecipeDtlIDs.
            uspOuRecipeDtlList.Remove(info);
            foreach (var t in TreatmentPlanInfo.RecipeDtlList)
            {
                if (t.ItemId == info.ItemID)
                {
                    if (t.ID > 0)
                        TreatmentPlanInfo.DelRecipeDtlIDs.Add(t.ID);
                    TreatmentPlanInfo.RecipeDtlList.Remove(t);
                    // The break follows the removal so the foreach does not advance over the
                    // changed list.
                    break;
                }
            }

            Collect();
        }

        /// <summary>
        /// 删除体检记录表中对应的uspOuRecipeDtl
        /// </summary>
        /// <param name="uspOuRecipeDtl"></param>
        private void RemoveTjItemRecord(UspOuRecipeDtl uspOuRecipeDtl)
        {
            // Selects every exam record, both the group record and its members, whose group code
            // equals the row's item code.
            List<TjItemRecord> tempList = TreatmentPlanInfo.TjRecordList.FindAll(t => t.GroupItemCode == uspOuRecipeDtl.Code);
            foreach (TjItemRecord item in tempList)
            {
                TreatmentPlanInfo.TjRecordList.Remove(item);
            }
        }



        /// <summary>
        /// datagrid修改后的事件
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            // The grid passes the edited cells. Each cell whose item is a detail row is re-priced
            // against the collection of the current tab.
            if (parameter != null && parameter is System.Collections.Generic.IList<DataGridCellInfo>)
            {
                var lstDataGridCellInfo = parameter as System.Collections.Generic.IList<DataGridCellInfo>;
                foreach (DataGridCellInfo item in lstDataGridCellInfo)
                {
                    if (item.Item is UspOuRecipeDtl)
                    {
                        UspOuRecipeDtl info = item.Item as UspOuRecipeDtl;
                        if (TabIndex == 0)
                            ModifyUspOuRecipeDtl(TreatmentDtl, info, 1);
                        else if (TabIndex == 1)
                            ModifyUspOuRecipeDtl(PhysiotherapyDtl, info, 2);
                        else if (TabIndex == 2)
                            ModifyUspOuRecipeDtl(CheckDtl, info, 3);
                    }
                }
            }
        }

        /// <summary>
        /// 修改属性
        /// </summary>
        /// <param name="uspOuRecipeDtlList"></param>
        /// <param name="info"></param>
        private void ModifyUspOuRecipeDtl(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, UspOuRecipeDtl info, int lsRepType)
        {
            // Applies the edit to the first row with the same item ID, and only if that row is
            // editable. Other rows are left unchanged.
            for (int i = 0; i < uspOuRecipeDtlList.Count; i++)
            {
                if (uspOuRecipeDtlList[i].ItemID == info.ItemID)
                {
                    if (uspOuRecipeDtlList[i].CanModify)
                    {
                        // The price rules are read from the item's database record, not from the
                        // cached list.
                        var model = Service.DBClientService.GetModelByID<BsItem>(info.ItemID);
                        // An item that does not allow discounts has any changed discount or price
                        // reverted to the list price at discount 100.
                        if (model.IsDiscounts == false && (info.DiscDiag != 100 || info.PriceDiag != model.PriceDiag))
                        {
                            FrmMessageRemind.Show("该项不可以打折！");
                            info.DiscDiag = 100;
                            info.AmountDiscount = 0;
                            info.PriceDiag = model.PriceDiag;
                            // For example, a list price of 50 edited to 40 at amount 2 is reset to
                            // 50, with AmountPay 100 and Totality 100.
                            info.AmountPay = info.Amount * model.PriceDiag;
                            info.Totality = info.Amount * model.PriceDiag;
                            info.IsModify = true;
                        }
                        else
                        {
                            // For discountable items, the totals are recomputed from the edited
                            // amount, price and discount. At discount 100, AmountDiscount is 0 and
                            // AmountPay equals Totality.
                            info.AmountDiscount = info.Amount * info.PriceDiag * (1 - info.DiscDiag / 100);
                            info.AmountPay = info.Amount * info.PriceDiag * (info.DiscDiag / 100);
                            info.Totality = info.Amount * info.PriceDiag;
                            info.IsModify = true;
                        }
                        // The row is replaced at the same index so the grid shows the recalculated
                        // values.
                        uspOuRecipeDtlList.Remove(uspOuRecipeDtlList[i]);
                        uspOuRecipeDtlList.Insert(i, info);
                        // The old plan detail is matched by item and stored detail ID before the
                        // rebuilt one is added.
                        var oldDtl = TreatmentPlanInfo.RecipeDtlList.FirstOrDefault(t => t.ItemId == info.ItemID && t.ID == info.RecipeDtlId);
                        if (oldDtl != null)
                            TreatmentPlanInfo.RecipeDtlList.Remove(oldDtl);
                        TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                        Collect();
                        return;
                    }
                }
            }
        }

        #endregion

        #region footButton操作

        /// <summary>
        /// 保存诊疗计划
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveModifyExecute(object parameter)
        {
            // Save order: recipes for each tab first, then exam summaries, then every recipe is
            // stamped with the current user's location, doctor and hospital and the patient's
            // registration and patient IDs.
            if (TreatmentPlanInfo != null)
            {
                SetOuRecipe(TreatmentDtl, 1);
                SetOuRecipe(PhysiotherapyDtl, 2);
                SetOuRecipe(CheckDtl, 3);
                FilterTjSummary();
                TreatmentPlanInfo.RecipeList.ForEach(t =>
                {
                    t.IsModify = true;
                    t.LocationId = UserProfiles.LocationID;
                    t.DoctorId = UserProfiles.DoctorID;
                    t.HospitalID = UserProfiles.HospitalID;
                    t.MzRegId = CurrentPatient.ID;
                    t.PatId = CurrentPatient.PatId;
                });
                // The whole plan is sent in a single call, including the queued deletion ID lists.
                ReturnValue retValue = Service.OuClinicDiagnosis.SaveTreatmentPlan(TreatmentPlanInfo);
                // ErrorCode 0 counts as success. The returned message is shown in both cases, but
                // only success reloads the plan.
                if (retValue.ErrorCode == 0)
                {
                    FrmMessageRemind.Show(retValue.ErrorMsg);
                    // Reloading replaces TreatmentPlanInfo, which clears the deletion lists that
                    // were just saved.
                    GetPatientChargeInfo();
                }
                else
                {
                    FrmMessageRemind.Show(retValue.ErrorMsg);
                }
            }
        }


        #endregion

        #endregion

        /// <summary>
        /// 在编辑过程中锁住病人，以防其他操作员操作该病人
        /// </summary>
        /// <param name="loc"></param>
        public void LockPatient(bool loc)
        {
            // PatId 0, or no patient, leaves the locks untouched. The lock key is the patient ID
            // text, and its value is the user ID text. Unlocking releases only a lock this view
            // holds (IsInModify), so another user's lock is never cleared.
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                if (!loc)
                {
                    if (IsInModify)
                        Service.KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                }
                else
                    Service.KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }

        /// <summary>
        /// 上期欠款
        /// </summary>
        private void PatDefaultCost()
        {
            // Looks up the patient's latest invoice at the current location. Positive arrears
            // trigger a reminder and set DefaultCost; otherwise DefaultCost is 0. With no patient,
            // DefaultCost is left unchanged.
            if (CurrentPatient != null)
            {
                var Invoiceinfo = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, UserProfiles.LocationID);
                if (Invoiceinfo != null && Invoiceinfo.CurrentArrears > 0)
                {
                    FrmMessageRemind.Show("该病人有欠款记录");
                    DefaultCost = Invoiceinfo.CurrentArrears;
                }
                else
                {
                    DefaultCost = 0;
                }
            }
        }

        /// <summary>
        /// 加载病人的门诊处方
        /// </summary>
        private void LoadPatientRecipe()
        {
            // Reached from the patient-change handler and used only to reload the plan for the new
            // patient.
            GetPatientChargeInfo();
        }

        private void TabChange()
        {
            // Every tab change reloads the plain item list for the new tab, which replaces any
            // package view or search filter.
            BindingChargeItem();
        }

        /// <summary>
        /// 统计各tab中的数据金额
        /// </summary>
        private void Collect()
        {
            // Totals come from the rows in the three tab collections. For example, treatment rows
            // with Totality 40 and 35 give TreAmount 75, and BeforeAmount adds the other two tabs.
            TreAmount = TreatmentDtl.Sum(t => t.Totality);
            TreAfterAmount = TreatmentDtl.Sum(t => t.AmountPay);
            PhyAmount = PhysiotherapyDtl.Sum(t => t.Totality);
            PhyAfterAmount = PhysiotherapyDtl.Sum(t => t.AmountPay);
            CkAmount = CheckDtl.Sum(t => t.Totality);
            CkAfterAmount = CheckDtl.Sum(t => t.AmountPay);
            BeforeAmount = TreAmount + PhyAmount + CkAmount;
            AfterAmount = TreAfterAmount + PhyAfterAmount + CkAfterAmount;
            if (CurrentPatient != null)
            {
                // The arrears are looked up again on every recount, without the reminder
                // PatDefaultCost shows, and are 0 when no invoice exists.
                var Invoiceinfo = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, UserProfiles.LocationID);
                DefaultCost = Invoiceinfo != null ? Invoiceinfo.CurrentArrears : 0;
            }
            else
            {
                DefaultCost = 0;
            }
        }
        #endregion

    }
}
