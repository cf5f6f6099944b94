/*
 * Sets up the follow-up visit view model. The constructor records the mode flag, creates the
 * loaded command, attaches the two background worker handlers and seeds a fixed list of illness
 * names for a ListBox. When the worker runs, bw_DoWork fills the dictionary and item lists from
 * UtilsLocCache, OuCharge and DBClientService off the UI thread, and loads patient information
 * only when Flag is 0. bw_RunWorkerCompleted runs after DoWork returns, so GetItems, Init and the
 * unfiltered item-class selection always see those lists filled. Most of the rest declares the
 * backing fields and command properties that hold the view model's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Toolkit;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using System.Data;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ESFramework;
using Oraycn.MCapture;
using Telemedicine.Core;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 复诊窗体View模型
    /// </summary>
    public partial class FrmTreatmentViewModelNew:ViewModelBase
    {
        /// <summary>
        /// The flag defaults to 0, the mode in which bw_DoWork also calls LoadPatientInfo. Any
        /// other value, such as 1 for consultation registration, skips that step. The constructor
        /// only attaches the worker handlers and does not start the worker.
        /// </summary>
        public FrmTreatmentViewModelNew(int flag = 0)
        {
            // Flag is set first because bw_DoWork branches on it. The worker reads it whenever it
            // is started later, so changing Flag before that point changes whether patient
            // information is loaded.
            Flag = flag;
            // Every new instance starts outside modify mode.
            this.IsInModify = false;
            //控件初始化加载执行命令
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                // The command's parameter is passed on unchanged, so the view's loaded event
                // argument reaches UserControlLoadedExecute as is.
                UserControlLoadedExecute(parameter);

            });
            // With BackgroundWorker, DoWork runs on a thread-pool thread. Nothing called from
            // bw_DoWork should touch UI elements directly.
            bw.DoWork += bw_DoWork;
            // BackgroundWorker raises RunWorkerCompleted on the synchronization context of the
            // thread that called RunWorkerAsync. When that is the UI thread, the completion
            // handler can safely update bound state.
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            // SubscribeInit is called once per instance, after the worker is wired and before the
            // illness list is seeded.
            SubscribeInit();
            // PrintBtnVisibility runs at construction time, before any data from the worker is
            // available.
            PrintBtnVisibility();
            // Five fixed entries are added in this order and appear in the ListBox in the same
            // order. LstIll is a List<string>, which sends no collection-change notifications.
            // Entries added after binding will not appear unless the whole list is replaced
            // through the setter.
            LstIll.Add("乙型肝炎");
            LstIll.Add("胆石症");
            LstIll.Add("急性支气管炎");
            LstIll.Add("原发性甲状腺功能减退症");
            LstIll.Add("消化性溃疡");
        }
        #region ListBox选择内容（选择诊断、选择疾病）

        /// <summary>
        /// The value starts as an empty string rather than null, but the setter accepts any value,
        /// including null.
        /// </summary>
        private string _selectIll = string.Empty;
        /// <summary>
        /// ListBox选择的内容
        /// </summary>
        public string SelectIll
        {
            // The getter returns the backing field directly. The value is only ever changed
            // through the setter below.
            get { return _selectIll; }
            set
            {
                // SetProperty from the base class receives the field by reference, so it can both
                // store the new value and act on the change.
                SetProperty<string>(ref _selectIll, value);
            }
        }

        //绑定ListBox数据源
        private List<string> _lstIll = new List<string>();
        /// <summary>
        /// 选择诊断、选择疾病
        /// </summary>
        public List<string> LstIll
        {
            // The getter returns the live list instance. Callers that add to it modify the same
            // list the ListBox is bound to.
            get { return _lstIll; }
            set
            {
                // Assigning a new list through this setter is the only change to LstIll that
                // passes through SetProperty. Calls to Add do not.
                SetProperty<List<string>>(ref _lstIll, value);
            }
        }
        #endregion

        #region DoWork事件 执行事件
        /// <summary>
        /// 执行事件
        /// <remarks>方法实现中加载数据</remarks>
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">附加事件参数</param>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only active frequencies are kept, sorted ascending by their OrderBy value. LINQ
            // OrderBy is stable, so two items that both have order 3 keep their cache order.
            // ToList materialises the result before it is assigned.
            LstBsFrequency = UtilsLocCache.GetCache<BsFrequency>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            // The usages are filtered and sorted the same way. This is the full active list,
            // broader than BsUsageList below.
            LstBsUsage = UtilsLocCache.GetCache<BsUsage>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            // Units follow the same rule: active only, ascending by OrderBy, stable on ties.
            LstBsUnit = UtilsLocCache.GetCache<BsUnit>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            // The result is written to the backing field, not through a property, immediately
            // before LoadBsInvMzItem is called.
            _lstBsInvMzItem = UtilsLocCache.GetCache<BsInvMzItem>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();
            // LoadBsInvMzItem runs only after _lstBsInvMzItem has been refilled. Moving it above
            // the previous line would run it against the earlier list contents.
            LoadBsInvMzItem();
            // No sort is applied here, so the list keeps the order returned by the cache.
            LstMzFeety = UtilsLocCache.GetCache<BsMzFeety>(t => t.IsActive);
            // The item classes are also left unsorted.
            LstTjItemClass = UtilsLocCache.GetCache<BsTjItemClass>(t => t.IsActive);
            // The extra entry with ID 0 is appended after the IsActive query. It is therefore
            // always present, whatever the cache returns. It is always the last element because no
            // sort follows.
            LstTjItemClass.Add(new BsTjItemClass { ID = 0, Name = "" });
            // GetCacheAll is called with false. Unlike the calls above, no IsActive filter is
            // applied to the groups.
            BsTjGroupList = UtilsLocCache.GetCacheAll<BsTjGroup>(false);
            // The active filter is passed together with a false second argument, as on the next
            // line.
            BsXdRpList = UtilsLocCache.GetCache<BsXdRp>(t => t.IsActive, false);
            TjPackageList = UtilsLocCache.GetCache<TjPackage>(t => t.IsActive, false);
            // OuCharge supplies the detail items for BsXdRpList.
            XdRpDtlList = OuCharge.GetXdRpDtlToBsItem();
            // The package details are requested for the current UserProfiles.LocationID, so the
            // result depends on the logged-in location.
            PackageDtlList = OuCharge.GetTjPackageDtlToBsItem(UserProfiles.LocationID);
            // This copies the reference held in Global.LstUserangeForTj.
            UseRangeList = Global.LstUserangeForTj;
            // In a chained assignment, the value of the inner assignment is the assigned value.
            // Both setters are therefore handed the same filtered list instance, containing only
            // active suggestions.
            LstTjSuggestion = LstAllTjSuggestion = DBClientService.GetAllList<TjSuggestion>().Where(t=>t.IsActive).ToList();
            BsUsageItemList = UtilsLocCache.GetCacheAll<BsUsageItem>();
            // This list is narrower than LstBsUsage. An entry must be active and have IsMzDrop or
            // IsMzReject set. For example, an active usage with both flags false is left out.
            BsUsageList = UtilsLocCache.GetCache<BsUsage>(t =>  t.IsActive && (t.IsMzDrop||t.IsMzReject));
            BsFrequencyList = UtilsLocCache.GetCacheAll<BsFrequency>();
            // This is the only place the mode flag changes what the worker loads. LoadPatientInfo
            // also runs on the worker thread.
            if (Flag == 0)
                LoadPatientInfo();
        }
        #endregion

        #region RunWorkerCompleted事件 执行事件
        /// <summary>
        /// 执行事件
        /// <remarks>方法实现中时加载数据，UI等待指示器消失，隐藏waitingindicator</remarks>
        /// </summary>
        /// <param name="sender">事件触发者</param>
        /// <param name="e">附加事件参数</param>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // GetItems runs first, once every list filled in bw_DoWork is available.
            GetItems();
            // Init runs after GetItems, so anything it reads from the item lists is already set.
            Init();
            // 查询框与项目列表列全部收费项目
            ComboBoxSelectionChangedExecute(new BsTjItemClass());
        }
        #endregion

        #region 字段属性

        /// <summary>标记（0病历复诊 1问诊登记）</summary>
        private int _flag;
        /// <summary>复诊等待线程</summary>
        private BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>忙碌提示信息</summary>
        public KeyValuePair<string, bool> _busyMessagePair = new KeyValuePair<string, bool>(string.Empty, false);
        /// <summary>
        /// There is no initializer, so this field is null until it is assigned.
        /// </summary>
        private BsMessage _comboItem;

        /// <summary>病历保存文件目录</summary>
        private string _PatientFile = AppDomain.CurrentDomain.BaseDirectory + "PatientFile";

        /// <summary>电子病历文件模板集</summary>
        private ObservableCollection<FileTempate> _fileList = new ObservableCollection<FileTempate>();
        /// <summary>医嘱模板集</summary>
        private ObservableCollection<ItemsTreeNodeTempate> _trlItemList;

        /// <summary>控制电子病历窗体的打开关闭</summary>
        public bool IsOpenForm = true;
        /// <summary>下载项集合</summary>
        private ObservableCollection<DownloadItem> _downloadItems = new ObservableCollection<DownloadItem>();
        /// <summary>是否下载项集合有显示</summary>
        private bool _isShowDownloads = false;

        /// <summary>病人信息（用于修改）</summary>
        public uspHisOuPatientQry OldInfoClone = null;
        /// <summary>病历信息OldPAdemr</summary>
        public AdEmr OldPAdemr = null;
        /// <summary>病历信息oldCurrentAdEmrvisits</summary>
        public AdEmrVisits oldCurrentAdEmrvisits = null;

        /// <summary>是否改变的判断</summary>
        public bool WestHerbIsChange = false;
        /// <summary>是否添加项目</summary>
        public bool addChangeitem = false;
        /// <summary>所有套项目 信息</summary>
        public List<BsTjItem> LstBsTjItemAll = new List<BsTjItem>();
        /// <summary>所有套项目 类型</summary>
        private List<BsTjItem> _lstBsTjItem = new List<BsTjItem>();
        /// <summary>选择的 所有套项目 信息</summary>
        private BsCmmonData _selectedType = new BsCmmonData();
        /// <summary>选择的 所有套项目 类型</summary>
        private BsTjItem _selectedBsTjItem = new BsTjItem();
        /// <summary>图片</summary>
        private DataTable dtImg = new DataTable("imgdata");
        /// <summary>体检项目记录</summary>
        private ObservableCollection<TjItemRecord> _tjItemRecordlist = new ObservableCollection<TjItemRecord>();
        /// <summary>体检项目记录集合</summary>
        private ObservableCollection<TjItemRecordCollection> _lstTjItemRecordCollection = new ObservableCollection<TjItemRecordCollection>();
        /// <summary>是否允许修改</summary>
        private bool _isCanModify = true;
        /// <summary>打印按钮显示与隐藏</summary>
        private bool _pritnBtnShow = false;
        /// <summary>是否已打开</summary>
        private bool _isOpened = false;
        /// <summary>索引</summary>
        private int _index = 0;
        /// <summary>门诊收费摘要</summary>
        private string _itemDtlSummary = string.Format("共 0 条        总金额： 0.00 元");
        /// <summary>当前就诊病历信息</summary>
        private AdEmr _currentAdEmr = new AdEmr();
        /// <summary>病历信息</summary>
        private ObservableCollection<AdEmr> _allAdEmr;

        /// <summary>是否查询全部</summary>
        private bool _isSearchAll = false;
        /// <summary>电子病历窗体的打开关闭</summary>
        private Visibility _isVisibility = Visibility.Visible;
        /// <summary>类型-最低消费</summary>
        private double _beforeAmount = 0;
        /// <summary>费用合计</summary>
        private double _actualAmount = 0;
        /// <summary>优惠价格</summary>
        private double _defaultCost = 0;
        /// <summary>实收价格</summary>
        private double _afterAmount = 0;
        /// <summary>表格只读</summary>
        private bool _dgInvoiceDtlIsReadOnly = true;
        /// <summary>修改体检所做项目集合创建</summary>
        private ObservableCollection<BsTjItem> _changTjitem = new ObservableCollection<BsTjItem>();

        /// <summary>界面呈现区控件显示</summary>
        private object _layoutDisplayContent = null;
        /// <summary>处方标签切换默认位置</summary>
        private int _conTabIndex = 0;
        /// <summary>历史处方</summary>
        private List<OuTreatmentRecord> _lstTreatmentRecord = new List<OuTreatmentRecord>();
        /// <summary>加项建议</summary>
        private ObservableCollection<UspOuRecipeDtl> _additionalTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>所有所开的处方明细集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _allTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>处置处方明细集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _treatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>附加处方明细集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _fujiaTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>检查中理治疗明细集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _physiotherapyDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>检验明细集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _checkDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>中药处方集合</summary>
        private ObservableCollection<ChineseHerb> _chineseHerbList = new ObservableCollection<ChineseHerb>();
        /// <summary>西药处方集合</summary>
        private ObservableCollection<WestHerb> _westernHerbList = new ObservableCollection<WestHerb>();
        /// <summary>营养处方集合</summary>
        private ObservableCollection<WestHerb> _nutrientHerbList = new ObservableCollection<WestHerb>();
        /// <summary>委托处方集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _otherItemDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>自选项目集合</summary>
        private ObservableCollection<UspOuRecipeDtl> _nutrientItemDtl = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>中草药处方索引</summary>
        private int _herbIndex = 0;
        /// <summary>营养处方索引</summary>
        private int _nutrientIndex = 0;
        /// <summary>西药处方索引</summary>
        private int _westernHerbIndex = 0;
        /// <summary>自选项目合计金额</summary>
        private double _otherItemAmount = 0;
        /// <summary>自选项目优惠合计金额</summary>
        private double _otherAfterAmount = 0;
        /// <summary>营养处方合计金额</summary>
        private double _nutrientItemAmount = 0;
        /// <summary>营养处方优惠合计金额</summary>
        private double _nutrientAfterAmount = 0;
        /// <summary>附加处方合计金额</summary>
        private double _fujAmount = 0;
        /// <summary>附加处方优惠金额</summary>
        private double _fujAfterAmount = 0;
        /// <summary>处置合计金额</summary>
        private double _treAmount = 0;
        /// <summary>处置优惠合计金额</summary>
        private double _treAfterAmount = 0;
        /// <summary>理疗处方合计金额</summary>
        private double _phyAmount = 0;
        /// <summary>理疗处方优惠合计金额</summary>
        private double _phyAfterAmount = 0;
        /// <summary>检查处方合计金额</summary>
        private double _ckAmount = 0;
        /// <summary>检查处方优惠合计金额</summary>
        private double _ckAfterAmount = 0;
        /// <summary>药品合计金额</summary>
        private double _herAmount = 0;
        /// <summary>药品优惠合计金额</summary>
        private double _herAfterAmount = 0;
        /// <summary>是否可以修改</summary>
        private bool _isTabEnabled = false;
        /// <summary>是否正在加载收费信息</summary>
        private bool _loadingChargeInfo = false;
        /// <summary>项目类型</summary>
        private int _itemsType = 0;
        /// <summary>登录人医生等级</summary>
        private int _docLevel = 0;
        /// <summary>当前项目树集合</summary>
        private List<ItemsTreeNodeTempate> _curItemsTreeNode = new List<ItemsTreeNodeTempate>();
        /// <summary>全部集合</summary>
        private List<VipReckoningCharge> _vipItemList = new List<VipReckoningCharge>();
        /// <summary>现病史</summary>
        private string _pathographyText = "";
        /// <summary>诊疗建议</summary>
        private string _treatmentAdviseText = "";
        /// <summary>主诉</summary>
        private string _mainInformText = "";

        /// <summary>加载项目显示-所有加载项目</summary>
        private List<KeyValuePair<int, string>> _fireList = new List<KeyValuePair<int, string>>();
        /// <summary>是否自带加载项目</summary>
        private List<KeyValuePair<int, string>> _cookSelfList = new List<KeyValuePair<int, string>>();
        /// <summary>加载项目类型-询问、报告书、检查申请单、检验申请单</summary>
        private List<KeyValuePair<int, string>> _cookTypeList = new List<KeyValuePair<int, string>>();
        /// <summary>标本类型</summary>
        private List<KeyValuePair<int, string>> _lstSamlingType = new List<KeyValuePair<int, string>>() ;
        /// <summary>用法</summary>
        private List<BsUsage> _lstBsUsage=new List<BsUsage>();
        /// <summary>计量单位</summary>
        private List<BsUnit> _lstBsUnit = new List<BsUnit>();
        /// <summary>频次</summary>
        private List<BsFrequency> _lstBsFrequency = new List<BsFrequency>();
        /// <summary>当次病历</summary>
        private BsTreatMode _selectedBsTreatmentMode;
        /// <summary>始终判断</summary>
        private bool _never = true;
        /// <summary>体检建议</summary>
        private List<TjSuggestion> _lstTjSuggestion = new List<TjSuggestion>();
        /// <summary> 子宫格式 </summary>
        private string _txtUterus = "正常大小";
        /// <summary>体检详情-医生建议</summary>
        private List<TjSuggestion> _lstAllTjSuggestion = new List<TjSuggestion>();
        /// <summary>体检详情-妇科检查宫颈(外层下拉框)</summary>
        private string _strCervical1 = "光";
        /// <summary>体检详情-妇科检查宫颈(第1个下拉框)</summary>
        private string _strCervical2 = "举痛(-)";
        /// <summary>体检详情-妇科检查宫颈(报告格式)</summary>
        private string _strCervical3 = "/";
        /// <summary>体检详情-子宫部(外层下拉框)</summary>
        private string _strUterus1 = "前位";
        /// <summary>体检详情-子宫部(第1个下拉框)</summary>
        private string _strUterus2 = "活动:可,质地:中等";
        /// <summary>体检详情-子宫部(第2个下拉框)</summary>
        private string _strUterus3 = "骶韧带触痛结节及缩短:未及";
        /// <summary>体检详情-是否编辑结果</summary>
        private bool _isEditResult;

        /// <summary>
        /// The list starts empty rather than null, so a read before the worker finishes sees zero
        /// items. bw_DoWork replaces it with active items sorted by OrderBy.
        /// </summary>
        private List<BsInvMzItem> _lstBsInvMzItem = new List<BsInvMzItem>();
        /// <summary>是否正在运行</summary>
        private bool _isRun = false;

        /// <summary>病历标签索引</summary>
        private int _clinicTabIndex = 0;

        /// <summary>诊断集合</summary>
        private ObservableCollection<DiagnosisTempate> _diagnosisList = new ObservableCollection<DiagnosisTempate>();
        /// <summary>病历模板实体</summary>
        private OuMedicalRecord _medicalRecord = new OuMedicalRecord();
        /// <summary>主诉</summary>
        private string _clinicMainInformText = "";
        /// <summary>现病史</summary>
        private string _clinicPathographyText = "";
        /// <summary>体格检查</summary>
        private string _clinicPhysicalExamText = "";

        /// <summary>悬浮窗正在加载</summary>
        private bool _isVSRecordsLoading = false;
        /// <summary>判断生命体征窗体是否关闭</summary>
        public bool IsOpenVitalSignsForm = true;
        /// <summary>开立什么项目</summary>
        private int _itemsGenre = 5;
        /// <summary>病历标签切换默认位置</summary>
        private int _treatmentTabIndex = 0;
        /// <summary>重构版处方标签切换默认位置</summary>
        private int _newTreatmentTabIndex = 0;
        /// <summary>收费标签索引</summary>
        private int _cashierIndex = 1;
        /// <summary>选中的优惠卷</summary>
        private VipCoupon _selectedVipCoupon;
        /// <summary>取消的积分信息</summary>
        private List<AlneDor.Model.VipIntegral> _deleteVipIntegralList = new List<AlneDor.Model.VipIntegral>();
        /// <summary>病史信息集合</summary>
        private ObservableCollection<MedicalHistory> _lstMedicalHistory = new ObservableCollection<MedicalHistory>();
        /// <summary>选中的病史信息</summary>
        private MedicalHistory _selectedMedicalHistory;
        /// <summary>当前患者的病历信息</summary>
        private AdEmrVisits _currentAdEmrvisits = new AdEmrVisits();
        /// <summary>备注集合</summary>
        private ObservableCollection<KeyValuePair<int, string>> _addMemoList = new ObservableCollection<KeyValuePair<int, string>>();
        /// <summary>备注重点标注</summary>
        private int ChangeIndex = -1;
        /// <summary>挂单状态-判断是发费回还是挂单回 true发费 false挂单</summary>
        private bool _isSave = true;
        /// <summary>治疗计划结果集</summary>
        public PMTreatmentPlan TreatmentPlanInfo = new PMTreatmentPlan();
        /// <summary>病人信息</summary>
        private BPInfo _myinfo = new BPInfo();
        /// <summary>体检设置项集合</summary>
        private List<TjItemRecord> _lstTjItemRecordAll = new List<TjItemRecord>();
        /// <summary>体检实体</summary>
        public TjItemRecord _tjItemRecord = new TjItemRecord();

        /// <summary>牙齿图1</summary>
        private ObservableCollection<ToothImageSource> _lstToothImageSourceX = new ObservableCollection<ToothImageSource>();
        /// <summary> 体检输入操作员 </summary>
        private int _inputHealthOperId = UserProfiles.UserID;
        /// <summary> 体检输入日期 </summary>
        private DateTime _inputHealthDate = DateTime.Now;
        /// <summary> 当前医生已选择的症状 </summary>
        private List<BsDiagnose> _usSymptom = new List<BsDiagnose>();

        #endregion
        #region Command是否可执行
        /// <summary>
        /// Like most commands here, this is an auto-property with a private setter, so only code
        /// inside the class can assign it.
        /// </summary>
        public ICommand OpenTreatmentPaclageCommand { get; private set; }
        public ICommand OrderCommand { get; private set; }
        public ICommand TextBoxEnterCommand { get; private set; }
        public ICommand ButtonShowDetailCommand { get; private set; }
        public ICommand ComboBoxSelectionChangedCommand { get; private set; }
        public ICommand CountBmiCommand { get; private set; }
        public ICommand ButtonPrintCommand1 { get; private set; }
        public ICommand RadioDictClickCommand { get; private set; }
        public ICommand RadioGropClickCommand { get; private set; }
        public ICommand TjRecordCellEditEndingCommand { get; private set; }
        /// <summary>
        /// The constructor assigns this command before the view can raise its loaded event.
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand RadioAllClickCommand { get; private set; }
        public ICommand RadioComboClickCommand { get; private set; }
        public ICommand DataGridDoubleClickCommand { get; private set; }
        public ICommand ButtonSaveModifyCommand { get; private set; }
        public ICommand ButtonSaveTjRecordCommand { get; private set; }
        public ICommand ButtonModifyDiscountCommand { get; private set; }
        public ICommand ButtonDeleteClickCommand { get; private set; }
        public ICommand DataGridCellEditEndingCommand { get; private set; }
        /// <summary>
        /// Unlike the commands around it, this setter is public, so code outside the class can
        /// replace the command.
        /// </summary>
        public ICommand SelectValueClickCommand { get; set; }
        public ICommand SaveChargeCommand { get; private set; }
        public ICommand OpenPatientInfoCommand { get; private set; }
        public ICommand ChangeAmountListBoxCommand { get; private set; }
        public ICommand SelectCharegValueClickCommand { get; private set; }
        /// <summary>退回点击命令</summary>
        public ICommand ButtonCancelInvoiceClickCommand { get; private set; }
        public ICommand ButtonRefreshCommand { get; private set; }
        public ICommand ButtonPrintCommand { get; private set; }
        public ICommand ButtonPrintEmrCommand { get; private set; }
        public ICommand OpenNewBookingCommand { get; private set; }
        public ICommand SearchChargedCommand { get; private set; }
        /// <summary>中药添加处方</summary>
        public ICommand AddHerbRecipeCommand { get; private set; }
        /// <summary>
        /// This command and the delete commands below follow the same private-setter pattern. Each
        /// stays null until it is assigned.
        /// </summary>
        public ICommand AddNutrientHerbCommand { get; private set; }
        /// <summary>修改中药付数时加载</summary>
        public ICommand HowManyChangedCommand { get; private set; }
        public ICommand DeleteHerbRecipeCommand { get; private set; }
        public ICommand DeleteWestRecipeCommand { get; private set; }
        public ICommand DeleteNutrientHerbCommand { get; private set; }
        /// <summary>添加西药信息命令</summary>
        public ICommand AddWMedicineCommand { get; private set; }
        /// <summary>
        /// This command remains null until it is assigned, like the commands declared around it.
        /// </summary>
        public ICommand TjSuggestionDoubleClickCommand { get; private set; }
        /// <summary>
        /// This command also uses a private setter, so only the class itself can assign it.
        /// </summary>
        public ICommand TextSuggestionChangedCommand { get; private set; }
        #endregion

        #region 其它信息录入及修改值
        /// <summary>症状</summary>
        private ObservableCollection<OptionLeft> _options;
        #endregion

    }
}
