/*
 * Base view model for an outpatient treatment screen. It holds one selected patient visit and that
 * visit's prescriptions, split by type: western, Chinese and nutrient prescriptions, plus
 * treatment, physiotherapy, check, add-on and other-item lines. A PMTreatmentPlan collects what
 * the next save sends. Selecting a patient through the event aggregator runs
 * RefreshCurrentPatient, which reloads the medical record, resets the plan and fills the
 * collections on a background task. The grid handlers add, edit and delete lines, keep the visible
 * collections in step with the plan's RecipeDtlList, deletion ID lists and exam records, and
 * prompt about stock, discounts, prescribing limits and usage add-on items. SavePatientTreatment
 * queues recipes, runs the plan hooks in a fixed order, sends the plan, then logs deletions and
 * reloads the visit, while KeyLockSetting entries and a versioned BsLock row are checked when
 * another user holds the same patient.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Model.EnumDefine;
using AlneDor.Model;
using AlneDor.Client.Base;
using System.Collections.ObjectModel;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using System.Threading.Tasks;
using System.Windows.Controls;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using System.Threading;


namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊治疗基类
    /// </summary>
    public class TreatmentBase : ViewModelBase
    {
        /// <summary>
        /// 是否显示选择客人页面
        /// </summary>
        [DefaultValue(true)]
        public bool IsShowSelectPatient { get; set; }


        #region variable
        
        /// <summary>
        /// Filtered view bound through TjSuggestionList; AdEmrDiagnosisProposalSearch refills it
        /// from _allTjSuggestionList on every search text change, either with a copy of everything
        /// or with the matching subset.
        /// </summary>
        private List<TjSuggestion> _tjSuggestionList = new List<TjSuggestion>();
        /// <summary>
        /// Save payload for the current visit. RecipeList, RecipeDtlList, RecipeChinList,
        /// TjRecordList, ExecuteList and the Del...IDs lists build up here between loads, and
        /// SavePatientTreatment sends the whole object. GetTreatmentPlanInfo and CleraRecipeDtlList
        /// replace it with a new object, which drops every queued addition, change and deletion at
        /// once.
        /// </summary>
        public PMTreatmentPlan _treatmentPlanInfo = new PMTreatmentPlan();
        /// <summary>
        /// Deep copy of the medical record taken right after RefreshCurrentPatient loads it, so
        /// later edits made through CurrentAdEmr leave this snapshot as it was at load time.
        /// </summary>
        protected AdEmr _oldAdEmr;
        /// <summary>
        /// Full suggestion list that AdEmrDiagnosisProposalSearch filters; this class reads it but
        /// does not fill it.
        /// </summary>
        protected List<TjSuggestion> _allTjSuggestionList = new List<TjSuggestion>();
        public List<TjSuggestion> TjSuggestionList
        {
            get { return _tjSuggestionList; }
            set { SetProperty(ref _tjSuggestionList, value); }
        }
        /// <summary>
        /// Flattened lines of every prescription type. GetAllTreatmentDtl clears and rebuilds it,
        /// and FindNoChargedRecipe narrows it to uncharged lines.
        /// </summary>
        protected List<OuRecipeDtl> _allTreatmentDtlList = new List<OuRecipeDtl>();
        /// <summary>
        /// Saved lines removed since the visit was loaded. After a successful save, DeleteSystemLog
        /// writes one log row per entry. GetTreatmentPlanInfo empties it on reload, so deletions
        /// that were never saved are not logged.
        /// </summary>
        protected List<OuRecipeDtl> _deleteRecipeDtlList = new List<OuRecipeDtl>();
        /// <summary>
        /// Index of the western prescription whose usage add-on items need recalculating after an
        /// edit. -1 means none, and CheckAndCorrectUsageItem always resets it to -1 when it
        /// finishes.
        /// </summary>
        protected int ChangeIndex = -1;
        /// <summary>
        /// 0 lists single charge items; any other value makes GetItems build a package tree instead
        /// of reloading the charge item cache.
        /// </summary>
        private int _itemsType;
        /// <summary>
        /// Set per tab by TreatmentTabIndexChanged. GetPackageItems compares its string form with
        /// BsMzFeety codes. The add paths treat 3, 4, 5 and 8 specially: the exam package tree, an
        /// empty Chinese prescription, the western limit check and an empty nutrient prescription.
        /// </summary>
        private int _itemsGenre;
        protected const int INT_1 = -1;
        protected const int INT_NUMBER_0 = 0;
        protected const int INT_ONE = 1;
        protected const int INT_TWO = 2;
        protected const int INT_THREE = 3;
        protected const int INT_NUMBER_100 = 100;

        private int _newTreatmentTabIndex = 0;

        private int _conTabIndex = 0;

        private bool _isTabEnabled = false;

        private bool _isCanModify = true;

        private bool _isShowBusyIndicator;

        private List<BsItem> _chargeItem;
        private uspHisOuPatientQry _currentPatient;

        private OuMedicalRecord _medicalRecord = new OuMedicalRecord();

        private ObservableCollection<DiagnosisTempate> _diagnosisList = new ObservableCollection<DiagnosisTempate>();

        private ObservableCollection<OuRecipeDtl> _treatmentDtl = new ObservableCollection<OuRecipeDtl>();

        private ObservableCollection<OuRecipeDtl> _fujiaTreatmentDtl = new ObservableCollection<OuRecipeDtl>();

        private ObservableCollection<OuRecipeDtl> _physiotherapyDtl = new ObservableCollection<OuRecipeDtl>();

        private ObservableCollection<OuRecipeDtl> _checkDtl = new ObservableCollection<OuRecipeDtl>();

        private ObservableCollection<ChineseHerb> _chineseHerbList = new ObservableCollection<ChineseHerb>();

        private ObservableCollection<WestHerb> _westernHerbList = new ObservableCollection<WestHerb>();

        private ObservableCollection<WestHerb> _nutrientHerbList = new ObservableCollection<WestHerb>();

        private ObservableCollection<OuRecipeDtl> _otherItemDtl = new ObservableCollection<OuRecipeDtl>();

        private int _herbIndex = 0;

        private int _nutrientIndex = 0;

        private int _westernHerbIndex = 0;

        private List<KeyValuePair<int, string>> _fireList = new List<KeyValuePair<int, string>>();

        private List<KeyValuePair<int, string>> _cookSelfList = new List<KeyValuePair<int, string>>();

        private List<KeyValuePair<int, string>> _cookTypeList = new List<KeyValuePair<int, string>>();

        private List<KeyValuePair<int, string>> _lstSamlingType = new List<KeyValuePair<int, string>>();

        private List<BsUsage> _lstBsUsage = new List<BsUsage>();
        private List<BsUnit> _lstBsUnit = new List<BsUnit>();
        private List<BsFrequency> _lstBsFrequency = new List<BsFrequency>();

        /// <summary>
        /// Usage-to-add-on-item relations. CheckAndCorrectUsageItem sums their Totality per item
        /// for the usages used by a western prescription's ordinary lines.
        /// </summary>
        protected List<BsUsageItem> _bsUsageItemList;
        /// <summary>
        /// Active usages flagged IsMzDrop or IsMzReject. DealExecuteDtl creates per-day execution
        /// entries only for lines whose UsageId is one of these.
        /// </summary>
        protected List<BsUsage> _bsUsageList;
        /// <summary>
        /// Frequency lookup that DealExecuteDtl uses for Times per day. It is loaded through
        /// GetCacheAll, unlike the bound BsFrequencyList, which keeps active rows only.
        /// </summary>
        protected List<BsFrequency> _allBsFrequencyList;
        protected List<BsMzFeety> _mzFeetyList;
        /// <summary>
        /// Charged lines among those loaded for the visit, set by GetPatientTreatment on its
        /// background task.
        /// </summary>
        protected List<OuRecipeDtl> _chargedRecipeDtlList;
        /// <summary>
        /// Existing execution entries that DealExecuteDtl checks and deletes from; nothing in this
        /// class assigns it, so it has to be loaded before that call.
        /// </summary>
        protected List<OuExecute> _ouExecuteList;
        /// <summary>
        /// Package data loaded by InitData. _bsXdRpList and _xdRpDtlList need _isStartMeal.
        /// _tjPackageList, _packageDtlList and _useRangeList need both _isStartMeal and
        /// _isStartTjItem, and _bsTjGroupList needs only _isStartTjItem. Without those flags these
        /// stay null.
        /// </summary>
        protected List<BsXdRp> _bsXdRpList;
        protected List<BsItem> _xdRpDtlList;
        protected List<BsTjGroup> _bsTjGroupList;
        protected List<BsCmmonData> _useRangeList;
        protected List<TjPackage> _tjPackageList;
        protected List<BsItem> _packageDtlList;

        private List<ItemsTreeNodeTempate> _itemsTreeNodeTempateList = new List<ItemsTreeNodeTempate>();



        private AdEmr _currentAdEmr = new AdEmr();

        private object _layoutDisplayContent = null;

        /// <summary>
        /// Result of the last successful save or of the last CheckReciptIsSaved run; PrintExecute
        /// refuses to print while it is false.
        /// </summary>
        protected bool _isSave = false;
        /// <summary>
        /// Constructor flags that decide which package and exam-group lookups InitData loads, and
        /// whether GetPackageItems builds a tree at all.
        /// </summary>
        protected bool _isStartMeal;
        protected bool _isStartTjItem;
        /// <summary>
        /// BsLock row last read or written by BsLockIsModify; its Version is compared with the
        /// database row on the next check that asks for it.
        /// </summary>
        protected BsLock _currentLock;
        /// <summary>
        /// _recipeTotality and _stockTotality hold the line total and summed stock from the last
        /// HuStores call; UnderstockShow compares a line's total against _stockTotality.
        /// </summary>
        protected double _recipeTotality;
        protected double _stockTotality;
        //判断的你的西药是否发生了变化
        protected bool _westHerbIsChange = false;
        #endregion

        #region property

        #region NewTransaction

        public int ItemsType
        {
            get { return _itemsType; }
            set
            {
                SetProperty(ref _itemsType, value);
                // Reassigning the tab index to itself still calls TreatmentTabIndexChanged,
                // because that setter calls it unconditionally. So switching between single items
                // and packages reloads the item source for the tab now shown.
                NewTreatmentTabIndex = NewTreatmentTabIndex;
            }
        }

        public int ItemsGenre
        {
            get { return _itemsGenre; }
            set { SetProperty(ref _itemsGenre, value); }
        }

        public int NewTreatmentTabIndex
        {
            get { return _newTreatmentTabIndex; }
            set
            {
                SetProperty(ref _newTreatmentTabIndex, value);
                // The int index is turned into EnumTreatmentTabIndex through its string form, and
                // TreatmentTabIndexChanged runs on every set, even when the value has not changed.
                TreatmentTabIndexChanged(EnumHelper.GetEnumItem<EnumTreatmentTabIndex>(value.ToString()));
            }
        }
        #endregion

        #region insurance


        public int ConTabIndexEnum
        {
            get { return _conTabIndex; }
            set
            {
                // The field is assigned directly, so this setter raises no property-changed
                // notification; ConTabIndexChanged runs on every set.
                _conTabIndex = value;
                ConTabIndexChanged(EnumHelper.GetEnumItem<EnumConTabIndex>(value.ToString()));
            }
        }
        #endregion

        #region TreatmentBase

        /// <summary>
        /// 白名单
        /// </summary>
        public List<BsItem> ChargeItem
        {
            get { return _chargeItem; }
            set { SetProperty(ref _chargeItem, value); }
        }
        /// <summary>
        /// Turned off while LoadItems runs and turned on again once items are loaded and a patient
        /// is selected; RefreshCurrentPatient also turns it on after loading a visit.
        /// </summary>
        public bool IsTabEnabled
        {
            get { return _isTabEnabled; }
            set { SetProperty(ref _isTabEnabled, value); }
        }

        /// <summary>
        /// Set by CheckIsCanModify from the patient lock and the visit's doctor; IsInModify is
        /// decided alongside it.
        /// </summary>
        public bool IsCanModify
        {
            get { return _isCanModify; }
            set { SetProperty(ref _isCanModify, value); }
        }

        /// <summary>
        /// 当前客户
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            // SetPatientOuHosInfo runs before the field changes, so inside it CurrentPatient still
            // refers to the previous patient; that is the patient its UnLockPatient call releases.
            // Its bool result is not used here.
            set
            {
                //准备计价新增
                SetPatientOuHosInfo(value);
                SetProperty(ref _currentPatient, value);
            }
        }

        public OuMedicalRecord MedicalRecord
        {
            get { return _medicalRecord; }
            set { SetProperty(ref _medicalRecord, value); }
        }
        public ObservableCollection<DiagnosisTempate> DiagnosisList
        {
            get { return _diagnosisList; }
            set { SetProperty(ref _diagnosisList, value); }
        }

        /// <summary>
        /// 治疗处方
        /// </summary>
        public ObservableCollection<OuRecipeDtl> TreatmentDtl
        {
            get { return _treatmentDtl; }
            set { SetProperty(ref _treatmentDtl, value); }
        }

        /// <summary>
        /// 治疗辅助处方
        /// </summary>
        public ObservableCollection<OuRecipeDtl> FujiaTreatmentDtl
        {
            get { return _fujiaTreatmentDtl; }
            set { SetProperty(ref _fujiaTreatmentDtl, value); }
        }

        /// <summary>
        /// 理疗处方
        /// </summary>
        public ObservableCollection<OuRecipeDtl> PhysiotherapyDtl
        {
            get { return _physiotherapyDtl; }
            set { SetProperty(ref _physiotherapyDtl, value); }
        }

        /// <summary>
        /// 检查检验处方
        /// </summary>
        public ObservableCollection<OuRecipeDtl> CheckDtl
        {
            get { return _checkDtl; }
            set { SetProperty(ref _checkDtl, value); }
        }

        public ObservableCollection<ChineseHerb> ChineseHerbList
        {
            get { return _chineseHerbList; }
            set { SetProperty(ref _chineseHerbList, value); }
        }

        public ObservableCollection<WestHerb> WesternHerbList
        {
            get { return _westernHerbList; }
            set { SetProperty(ref _westernHerbList, value); }
        }

        public ObservableCollection<WestHerb> NutrientHerbList
        {
            get { return _nutrientHerbList; }
            set { SetProperty(ref _nutrientHerbList, value); }
        }

        public ObservableCollection<OuRecipeDtl> OtherItemDtl
        {
            get { return _otherItemDtl; }
            set { SetProperty(ref _otherItemDtl, value); }
        }

        /// <summary>
        /// Selected Chinese prescription tab. The delete and edit handlers act on
        /// ChineseHerbList[HerbIndex] only when the index is in range, and SetRecipeIndex raises
        /// negative values to 0 after a rebind.
        /// </summary>
        public int HerbIndex
        {
            get { return _herbIndex; }
            set { SetProperty(ref _herbIndex, value); }
        }

        public int NutrientIndex
        {
            get { return _nutrientIndex; }
            set { SetProperty(ref _nutrientIndex, value); }
        }

        public int WesternHerbIndex
        {
            get { return _westernHerbIndex; }
            set { SetProperty(ref _westernHerbIndex, value); }
        }

        /// <summary>
        /// Option lists rebuilt from enums by InitControl, as key and display-name pairs for the
        /// prescription editors.
        /// </summary>
        public List<KeyValuePair<int, string>> FireList
        {
            get { return _fireList; }
            set { SetProperty(ref _fireList, value); }
        }
        public List<KeyValuePair<int, string>> CookSelfList
        {
            get { return _cookSelfList; }
            set { SetProperty(ref _cookSelfList, value); }
        }
        public List<KeyValuePair<int, string>> CookTypeList
        {
            get { return _cookTypeList; }
            set { SetProperty(ref _cookTypeList, value); }
        }
        public List<KeyValuePair<int, string>> LstSamlingType
        {
            get { return _lstSamlingType; }
            set { SetProperty(ref _lstSamlingType, value); }
        }
        /// <summary>
        /// Bound lookup lists that InitData fills with active rows only, sorted by their OrderBy
        /// value.
        /// </summary>
        public List<BsUsage> BsUsageList
        {
            get { return _lstBsUsage; }
            set { SetProperty(ref _lstBsUsage, value); }
        }
        public List<BsUnit> BsUnitList
        {
            get { return _lstBsUnit; }
            set { SetProperty(ref _lstBsUnit, value); }
        }
        public List<BsFrequency> BsFrequencyList
        {
            get { return _lstBsFrequency; }
            set { SetProperty(ref _lstBsFrequency, value); }
        }

        /// <summary>
        /// 项目树
        /// </summary>
        public List<ItemsTreeNodeTempate> ItemsTreeNodeTempateList
        {
            get { return _itemsTreeNodeTempateList; }
            set { SetProperty(ref _itemsTreeNodeTempateList, value); }
        }

        public AdEmr CurrentAdEmr
        {
            get { return _currentAdEmr; }
            set
            {
                SetProperty(ref _currentAdEmr, value);
                // SetPatientAdEmrInfo runs after the new record is stored, on every assignment,
                // including null from the delete handler and the deep-copy reassignment in
                // AdEmrDiagnosisProposalSelect.
                SetPatientAdEmrInfo();
            }
        }

        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// Set from inside Init's background task and from its continuation, so these changes come
        /// from a non-UI thread.
        /// </summary>
        public bool IsShowBusyIndicator
        {
            get { return _isShowBusyIndicator; }
            set { SetProperty(ref _isShowBusyIndicator, value); }
        }

        #endregion

        #region TreatmentViewmodel
        /// <summary>
        /// Commands are created in InitCommand during construction; the ones with protected setters
        /// can be replaced by a subclass after that.
        /// </summary>
        public ICommand LoadedCommand { get; protected set; }

        public ICommand UnLoadedCommand { get; protected set; }

        public ICommand BtnOpenWindowCommand { get; private set; }

        public ICommand BtnOpenUserControlCommand { get; private set; }

        public ICommand AddHerbRecipeCommand { get; protected set; }

        public ICommand AddWestHerbCommand { get; protected set; }

        public ICommand DeleteWestHerbRecipeCommand { get; protected set; }

        public ICommand DeleteChineseHerbRecipeCommand { get; private set; }

        public ICommand AddNutrientHerbCommand { get; private set; }

        public ICommand DeleteNutrientHerbCommand { get; private set; }

        public ICommand SaveTreatmentCommand { get; private set; }

        public ICommand DgAdEmrDiagnosisProposalCommand { get; protected set; }

        public ICommand TextBoxSuggestionChangedCommand { get; protected set; }
        public ICommand BtnMenuItemPrintEmrCommand { get; private set; }
        #endregion
        #endregion
        #region constructor

        /// <summary>
        /// InitSubscribe and InitCommand are virtual and are called here, so a subclass override
        /// runs before the subclass's own constructor body and field setup in that body.
        /// </summary>
        protected TreatmentBase(bool isInModify, bool isStartMeal = false, bool isStartTjItem = false)
        {
            // DispatcherHelper is initialized before anything in this class posts work to the UI
            // thread through CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            _isStartMeal = isStartMeal;
            _isStartTjItem = isStartTjItem;
            base.IsInModify = isInModify;
            InitSubscribe();
            InitCommand();
        }

        /// <summary>
        /// Runs lookup loading and screen setup on a thread-pool task. The continuation clears the
        /// busy indicator once the task ends, whether InitData and InitDataed finished or threw.
        /// </summary>
        private void Init()
        {
            Action action = () =>
            {
                IsShowBusyIndicator = true;
                InitData();
                InitDataed();
            };

            var task = new Task(action);
            task.ContinueWith(with =>
            {
                IsShowBusyIndicator = false;
            });
            task.Start();
        }
        #endregion

        #region Support

        #region override

        #region Init
        /// <summary>
        /// 初始化订阅事件
        /// </summary>
        protected virtual void InitSubscribe()
        {
            // The callback receives the patient for this request. A visit that differs from the
            // one shown, or a null on either side, is reloaded in full through
            // RefreshCurrentPatient.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex",
             "GetTreatmentSelectedPatient",
             (hisOuPatient) =>
             {
                 // Asked again when the screen is shown again: the same visit is not reloaded, so
                 // unsaved edits stay.
                 if (CurrentPatient == null || hisOuPatient == null || CurrentPatient.ID != hisOuPatient.ID)
                     RefreshCurrentPatient(hisOuPatient);
             });

            // Every TreatmentSelectedPatient message reloads the visit, even the one already
            // shown. The plan and collections are replaced, so unsaved edits on screen are
            // discarded.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "TreatmentSelectedPatient",
                                                             hisOuPatient =>
                                                             {
                                                                 RefreshCurrentPatient(hisOuPatient);
                                                             });

            //删除客人
            EventAggregatorInstance.Subscribe<int>(this, "DeleteTreatmentSelectedPatient",
                                                           hisOuPatientID =>
                                                           {
                                                               // Only the visit on screen is cleared. Assigning
                                                               // null to CurrentPatient skips the lock logic,
                                                               // because SetPatientOuHosInfo returns straight away
                                                               // on null.
                                                               if (hisOuPatientID == CurrentPatient.ID)
                                                               {
                                                                   CurrentPatient = null;
                                                                   CurrentAdEmr = null;
                                                                   CleraRecipeDtlList();
                                                               }
                                                           });
            // A second request on the same topic. It only replaces CurrentPatient with a fresh
            // query, and does not reload the medical record or the prescriptions.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex",
                                                               "GetTreatmentSelectedPatient",
                                                               (hisOuPatient) =>
                                                               {
                                                                   if (hisOuPatient == null) return;
                                                                   CurrentPatient =
                                                                       OuClinicDiagnosis.GetOuPatientQry(hisOuPatient.ID);
                                                               });
        }

        protected virtual void InitCommand()
        {
            base.InitCommand();
            LoadedCommand = new ViewModelCommand(LoadedExecute);
            UnLoadedCommand = new ViewModelCommand(UnLoadedExecute);
            AddWestHerbCommand = new ViewModelCommand(obj => AddWestHerbExecute());
            AddHerbRecipeCommand = new ViewModelCommand(obj => AddChineseHerbRecipe());
            AddNutrientHerbCommand = new ViewModelCommand(parameter => { AddNutrientHerbExecute(); });
            DeleteWestHerbRecipeCommand = new ViewModelCommand(RemoveWestHerbRecipe);
            DeleteChineseHerbRecipeCommand = new ViewModelCommand(RemoveChineseHerbRecipe);
            DeleteNutrientHerbCommand = new ViewModelCommand(parameter => { RemoveNutrientHerbRecipe(parameter); });
            SaveTreatmentCommand = new ViewModelCommand(obj => SavePatientTreatment());
            DgAdEmrDiagnosisProposalCommand = new ViewModelCommand(AdEmrDiagnosisProposalSelect);
            // The search command receives the search box text, and the proposal command receives
            // the chosen TjSuggestion; each handler ignores any other parameter type.
            TextBoxSuggestionChangedCommand = new ViewModelCommand(AdEmrDiagnosisProposalSearch);
            BtnMenuItemPrintEmrCommand = new ViewModelCommand(parameter => { PrintExecute(parameter); });
        }

        protected virtual void InitData()
        {
            // Each lookup comes from the local cache. The three bound lists keep only active rows
            // in OrderBy order, while the fields below keep the wider sets that later steps need.
            BsFrequencyList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsFrequency>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            BsUsageList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsUsage>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            BsUnitList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsUnit>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            _bsUsageItemList = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<BsUsageItem>(true);
            _bsUsageList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsUsage>(t => t.IsActive && (t.IsMzDrop || t.IsMzReject));
            _allBsFrequencyList = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<BsFrequency>(true);
            _mzFeetyList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsMzFeety>(t => t.IsActive);
            
            // The exam-group and package lookups are optional and load only for the flags given to
            // the constructor; the exam package data needs both flags.
            if (_isStartTjItem)
            {
                _bsTjGroupList = AlneDor.Config.Common.UtilsLocCache.GetCacheAll<BsTjGroup>(false);
            }
            if (_isStartMeal)
            {
                _bsXdRpList = AlneDor.Config.Common.UtilsLocCache.GetCache<BsXdRp>(t => t.IsActive, false);
                // Package detail items arrive as BsItem rows whose FeeMzId holds the owning
                // package's ID, which LoadPackageItemsTreeView relies on to attach them.
                _xdRpDtlList = AlneDor.Config.Service.OuCharge.GetXdRpDtlToBsItem();
                if (_isStartTjItem)
                {
                    _tjPackageList = AlneDor.Config.Common.UtilsLocCache.GetCache<TjPackage>(t => t.IsActive, false);
                    _packageDtlList = AlneDor.Config.Service.OuCharge.GetTjPackageDtlToBsItem();
                    _useRangeList = AlneDor.Config.Global.LstUserangeForTj;
                }
            }
        }

        protected virtual void InitDataed()
        {
            InitControl();
            // The ItemsType and NewTreatmentTabIndex setters both call TreatmentTabIndexChanged.
            // So the current tab's handler runs first, then tab 0's, each starting LoadItems and
            // possibly adding an empty prescription.
            ItemsGenre = 5;
            ItemsType = 0;
            NewTreatmentTabIndex = 0;

            // The reminder is posted to the UI thread because InitDataed runs on Init's background
            // task.
            if (CurrentPatient == null)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (IsShowSelectPatient)
                    {
                        FrmMessageRemind.Show("请先选择客人！");
                    }
                });
            }
        }

        protected virtual void InitControl()
        {
            base.InitControl();
            // Each option list is cleared and then replaced by a new list built from its enum, so
            // bindings receive a new instance rather than an edited one.
            FireList.Clear();
            FireList = EumConvertor.ConvertToKeyValueList(typeof(EnumFireType).FullName);
            CookSelfList.Clear();
            CookSelfList = EumConvertor.ConvertToKeyValueList(typeof(EnumCookSelfType).FullName);
            CookTypeList.Clear();
            CookTypeList = EumConvertor.ConvertToKeyValueList(typeof(EnumCookType).FullName);
            LstSamlingType.Clear();
            LstSamlingType = EumConvertor.ConvertToKeyValueList(typeof(EnumSamlingType).FullName);
        }

        #endregion

        /// <summary>
        /// 加载事件
        /// </summary>
        protected virtual void LoadedExecute(object parameter)
        {
            // 同一界面卸载后再次显示时重新订阅（卸载时已全部退订）
            if (_unloaded)
            {
                _unloaded = false;
                InitSubscribe();
            }
            // Init runs on every load, so lookups are reloaded and tab setup runs again even when
            // the same view is shown a second time.
            Init();
        }

        /// <summary>
        /// Set once Cleanup has run in UnLoadedExecute, so the next LoadedExecute subscribes again
        /// before Init.
        /// </summary>
        private bool _unloaded;

        protected virtual void UnLoadedExecute(object parameter)
        {
            // Cleanup runs first, then the flag is set, then the current user's lock on the
            // patient is released; the patient stays selected for the next load.
            Cleanup();
            _unloaded = true;
            UnLockPatient();
        }

        /// <summary>
        /// 删除西药处方
        /// </summary>
        private void RemoveWestHerbRecipe(object param)
        {
            // Handles a tab-closing event. Setting Cancel keeps the tab open, for a prescription
            // that cannot be cancelled or when the user declines.
            if (!(param is EventInformation<EventArgs>)) return;
            var test = (param as EventInformation<EventArgs>).EventArgs as TabItemCancelEventArgs;
            var west = (test.TabItem.Content as WestHerb);
            //绑定删除的处方号  以及删除没有执行的处方（后台）
            // 如果 当前处方 不可取消 就不让其删除
            if (west.CanCancel == false)
            {
                test.Cancel = true;
                return;
            }
            var dialogResult = FrmMessageBox.ShowDialog(string.Format("您确定要删除【{0}】号处方？", west.HerbOuRecipe.RecipeNum), "系统提示");
            if (dialogResult == false)
            {
                test.Cancel = true;
                return;
            }

            // Only a saved prescription (ID > 0) queues deletions: its saved lines go to
            // DelRecipeDtlIDs and the prescription to DelRecipeIDs. An unsaved one queues nothing
            // and simply goes away with its tab.
            if (west.HerbOuRecipe.ID > 0)
            {
                _westHerbIsChange = true;
                foreach (var recipeDtl in west.WestHerbDtl)
                {
                    if (recipeDtl.ID > 0)
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(recipeDtl.ID);
                }
                _treatmentPlanInfo.DelRecipeIDs.Add(west.HerbOuRecipe.ID);
            }
            // Clearing the tab content is all this method does to the tab; WesternHerbList itself
            // is not edited here.
            test.TabItem.Content = null;

        }

        /// <summary>
        /// 移除中药处方
        /// </summary>
        /// <param name="param"></param>
        private void RemoveChineseHerbRecipe(object param)
        {
            if (!(param is EventInformation<EventArgs>)) return;
            var test = ((param as EventInformation<EventArgs>).EventArgs as TabItemCancelEventArgs);
            var chineseHerb = (test.TabItem.Content as ChineseHerb);
            if (chineseHerb.CanCancel == false)
            {
                test.Cancel = true;
                return;
            }
            var dialogResult = FrmMessageBox.ShowDialog(string.Format("您确定要删除【{0}】号处方？", chineseHerb.HerbOuRecipe.RecipeNum), "系统提示");
            if (dialogResult == false)
            {
                test.Cancel = true;
                return;
            }

            // Besides its lines and the prescription itself, a saved Chinese prescription queues
            // its OuRecipeChin record, but only when that record has an ID.
            if (chineseHerb.HerbOuRecipe.ID > 0)
            {
                foreach (var recipeDtl in chineseHerb.ChineseHerbDtl)
                {
                    if (recipeDtl.ID > 0)
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(recipeDtl.ID);
                }
                if (chineseHerb.ChineseHerbChin.ID > 0)
                    _treatmentPlanInfo.DelRecipeChinIDs.Add(chineseHerb.ChineseHerbChin.ID);
                _treatmentPlanInfo.DelRecipeIDs.Add(chineseHerb.HerbOuRecipe.ID);
            }
            test.TabItem.Content = null;
        }

        /// <summary>
        /// 移除营养素处方
        /// </summary>
        /// <param name="param"></param>
        private void RemoveNutrientHerbRecipe(object param)
        {
            if (!(param is EventInformation<EventArgs>)) return;
            var tabItem = (param as EventInformation<EventArgs>).EventArgs as TabItemCancelEventArgs;
            var nutrient = (tabItem.TabItem.Content as WestHerb);
            if (nutrient.CanCancel == false)
            {
                tabItem.Cancel = true;
                return;
            }
            var dialogResult = FrmMessageBox.ShowDialog(string.Format("您确定要删除【{0}】号处方？", nutrient.HerbOuRecipe.RecipeNum), "系统提示");
            if (dialogResult == false)
            {
                tabItem.Cancel = true;
                return;
            }

            // Same queueing as for western prescriptions, except that _westHerbIsChange is not
            // set.
            if (nutrient.HerbOuRecipe.ID > 0)
            {
                foreach (var recipeDtl in nutrient.WestHerbDtl)
                {
                    if (recipeDtl.ID > 0)
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(recipeDtl.ID);
                }
                _treatmentPlanInfo.DelRecipeIDs.Add(nutrient.HerbOuRecipe.ID);
            }

            tabItem.TabItem.Content = null;

        }

        /// <summary>
        /// 添加西药开单数据
        /// </summary>
        protected void AddWestHerbExecute()
        {
            // Posted to the UI thread because WesternHerbList is bound and this method is also
            // reached from Init's background task through TreatmentTabIndexChanged. Each call
            // takes a new number from GetMzRecipeNumber.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var ouRecipe = new OuRecipe()
                {
                    IsPriority = false,
                    LsRepType = (int)EnumRecipeType.WesternMedicine,
                    RecipeNum = GetMzRecipeNumber(),
                    RecipeTime = DateTime.Now
                };

                var westHerb = new WestHerb { HerbOuRecipe = ouRecipe };
                WesternHerbList.Add(westHerb);
            });

        }

        /// <summary>
        /// 添加中药处方
        /// </summary>
        protected void AddChineseHerbRecipe()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                var ouRecipe = new OuRecipe()
                {
                    IsPriority = false,
                    HowMany = 1,
                    LsRepType = (int)EnumRecipeType.ChineseMedicine,
                    RecipeNum = GetMzRecipeNumber(),
                    RecipeTime = DateTime.Now
                };
                // The OuRecipeChin record copies the new prescription's number; the prescription
                // starts with HowMany 1 and is not marked as priority.
                var chin = new OuRecipeChin()
                {
                    RecipeNum = ouRecipe.RecipeNum,
                    LsFire = 2,
                    LsCookSelf = 2
                };

                var chineseHerb = new ChineseHerb
                {
                    HerbOuRecipe = ouRecipe,
                    ChineseHerbChin = chin
                };
                ChineseHerbList.Add(chineseHerb);

            });
        }

        /// <summary>
        /// 添加营养素处方
        /// </summary>
        protected void AddNutrientHerbExecute()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Unlike the western and Chinese prescriptions, IsPriority is left at its default
                // here.
                var ouRecipe = new OuRecipe()
                {
                    LsRepType = (int)EnumRecipeType.Nutrition,
                    RecipeNum = GetMzRecipeNumber(),
                    RecipeTime = DateTime.Now
                };
                var westHerb = new WestHerb { HerbOuRecipe = ouRecipe };
                NutrientHerbList.Add(westHerb);
            });
        }

        #endregion

        #region function
        /// <summary>
        /// 已存的明细有执行过的医嘱（执行过几次、未执行完的也算）
        /// </summary>
        protected static bool HasExecutedSessions(OuRecipeDtl recipeDtl)
        {
            // An unsaved line (ID 0) returns false without a query. For a saved line, any
            // BsExecutiveorder row linked to it with IsExecutive set counts, even if later
            // sessions are still pending.
            return recipeDtl.ID > 0 && DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid = @0 and IsExecutive", recipeDtl.ID).Count > 0;
        }

        /// <summary>
        /// The first line of recipeDtl's group when that group holds a line with another item;
        /// otherwise null.
        /// </summary>
        protected static OuRecipeDtl FirstOfGroupWithOtherItem(IEnumerable<OuRecipeDtl> recipeDtls, OuRecipeDtl recipeDtl)
        {
            // Example: lines A and B in group 1 and line C in group 2. For B, A is returned. For
            // C, the group holds no other item, so null comes back. The group's first line is
            // returned even when it is recipeDtl itself.
            return recipeDtls.Any(t => t.GroupNum == recipeDtl.GroupNum && t.ItemID != recipeDtl.ItemID)
                ? recipeDtls.FirstOrDefault(t => t.GroupNum == recipeDtl.GroupNum) : null;
        }

        /// <summary>
        /// 检查是否可以移除
        /// </summary>
        protected virtual bool CheckRemoveRecipeDtl(OuRecipeDtl recipeDtl)
        {
            // The confirmation comes before any rule, so the user is asked even when deletion is
            // then refused by one of the checks below.
            var dialogResult = FrmMessageBox.ShowDialog(string.Format("您确定要删除项目【{0}】？", recipeDtl.ItemName), "系统提示");
            if (dialogResult == false)
            {
                return false;
            }
            // An unsaved line can always be deleted once confirmed; the checks below apply only to
            // saved lines.
            if (recipeDtl.ID == 0)
            {
                return true;
            }
            // A saved line may be deleted only by its own doctor or by the user whose UserID is 9.
            if (UserProfiles.UserID != 9 && recipeDtl.DoctorID != UserProfiles.UserID)
            {
                FrmMessageRemind.Show("你没有权限对该项目进行删除！");
                return false;
            }
            // 执行过几次（未执行完）的也不能删
            if (recipeDtl.IsAttach || HasExecutedSessions(recipeDtl))
            {
                FrmMessageRemind.Show("该项目已经执行不允许删除！");
                return false;
            }
            // The checks run in order: ownership, then attached or executed, then charged, then a
            // finished exam record. The first failure shows its message and returns false.
            if (recipeDtl.IsCharge)
            {
                FrmMessageRemind.Show("该项目已经收费不允许删除！");
                return false;
            }
            // A finished health-check record blocks deletion of its exam line (an exam line saved on
            // 诊室 or from the item tree has no record).
            if (recipeDtl.RecipeDtlId > 0 && recipeDtl.LsRepType == (int)EnumRecipeType.Check)
            {
                var tjrecord = DBClientService.Get<TjItemRecord>("OuRecipeDtlID =@0", recipeDtl.RecipeDtlId);
                if (tjrecord != null && tjrecord.IsOver)
                {
                    FrmMessageRemind.Show("该项目已完成不允许删除！如需删除请联系健康管理师取消完成！");
                    return false;
                }
            }


            return true;

        }
        /// <summary>
        /// 设置诊疗信息
        /// </summary>
        protected virtual void SetTreatmentPlanInfo()
        {
            // In this class the hook only empties RecipeDtlList; SavePatientTreatment calls it
            // last, just before the plan is sent.
            _treatmentPlanInfo.RecipeDtlList.Clear();
        }

        /// <summary>
        /// 设置客人诊断信息
        /// </summary>
        protected virtual void SetPatientAdemr()
        {

        }

        /// <summary>
        /// 设置保存处方
        /// </summary>
        protected virtual void SetOuRecipe()
        {
            // Medicine and nutrient types pass null because their branches read their own
            // prescription collections; the other types pass their line collection.
            SetOuRecipe(null, EnumRecipeType.WesternMedicine);
            SetOuRecipe(null, EnumRecipeType.ChineseMedicine);
            SetOuRecipe(null, EnumRecipeType.Nutrition);
            SetOuRecipe(TreatmentDtl, EnumRecipeType.Treatment);
            SetOuRecipe(PhysiotherapyDtl, EnumRecipeType.Physiotherapy);
            SetOuRecipe(CheckDtl, EnumRecipeType.Check);
            SetOuRecipe(FujiaTreatmentDtl, EnumRecipeType.FuJiaTreatment);
            SetOuRecipe(OtherItemDtl, EnumRecipeType.OtherItem);
        }

        protected void SetOuRecipe(IList<OuRecipeDtl> recipeDtlList, EnumRecipeType recipeType)
        {
            if (recipeType == EnumRecipeType.ChineseMedicine)
            {
                foreach (var chineseHerb in ChineseHerbList)
                {
                    // The loop stops at the first prescription that cannot be cancelled, and
                    // queues nothing when none can; prescriptions before that point are still
                    // queued.
                    if (!chineseHerb.CanCancel || ChineseHerbList.All(t => !t.CanCancel))
                    {
                        break;
                    }
                    // A prescription goes into RecipeList only when no entry with the same
                    // RecipeNum is there yet.
                    if (_treatmentPlanInfo.RecipeList.Count(t => t.RecipeNum == chineseHerb.HerbOuRecipe.RecipeNum) == 0)
                    {
                        _treatmentPlanInfo.RecipeList.Add(chineseHerb.HerbOuRecipe);
                    }
                    // The OuRecipeChin record is added on each pass without a matching check.
                    _treatmentPlanInfo.RecipeChinList.Add(chineseHerb.ChineseHerbChin);
                }
            }
            else if (recipeType == EnumRecipeType.WesternMedicine)
            {
                foreach (var westHerb in WesternHerbList)
                {
                    if (!westHerb.CanCancel || WesternHerbList.All(t => !t.CanCancel))
                    {
                        break;
                    }
                    if (_treatmentPlanInfo.RecipeList.Count(t => t.RecipeNum == westHerb.HerbOuRecipe.RecipeNum) == 0)
                    {
                        _treatmentPlanInfo.RecipeList.Add(westHerb.HerbOuRecipe);
                    }
                }
            }
            else if (recipeType == EnumRecipeType.Nutrition)
            {
                foreach (var nutrientHerb in NutrientHerbList)
                {
                    if (!nutrientHerb.CanCancel || NutrientHerbList.All(t => !t.CanCancel))
                    {
                        break;
                    }
                    if (_treatmentPlanInfo.RecipeList.Count(t => t.RecipeNum == nutrientHerb.HerbOuRecipe.RecipeNum) == 0)
                    {
                        _treatmentPlanInfo.RecipeList.Add(nutrientHerb.HerbOuRecipe);
                    }
                }
            }
            else
            {
                // A detail type with lines gets a blank OuRecipe of its type, with HowMany 1. This
                // happens only when every line is IsModify and CanModify and RecipeList has no
                // recipe of that type yet. Example: three Treatment lines, all modified and
                // editable, with no Treatment recipe queued, add one OuRecipe with LsRepType
                // Treatment.
                if (recipeDtlList != null && recipeDtlList.Count > 0)
                {
                    if (recipeDtlList.Any(t => !t.IsModify) || recipeDtlList.Any(t => !t.CanModify))
                    {
                        return;
                    }
                    foreach (var ouRecipe in _treatmentPlanInfo.RecipeList)
                    {
                        if (ouRecipe?.LsRepType == (int)recipeType)
                        {
                            return;
                        }
                    }
                    _treatmentPlanInfo.RecipeList.Add(new OuRecipe() { HowMany = 1, IsPriority = false, LsRepType = (int)recipeType });
                }
                else
                {
                    foreach (var item in recipeDtlList)
                    {
                        if (!item.IsModify)
                        {
                            return;
                        }
                        if (item.RecipeDtlId > 0)
                        {
                            var recipe = _treatmentPlanInfo.RecipeList?.SingleOrDefault(t => t.ID == item.RecipeId);
                            if (recipe != null)
                            {
                                _treatmentPlanInfo.DelRecipeIDs.Add(item.ID);
                            }
                            _treatmentPlanInfo.RecipeList.Remove(recipe);
                        }

                    }
                }
            }

        }

        protected virtual bool SavePatientTreatment()
        {
            // The order matters. Recipes are queued first, then the flattened line list is
            // rebuilt, then the record and plan hooks run, and only then is the plan sent.
            if (!CheckRecipeIsCanModify(EnumAudit.DocModify)) return false; 
            SetOuRecipe();
            GetAllTreatmentDtl();
            SetPatientAdemr();
            SetTreatmentPlanInfo();
            var returnValue = OuClinicDiagnosis.SaveTreatmentPlan(_treatmentPlanInfo);
            // The server's message is shown whether or not the save worked.
            FrmMessageRemind.Show(returnValue.ErrorMsg);

            if (returnValue.ErrorCode == 0)
            {
                // Delete log rows are written only after a successful save. Then the patient list
                // is asked to refresh and the visit is reloaded, which replaces the plan and the
                // collections.
                DeleteSystemLog();
                RefreshCurrentPatient(true);

                if (_treatmentPlanInfo.RecipeDtlList.Any(t => !t.IsAttach))
                {
                    EventAggregatorInstance.Publish(string.Format("【{0}】有新的医嘱未执行。", CurrentPatient.PatientName), "P2P通知客人有新的医嘱");
                }
                _isSave = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 选择常用诊断建议
        /// </summary>
        /// <param name="parameter"></param>
        protected virtual void AdEmrDiagnosisProposalSelect(object parameter)
        {
            if (CurrentAdEmr == null || !(parameter is TjSuggestion)) return;
            var tjSuggestion = (parameter as TjSuggestion);
            if (tjSuggestion == null)
            {
                return;
            }
            // Each of the four fields is filled when blank. Otherwise the suggestion is appended
            // on a new line, but only while the result stays under its limit: 200 characters for
            // Diagnosis and Complaint, 500 for Treatment and PresentHistory. Example: a
            // 190-character diagnosis plus a 10-character name gives 190 + 2 (Environment.NewLine
            // on Windows) + 10 = 202, so nothing is appended.
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Diagnosis))
                CurrentAdEmr.Diagnosis = tjSuggestion.Name;
            else
            {
                if ((CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + tjSuggestion.Name).Length < 200)
                    CurrentAdEmr.Diagnosis = CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + tjSuggestion.Name;
            }
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Treatment))
                CurrentAdEmr.Treatment = tjSuggestion.Suggestion;
            else
            {
                if ((CurrentAdEmr.Treatment.Trim() + Environment.NewLine + tjSuggestion.Suggestion).Length < 500)
                    CurrentAdEmr.Treatment = CurrentAdEmr.Treatment.Trim() + Environment.NewLine + tjSuggestion.Suggestion;
            }
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Complaint))
                CurrentAdEmr.Complaint = tjSuggestion.Complaint;
            else
            {
                if ((CurrentAdEmr.Complaint.Trim() + Environment.NewLine + tjSuggestion.Complaint).Length < 200)
                    CurrentAdEmr.Complaint = CurrentAdEmr.Complaint.Trim() + Environment.NewLine + tjSuggestion.Complaint;
            }
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.PresentHistory))
                CurrentAdEmr.PresentHistory = tjSuggestion.PresentHistory;
            else
            {
                if ((CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine + tjSuggestion.PresentHistory).Length < 500)
                    CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine +
                                                  tjSuggestion.PresentHistory;
            }
            // Assigning a deep copy gives CurrentAdEmr a new instance and runs its setter,
            // including SetPatientAdEmrInfo.
            var temp = CurrentAdEmr.DeepClone() as AdEmr;
            CurrentAdEmr = temp;
        }

        private void AdEmrDiagnosisProposalSearch(object parameter)
        {
            if (!(parameter is string)) return;
            // The trimmed text is matched with string.Contains, which is ordinal and
            // case-sensitive, against Name or DiseaseCode.
            var suggestion = ((string)parameter).Trim();
            if (string.IsNullOrWhiteSpace(suggestion))
            {
                // Blank text restores a deep copy, so the shown list and the full list are
                // separate objects.
                TjSuggestionList = _allTjSuggestionList.DeepClone() as List<TjSuggestion>;
            }
            else
                TjSuggestionList = _allTjSuggestionList.FindAll(t => t.Name.Contains(suggestion) || t.DiseaseCode.Contains(suggestion));
        }


        /// <summary>
        /// 打印诊疗单
        /// </summary>
        protected void PrintExecute(object parameter)
        {
            // _isSave is recomputed for the current tab only. For a tab index with no case in
            // CheckReciptIsSaved, it keeps whatever the last save or check left.
            CheckReciptIsSaved(EnumHelper.GetEnumItem<EnumTreatmentTabIndex>(NewTreatmentTabIndex.ToString()));
            if (!_isSave)
            {
                FrmMessageRemind.Show("您尚未保存，无法进行此操作。");
            }
            else
            {
                TreatmentPrintHelper printHelper = new TreatmentPrintHelper(CurrentPatient, CurrentAdEmr,
                    NewTreatmentTabIndex, WesternHerbIndex, HerbIndex, NutrientIndex, WesternHerbList.ToList(), ChineseHerbList.ToList(),
                    CheckDtl.ToList(), TreatmentDtl.ToList(), OtherItemDtl.ToList(), NutrientHerbList.ToList());
                printHelper.StartPrint(parameter);
            }
        }

        /// <summary>
        /// 判断处方是否已经保存
        /// </summary>
        protected void CheckReciptIsSaved(EnumTreatmentTabIndex treatmentTabIndex)
        {
            // For the prescription tabs, each prescription is checked in turn and each call
            // overwrites _isSave, so the last prescription's result stands. Example: if the first
            // western prescription has an unsaved line and the last has none, _isSave ends true.
            switch (treatmentTabIndex)
            {
                case EnumTreatmentTabIndex.WesternMedicinez:
                    foreach (var westHerb in WesternHerbList)
                    {
                        CheckRecipeDtlIsModify(westHerb.WestHerbDtl);

                    }
                    break;
                case EnumTreatmentTabIndex.ChineseMedicinez:
                    foreach (var chineseHerb in ChineseHerbList)
                    {
                        CheckRecipeDtlIsModify(chineseHerb.ChineseHerbDtl);
                    }
                    break;
                case EnumTreatmentTabIndex.Nutrition:
                    foreach (var nutrientHerb in NutrientHerbList)
                    {
                        CheckRecipeDtlIsModify(nutrientHerb.WestHerbDtl);
                    }
                    break;
                case EnumTreatmentTabIndex.Check:
                    CheckRecipeDtlIsModify(CheckDtl);
                    break;
                case EnumTreatmentTabIndex.Treatment:
                    CheckRecipeDtlIsModify(TreatmentDtl);
                    break;
                case EnumTreatmentTabIndex.OtherItem:
                    CheckRecipeDtlIsModify(OtherItemDtl);
                    break;

            }
        }

        /// <summary>
        /// 刷新当前客人
        /// </summary>
        protected uspHisOuPatientQry RefreshCurrentPatient(bool isRefreshIndexPatient = false)
        {
            // The RefreshPatient message goes out before the visit is reloaded. With no patient
            // selected, an empty uspHisOuPatientQry comes back and nothing is reloaded.
            if (isRefreshIndexPatient)
            {
                EventAggregatorInstance.Publish("RefreshPatient", "RefreshTreatmentPatient");//主要用于保存后刷新显示的病人状态信息
            }
            if (CurrentPatient == null)
            {
                return new uspHisOuPatientQry();
            }
            return RefreshCurrentPatient(CurrentPatient);
        }

        /// <summary>
        /// 刷新当前客人
        /// </summary>
        protected uspHisOuPatientQry RefreshCurrentPatient(uspHisOuPatientQry hisOuPatient)
        {
            // The argument, not the re-queried patient, is returned; the reload itself goes
            // through the ID overload.
            if (hisOuPatient == null) return new uspHisOuPatientQry();
            RefreshCurrentPatient(hisOuPatient.ID);
            return hisOuPatient;
        }

        /// <summary>
        /// 刷新当前病人
        /// </summary>
        protected uspHisOuPatientQry RefreshCurrentPatient(int hisOuPatientID,
                                                            bool isAgainQueryPatientInfo = true)
        {
            var outHosPatientInfo = new uspHisOuPatientQry();
            // ID 0 returns an empty object and leaves the current patient, record and
            // prescriptions as they are.
            if (hisOuPatientID == 0) return outHosPatientInfo;

            if (isAgainQueryPatientInfo)
            {
                outHosPatientInfo = OuClinicDiagnosis.GetOuPatientQry(hisOuPatientID);
                // CurrentPatient receives a deep copy of the query result, so its setter runs the
                // lock and nurse checks for the new patient.
                CurrentPatient = outHosPatientInfo.DeepClone<uspHisOuPatientQry>();
            }

            // Order: the medical record, its snapshot in _oldAdEmr, then the prescriptions; tabs
            // are enabled last. With isAgainQueryPatientInfo false, the CurrentPatient already set
            // is used as it is.
            CurrentAdEmr = OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID, CurrentPatient.PatId);
            _oldAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
            LoadPatientTreatment();
            IsTabEnabled = true;
            return CurrentPatient ?? outHosPatientInfo;
        }

        protected virtual bool SetPatientOuHosInfo(uspHisOuPatientQry hisOuPatient)
        {
            if (hisOuPatient == null) return false;
            // Two cases apply when the PatId is in the lock dictionary. If another user holds it,
            // a dialog names that user and the method goes on whatever the answer. If the current
            // user holds it, UnLockPatient runs on the patient still in CurrentPatient and the
            // lock is taken again for this PatId. The stored value goes through int.Parse, which
            // throws on non-numeric text.
            if (KeyLockSetting.CheckIsInLockDict(hisOuPatient.PatId.ToString()))
            {
                int lockKey = int.Parse(KeyLockSetting.GetLockDictValue(hisOuPatient.PatId.ToString()));
                if (lockKey != UserProfiles.UserID)
                {
                    var user = DBClientService.GetModelByID<BsUser>(lockKey);
                    FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此客人的收费信息，是否继续？", user.Name),
                                             "系统提示");
                }
                else
                {
                    UnLockPatient();
                    KeyLockSetting.Lock(hisOuPatient.PatId.ToString(),
                                        UserProfiles.UserID.ToString());
                }
            }

            // A missing nurse name for a set NurseId is filled from BsUser. This changes the
            // passed object before the setter stores it.
            if (hisOuPatient.NurseId != 0 && string.IsNullOrWhiteSpace(hisOuPatient.NurseName))
            {
                var user = DBClientService.GetModelByID<BsUser>(hisOuPatient.NurseId);
                hisOuPatient.NurseName = user.Name;
            }
            return true;
        }

        protected virtual void SetPatientAdEmrInfo()
        {

        }

        /// <summary>
        /// 获取处方号
        /// </summary>
        /// <returns></returns>
        protected string GetMzRecipeNumber()
        {
            // Each call asks the sequence service for the next MZRecipeNum and returns it as text,
            // so a new prescription has its number at creation, before any save.
            return CommonServices.GetSequenceNum(EnumSequenceNumType.MZRecipeNum).ToString();
        }
        #region LoadItems
        /// <summary>
        /// 加载收费项目
        /// </summary>
        /// <param name="feeMzID"></param>
        private void LoadItems(EnumFeeMzId feeMzID)
        {
            // Runs on a thread-pool task with no continuation, so callers return before ChargeItem
            // is set. UserProfiles.chargeItemAll is fetched only when it is null or empty, then
            // shared. ChargeItem becomes the subset whose FeeMzId matches; EnumFeeMzId.Empty
            // leaves ChargeItem unchanged.
            Action action = () =>
            {
                IsTabEnabled = false;
                if (UserProfiles.chargeItemAll == null || !UserProfiles.chargeItemAll.Any())
                {
                    GetItems();
                }

                if (feeMzID != EnumFeeMzId.Empty)
                {
                    ChargeItem = UserProfiles.chargeItemAll.FindAll(t => t.FeeMzId == (int)feeMzID);
                }

                if (CurrentPatient != null)
                {
                    IsTabEnabled = true;
                }
            };

            var task = new Task(action);
            task.Start();
        }
        
        /// <summary>
        /// 查询收费项目数据
        /// </summary>
        private void GetItems()
        {
            // ItemsType 0 loads all treatment items for the user's location, sorted by OrderBy,
            // into the shared cache. Any other value builds the package tree and leaves the cache
            // as it was.
            if (ItemsType == 0)
            {
                UserProfiles.chargeItemAll =
                    OuCharge.GetTreatmentItems(Convert.ToInt32(0), UserProfiles.LocationID).OrderBy(t => t.OrderBy).ToList();
            }
            else
            {
                GetPackageItems();
            }
        }

        protected virtual void GetPackageItems()
        {
            if (_isStartMeal)
            {
                // The sex value is the one to exclude: a male patient gives "F", a female "M", and
                // anyone else, or no patient, "O". LoadPackageTjItemsTreeView then drops packages
                // whose Sex equals it. Example: for Sex "M", packages marked "F" are left out,
                // while "M" and "O" packages stay.
                string sex = "O";
                if (CurrentPatient != null)
                {
                    sex = CurrentPatient.Sex == "M" ? "F" : CurrentPatient.Sex == "F" ? "M" : "O";
                }
                // Genre 3 shows exam packages grouped by use range. Any other genre shows packages
                // of the fee type whose Code equals the genre number. Without _isStartMeal nothing
                // is built.
                if (ItemsGenre == 3)
                {
                    LoadPackageTjItemsTreeView(sex);
                }
                else
                {
                    LoadPackageItemsTreeView(ItemsGenre.ToString());
                }
            }
        }

        /// <summary>
        /// 加载项目树
        /// </summary>
        /// <param name="genreCode"></param>
        /// <param name="treeNodeID"></param>
        private void LoadPackageItemsTreeView(string genreCode, int treeNodeID = 0)
        {
            // Clear empties the list object that is bound now; the finished tree is then assigned
            // as a new list at the end.
            ItemsTreeNodeTempateList.Clear();
            var openTypes = EumConvertor.ConvertToKeyValueList(typeof(EnumTmpWordDetailLsOpenType).FullName);
            var itemsTreeNodeList = new List<ItemsTreeNodeTempate>();
            // A package is shown when its FeeMzId is the ID of the fee type whose Code equals
            // genreCode, and it is either personal to this user (LsOpenType 1), shared with this
            // location (2) or open to all (3). If no fee type has that code, the null ID matches
            // nothing and every branch is empty.
            var queryXdRpList = _bsXdRpList.FindAll(t => t.FeeMzId == _mzFeetyList.FirstOrDefault(m => m.Code == genreCode)?.ID && (
                                     (t.LsOpenType == 1 && t.UserID == UserProfiles.UserID) ||
                                     (t.LsOpenType == 2 && t.LocationId == UserProfiles.LocationID) ||
                                     (t.LsOpenType == 3)));
            // One level 1 node per open type from EnumTmpWordDetailLsOpenType, labelled with its
            // package count when that count is above zero.
            foreach (var openTypeItem in openTypes)
            {
                var xdRpList = queryXdRpList.FindAll(t => t.LsOpenType == openTypeItem.Key);
                var openTypeNode = new ItemsTreeNodeTempate
                {
                    NodeLv = INT_ONE,
                    BsItemInfo = new BsItem { ID = openTypeItem.Key, Name = openTypeItem.Value },
                    Custom = xdRpList.Count > 0 ? "(套餐数:" + xdRpList.Count + ")" : "",
                    IsSelected = false
                };
                var list = new List<ItemsTreeNodeTempate>();
                foreach (var xdRpItem in xdRpList)
                {
                    // treeNodeID, 0 by default, marks one package node as selected; with 0 no node
                    // is selected.
                    var xdRpNode = new ItemsTreeNodeTempate
                    {
                        NodeLv = INT_TWO,
                        IsSelected = treeNodeID > 0 && xdRpItem.ID == treeNodeID

                    };
                    var itemsTreeDtl = new List<ItemsTreeNodeTempate>();
                    // Detail items belong to a package when their FeeMzId holds the package's ID.
                    var itemBsItemList = _xdRpDtlList.FindAll(t => t.FeeMzId == xdRpItem.ID);
                    // The package's Amount and VIPAmount are overwritten with the sums of its
                    // items, on the cached BsXdRp object itself. Example: items priced 30.00 and
                    // 20.50 give Amount 50.50, shown as "(原￥50.50)" next to the member-price sum.
                    xdRpItem.Amount = itemBsItemList.Sum(t => t.PriceDiag);
                    xdRpItem.VIPAmount = itemBsItemList.Sum(t => t.VIPPrice);
                    var xdRpBsItem = BsXdRpToBsItem(xdRpItem);
                    xdRpNode.BsItemInfo = xdRpBsItem;
                    xdRpNode.Custom = "(原￥" + xdRpItem.Amount.ToString("0.00") + ") (会￥" + xdRpItem.VIPAmount.ToString("0.00") + ")";
                    foreach (var itemRecord in itemBsItemList)
                    {
                        var xdRpDtlNode = new ItemsTreeNodeTempate
                        {
                            NodeLv = INT_THREE,
                            BsItemInfo = itemRecord,
                            Custom = "(原￥" + itemRecord.PriceDiag.ToString("0.00") + ") (会￥" + itemRecord.VIPPrice.ToString("0.00") + ")",
                            IsSelected = false
                        };
                        itemsTreeDtl.Add(xdRpDtlNode);
                    }
                    xdRpNode.ItemsTreeNodeDtl = itemsTreeDtl;
                    list.Add(xdRpNode);
                }
                openTypeNode.ItemsTreeNodeDtl = list;
                itemsTreeNodeList.Add(openTypeNode);
            }
            ItemsTreeNodeTempateList = itemsTreeNodeList;
        }

        private void LoadPackageTjItemsTreeView(string sex, int treeNodeID = 0)
        {
            ItemsTreeNodeTempateList.Clear();

            var itemsTreeNodeList = new List<ItemsTreeNodeTempate>();
            // Packages whose Sex equals the excluded value from GetPackageItems are dropped here.
            var queryTjPackageList = _tjPackageList.FindAll(t => t.Sex != sex);
            // Level 1 nodes come from _useRangeList instead of open types, and packages are
            // matched by UseRange. PackagePrice and VIPAmount are recomputed from _packageDtlList
            // the same way as above.
            foreach (var useRangeItem in _useRangeList)
            {
                var tjPackageList = queryTjPackageList.FindAll(t => t.UseRange == useRangeItem.ID);
                var openTypeNode = new ItemsTreeNodeTempate
                {
                    NodeLv = INT_ONE,
                    BsItemInfo = new BsItem { ID = useRangeItem.ID, Name = useRangeItem.Name },
                    Custom = tjPackageList.Count > 0 ? "(套餐数:" + tjPackageList.Count + ")" : "",
                    IsSelected = false
                };
                var list = new List<ItemsTreeNodeTempate>();
                foreach (var tjPackageItem in tjPackageList)
                {
                    var tjPackageNode = new ItemsTreeNodeTempate
                    {
                        NodeLv = INT_TWO,
                        IsSelected = treeNodeID > 0 ? tjPackageItem.ID == treeNodeID : false

                    };
                    var itemsTreeDtl = new List<ItemsTreeNodeTempate>();
                    var itemBsItemList = _packageDtlList.FindAll(t => t.FeeMzId == tjPackageItem.ID);
                    tjPackageItem.PackagePrice = itemBsItemList.Sum(t => t.PriceDiag);
                    tjPackageItem.VIPAmount = itemBsItemList.Sum(t => t.VIPPrice);
                    var xdRpBsItem = TjPackageToBsItem(tjPackageItem);
                    tjPackageNode.BsItemInfo = xdRpBsItem;
                    tjPackageNode.Custom = "(原￥" + tjPackageItem.PackagePrice.ToString("0.00") + ") (会￥" + tjPackageItem.VIPAmount.ToString("0.00") + ")";
                    foreach (var itemRecord in itemBsItemList)
                    {
                        var xdRpDtlNode = new ItemsTreeNodeTempate
                        {
                            NodeLv = INT_THREE,
                            BsItemInfo = itemRecord,
                            Custom = "(原￥" + itemRecord.PriceDiag.ToString("0.00") + ") (会￥" + itemRecord.VIPPrice.ToString("0.00") + ")",
                            IsSelected = false
                        };
                        itemsTreeDtl.Add(xdRpDtlNode);
                    }
                    tjPackageNode.ItemsTreeNodeDtl = itemsTreeDtl;
                    list.Add(tjPackageNode);
                }
                openTypeNode.ItemsTreeNodeDtl = list;
                itemsTreeNodeList.Add(openTypeNode);
            }
            ItemsTreeNodeTempateList = itemsTreeNodeList;
        }
        #endregion

        #region Add bsItem
        /// <summary>
        /// 添加BsItem
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="isPackage">是否套餐字典</param>
        protected virtual void AddBsItem(BsItem bsItem, bool isPackage = false)
        {
            
        }
        /// <summary>
        /// 添加诊疗处方到诊疗信息中
        /// </summary>
        /// <param name="recipeDtl"></param>
        /// <param name="recipeType"></param>
        /// <param name="isCheckUsageItem"></param>
        protected virtual void AddRecipeDtlToTreatmentPlan(OuRecipeDtl recipeDtl, EnumRecipeType recipeType, bool isCheckUsageItem = true)
        {
            // With an empty queue the search is skipped and the line is appended below.
            if (_treatmentPlanInfo.RecipeDtlList != null && _treatmentPlanInfo.RecipeDtlList.Any())
            {
                foreach (var ouRecipeDtl in _treatmentPlanInfo.RecipeDtlList)
                {
                    // A line is treated as a replacement for a queued line when either rule below
                    // holds. First rule: both are Chinese or western medicine with the same item,
                    // the same prescription number and, if isCheckUsageItem is set, the same
                    // usage-item flag. Second rule: for any other type, the item ID alone is the
                    // same. Only the first queued match is swapped, and the method returns
                    // straight away, so the foreach never continues after the list has changed.
                    if (((ouRecipeDtl.LsRepType == (int)EnumRecipeType.ChineseMedicine ||
                           ouRecipeDtl.LsRepType == (int)EnumRecipeType.WesternMedicine)
                          &&
                          (ouRecipeDtl.ItemID == recipeDtl.ItemID && ouRecipeDtl.RecipeNum == recipeDtl.RecipeNum &&
                           (!isCheckUsageItem || ouRecipeDtl.IsUsageItem == recipeDtl.IsUsageItem)))
                        || (ouRecipeDtl.LsRepType != (int)EnumRecipeType.ChineseMedicine &&
                            ouRecipeDtl.LsRepType != (int)EnumRecipeType.WesternMedicine &&
                            ouRecipeDtl.ItemID == recipeDtl.ItemID))
                    {
                        _treatmentPlanInfo.RecipeDtlList.Remove(ouRecipeDtl);
                        _treatmentPlanInfo.RecipeDtlList.Add(recipeDtl);
                        return;
                    }
                }
            }
            // Reached when the queue is empty or no queued line matched, so the line is appended
            // at the end.
            _treatmentPlanInfo.RecipeDtlList.Add(recipeDtl);
        }

        /// <summary>
        /// 新增处方明细
        /// </summary>
        /// <param name="recipeDtlList"></param>
        /// <param name="bsItem"></param>
        /// <param name="recipeType"></param>
        /// <param name="recipeNum"></param>
        /// <param name="groupNum"></param>
        /// <param name="isPackage"></param>
        protected virtual bool AddRecipeDtl(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, string recipeNum = "", int groupNum = 0, bool isPackage = false)
        {
            // In this class nothing is added and false is returned.
            return false;
        }
        /// <summary>
        /// 检查是否可以添加当前项目
        /// </summary>
        /// <param name="recipeDtlList"></param>
        /// <param name="bsItem"></param>
        /// <returns></returns>
        protected virtual bool CheckCanAddItem(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, int index)
        {
            // index is the position in recipeDtlList of the line that already holds this item,
            // used only for its name. Check items are refused outright; for other types, true
            // means the user chose to add a second line.
            if (recipeType == EnumRecipeType.Check)
            {
                FrmMessageRemind.Show(string.Format("【{0}】已经存在，不允许新增！", recipeDtlList[index].ItemName));
                return false;
            }
            var dialogResult = FrmMessageBox.ShowDialog(string.Format("【{0}】已经存在，是否还需新增？", recipeDtlList[index].ItemName), "系统提示");
            if (dialogResult == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加体检项目
        /// </summary>
        protected virtual void AddTjItem(BsItem bsItem)
        {
            // The default exam item is the active BsTjItem with the same Code as the charge item.
            // Its DefaultResult and SourceId go on the group record.
            var bsTjItem = AlneDor.Config.Common.UtilsLocCache.GetCache<BsTjItem>(t => t.IsActive);
            BsTjItem defaultBsTjItem = bsTjItem.FirstOrDefault(t => t.Code == bsItem.Code);
            AddTjItemRecord(bsItem, bsTjItem, defaultBsTjItem.DefaultResult, defaultBsTjItem.SourceId);

            // Each BsTjGroup row for this code whose member item is active adds one member record,
            // with the member's DefaultResult but the parent's SourceId.
            if (_bsTjGroupList != null)
            {
                var tjGroupList = _bsTjGroupList?.FindAll(t => t.GroupItemCode == bsItem.Code);
                foreach (var bsTjGroup in tjGroupList)
                {
                    if (bsTjItem.FirstOrDefault(t => t.Code == bsTjGroup.TjItemCode) != null)
                    {
                        AddTjItemRecord(bsItem, bsTjItem, bsTjItem.FirstOrDefault(t => t.Code == bsTjGroup.TjItemCode).DefaultResult, defaultBsTjItem.SourceId, bsTjGroup.TjItemCode);
                    }
                }
            }
            // Fill is applied to the whole TjRecordList, not only to the records just added, with
            // this patient, visit and the current time.
            _treatmentPlanInfo.TjRecordList.Fill("PatID", CurrentPatient.PatId);
            _treatmentPlanInfo.TjRecordList.Fill("MzRegId", CurrentPatient.ID);
            _treatmentPlanInfo.TjRecordList.Fill("OperTime", DateTime.Now);
        }

        protected virtual void AddTjItemRecord(BsItem bsItem, List<BsTjItem> bsTjItem, string tjResult, int sourceId, string tjItemCode = null)
        {
            // Without tjItemCode this is the group record itself (IsGroup set, TjItemCode equal to
            // the item's code); with one it is a member record. GroupItemCode is the charge item's
            // code either way, which RemoveTjItemRecord uses to find unsaved records.
            var tjRecord = new TjItemRecord
            {
                IsGroup = tjItemCode == null,
                ItemId = bsItem.ID,
                GroupItemCode = bsItem.Code,
                TjItemCode = tjItemCode ?? bsItem.Code,
                TjLocationID = bsItem.TjLocationID,
                TjResult = tjResult,
                SourceId = sourceId
            };
            _treatmentPlanInfo.TjRecordList.Add(tjRecord);
        }
        #endregion

        #region TabControl Change
        /// <summary>
        /// 处方TabItem索引变化
        /// </summary>
        /// <param name="enumTreatmentTabIndex"></param>
        protected virtual void TreatmentTabIndexChanged(EnumTreatmentTabIndex enumTreatmentTabIndex)
        {
            // Each tab sets ItemsGenre, which GetPackageItems and the add paths read, and starts
            // LoadItems for its fee type. The three prescription tabs first create an empty
            // prescription when their list is empty. An index with no case does nothing.
            switch (enumTreatmentTabIndex)
            {
                case EnumTreatmentTabIndex.WesternMedicinez:
                    ItemsGenre = 5;
                    if (WesternHerbList == null || WesternHerbList.Count == 0)
                    {
                        AddWestHerbExecute();
                    }
                    LoadItems(EnumFeeMzId.WesternMedicine);
                    break;
                case EnumTreatmentTabIndex.ChineseMedicinez:
                    ItemsGenre = 4;
                    if (ChineseHerbList == null || ChineseHerbList.Count == 0)
                    {
                        AddChineseHerbRecipe();
                    }
                    LoadItems(EnumFeeMzId.ChineseMedicine);
                    break;
                case EnumTreatmentTabIndex.Nutrition:
                    ItemsGenre = 8;
                    if (NutrientHerbList == null || NutrientHerbList.Count == 0)
                    {
                        AddNutrientHerbExecute();
                    }
                    LoadItems(default(EnumFeeMzId));
                    break;
                case EnumTreatmentTabIndex.Check:
                    ItemsGenre = 3;
                    LoadItems(EnumFeeMzId.Examination);
                    break;
                case EnumTreatmentTabIndex.Treatment:
                    ItemsGenre = 1;
                    LoadItems(EnumFeeMzId.Threatment);
                    break;
                case EnumTreatmentTabIndex.OtherItem:
                    ItemsGenre = 7;
                    LoadItems(EnumFeeMzId.Other);
                    break;
            }
        }

        /// <summary>
        /// 保险TabItem索引变化
        /// </summary>
        /// <param name="enumConTabIndex"></param>
        protected virtual void ConTabIndexChanged(EnumConTabIndex enumConTabIndex)
        {

        }
        #endregion

        /// <summary>
        /// 在所有集合中以治疗项为基准的最小集合
        /// </summary>
        protected virtual void Collect()
        {

        }

        /// <summary>
        /// 获取所有诊疗单号
        /// </summary>
        protected virtual void GetAllTreatmentDtl()
        {
            // Rebuilt from scratch on each call, so lines removed from the collections since the
            // last call drop out.
            _allTreatmentDtlList.Clear();
            foreach (var item in ChineseHerbList)
            {
                // If any Chinese prescription cannot be cancelled, the first pass breaks out, so
                // no Chinese lines are added at all. Western prescriptions follow the same rule
                // below.
                if (ChineseHerbList.Any(t => !t.CanCancel))
                {
                    break;
                }
                _allTreatmentDtlList.AddRange(item?.ChineseHerbDtl);
            }
            foreach (var item in WesternHerbList)
            {
                if (WesternHerbList.Any(t => !t.CanCancel))
                {
                    break;
                }
                _allTreatmentDtlList.AddRange(item.WestHerbDtl);
            }
            // A single-list type contributes all its lines, locked ones included, as soon as one
            // line is editable. Nutrient lines are always added.
            if (TreatmentDtl.Any(t => t.CanModify)) _allTreatmentDtlList.AddRange(TreatmentDtl);
            if (PhysiotherapyDtl.Any(t => t.CanModify)) _allTreatmentDtlList.AddRange(PhysiotherapyDtl);
            if (CheckDtl.Any(t => t.CanModify)) _allTreatmentDtlList.AddRange(CheckDtl);
            if (FujiaTreatmentDtl.Any(t => t.CanModify)) _allTreatmentDtlList.AddRange(FujiaTreatmentDtl);
            if (OtherItemDtl.Any(t => t.CanModify)) _allTreatmentDtlList.AddRange(OtherItemDtl);
            foreach (var item in NutrientHerbList)
            {
                _allTreatmentDtlList.AddRange(item.WestHerbDtl);
            }
        }

        protected virtual void FindNoChargedRecipe()
        {
            // Replaces the list with a new filtered one, so it only has an effect after
            // GetAllTreatmentDtl; the next GetAllTreatmentDtl clears and refills this new list.
            _allTreatmentDtlList = _allTreatmentDtlList.FindAll(t => !t.IsCharge);
        }

        #endregion

        /// <summary>
        /// 检查当前客人是否可以修改
        /// </summary>
        protected virtual void CheckIsCanModify()
        {
            // If another user holds the lock, IsInModify becomes false and IsCanModify keeps its
            // earlier value. If this user holds it, or there is no lock, both become true.
            if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
            {
                if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) !=
                    UserProfiles.UserID.ToString())
                {
                    IsInModify = false;
                }
                else
                {
                    IsInModify = IsCanModify = true;
                }
            }
            else
                IsInModify = IsCanModify = true;

            // A visit with a doctor can then be edited only by that doctor or by a user with edit
            // rights on the treatment plan module. Example: DoctorId 12 and current user 15
            // without those rights give IsCanModify false.
            if (CurrentPatient.DoctorId > 0)
            {
                if (!IsTreatmentForEvenony() && CurrentPatient.DoctorId != UserProfiles.UserID)
                {
                    IsCanModify = false;
                }
            }

        }

        /// <summary>
        /// 检查治疗是否为是否可修改
        /// </summary>
        /// <returns></returns>
        protected bool CheckRecipeIsCanModify(EnumAudit audit, EnumCanAccesTwoModul twoModul = EnumCanAccesTwoModul.ModulEdit,
                                              EnumCanAccessFirstModul firstModul = EnumCanAccessFirstModul.Modul_OuClinic, int roleID = 1018, bool isCheckBsLock = false)
        {
            // The checks run in order and the first failure stops: a patient is selected, module
            // access is granted for audit, the user record and plan exist, the optional BsLock
            // version check passes, then role or IsRecipe.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("您尚未选择患者，请先选择患者后进行操作。");
                return false;
            }
            if (!GetIsCanAccessThisModuleReturn(firstModul, twoModul, audit))
            {
                return false;
            }
            var sysUser = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(AlneDor.Config.UserProfiles.UserID);
            // The BsLock check runs only when isCheckBsLock is true; SavePatientTreatment passes
            // only audit, so it leaves the default false.
            if (sysUser == null || _treatmentPlanInfo == null || (isCheckBsLock && BsLockIsModify(ref _currentLock)))
            {
                return false;
            }
            // A user passes when RoleId equals roleID or when IsRecipe is set.
            if (sysUser.RoleId != roleID && !sysUser.IsRecipe)
            {
                MessageBox.Show("您没有相关的权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 查看收费项目是否可以修改
        /// </summary>
        /// <param name="oldBsLock"></param>
        /// <returns></returns>
        private bool BsLockIsModify(ref BsLock oldBsLock)
        {
            // Optimistic check on a per-visit BsLock row. True means another save has happened
            // since this client read the row, and the caller stops.
            var isExist = DBClientService.IsExist<BsLock>("OuhosinfoId=@0", CurrentPatient.ID);
            BsLock xBsLock;
            if (!isExist)
            {
                // The first check for the visit creates the row at Version 0 and keeps it through
                // the ref parameter, so the next check has a version to compare.
                var bsLockID = DBClientService.Add(new BsLock
                {
                    OuhosinfoId = CurrentPatient.ID,
                    Version = 0
                });
                oldBsLock = DBClientService.GetModelByID<BsLock>(bsLockID);
                return false;
            }
            // The row exists but this client never read it, so the user is told to refresh and the
            // save is blocked.
            if (oldBsLock == null)
            {
                FrmMessageRemind.Show("请重新刷新读取新的信息。");
                return true;
            }
            xBsLock = DBClientService.Get<BsLock>("id=@0", oldBsLock.ID);
            if (xBsLock != null)
            {
                // Example: two clients both read Version 3. The first to pass this check raises it
                // to 4, and the second then sees 3 against 4 and is blocked until it refreshes.
                if (oldBsLock.Version != xBsLock.Version)
                {
                    FrmMessageRemind.Show("信息已被修改，请重新刷新读取新的信息。");
                    return true;
                }
                else
                {
                    // The kept object is incremented and written back, so the kept copy and the
                    // row agree for this client's next check.
                    oldBsLock.Version++;
                    DBClientService.Update(oldBsLock);
                }
            }
            // Also false when the row cannot be read back by its ID, in which case no version is
            // written.
            return false;
        }

        /// <summary>
        /// 获取诊疗单信息
        /// </summary>
        protected virtual void GetTreatmentPlanInfo()
        {
            // A new plan replaces the old one, dropping every queued addition, change and
            // deletion. RecipeList starts with the visit's saved recipes, which
            // SetPatientTreatment then matches lines against.
            _treatmentPlanInfo = new PMTreatmentPlan
            {
                RecipeList = DBClientService.GetList<OuRecipe>("MzRegId = @0", CurrentPatient.ID)
            };
            // 未存的删除随之作废，其变更日志也不再记
            _deleteRecipeDtlList.Clear();
        }

        /// <summary>
        /// 加载患者基本信息界面数据
        /// </summary>
        protected virtual void LoadPatientTreatment()
        {
            if (CurrentPatient == null)
            {
                return;
            }
            // Order: edit rights first, then a fresh plan, then the line load. GetPatientTreatment
            // only starts a task, so Collect runs before the loaded lines are bound.
            CheckIsCanModify();
            GetTreatmentPlanInfo();
            GetPatientTreatment();
            Collect();
        }

        protected void GetPatientTreatment()
        {
            Task.Factory.StartNew(() =>
            {
                // On a thread-pool task: the visit's lines whose IsShow is ShowData, ordered by
                // GroupNum. SetPatientTreatment relies on the fresh plan from
                // GetTreatmentPlanInfo, because it matches lines to the plan's recipes and adds
                // editable lines to its queue.
                var uspRecipeDtlList = OuClinicDiagnosis.GetTreatmentPlanByHosID(CurrentPatient.ID).FindAll(t => t.IsShow == (int)EnumIsShow.ShowData).OrderBy(t => t.GroupNum).ToList<OuRecipeDtl>();
                _chargedRecipeDtlList = uspRecipeDtlList.FindAll(t => t.IsCharge).ToList();
                SetPatientTreatment(uspRecipeDtlList);
                GetAllTreatmentDtl();
            });
        }

        /// <summary>
        /// 设置检查检验处方信息
        /// </summary>
        /// <param name="patientTreatment"></param>
        protected virtual void SetPatientTreatment(List<OuRecipeDtl> patientTreatment)
        {
            List<ChineseHerb> chineseHerbList = new List<ChineseHerb>();
            List<WestHerb> westernHerbList = new List<WestHerb>();
            List<WestHerb> nutrientHerbList = new List<WestHerb>();
            List<OuRecipeDtl> otherRecipeDtlList = new List<OuRecipeDtl>();
            // Lines are grouped by the plan's saved recipes. Each Chinese, western or nutrient
            // recipe becomes its own prescription object, and lines of the other types are pooled.
            // A line whose RecipeId matches no recipe in RecipeList is not shown.
            foreach (var recipe in _treatmentPlanInfo.RecipeList)
            {
                if (recipe.LsRepType == (int)EnumRecipeType.Treatment)
                {
                    otherRecipeDtlList.AddRange(
                        SetOuRecipeDtlList(recipe.ID, EnumRecipeType.Treatment, patientTreatment));
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.Physiotherapy)
                {
                    otherRecipeDtlList.AddRange(
                        SetOuRecipeDtlList(recipe.ID, EnumRecipeType.Physiotherapy, patientTreatment));

                }
                else if (recipe.LsRepType == (int)EnumRecipeType.Check)
                {
                    otherRecipeDtlList.AddRange(SetOuRecipeDtlList(recipe.ID, EnumRecipeType.Check, patientTreatment));
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.ChineseMedicine)
                {
                    var chineseHerb = new ChineseHerb();
                    chineseHerb.HerbOuRecipe = recipe;
                    chineseHerb.ChineseHerbChin.RecipeNum = recipe.RecipeNum;
                    chineseHerb.ChineseHerbDtl =
                        SetOuRecipeDtlList(recipe.ID, EnumRecipeType.ChineseMedicine, patientTreatment).ToObservableCollection
                            ();
                    // CanCancel is true only when every line of the prescription is CanModify; a
                    // single locked line keeps its tab from being closed and stops the loops in
                    // SetOuRecipe and GetAllTreatmentDtl.
                    chineseHerb.CanCancel =
                        chineseHerb.ChineseHerbDtl.Count(t => !t.CanModify) <= INT_NUMBER_0;
                    // A saved OuRecipeChin record replaces the default one; without a saved
                    // record, the default one keeps only the recipe number.
                    var chin = DBClientService.Get<OuRecipeChin>("RecipeId = @0", recipe.ID);
                    if (chin != null)
                    {
                        chineseHerb.ChineseHerbChin = chin;
                    }
                    chineseHerbList.Add(chineseHerb);
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.WesternMedicine)
                {
                    var westHerb = new WestHerb
                    {
                        HerbOuRecipe = recipe,
                        WestHerbDtl =
                            SetOuRecipeDtlList(recipe.ID, EnumRecipeType.WesternMedicine, patientTreatment)
                                .ToObservableCollection()
                    };
                    westHerb.CanCancel =
                        westHerb.WestHerbDtl.Count(t => !t.CanModify) <= INT_NUMBER_0;
                    westernHerbList.Add(westHerb);
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.FuJiaTreatment)
                {
                    // FuJiaTreatment lines are pooled too; the base BandingOtherRecipeDtlList
                    // fills only the treatment, physiotherapy, check and other-item lists from the
                    // pool.
                    otherRecipeDtlList.AddRange(
                        SetOuRecipeDtlList(recipe.ID, EnumRecipeType.FuJiaTreatment, patientTreatment));
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.OtherItem)
                {
                    otherRecipeDtlList.AddRange(
                        SetOuRecipeDtlList(recipe.ID, EnumRecipeType.OtherItem, patientTreatment));
                }
                else if (recipe.LsRepType == (int)EnumRecipeType.Nutrition)
                {
                    var nutrient = new WestHerb
                    {
                        HerbOuRecipe = recipe,
                        WestHerbDtl =
                            SetOuRecipeDtlList(recipe.ID, EnumRecipeType.Nutrition, patientTreatment)
                                .ToObservableCollection()
                    };
                    nutrient.CanCancel =
                        nutrient.WestHerbDtl.Count(t => !t.CanModify) <= INT_NUMBER_0;
                    nutrientHerbList.Add(nutrient);
                }
            }
            // Binding is posted to the UI thread because this method runs on GetPatientTreatment's
            // task.
            AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                BandingRecipeDtlList(westernHerbList, chineseHerbList, nutrientHerbList, otherRecipeDtlList);
            });
        }


        /// <summary>
        /// 清空处方列表
        /// </summary>
        protected virtual void CleraRecipeDtlList()
        {
            // Resets the plan and binds empty collections for every prescription list.
            _treatmentPlanInfo = new PMTreatmentPlan();
            var otherRecipeDtlList = new List<OuRecipeDtl>();
            var westernHerbList = new List<WestHerb>();
            var chineseHerbList = new List<ChineseHerb>();
            BandingRecipeDtlList(westernHerbList, chineseHerbList, westernHerbList, otherRecipeDtlList);
        }

        protected void BandingRecipeDtlList(List<WestHerb> westernHerbList, List<ChineseHerb> chineseHerbList,
            List<WestHerb> nutrientHerbList, List<OuRecipeDtl> otherRecipeDtlList)
        {
            // Each collection is replaced by a new ObservableCollection rather than refilled, so
            // code holding the old instance no longer sees changes. The selected indexes are then
            // clamped.
            WesternHerbList = westernHerbList.ToObservableCollection();
            ChineseHerbList = chineseHerbList.ToObservableCollection();
            NutrientHerbList = nutrientHerbList.ToObservableCollection();
            BandingOtherRecipeDtlList(otherRecipeDtlList);
            SetRecipeIndex();
        }

        /// <summary>
        /// 设置选定的处方
        /// </summary>
        private void SetRecipeIndex()
        {
            // Only negative indexes are raised to 0. An index past the end of a list is left as it
            // is, which is why the edit and delete handlers still check the range.
            if (WesternHerbIndex < 0)
            {
                WesternHerbIndex = 0;
            }
            if (HerbIndex < 0)
            {
                HerbIndex = 0;
            }
            if (NutrientIndex < 0)
            {
                NutrientIndex = 0;
            }
        }

        /// <summary>
        /// 绑定处方信息到显示区
        /// </summary>
        /// <param name="otherRecipeDtlList"></param>
        protected virtual void BandingOtherRecipeDtlList(List<OuRecipeDtl> otherRecipeDtlList)
        {


            // Splits the pooled lines by LsRepType into new collections; FujiaTreatmentDtl is not
            // assigned here.
            TreatmentDtl = otherRecipeDtlList.Where(t => t.LsRepType == (int)EnumRecipeType.Treatment).ToObservableCollection();
            PhysiotherapyDtl = otherRecipeDtlList.Where(t => t.LsRepType == (int)EnumRecipeType.Physiotherapy)
                                   .ToObservableCollection();
            CheckDtl = otherRecipeDtlList.Where(t => t.LsRepType == (int)EnumRecipeType.Check).ToObservableCollection();


            OtherItemDtl = otherRecipeDtlList.Where(t => t.LsRepType == (int)EnumRecipeType.OtherItem).ToObservableCollection();


        }

        /// <summary>
        /// 设置处方明细列表
        /// </summary>
        /// <param name="recipeId"></param>
        /// <param name="recipeType"></param>
        /// <param name="uspRecipeDtlList">已经保存的处方明细</param>
        /// <returns></returns>
        protected virtual List<OuRecipeDtl> SetOuRecipeDtlList(int recipeId, EnumRecipeType recipeType,
                                                                List<OuRecipeDtl> uspRecipeDtlList)
        {
            var list = new List<OuRecipeDtl>();
            // Returns every line of the recipe, editable or not. Editable lines are also added to
            // the plan's RecipeDtlList, so after a load the save queue holds the editable saved
            // lines.
            var lst = uspRecipeDtlList.FindAll(t => t.RecipeId == recipeId);
            var editableDtls = lst.FindAll(t => t.CanModify);
            foreach (var item in lst)
            {
                list.Add(item);
            }
            foreach (var dtl in editableDtls)
            {
                _treatmentPlanInfo.RecipeDtlList.Add(dtl);
            }
            return list;
        }

        /// <summary>
        /// 删除的诊疗单的日志信息
        /// </summary>
        protected void DeleteSystemLog()
        {
            if (_deleteRecipeDtlList.Count == 0)
                return;
            // One LogFieldChanged per deleted line, naming the user, the patient and the item,
            // saved together in one call. The pending list is then emptied so the next save does
            // not log them again.
            var list = new List<LogFieldChanged>();
            foreach (var item in _deleteRecipeDtlList)
            {
                var sys = new LogFieldChanged()
                {
                    OperId = UserProfiles.UserID,
                    OperName = UserProfiles.UserName,
                    OperDate = DateTime.Now,
                    OperType = (int)EnumLogType.Delete,
                    TableNum = (int)EnumLogTableNum.TreatmentPlan,
                    TableDesc = "治疗方案",
                    OperTableName = "OuRecipeDtl",
                    OperContent = string.Format("【{0}】删除了【{1}】的处方【{2}】", UserProfiles.UserName, CurrentPatient.PatientName, item.ItemName)
                };
                list.Add(sys);
            }
            DBClientService.Save(list, false);
            _deleteRecipeDtlList.Clear();
        }

        /// <summary>
        /// 设置处方明细
        /// </summary>
        /// <param name="recipeDtl"></param>
        /// <param name="recipeType"></param>
        /// <returns></returns>
        protected virtual OuRecipeDtl SetOuRecipeDtl(OuRecipeDtl recipeDtl, EnumRecipeType recipeType)
        {
            // Builds a fresh line with default flags for this location and recipeType. Only
            // DoctorID is taken from recipeDtl, and when it is 0 the current user becomes the
            // doctor.
            return new OuRecipeDtl
            {
                ListNum = 1,
                IsIssue = false,
                IsBack = false,
                IsDoctorInput = true,
                LocationId = UserProfiles.LocationID,
                DoctorId = recipeDtl.DoctorID == 0 ? UserProfiles.UserID : recipeDtl.DoctorID,//修改过的处方保存原来的ID
                PatTypeName = CurrentPatient != null ? CurrentPatient.PatTypeName : "",
                IsAutoCharge = false,
                LsRepType = (int)recipeType,
                IsModify = true
            };
        }

        /// <summary>
        /// 设置处方明细
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="groupNum"></param>
        /// <param name="recipeType"></param>
        /// <param name="oldCount">上一次输入的总数</param>
        /// <param name="recipeNum">处方号</param>
        /// <param name="totality">用药数量</param>
        /// <param name="isUsageItem">是否用法附加项目</param>
        /// <param name="isPackage"></param>
        /// <returns></returns>
        protected virtual OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, EnumRecipeType recipeType = EnumRecipeType.WesternMedicine, double oldCount = 0, string recipeNum = "",
                                                     double totality = 0, bool isUsageItem = false, bool isPackage = false)
        {
            // The base body returns a new OuRecipeDtl with default values. AddUsageItem stamps
            // doctor and time on the result, and SetWesternHerOuRecipeDtl adds it as returned.
            return new OuRecipeDtl();
        }

        /// <summary>
        /// 体检套餐转BsItem
        /// </summary>
        /// <param name="tjPackageInfo"></param>
        /// <returns></returns>
        protected virtual BsItem TjPackageToBsItem(TjPackage tjPackageInfo)
        {
            // Maps an exam package onto BsItem so tree nodes can hold it: Spec carries the
            // package's Sex and LsRpType its UseRange.
            var bsItem = new BsItem()
            {
                ID = tjPackageInfo.ID,
                Code = tjPackageInfo.Code,
                Name = tjPackageInfo.Name,
                PriceDiag = tjPackageInfo.PackagePrice,
                VIPPrice = tjPackageInfo.VIPAmount,
                Spec = tjPackageInfo.Sex,
                LsRpType = tjPackageInfo.UseRange,
                Memo = tjPackageInfo.Comments,
                PyCode = tjPackageInfo.PyCode,
                WbCode = tjPackageInfo.WbCode
            };
            return bsItem;
        }
        /// <summary>
        /// 套餐明细信息转BsItem
        /// </summary>
        /// <param name="bsXdRp"></param>
        /// <returns></returns>
        protected virtual BsItem BsXdRpToBsItem(BsXdRp bsXdRp)
        {
            // Prices come from the Amount and VIPAmount that LoadPackageItemsTreeView has just
            // summed. The two search codes are derived from the name by the helper classes.
            var bsItem = new BsItem()
            {
                ID = bsXdRp.ID,
                Name = bsXdRp.Name,
                Code = bsXdRp.Code,
                FeeMzId = bsXdRp.FeeMzId,
                PriceDiag = bsXdRp.Amount,
                VIPPrice = bsXdRp.VIPAmount,
                PyCode = AlneDor.Utilities.SpellCodeHelper.GetFirstPYLetter(bsXdRp.Name),
                WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(bsXdRp.Name)
            };
            return bsItem;
        }

        protected virtual OuExecute GetOuExecute(int itemId, string recipeNum, int day, int time = 1, bool isSkinTest = false)
        {
            // One execution entry for the current visit. NDay is the day number counted from 1 and
            // NTime the dose within that day; DealExecuteDtl gives a skin test entry day 1, time
            // 1.
            var ouExecute = new OuExecute
            {
                MzRegId = CurrentPatient.ID,
                ItemId = itemId,
                RecipeNum = recipeNum,
                NDay = day,
                NTime = time,
                IsSkinTest = isSkinTest
            };
            return ouExecute;
        }
        /// <summary>
        /// 检查治疗是否为治疗权限
        /// </summary>
        protected bool IsTreatmentForEvenony()
        {
            // Asks whether the user may edit under the outpatient visit and treatment plan module;
            // CheckIsCanModify lets such users edit visits of other doctors.
            return IsCanAccessThisModule("门诊就诊", "治疗方案", "编辑");
        }

        protected void CheckRecipeDtlIsModify(ICollection<OuRecipeDtl> OuRecipeDtlList)
        {
            // An empty list counts as saved. Otherwise any line with ID 0 makes _isSave false.
            // Example: IDs 5, 0 and 7 set true, then false, and stop there.
            if (!OuRecipeDtlList.Any())
            {
                _isSave = true;
                return;
            }
            foreach (var item in OuRecipeDtlList)
            {
                if (item.ID == INT_NUMBER_0)
                {
                    _isSave = false;
                    break;
                }
                _isSave = true;
            }
        }

        protected void LockPatient(bool isLock)
        {
            // Does nothing without a patient or with PatId 0. Unlocking removes only a lock held
            // by the current user, while locking writes this user's ID whoever held it.
            if (CurrentPatient == null || CurrentPatient.PatId == 0) return;
            
                if (!isLock)
                {
                    var lockKeys = KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString());
                    if (lockKeys == UserProfiles.UserID.ToString())
                    {
                        KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                    }
                }
                else
                {
                    KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
                }
            
            
        }

        protected void UnLockPatient()
        {
            if (CurrentPatient == null || CurrentPatient.PatId == 0) return;
            // Removes the lock only when the stored value is this user's ID, so a lock held by
            // another user is left alone.
            if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) ==
                              UserProfiles.UserID.ToString())
            {
                KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
            }
        }
        #endregion

        #region BtnDataGridDoubleClick

        protected void DataGridDoubleClickExecute(object parameter)
        {
            if (parameter == null) return;
            // A selected patient is required. _westHerbIsChange is set before dispatch, even when
            // the parameter matches none of the three types.
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, true, "请选择客人！"))
            {
                return;
            }
            _westHerbIsChange = true;
            if (parameter is SearchBsItemControl)
            {
                var searchBsItemControl = (parameter as SearchBsItemControl);
                AddItemForSearchBsItemControl(searchBsItemControl);
            }
            else if (parameter is BsItem)
            {
                var bsItem = (parameter as BsItem);
                AddItemForBsItem(bsItem);
            }
            else if (parameter is ItemsTreeNodeTempate)
            {
                var itemsTreeNodeTempate = (parameter as ItemsTreeNodeTempate);
                AddItemForItemsTreeNodeTempate(itemsTreeNodeTempate);
            }
            // Collect and GetAllTreatmentDtl run after every add, whichever path handled it.
            Collect();
            GetAllTreatmentDtl();

        }

        private void AddItemForItemsTreeNodeTempate(ItemsTreeNodeTempate itemsTreeNodeTempate)
        {
            // A level 2 node is a package, so each of its level 3 items is added. A level 3 node
            // adds one item, and level 1 nodes are ignored.
            if (itemsTreeNodeTempate.NodeLv == 2)
            {
                foreach (var item in itemsTreeNodeTempate.ItemsTreeNodeDtl)
                {
                    AddBsItem(item.BsItemInfo);
                }
            }
            else if (itemsTreeNodeTempate.NodeLv == 3)
            {
                AddBsItem(itemsTreeNodeTempate.BsItemInfo);
            }
        }

        private void AddItemForSearchBsItemControl(SearchBsItemControl searchBsItemControl)
        {
            var bsItem = searchBsItemControl.SelectBsItemInfo;
            // With ItemsType 1 the search result is a package. The first root whose children hold
            // a node with its ID has that node's items added, and the search stops. Otherwise the
            // result is added as one item.
            if (ItemsType == 1)
            {
                foreach (var bsItemRoot in ItemsTreeNodeTempateList)
                {
                    var tjPackage = bsItemRoot.ItemsTreeNodeDtl.Find(t => t.BsItemInfo.ID == bsItem.ID);
                    if (tjPackage == null)
                    {
                        continue;
                    }
                    foreach (var itemsTreeNodeTempate in tjPackage.ItemsTreeNodeDtl)
                    {
                        AddBsItem(itemsTreeNodeTempate.BsItemInfo);
                    }
                    break;
                }
            }
            else
            {
                AddBsItem(bsItem);
            }
        }

        private void AddItemForBsItem(BsItem bsItem)
        {
            // For the western genre CheckBsRecipeLimit does the adding and returns true, so the
            // lab add-on step below is skipped for western medicine.
            if (CheckBsRecipeLimit(bsItem))
            {
                return;
            }
            // The Chinese (4) and nutrient (8) genres get an empty prescription first when none is
            // selected or their list is empty.
            if (ItemsGenre == 4 && (HerbIndex < 0 || !ChineseHerbList.Any()))
            {
                AddChineseHerbRecipe();
            }
            else if (ItemsGenre == 8 && (NutrientIndex < 0 || !NutrientHerbList.Any()))
            {
                AddNutrientHerbExecute();
            }
            AddBsItem(bsItem);
            //收费项目添加成功之后判断是否配伴液 是否生成伴液项目
            var tjBsItem = DBClientService.Get<BsTjItem>("Code = @0  ", bsItem.Code);
            if (tjBsItem == null)
            {
                return;
            }
            var bsLabSourceItemList = DBClientService.GetList<BsLabSourceItem>("SourceId = @0 and TubeTypeId =@1", tjBsItem.SourceId, tjBsItem.TubeTypeId);
            foreach (var itemInfo in bsLabSourceItemList)
            {
                var queryItem = UtilsLocCache.GetCacheByID<BsItem>(itemInfo.ItemId);
                AddUsageItem(queryItem, itemInfo.Totality);
            }
        }

        private void AddUsageItem(BsItem bsItem, double totality)
        {
            // Add-ons always go into FujiaTreatmentDtl as FuJiaTreatment lines.
            AddUsageItem(FujiaTreatmentDtl, bsItem, EnumRecipeType.FuJiaTreatment, totality);
        }

        /// <summary>
        /// 添加用法附加项目到开单列表 20140604
        /// </summary>
        /// <param name="recipeDtlList"></param>
        /// <param name="bsItem"></param>
        /// <param name="recipeType"></param>
        /// <param name="totality"></param>
        private void AddUsageItem(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, double totality = 0)
        {
            // With a null or empty list nothing happens, not even a new line.
            if (recipeDtlList == null || !recipeDtlList.Any()) return;
            for (int i = 0; i < recipeDtlList.Count; i++)
            {
                // Every editable line of the same item at the same price gets totality added and
                // its amounts recomputed, then is removed, reinserted at its index and queued
                // again. Example: Totality 2 plus 1 at price 10 with DiscDiag 100 gives Totality
                // 3, AmountPay 30, AmountDiscount 0 and Amount 30.
                if ((recipeDtlList[i].ItemID == bsItem.ID && recipeDtlList[i].CanModify &&
                     recipeDtlList[i].PriceDiag == bsItem.PriceDiag))
                {
                    var ouRecipeDtl = recipeDtlList[i];
                    ouRecipeDtl.Totality = ouRecipeDtl.Totality + totality;
                    ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * bsItem.PriceDiag *
                                            (ouRecipeDtl.DiscDiag / 100);
                    ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * bsItem.PriceDiag * (1 - ouRecipeDtl.DiscDiag / 100);
                    ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;
                    ouRecipeDtl.TjLocationName = bsItem.TjLocationName;
                    ouRecipeDtl.LsRepType = (int)recipeType;
                    recipeDtlList.Remove(recipeDtlList[i]);
                    recipeDtlList.Insert(i, ouRecipeDtl);
                    AddRecipeDtlToTreatmentPlan(ouRecipeDtl, recipeType);
                }
            }
            // After the loop a new line is appended in every case, with the item's current total
            // passed as oldCount and the current user as its doctor.
            var totalityCount = recipeDtlList.Where(t => t.ItemID == bsItem.ID).Sum(t => t.Totality);
            var tempRecipeDtl = SetOuRecipeDtl(bsItem: bsItem, recipeType: recipeType, oldCount: totalityCount,
                                               totality: totality,
                                               isUsageItem: false);
            tempRecipeDtl.DoctorID = UserProfiles.UserID;
            tempRecipeDtl.DoctorName = UserProfiles.UserName;
            tempRecipeDtl.InputTime = DateTime.Now;
            recipeDtlList.Add(tempRecipeDtl);
            AddRecipeDtlToTreatmentPlan(tempRecipeDtl, recipeType);
        }



        /// <summary>
        /// 检查限开药品
        /// </summary>
        /// <param name="bsItem"></param>
        /// <returns></returns>
        private bool CheckBsRecipeLimit(BsItem bsItem)
        {
            // Outside the western medicine genre (5) the limit check is skipped, and the caller goes
            // on to add the item itself. In the western medicine genre this method adds the item, or
            // refuses it, and returns true so the caller stops.
            if (ItemsGenre != 5)
            {
                return false;
            }
            // A western prescription is created first when none is selected or the list is empty,
            // so the item has somewhere to go.
            if (WesternHerbIndex < 0 || !WesternHerbList.Any())
            {
                AddWestHerbExecute();
            }
            var bsRecipeLimitList = DBClientService.GetList<BsRecipeLimit>("ItemId=@0", bsItem.ID);
            if (!bsRecipeLimitList.Any())
            {
                AddBsItem(bsItem);
                return true;
            }
            // Each matching limit is handled on its own. LimitType 1 asks for confirmation and
            // adds the item if confirmed. LimitType 2 shows a refusal. When no limit matches, the
            // item is added once after the loop. So an item can be added once for each confirmed
            // limit.
            var isLimitMatched = false;
            for (int i = 0; i < bsRecipeLimitList.Count; i++)
            {
                // The past-history rule ("既往史") looks for the limit text in the patient's
                // PersonHistory.
                if (!string.IsNullOrEmpty(CurrentPatient.PersonHistory) &&
                    bsRecipeLimitList[i].LimitName == "既往史" &&
                    CurrentPatient.PersonHistory.Contains(bsRecipeLimitList[i].LimitContent))
                {
                    isLimitMatched = true;
                    // A declined LimitType 1 confirmation adds nothing for that limit, since the
                    // LimitType 2 check below does not match it.
                    if (bsRecipeLimitList[i].LimitType == 1 &&
                        FrmMessageBox.ShowDialog(string.Format("该客人既往史中包含【{0}】,是否继续开该项药物?", bsRecipeLimitList[i].LimitContent), "系统提示") == true)
                    {
                        AddBsItem(bsItem);
                        continue;
                    }
                    if (bsRecipeLimitList[i].LimitType == 2)
                    {
                        FrmMessageRemind.Show(string.Format("该客人既往史中包含【{0}】,禁止开该项药物", bsRecipeLimitList[i].LimitContent));
                    }
                }
                else if (bsRecipeLimitList[i].LimitName == "过敏史" && !string.IsNullOrWhiteSpace(CurrentPatient.Sensitive) && CurrentAdEmr.AllErgy.Contains(bsRecipeLimitList[i].LimitContent))
                {
                    // The allergy rule ("过敏史") needs CurrentPatient.Sensitive to be non-blank, and
                    // then searches CurrentAdEmr.AllErgy for the limit text.
                    isLimitMatched = true;
                    if (bsRecipeLimitList[i].LimitType == 1 &&
                        FrmMessageBox.ShowDialog(string.Format("该客人过敏史中包含【{0}】,是否继续开该项药物?", bsRecipeLimitList[i].LimitContent), "系统提示") == true)
                    {
                        AddBsItem(bsItem);
                        continue;
                    }
                    if (bsRecipeLimitList[i].LimitType == 2)
                    {
                        FrmMessageRemind.Show(string.Format("该客人过敏史中包含【{0}】,禁止开该项药物。", bsRecipeLimitList[i].LimitContent));
                    }
                }
            }
            if (!isLimitMatched)
            {
                AddBsItem(bsItem);
            }
            return true;
        }

        #endregion

        #region BtnDataGridButtonDelete

        /// <summary>
        /// 执行删除
        /// </summary>
        /// <param name="parameter"></param>
        protected void ButtonDeleteClickExecute(object parameter)
        {
            var recipeDtl = (parameter as OuRecipeDtl);
            // CheckRemoveRecipeDtl shows the prompts and applies the rules; a refusal, or a
            // parameter that is not an OuRecipeDtl, ends the method here.
            if (!(parameter != null && parameter is OuRecipeDtl) || !CheckRemoveRecipeDtl(recipeDtl))
            {
                return;
            }
            _westHerbIsChange = true;
            // Deleting a saved line marks the screen as unsaved, so PrintExecute refuses until the
            // next save.
            if (recipeDtl.ID != 0)
            {
                _isSave = false;
            }
            if (recipeDtl.LsRepType == (int)EnumRecipeType.Treatment)
            {
                RemoveOuRecipeDtl(TreatmentDtl, recipeDtl);
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.Physiotherapy)
            {
                RemoveOuRecipeDtl(PhysiotherapyDtl, recipeDtl);
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.Check)
            {
                // For an exam line, the add-on quantities are reduced first, then the line is
                // removed, then its queued exam records.
                RemovefjOuRecipeDtl(CheckDtl, recipeDtl);
                RemoveOuRecipeDtl(CheckDtl, recipeDtl);
                RemoveTjItemRecord(recipeDtl);
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.ChineseMedicine && HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
            {
                // Medicine and nutrient lines are removed from the selected prescription only.
                // With an out-of-range index nothing is removed, but Collect and
                // GetAllTreatmentDtl still run.
                RemoveOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, recipeDtl);
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.WesternMedicine && WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
            {
                RemoveOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, recipeDtl);
                // Removing a western line can change which usage add-on items the prescription
                // needs, so they are recalculated for this prescription.
                CheckAndCorrectUsageItem(WesternHerbIndex);
                _westHerbIsChange = true;
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.OtherItem)
            {
                RemoveOuRecipeDtl(OtherItemDtl, recipeDtl);
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.Nutrition && NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
            {
                RemoveOuRecipeDtl(NutrientHerbList[NutrientIndex].WestHerbDtl, recipeDtl);
            }
            Collect();
            GetAllTreatmentDtl();
        }

        /// <summary>
        /// 删除诊疗处方
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="OuRecipeDtl"></param>
        protected void RemoveOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, OuRecipeDtl OuRecipeDtl)
        {
            // The visible list is edited first, then the first matching entry in the save queue is
            // handled. The method returns right after removing that entry, so the loop never
            // continues over a changed list.
            OuRecipeDtlList.Remove(OuRecipeDtl);
            //从诊疗方案信息中移除已保存的诊疗
            foreach (var ouRecipeDtl in _treatmentPlanInfo.RecipeDtlList)
            {
                // Medicine and nutrient lines are matched by item, prescription number and
                // usage-item flag, because the same drug can appear in several prescriptions.
                // Other types are matched by type, item and ID (two lines of one item differ by ID;
                // unsaved lines all have ID 0). A saved row (ID > 0) is queued
                // for deletion on the server and recorded for the delete log. An unsaved row is
                // simply dropped from the save queue.
                if ((ouRecipeDtl.LsRepType == (int)EnumRecipeType.ChineseMedicine ||
                     ouRecipeDtl.LsRepType == (int)EnumRecipeType.WesternMedicine ||
                     ouRecipeDtl.LsRepType == (int)EnumRecipeType.Nutrition) &&
                    (ouRecipeDtl.ItemID == OuRecipeDtl.ItemID && ouRecipeDtl.RecipeNum == OuRecipeDtl.RecipeNum &&
                     ouRecipeDtl.IsUsageItem == OuRecipeDtl.IsUsageItem))
                {
                    if (ouRecipeDtl.ID > INT_NUMBER_0)
                    {
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(ouRecipeDtl.ID);
                        _deleteRecipeDtlList.Add(OuRecipeDtl);
                    }
                    _treatmentPlanInfo.RecipeDtlList.Remove(ouRecipeDtl);
                    return;
                }
                if (ouRecipeDtl.LsRepType == OuRecipeDtl.LsRepType
                     && ouRecipeDtl.ItemID == OuRecipeDtl.ItemID && ouRecipeDtl.ID == OuRecipeDtl.ID)
                {
                    if (ouRecipeDtl.ID > 0)
                    {
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(ouRecipeDtl.ID);
                        _deleteRecipeDtlList.Add(OuRecipeDtl);
                    }
                    _treatmentPlanInfo.RecipeDtlList.Remove(ouRecipeDtl);
                    return;
                }

            }
        }

        /// <summary>
        /// 删除检查检验处方内的辅助收费项目
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="OuRecipeDtl"></param>
        protected void RemovefjOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, OuRecipeDtl OuRecipeDtl)
        {
            // The global lab source cache is filled from the database on first use, when it is
            // empty.
            if (!AlneDor.Config.Global.AllLabSourceItemList.Any())
            {
                AlneDor.Config.Global.AllLabSourceItemList = AlneDor.Config.Service.DBClientService.GetList<BsLabSourceItem>("IsActive");
            }
            // Every queued line is checked against the lab source items of the removed exam's
            // tube. Where the item matches, the line's totality is reduced by the add-on amount
            // and the line's ID is added to DelRecipeDtlIDs.
            foreach (var ouRecipeDtl in _treatmentPlanInfo.RecipeDtlList)
            {
                //删除辅助项目去除要求：去除数量，如果辅助和检查项目没有收费，就去除辅助项目
                var queryTjItem = AlneDor.Config.Service.DBClientService.Get<BsTjItem>("Code=@0", OuRecipeDtl.Code);
                // The removed exam's BsTjItem is looked up by its Code for each queued line; if
                // there is none, nothing changes.
                if (queryTjItem == null)
                {
                    continue;
                }
                var fuJiaOuRecipeDtl = AlneDor.Config.Global.AllLabSourceItemList.FindAll(t => t.SourceId == queryTjItem.SourceId && t.TubeTypeId == queryTjItem.TubeTypeId);
                foreach (var item in fuJiaOuRecipeDtl)
                {
                    if (ouRecipeDtl.ItemID == item.ItemId)
                    {
                        // Example: a queued add-on line with Totality 3 and a lab source row with
                        // Totality 1 drops to 2.
                        ouRecipeDtl.Totality = ouRecipeDtl.Totality - item.Totality;
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(ouRecipeDtl.ID);
                    }
                }
            }
        }

        protected void RemoveTjItemRecord(OuRecipeDtl OuRecipeDtl)
        {
            var queryTjItemRecord = new List<TjItemRecord>();
            // A saved line's records are found by OuRecipeDtlID. For an unsaved line, the unsaved
            // records (ID 0) whose GroupItemCode equals its Code are found, which takes out the
            // group record and the member records that AddTjItem added with it.
            if (OuRecipeDtl.ID != 0)
            {
                queryTjItemRecord = _treatmentPlanInfo.TjRecordList.FindAll(t => t.OuRecipeDtlID == OuRecipeDtl.ID);
            }
            else
            {
                queryTjItemRecord =
                    _treatmentPlanInfo.TjRecordList.FindAll(t => t.GroupItemCode == OuRecipeDtl.Code && t.ID == 0);
            }
            foreach (var tjItemInfo in queryTjItemRecord)
            {
                _treatmentPlanInfo.TjRecordList.Remove(tjItemInfo);
            }
        }

        protected void CheckAndCorrectUsageItem(int index)
        {
            // Recomputes the usage add-on lines of the western prescription at index. Required
            // items and totals are derived from its ordinary lines, existing add-on lines are
            // corrected or removed, and missing ones are added. An out-of-range index, including
            // -1, only resets ChangeIndex.
            if (index >= 0 && WesternHerbList.Count > index)
            {
                bool isChange = false;
                //所有已添加的用法附加项目
                List<OuRecipeDtl> oldOuRecipeDtlUsageItemList = WesternHerbList[index].WestHerbDtl.Where(t => t.IsUsageItem).ToList();
                //非用法附加项目
                var ouRecipeDtlNotUsageItem = WesternHerbList[index].WestHerbDtl.Where(t => !t.IsUsageItem);
                //计算得到最新的 ID and totality
                var IDAndTotalityList = new List<KeyValuePair<int, double>>();
                // Each ordinary line contributes the BsUsageItem rows for its UsageId whose Memo
                // matches its AddMemo after trimming; a blank AddMemo matches only a blank Memo.
                // Example: two lines with a usage that needs item 7 at Totality 1 give item 7 a
                // total of 2.
                foreach (var ouRecipeDtl in ouRecipeDtlNotUsageItem)
                {
                    //用法附加关系集合
                    var bsUsageItemList = _bsUsageItemList.Where(t => t.UsageId == ouRecipeDtl.UsageId && (string.IsNullOrWhiteSpace(ouRecipeDtl.AddMemo) ? string.IsNullOrWhiteSpace(t.Memo) : t.Memo.Trim() == ouRecipeDtl.AddMemo.Trim()));
                    foreach (var bsUsageItem in bsUsageItemList)
                    {
                        var idTemp = IDAndTotalityList.SingleOrDefault(t => t.Key == bsUsageItem.ItemId);
                        // SingleOrDefault returns a pair with Key 0 when the item is not yet in
                        // the list, so Key > 0 means it was already counted and its total is
                        // increased.
                        if (idTemp.Key > 0)
                        {
                            var totalityValue = idTemp.Value + bsUsageItem.Totality;
                            IDAndTotalityList.Remove(idTemp);
                            IDAndTotalityList.Add(new KeyValuePair<int, double>(bsUsageItem.ItemId, totalityValue));
                        }
                        else
                        {
                            IDAndTotalityList.Add(new KeyValuePair<int, double>(bsUsageItem.ItemId, bsUsageItem.Totality));
                        }
                    }
                }
                //删除不符合条件的
                if (oldOuRecipeDtlUsageItemList != null)
                {
                    if (oldOuRecipeDtlUsageItemList.Count > 0)
                    {
                        // SetWesternIsUsageItem corrects totals in place and returns the add-on
                        // lines that are no longer required. They are removed here, after its loop
                        // has finished.
                        var removeOldOuRecipeDtlUsageItemList = SetWesternIsUsageItem(index, ref isChange, IDAndTotalityList);
                        foreach (var item in removeOldOuRecipeDtlUsageItemList)
                        {
                            RemoveOuRecipeDtl(WesternHerbList[index].WestHerbDtl, item);
                        }
                    }
                }
                //增加符合条件的处方
                oldOuRecipeDtlUsageItemList = SetWesternHerOuRecipeDtl(index, IDAndTotalityList);
                // The notice shows only when an existing add-on total changed and ChangeIndex is
                // not negative; additions and removals alone do not trigger it.
                if (isChange && ChangeIndex >= 0)
                {
                    FrmMessageRemind.Show("用法附加项目已更改，如没有特殊要求请无视，否则请重新确认！", "系统提示");
                }
            }
            ChangeIndex = -1;
        }

        /// <summary>
        /// 设置西药明细
        /// </summary>
        /// <param name="index"></param>
        /// <param name="IDAndTotality"></param>
        /// <returns></returns>
        private List<OuRecipeDtl> SetWesternHerOuRecipeDtl(int index, List<KeyValuePair<int, double>> IDAndTotality)
        {
            // The add-on lines are read before any additions, and this snapshot is what the method
            // returns.
            List<OuRecipeDtl> oldOuRecipeDtlUsageItemList = WesternHerbList[index].WestHerbDtl.Where(t => t.IsUsageItem).ToList();
            foreach (var item in IDAndTotality)
            {
                if (!oldOuRecipeDtlUsageItemList.Any(t => t.ItemID == item.Key))
                {
                    //开始添加明细
                    var queryBsItem = UtilsLocCache.GetCacheByID<BsItem>(item.Key);
                    // A cache miss, shown by an ID of 0 or less, falls back to the database.
                    if (queryBsItem.ID <= 0)
                    {
                        queryBsItem = DBClientService.GetModelByID<BsItem>(item.Key);
                    }
                    if (queryBsItem.ID > 0)
                    {
                        // A required total above 0 is copied onto the BsItem as Totality before
                        // the line is built as a usage item with the prescription's number.
                        if (item.Value > 0)
                        {
                            queryBsItem.Totality = item.Value;
                        }
                        var totalityCount =
                        WesternHerbList[index].WestHerbDtl.Where(t => t.ItemID == queryBsItem.ID).
                            Sum(t => t.Totality);
                        OuRecipeDtl OuRecipeDtl = SetOuRecipeDtl(queryBsItem, 0, EnumRecipeType.WesternMedicine,
                                                                 totalityCount,
                                                                 WesternHerbList[index].HerbOuRecipe.RecipeNum, 0, true);
                        WesternHerbList[index].WestHerbDtl.Add(OuRecipeDtl);
                        AddRecipeDtlToTreatmentPlan(OuRecipeDtl, EnumRecipeType.WesternMedicine);
                    }
                    else
                    {
                        // The message follows a half-second pause.
                        Thread.Sleep(500);
                        FrmMessageRemind.Show("没找到该用法附加项目！", "系统提示");
                    }
                }
            }
            return oldOuRecipeDtlUsageItemList;
        }


        /// <summary>
        /// 设置西药用法附加项目
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isChange"></param>
        /// <param name="IDAndTotality"></param>
        /// <returns></returns>
        private List<OuRecipeDtl> SetWesternIsUsageItem(int index, ref bool isChange, List<KeyValuePair<int, double>> IDAndTotality)
        {
            List<OuRecipeDtl> notExsit = new List<OuRecipeDtl>();
            // Walks the lines by index. A required add-on whose total differs is removed, updated,
            // reinserted at the same index and queued again, and isChange is set. Add-on lines
            // that are no longer required are only collected; removing them inside this loop would
            // shift the indexes.
            for (int i = 0; i < WesternHerbList[index].WestHerbDtl.Count; i++)
            {
                if (WesternHerbList[index].WestHerbDtl[i].IsUsageItem)
                {
                    OuRecipeDtl OuRecipeDtl = WesternHerbList[index].WestHerbDtl[i];
                    KeyValuePair<int, double> idTemp = IDAndTotality.SingleOrDefault(t => t.Key == OuRecipeDtl.ItemID);
                    if (idTemp.Key > 0)
                    {
                        if (OuRecipeDtl.Totality != idTemp.Value)
                        {
                            WesternHerbList[index].WestHerbDtl.Remove(WesternHerbList[index].WestHerbDtl[i]);
                            OuRecipeDtl.Totality = idTemp.Value;
                            // Example: a new total of 4 at price 5 with DiscDiag 100 gives
                            // AmountPay 20, AmountDiscount 0 and Amount 20.
                            OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag *
                                            (OuRecipeDtl.DiscDiag / 100);
                            OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (1 - OuRecipeDtl.DiscDiag / 100);
                            OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;

                            WesternHerbList[index].WestHerbDtl.Insert(i, OuRecipeDtl);
                            AddRecipeDtlToTreatmentPlan(OuRecipeDtl, EnumRecipeType.WesternMedicine);
                            isChange = true;
                        }
                    }
                    else
                    {
                        notExsit.Add(OuRecipeDtl);
                    }
                }
            }
            return notExsit;
        }
        #endregion

        #region BtnDataGridButtonClick
        /// <summary>
        /// 处理医嘱开医嘱单
        /// </summary>
        protected void DealExecuteDtl()
        {
            // The queue is sorted by GroupNum first. Only western lines that are not usage add-ons
            // get execution entries.
            _treatmentPlanInfo.RecipeDtlList = _treatmentPlanInfo.RecipeDtlList.OrderBy(t => t.GroupNum).ToList();
            foreach (var ouRecipeDtl in _treatmentPlanInfo.RecipeDtlList.FindAll(t => t.LsRepType == (int)EnumRecipeType.WesternMedicine && !t.IsUsageItem))
            {
                #region 删除已保存的医嘱单
                //1.如果修改治疗项目就要把对应治疗执行项目置空
                if (ouRecipeDtl.ID > 0)
                {
                    // All existing execution entries of a saved line are queued for deletion
                    // before new ones are built for it.
                    _treatmentPlanInfo.DelExecuteIDs.AddRange(_ouExecuteList.FindAll(t => t.RecipeDtlId == ouRecipeDtl.ID).Select(t => t.ID).ToList());
                }
                #endregion
                #region 皮试处理
                // A line marked "需要皮试" (skin test needed) gets one skin-test entry, day 1 time 1,
                // unless the item already has an execution entry.
                if (!string.IsNullOrEmpty(ouRecipeDtl.SkinTestCondition) &&
                    ouRecipeDtl.SkinTestCondition.Trim() == "需要皮试")
                {
                    if (_ouExecuteList.FindAll(t => t.ItemId == ouRecipeDtl.ItemID).Count == 0)
                    {
                        _treatmentPlanInfo.ExecuteList.Add(GetOuExecute(ouRecipeDtl.ItemID, ouRecipeDtl.RecipeNum, 1, 1, true));
                    }
                }
                #endregion
                #region 为每一天添加执行
                // Only usages in _bsUsageList get entries: one per day for each of the frequency's
                // Times, or one per day when the frequency is not found. Example: Days 3 and Times
                // 2 give six entries, from day 1 time 1 to day 3 time 2.
                if (_bsUsageList.Any(t => t.ID == ouRecipeDtl.UsageId))
                {
                    var bsFrequency = _allBsFrequencyList.SingleOrDefault(t => t.ID == ouRecipeDtl.FrequencyId);
                    for (int i = 1; i < ouRecipeDtl.Days + 1; i++)
                    {
                        if (bsFrequency != null && bsFrequency.ID > 0)
                        {
                            for (int j = 1; j < bsFrequency.Times + 1; j++)
                            {
                                _treatmentPlanInfo.ExecuteList.Add(GetOuExecute(ouRecipeDtl.ItemID, ouRecipeDtl.RecipeNum, i, j));
                            }
                        }
                        else 
                        {
                            _treatmentPlanInfo.ExecuteList.Add(GetOuExecute(ouRecipeDtl.ItemID, ouRecipeDtl.RecipeNum, i, 1));
                        }
                    }
                }
                #endregion
            }
            // For each line queued for deletion that has execution entries, that line's ID is
            // added to DelExecuteIDs.
            foreach (var number in _treatmentPlanInfo.DelRecipeDtlIDs)
            {
                if (_ouExecuteList.Any(t => t.RecipeDtlId == number))
                {
                    _treatmentPlanInfo.DelExecuteIDs.Add(number);
                }
            }
        }

        #endregion

        #region BtnDataGridCellEditEnding
        /// <summary>
        /// 修改处方
        /// </summary>
        /// <param name="parameter"></param>
        protected void DataGridRecipelCellEditEndingExecute(object parameter)
        {
            if (parameter == null || !(parameter is IList<DataGridCellInfo>))
            {
                return;
            }
            // The parameter is the grid's edited cells. Each cell's row is routed to its own list,
            // and medicine and nutrient rows go to the selected prescription only. Several cells
            // of one row run ModifyOuRecipeDtl once each.
            IList<DataGridCellInfo> list = parameter as IList<DataGridCellInfo>;
            foreach (DataGridCellInfo item in list)
            {
                if (!(item.Item is OuRecipeDtl))
                {
                    continue;
                }
                OuRecipeDtl ouRecipeDtl = (item.Item as OuRecipeDtl);
                if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.Treatment)
                {
                    ModifyOuRecipeDtl(TreatmentDtl, ouRecipeDtl, EnumRecipeType.Treatment);
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.Physiotherapy)
                {
                    ModifyOuRecipeDtl(PhysiotherapyDtl, ouRecipeDtl, EnumRecipeType.Physiotherapy);
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.Check)
                {
                    ModifyOuRecipeDtl(CheckDtl, ouRecipeDtl, EnumRecipeType.Check);
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.OtherItem)
                {
                    ModifyOuRecipeDtl(OtherItemDtl, ouRecipeDtl, EnumRecipeType.OtherItem);
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.Nutrition)
                {
                    if (NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
                    {
                        ModifyOuRecipeDtl(NutrientHerbList[NutrientIndex].WestHerbDtl, ouRecipeDtl, EnumRecipeType.Nutrition);
                    }
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.ChineseMedicine)
                {
                    if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                    {
                        ModifyOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, ouRecipeDtl, EnumRecipeType.ChineseMedicine);
                    }
                }
                else if (ouRecipeDtl.LsRepType == (int)EnumRecipeType.WesternMedicine)
                {
                    if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                    {
                        ModifyOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, ouRecipeDtl, EnumRecipeType.WesternMedicine);
                    }
                }
            }
        }

        /// <summary>
        /// 修改处方
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="recipeType"></param>
        protected void ModifyOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList,
                                          OuRecipeDtl OuRecipeDtl,
                                          EnumRecipeType recipeType)
        {
            for (int i = 0; i < OuRecipeDtlList.Count; i++)
            {
                // Only the first editable line with the same item is replaced; a locked line with
                // that item is passed over.
                if (OuRecipeDtlList[i].ItemID == OuRecipeDtl.ItemID
                     && OuRecipeDtlList[i].CanModify)
                {
                    // Order: the western group and totality rules, the Chinese stock warning, then
                    // the discount and amount recalculation, then the red flag is cleared.
                    if (recipeType == EnumRecipeType.WesternMedicine)
                    {
                        WestHerbRecipeType(OuRecipeDtlList, OuRecipeDtl, recipeType, i);
                    }
                    if (recipeType == EnumRecipeType.ChineseMedicine)
                    {
                        UnderstockShow(OuRecipeDtl);
                    }
                    IsBsItemDiscDiag(OuRecipeDtl);

                    if (OuRecipeDtl.IsRed == true)
                    {
                        OuRecipeDtl.IsRed = false;
                        OuRecipeDtl.MemoOperID = 0;
                    }

                    // Remove then Insert at the same index puts the edited object where the old
                    // one was. It is then queued, usage add-ons are rechecked for ChangeIndex, and
                    // Collect runs.
                    OuRecipeDtlList.Remove(OuRecipeDtlList[i]);
                    OuRecipeDtlList.Insert(i, OuRecipeDtl);
                    AddRecipeDtlToTreatmentPlan(OuRecipeDtl, recipeType);
                    CheckAndCorrectUsageItem(ChangeIndex);
                    Collect();
                    return;
                }
            }
        }

        private void WestHerbRecipeType(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, OuRecipeDtl OuRecipeDtl, EnumRecipeType recipeType, int i)
        {
            //当西药的组号一样时，将它们的频次、用药、用药天数统一
            var ourecipedtl = FirstOfGroupWithOtherItem(OuRecipeDtlList, OuRecipeDtl);
            // Lines in the same group (GroupNum > 0) must share frequency, usage and days. When the
            // group holds another item, its first line is found. If it sits at the edited index,
            // the edit is pushed to the rest of the group. Otherwise the user either moves the
            // edited line to a new group (largest group number + 1) or takes on the group's values.
            if (ourecipedtl != null && ourecipedtl.GroupNum > 0)
            {
                if (OuRecipeDtlList.IndexOf(ourecipedtl) == i)
                {
                    for (int j = 0; j < OuRecipeDtlList.Count; j++)
                    {
                        if (OuRecipeDtlList[j].GroupNum == OuRecipeDtl.GroupNum && OuRecipeDtlList[j].FrequencyId != OuRecipeDtl.FrequencyId)
                        {
                            var oldOuRecipeDtl = OuRecipeDtlList[j];
                            oldOuRecipeDtl.FrequencyId = OuRecipeDtl.FrequencyId;
                            oldOuRecipeDtl.UsageId = OuRecipeDtl.UsageId;
                            oldOuRecipeDtl.Days = OuRecipeDtl.Days;
                            OuRecipeDtlList.Remove(OuRecipeDtlList[j]);
                            OuRecipeDtlList.Insert(j, oldOuRecipeDtl);
                            AddRecipeDtlToTreatmentPlan(oldOuRecipeDtl, recipeType);
                        }
                    }
                }
                else if (OuRecipeDtlList.Contains(ourecipedtl))
                {
                    var exceText = string.Empty;
                    if (OuRecipeDtl.FrequencyId != ourecipedtl.FrequencyId)
                    {
                        exceText = "频率";
                    }
                    else if (OuRecipeDtl.UsageId != ourecipedtl.UsageId)
                    {
                        exceText = "用法";
                    }
                    else if (OuRecipeDtl.Days != ourecipedtl.Days)
                    {
                        exceText = "天数";
                    }
                    if (exceText != string.Empty)
                    {
                        var dialogResult = FrmMessageBox.ShowDialog(string.Format("【{0}】不一致，是否修改组号？", exceText), "系统提示");
                        if (dialogResult == true)
                        {
                            // Example: with groups 1, 2 and 3 in the list, the edited line moves
                            // to group 4.
                            OuRecipeDtl.GroupNum = OuRecipeDtlList.Max(t => t.GroupNum) + 1;
                        }
                        else
                        {
                            OuRecipeDtl.FrequencyId = ourecipedtl.FrequencyId;
                            OuRecipeDtl.UsageId = ourecipedtl.UsageId;
                            OuRecipeDtl.Days = ourecipedtl.Days;
                            ChangeIndex = -1;
                        }
                    }
                }
                #region 根据剂型修改剂量
                // Only inside the group branch, an injection ("针剂") dosage is cut to a whole
                // number, so 2.7 becomes 2.
                if (OuRecipeDtl.DrugFormId > 0)
                {
                    var queryBsDrugForm = DBClientService.GetModelByID<BsDrugForm>(OuRecipeDtl.DrugFormId);
                    if (queryBsDrugForm != null)
                    {
                        if (queryBsDrugForm.Name == "针剂")
                        {
                            OuRecipeDtl.Dosage = Math.Truncate(OuRecipeDtl.Dosage);
                        }
                    }
                }
                #endregion
            }
            // Convert.ToInt32 rounds to the nearest integer, so num equals the fractional part
            // only when that part is at most one half. Example: 2.3 gives 0.3, and only the stock
            // warning shows; 2.7 gives -0.3 and falls through to the recalculation check.
            double num = OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality);
            if (num > 0 && num < 1)
            {
                OuRecipeDtl.Totality = OuRecipeDtl.Totality;
                UnderstockShow(OuRecipeDtl);
            }
            else if (OuRecipeDtl.Totality != Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days, OuRecipeDtl.Dosage,
                                      OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId,
                                      OuRecipeDtl.UnitTakeId, OuRecipeDtl.Totality))
            {
                // A total that differs from Utils.GetYpTotality for the line's days, dosage,
                // frequency and units is replaced by that value, then the stock warning runs. A
                // matching total with Days 0 still gets the warning.
                OuRecipeDtl.Totality = Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days, OuRecipeDtl.Dosage,
                                      OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId,
                                      OuRecipeDtl.UnitTakeId, OuRecipeDtl.Totality);
                UnderstockShow(OuRecipeDtl);
            }
            else if (OuRecipeDtl.Days == INT_NUMBER_0)
            {
                UnderstockShow(OuRecipeDtl);
            }
        }

        protected void UnderstockShow(OuRecipeDtl OuRecipeDtl)
        {
            // When no store house matches, HuStores leaves _stockTotality unchanged, so the
            // comparison uses the value from its last successful call.
            HuStores(OuRecipeDtl.ItemID);
            if (OuRecipeDtl.Totality > _stockTotality)
            {
                MessageBox.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, _stockTotality), "系统提示");
            }
        }
        #endregion

        protected double HuStores(int itemId)
        {
            // Stock comes from the first active store house for the user's location with ISWZGL
            // set, and StockNum is summed over all its rows for the item. Without a house the
            // result is 0.
            var bsHouse = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL", UserProfiles.LocationID).FirstOrDefault();
            if (bsHouse == null)
            {
                return 0;
            }
            var huStores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ",
                        itemId, bsHouse.ID).ToList();
            _stockTotality = huStores.Sum(t => t.StockNum);
            return _stockTotality;
        }

        protected void HuStores(int itemid, int LsRepType)
        {
            var bsHouse = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL", UserProfiles.LocationID).FirstOrDefault();
            // Looks up the first queued line with this item and type. Without a house or a line,
            // both totals keep their old values.
            var re = _treatmentPlanInfo.RecipeDtlList.Where(t => t.ItemID == itemid && t.LsRepType == LsRepType).FirstOrDefault();
            if (bsHouse == null || re == null)
            {
                return;
            }
            _recipeTotality = re.Totality;
            var huStores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ",
            itemid, bsHouse.ID).ToList();
            _stockTotality = huStores.Sum(t => t.StockNum);
            // When the line needs more than is in stock, this method only pauses for half a
            // second; no message is shown here.
            if (_recipeTotality > _stockTotality)
            {
                Thread.Sleep(500);
            }
        }
        private static void IsBsItemDiscDiag(OuRecipeDtl OuRecipeDtl)
        {
            // Reads the catalog item by ID to compare the line's discount and price with it.
            var bsItem =
                DBClientService.GetModelByID<BsItem>(OuRecipeDtl.ItemID);
            // A non-discountable item with a discount or a changed price is reset to DiscDiag 100
            // and the catalog price, with a message. Either way the amounts are recomputed, VIP
            // deduction is cleared and the line is marked modified. Example: Totality 3, price 10
            // and DiscDiag 100 give AmountPay 30, AmountDiscount 0 and Amount 30.
            if (!bsItem.IsDiscounts && (OuRecipeDtl.DiscDiag != 100 || OuRecipeDtl.PriceDiag != bsItem.PriceDiag))
            {
                FrmMessageRemind.Show("该项不可以打折！");
                OuRecipeDtl.DiscDiag = 100;
                OuRecipeDtl.AmountDiscount = 0;
                OuRecipeDtl.PriceDiag = bsItem.PriceDiag;
                OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.IsVipDeduction = false;
                OuRecipeDtl.TjLocationName = bsItem.TjLocationName;
                OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (1 - OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.Amount = OuRecipeDtl.Totality * bsItem.PriceDiag;
                OuRecipeDtl.IsModify = true;
            }
            else
            {
                OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.TjLocationName = bsItem.TjLocationName;
                OuRecipeDtl.IsVipDeduction = false;
                OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (1 - OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                OuRecipeDtl.IsModify = true;
            }
        }
    }
}
