using Microsoft.Reporting.WinForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 后单问诊ViewModel
    /// </summary>
    public partial class FrmTorriNixTreatmentViewModel : TreatmentBase
    {
        #region 常量
        /// <summary>
        /// 数字常量3.5
        /// </summary>
        public const double DOUBLE_NUMBER_3_5 = 3.5;
        /// <summary>
        /// 数字常量0.35
        /// </summary>        
        public const double DOUBLE_NUMBER_0_35 = 0.35;
        /// <summary>
        /// 数字常量0.7
        /// </summary>
        public const double DOUBLE_NUMBER_0_7 = 0.7;
        /// <summary>
        /// 数字常量4
        /// </summary>
        public const int INT_NUMBER_FOUR = 4;
        /// <summary>
        /// 数字常量5
        /// </summary>
        public const int INT_NUMBER_FIVE = 5;
        /// <summary>
        /// 数字常量6
        /// </summary>
        public const int INT_NUMBER_SIX = 6;
        /// <summary>
        /// 数字常量7
        /// </summary>
        public const int INT_NUMBER_SEVEN = 7;
        /// <summary>
        /// 数字常量17.5
        /// </summary>
        public const double DOUBLE_NUMBER_17_5 = 17.5;
        /// <summary>
        /// 数字常量50
        /// </summary>
        public const int INT_NUMBER_50 = 50;
        /// <summary>
        /// 体检lcoationId
        /// </summary>
        public const int INT_TJLOCATIONID = 245;
        /// <summary>
        /// 数字常量200
        /// </summary>
        public const int INT_NUMBER_200 = 200;
        /// <summary>
        /// 数字常量400
        /// </summary>
        public const int INT_NUMBER_400 = 400;
        /// <summary>
        /// 界面颜色权限ID
        /// </summary>
        public const int INT_NUMBER_1018 = 1018;

        #region 取暖标本常量
        /// <summary>
        /// 0
        /// </summary>
        public const string SPECIMEN_CODE = "0";
        /// <summary>
        /// 1
        /// </summary>
        public const string STRING_ONE = "1";
        /// <summary>
        /// 2
        /// </summary>
        public const string STRING_TWO = "2";
        /// <summary>
        /// 3
        /// </summary>
        public const string STRING_THREE = "3";
        /// <summary>
        /// 4
        /// </summary>
        public const string STRING_FOUR = "4";
        /// <summary>
        /// J
        /// </summary>
        public const string STRING_PARAMETER_WINE_J = "J";
        /// <summary>
        /// C
        /// </summary>
        public const string STRING_PARAMETER_WINE_C = "C";
        /// <summary>
        /// N
        /// </summary>
        public const string STRING_PARAMETER_WINE_N = "N";
        /// <summary>
        /// >100
        /// </summary>
        public const string REFERTYPE_GREATER_100 = ">100";
        /// <summary>
        /// >200
        /// </summary>
        public const string REFERTYPE_GREATER_200 = ">200";
        /// <summary>
        /// >=400
        /// </summary>
        public const string REFERTYPE_ISGREATER_400 = ">=400";
        /// <summary>
        /// =400
        /// </summary>
        public const string REFERTYPE_EQUAL_400 = "=400";
        /// <summary>
        /// 400
        /// </summary>
        public const string REFERTYPE_400 = "400";
        /// <summary>
        /// >400
        /// </summary>
        public const string REFERTYPE_GREATER_400 = ">400";
        /// <summary>
        /// <50
        /// </summary>
        public const string REFERTYPE_LESS_50 = "<50";
        /// <summary>
        /// <0.35
        /// </summary>
        public const string REFERTYPE_LESS_0_35 = "<0.35";
        #endregion

        /// <summary>
        /// 字符串空
        /// </summary>
        public const string STRING_PARAMETER = "";
        #endregion

        #region 字段
        /// <summary>
        /// 门诊就诊建议表
        /// </summary>
        private List<TjSuggestion> _tjSuggestionDiacrisisList = new List<TjSuggestion>();
        /// <summary>
        /// 考虑呈到后台绑定的全局list
        /// </summary>
        private List<TjSuggestion> _copyTjSuggestionList = new List<TjSuggestion>();
        /// <summary>
        /// listSelectedDiagnosis做模拟人界面上的其他类型被选中存在数据库中（未保存时）总集合
        /// </summary>
        private List<TjSuggestion> _lstTmpTjSuggestion = new List<TjSuggestion>();
        /// <summary>
        /// 姓名分拣
        /// </summary>
        private string _textSearch = string.Empty;
        /// <summary>
        /// 停用和启用状态
        /// </summary>
        private bool _isActive = true;
        /// <summary>
        /// 原处方ID
        /// </summary>
        private string _txtInvo = string.Empty;
        /// <summary>
        /// 修改者
        /// </summary>
        private string _modiOperName = string.Empty;
        /// <summary>
        /// Currently selected suggestion row. Assign it through the TjSuggestion property rather
        /// than here, because that setter is what refreshes ModiOperName.
        /// </summary>
        private TjSuggestion _tjSuggestion = new TjSuggestion();
        /// <summary>
        /// 是否可点击打印按钮
        /// </summary>
        private bool _isPritnShow = false;
        /// <summary>
        /// Two print-button flags. Wherever ConTabIndexChanged or PrintBtnVisibility set both of
        /// them, they get opposite values, so those paths never enable both print buttons at once.
        /// </summary>
        private bool _isPrintEmr;
        private bool _isPrintEmr1;
        /// <summary>
        /// Invoice rows behind UspOuInvoiceDtlList; the property setter rebuilds ItemDtlSummary
        /// from them before storing the list.
        /// </summary>
        private List<uspOuInvoiceDtlQry> _uspOuInvoiceDtlList;
        /// <summary>
        /// 体检检查项目分组
        /// </summary>
        private List<BsTjItemClass> _tjItemClassList;
        /// <summary>
        /// 体检客户（体检报告使用）
        /// </summary>
        private int _tjLocationID;
        /// <summary>
        /// 选择不同的体检名称查询不同的体检报告
        /// </summary>        
        private object _selectedTjName;
        /// <summary>
        /// Holds the text "Visible" or "Collapsed", chosen by the TjLocationID setter, for a view
        /// binding that turns it into a visibility.
        /// </summary>
        private string _isShow;
        #region 【诊疗信息相关】
        /// <summary>
        /// 第一个tab是否锁定
        /// </summary>
        private bool _isOpened = false;
        /// <summary>
        /// Role flag written by GetUserRole with a value from 1 to 6; when none of its cases match
        /// it keeps its previous value, starting from 0.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// 项目类型
        /// </summary>
        public string _itemDtlSummary = string.Format("共 {0} 条        总金额： {1} 元", 0, "0.00");
        /// <summary>
        /// Written by Collect as the sum of every category's Amount total, that is, quantity times
        /// unit price before any discount.
        /// </summary>
        private double _beforeAmount = 0;
        private double _actualAmount = 0;
        /// <summary>
        /// Written by Collect as the sum of every category's AmountPay total, the amount charged
        /// after discounts.
        /// </summary>
        private double _afterAmount = 0;
        /// <summary>
        /// Starts read-only; GetDgInvoiceDtlIsReadOnly, run from LoadedExecute, clears it when the
        /// user has view access to the module.
        /// </summary>
        private bool _dgInvoiceDtlIsReadOnly = true;
        /// <summary>
        /// 由西医疗程转中医疗程的改变项目
        /// </summary>
        private ObservableCollection<BsTjItem> _changTjitemObservableCollection = new ObservableCollection<BsTjItem>();
        /// <summary>
        /// 病历记录
        /// </summary>
        private List<OuTreatmentRecord> _treatmentRecordList = new List<OuTreatmentRecord>();
        /// <summary>
        /// Western-medicine total before discount, summed by Collect over every recipe in
        /// WesternHerbList. Unlike the herbal total it is not multiplied by a recipe count.
        /// </summary>
        private double _westernAmount;
        /// <summary>
        /// Totals for the OtherItemDtl rows, recomputed by Collect. The first field sums Amount and
        /// the second sums AmountPay.
        /// </summary>
        private double _otherItemAmount = 0;
        private double _otherAfterAmount = 0;
        /// <summary>
        /// Totals for all recipes in NutrientHerbList, summed by Collect as the same Amount and
        /// AmountPay pair.
        /// </summary>
        private double _nutrientItemAmount = 0;
        private double _nutrientAfterAmount = 0;


        /// <summary>
        /// Each pair from here down holds one list's totals from Collect, with Amount first and
        /// AmountPay second. Fuj is FujiaTreatmentDtl, Tre is TreatmentDtl, Phy is
        /// PhysiotherapyDtl, Ck is CheckDtl and Her covers the herbal recipes.
        /// </summary>
        private double _fujAmount = 0;
        private double _fujAfterAmount = 0;
        private double _treAmount = 0;
        private double _treAfterAmount = 0;
        private double _phyAmount = 0;
        private double _phyAfterAmount = 0;
        private double _ckAmount = 0;
        private double _ckAfterAmount = 0;
        /// <summary>
        /// The herbal pair differs from the others: Collect multiplies each herbal recipe's row
        /// sums by that recipe's HowMany before adding them up.
        /// </summary>
        private double _herAmount = 0;
        private double _herAfterAmount = 0;

        private double _txtHeight;
        private double _txtWeight;
        /// <summary>
        /// Western-medicine total after discount, paired with _westernAmount.
        /// </summary>
        private double _westernAfterAmount;
        /// <summary>
        ///医生医嘱级别
        /// </summary>
        private int _docLevel = 0;
        /// <summary>
        /// 病史文本
        /// </summary>
        private string _pathographyText = string.Empty;
        /// <summary>
        ///治疗意见文本
        /// </summary>
        private string _treatmentAdviseText = string.Empty;
        /// <summary>
        /// 临床文本
        /// </summary>
        private string _mainInformText = string.Empty;
        #endregion
        /// <summary>
        /// Radio-button flags for CurrentAdEmr.Wine. SetWine clears all three and then sets one
        /// from the stored code. GetWine checks Often before Onally, so if both were true the code
        /// for Often wins.
        /// </summary>
        private bool _often;
        private bool _onally;
        #region 【体检信息相关】
        /// <summary>
        /// 当前就诊生命体征信息
        /// </summary>
        private OuVitalSigns _vitalSignsRecord;
        /// <summary>
        /// 生命体征列表
        /// </summary>
        private List<OuVitalSigns> _vitalSignsRecords;
        #endregion
        /// <summary>
        /// Third choice of the same group. It starts true, and GetWine does not read it: any state
        /// in which Often and Onally are both false yields "N".
        /// </summary>
        private bool _never = true;
        /// <summary>
        /// Second segment of CurrentAdEmr.Uterus. InitControl, SetPatientAdEmrInfo and the uterus
        /// setters all place it between StrUterus1 and StrUterus2.
        /// </summary>
        private string _txtUterus = "正常大小";
        #region 【仅共研项目】
        /// <summary>
        /// Defaults for the three cervical segments, which are joined with ';' into
        /// CurrentAdEmr.Cervical in this order. SetPatientAdemr writes all three, while
        /// InitControl's default writes only the first two followed by a trailing ';'.
        /// </summary>
        private string _strCervical1 = "光";
        private string _strCervical2 = "举痛(-)";
        private string _strCervical3 = "/";
        /// <summary>
        /// Defaults for uterus segments 1, 3 and 4. Together with _txtUterus they form
        /// CurrentAdEmr.Uterus as StrUterus1;TxtUterus;StrUterus2;StrUterus3; and most writers add
        /// a trailing separator.
        /// </summary>
        private string _strUterus1 = "前位";
        private string _strUterus2 = "活动:可,质地:中等";
        private string _strUterus3 = "骶韧带触痛结节及缩短:未及";
        #endregion
        /// <summary>
        /// 临床信息
        /// </summary>
        private string _clinicMainInformText = string.Empty;
        /// <summary>
        /// 临床病史
        /// </summary>
        private string _clinicPathographyText = string.Empty;
        /// <summary>
        /// 临床体检
        /// </summary>
        private string _clinicPhysicalExamText = string.Empty;
        /// <summary>
        /// 生命体征加载中标志
        /// </summary>
        private bool _isVSRecordsLoading = false;
        /// <summary>
        /// 病史
        /// </summary>
        private ObservableCollection<MedicalHistory> _medicalHistoryList = new ObservableCollection<MedicalHistory>();
        /// <summary>
        /// 当前就诊病历信息
        /// </summary>
        private AdEmrVisits _currentAdEmrvisits = new AdEmrVisits();
        /// <summary>
        /// 添加批注选项
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> _addMemoList = new ObservableCollection<KeyValuePair<int, string>>();
        /// <summary>
        /// Snapshot of CurrentPatient, taken by DeepCloneNewInfoToOldInfo after data
        /// initialisation.
        /// </summary>
        private uspHisOuPatientQry _oldInfoClone = null;
        /// <summary>
        /// Snapshot of CurrentAdEmrvisits that IsAllInfoChange compares against.
        /// DeepCloneNewInfoToOldInfo sets it after loading, and BtnSaveVExecute refreshes it on
        /// save, so saved vital-sign edits stop counting as changes.
        /// </summary>
        private AdEmrVisits _oldCurrentAdEmrvisits = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// FrmTreatmentViewModel
        /// </summary>
        public FrmTorriNixTreatmentViewModel()
            : base(false, true, true)
        {
            // Sets the print flags for the starting tab index and snapshots CurrentAdEmr into
            // _oldAdEmr through GetHistory.
            PrintBtnVisibility();
        }
        #endregion

        #region 属性
        #region 【病历模板】
        /// <summary>
        /// 就诊建议表显示list
        /// </summary>
        public List<TjSuggestion> TjSuggestionDiacrisisList
        {
            get { return _tjSuggestionDiacrisisList; }
            set
            {
                // The list is stored and announced first. The next line then moves the selection
                // to its first entry, so every filter result also resets the detail view.
                SetProperty(ref _tjSuggestionDiacrisisList, value);
                // An empty result gives a new blank suggestion instead of null, so bindings to the
                // selected item's fields still have an object to read.
                TjSuggestion = _tjSuggestionDiacrisisList.FirstOrDefault() ?? new TjSuggestion();
            }
        }
        /// <summary>
        /// 考虑呈到后台绑定的全局list
        /// </summary>
        public List<TjSuggestion> CopyTjSuggestionList
        {
            get { return _copyTjSuggestionList; }
            // The set that the text searches work on. InitData points it at the full list, and
            // ItemSourceFilterExecute replaces it with the entries whose IsActive matches the
            // IsActive property.
            set { SetProperty(ref _copyTjSuggestionList, value); }
        }
        /// <summary>
        /// listSelectedDiagnosis做模拟人界面上的其他类型被选中存在数据库中（未保存时）总集合
        /// </summary>
        public List<TjSuggestion> LstTmpTjSuggestion
        {
            // Full suggestion list loaded by InitData. ItemSourceFilterExecute rebuilds
            // CopyTjSuggestionList from it, so switching the active-state filter can bring entries
            // back.
            get { return _lstTmpTjSuggestion; }
            set { SetProperty(ref _lstTmpTjSuggestion, value); }
        }
        /// <summary>
        /// 姓名分拣
        /// </summary>
        public string TextSearch
        {
            // Search text read by FilterExecute and TextBoxSearchNameTextChangedExecute; both trim
            // it before matching.
            get { return _textSearch; }
            set { SetProperty(ref _textSearch, value); }
        }
        /// <summary>
        /// 停用和启用状态
        /// </summary>
        public bool IsActive
        {
            // Active-state filter value. ItemSourceFilterExecute keeps the suggestions whose
            // IsActive equals it.
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }
        /// <summary>
        /// 原处方ID
        /// </summary>
        public string TxtInvo
        {
            get { return _txtInvo; }
            set { SetProperty(ref _txtInvo, value); }
        }

        /// <summary>
        /// Name of the user who last modified the selected suggestion. The TjSuggestion setter is
        /// what fills it.
        /// </summary>
        public string ModiOperName
        {
            get { return _modiOperName; }
            set { SetProperty(ref _modiOperName, value); }
        }

        public TjSuggestion TjSuggestion
        {
            get { return _tjSuggestion; }
            set
            {
                SetProperty(ref _tjSuggestion, value);
                // A null selection, or one without a positive modifier id, clears the name.
                // Otherwise the user is fetched by id, which costs one database call per selection
                // change.
                if (TjSuggestion != null && TjSuggestion.ModiOperId > 0)
                {
                    ModiOperName = DBClientService.GetModelByID<BsUser>(TjSuggestion.ModiOperId).Name;
                }
                else
                {
                    ModiOperName = string.Empty;
                }
            }
        }
        /// <summary>
        /// 是否可点击打印按钮
        /// </summary>
        public bool IsPritnShow
        {
            get { return _isPritnShow; }
            set { SetProperty(ref _isPritnShow, value); }
        }
        /// <summary>
        /// 是否可点击打印按钮
        /// </summary>
        public bool IsPrintEmr
        {
            get { return _isPrintEmr; }
            set { SetProperty(ref _isPrintEmr, value); }
        }
        /// <summary>
        /// 是否可点击打印按钮
        /// </summary>
        public bool IsPrintEmr1
        {
            get { return _isPrintEmr1; }
            set { SetProperty(ref _isPrintEmr1, value); }
        }

        public List<OuInvoiceDtl> OuInvoiceDtlList { get; set; }
        #endregion

        #region 【诊疗信息相关】
        /// <summary>
        /// 是否可写此病历
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            // With a patient, entering the tab tries to take that patient's edit lock, and leaving
            // it releases the lock when this screen holds it (IsInModify). With no patient, or
            // PatId 0, only the flag changes.
            set
            {
                //切换tab时 如果离开tab执行
                if (!value && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify)
                {
                    LockPatient(false);
                }
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // The lock dictionary is keyed by the patient id as text and stores the
                    // holding user's id as text, so both sides are compared as strings.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())//判断是否为自身 是：FALSE:不是，则弹窗
                        {
                            // Another user holds the lock. A notice is shown and IsInModify is
                            // cleared, so leaving the tab later does not release that user's lock.
                            FrmMessageBox.ShowDialog("有其他用户在操作此客人的收费信息，是否继续？", "系统提示");
                            IsInModify = false;
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // No lock exists yet, so this screen takes it and enters modify mode;
                        // leaving the tab later releases it through the first branch.
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                // The backing field is set after the lock work, so anything reacting to IsOpened
                // already sees the updated IsInModify.
                SetProperty(ref _isOpened, value);
            }
        }
        /// <summary>
        /// 角色标志
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }
        /// <summary>
        /// 诊疗列表
        /// </summary>
        public List<uspOuInvoiceDtlQry> UspOuInvoiceDtlList
        {
            get
            {
                return _uspOuInvoiceDtlList;
            }
            set
            {
                if (value != null)
                {
                    // DiscDiag is a percentage in which 100 means full price. Example: rows with
                    // Amount 100 at DiscDiag 80 and Amount 50 at DiscDiag 100 give 共 2 条, 150.00
                    // before discount and 130.00 after.
                    ItemDtlSummary = string.Format("共 {0} 条        原总金额： {1} 元   优惠后总金额： {2}元", value.Count, value.Sum(t => t.Amount).ToString("f2"), value.Sum(t => t.Amount * t.DiscDiag / 100).ToString("f2"));
                }
                else
                {
                    // Null is accepted and stored as it is; the summary then shows zero rows and
                    // 0.00 for both totals.
                    ItemDtlSummary = string.Format("共 {0} 条        原总金额： {1} 元    优惠后总金额： {2}元", 0, "0.00", "0.00");
                }
                SetProperty(ref _uspOuInvoiceDtlList, value, false);
            }
        }
        /// <summary>
        /// 项目类型
        /// </summary>
        public string ItemDtlSummary
        {
            get { return _itemDtlSummary; }
            set { SetProperty(ref _itemDtlSummary, value); }
        }
        /// <summary>
        /// 优惠前
        /// </summary>
        public double BeforeAmount
        {
            get { return _beforeAmount; }
            set { SetProperty(ref _beforeAmount, value); }
        }
        /// <summary>
        /// 实际支付
        /// </summary>
        public double ActualAmount
        {
            get { return _actualAmount; }
            set { SetProperty(ref _actualAmount, value); }
        }
        /// <summary>
        /// 减免金额
        /// </summary>
        public double AfterAmount
        {
            get { return _afterAmount; }
            set { SetProperty(ref _afterAmount, value); }
        }

        /// <summary>
        /// 处方列表是否只读
        /// </summary>
        public bool DgInvoiceDtlIsReadOnly
        {
            get { return _dgInvoiceDtlIsReadOnly; }
            set { SetProperty(ref _dgInvoiceDtlIsReadOnly, value); }
        }
        #region 【体检相关】
        /// <summary>
        /// 当前客户拥有的体检检查项目分组
        /// </summary>
        public List<BsTjItemClass> BsTjItemClassList
        {
            // InitData fills it with the active classes from the local cache plus a blank entry
            // with ID 0, which CmbSelectionChangedExecute treats as no class chosen.
            get { return _tjItemClassList; }
            set { SetProperty(ref _tjItemClassList, value); }
        }
        /// <summary>
        /// 由西医疗程转中医疗程的改变项目
        /// </summary>
        public ObservableCollection<BsTjItem> ChangTjitemObservableCollection
        {
            // Reloaded from SystemMaintenance.GetBsTjGroupByCode each time a detail window is
            // opened for a prescription row, then filtered by the item's Code.
            get { return _changTjitemObservableCollection; }
            set { SetProperty(ref _changTjitemObservableCollection, value); }
        }
        #endregion

        /// <summary>
        /// 体检客户（体检报告使用）
        /// </summary>
        public int TjLocationID
        {
            get { return _tjLocationID; }
            set
            {
                SetProperty(ref _tjLocationID, value);
                // Only exam location 245 (INT_TJLOCATIONID) makes the extra selector visible. It
                // is also the only location for which PrintTjItemRecordReport reads
                // SelectedTjName.
                if (_tjLocationID == INT_TJLOCATIONID)
                {
                    IsShow = "Visible";
                }
                else
                {
                    IsShow = "Collapsed";
                }
            }
        }

        /// <summary>
        /// Supplied by the view. PrintTjItemRecordReport calls it with a report name, the data
        /// sources, the parameters and null, without testing it for null first, so it has to be
        /// assigned before a report is requested.
        /// </summary>
        public Action<string, List<ReportDataSource>, List<ReportParameter>, IEnumerable> ReportShow { get; set; }
        /// <summary>
        /// 选择不同的体检名称查询不同的体检报告
        /// </summary>
        public object SelectedTjName
        {
            // Expected to hold a ComboBoxItem whose Content text is "90项" or "14项".
            // PrintTjItemRecordReport casts it with as, reads Content, and picks the grading
            // method and report from that text.
            get { return _selectedTjName; }
            set { SetProperty(ref _selectedTjName, value); }
        }
        /// <summary>
        /// 页面显示问题
        /// </summary>
        public string IsShow
        {
            get { return _isShow; }
            set { SetProperty(ref _isShow, value); }
        }
        /// <summary>
        /// 病历记录
        /// </summary>
        public List<OuTreatmentRecord> TreatmentRecordList
        {
            // Filled when the History tab is opened. It is sorted by DocLevType and may carry one
            // extra row built from the current visit record.
            get { return _treatmentRecordList; }
            set { SetProperty(ref _treatmentRecordList, value); }
        }
        /// <summary>
        /// Each run of Collect overwrites the category totals from here on, so values set from
        /// elsewhere last only until the next recalculation.
        /// </summary>
        public double OtherItemAmount
        {
            get { return _otherItemAmount; }
            set { SetProperty(ref _otherItemAmount, value); }
        }
        public double OtherAfterAmount
        {
            get { return _otherAfterAmount; }
            set { SetProperty(ref _otherAfterAmount, value); }
        }
        public double NutrientItemAmount
        {
            get { return _nutrientItemAmount; }
            set { SetProperty(ref _nutrientItemAmount, value); }
        }
        public double NutrientAfterAmount
        {
            get { return _nutrientAfterAmount; }
            set { SetProperty(ref _nutrientAfterAmount, value); }
        }

        public double FujAmount
        {
            get { return _fujAmount; }
            set { SetProperty(ref _fujAmount, value); }
        }
        public double FujAfterAmount
        {
            get { return _fujAfterAmount; }
            set { SetProperty(ref _fujAfterAmount, value); }
        }
        public double TreAmount
        {
            get { return _treAmount; }
            set { SetProperty(ref _treAmount, value); }
        }
        public double TreAfterAmount
        {
            get { return _treAfterAmount; }
            set { SetProperty(ref _treAfterAmount, value); }
        }
        public double PhyAmount
        {
            get { return _phyAmount; }
            set { SetProperty(ref _phyAmount, value); }
        }
        public double PhyAfterAmount
        {
            get { return _phyAfterAmount; }
            set { SetProperty(ref _phyAfterAmount, value); }
        }
        public double CkAmount
        {
            get { return _ckAmount; }
            set { SetProperty(ref _ckAmount, value); }
        }
        public double CkAfterAmount
        {
            get { return _ckAfterAmount; }
            set { SetProperty(ref _ckAfterAmount, value); }
        }
        public double HerAmount
        {
            get { return _herAmount; }
            set { SetProperty(ref _herAmount, value); }
        }
        public double HerAfterAmount
        {
            get { return _herAfterAmount; }
            set { SetProperty(ref _herAfterAmount, value); }
        }
        public double WesternAmount
        {
            get { return _westernAmount; }
            set { SetProperty(ref _westernAmount, value); }
        }

        public double TxtHeight
        {
            get
            {
                return _txtHeight;
            }

            set
            {
                SetProperty(ref _txtHeight, value);
            }
        }

        public double TxtWeight
        {
            get
            {
                return _txtWeight;
            }
            set
            {
                SetProperty(ref _txtWeight, value);
            }
        }

        public double WesternAfterAmount
        {
            get { return _westernAfterAmount; }
            set { SetProperty(ref _westernAfterAmount, value); }
        }
        /// <summary>
        /// 医生医嘱级别
        /// </summary>
        public int DocLevel
        {
            // Set by GetDocLevel: 1 to 4 for the first matching specialist role, 0 otherwise.
            get { return _docLevel; }
            set { SetProperty(ref _docLevel, value); }
        }
        /// <summary>
        /// 病史文本
        /// </summary>
        public string PathographyText
        {
            get { return _pathographyText; }
            set
            {
                SetProperty(ref _pathographyText, value);
                // Setting the text appends it to CurrentAdEmr.PresentHistory, after which
                // SelectPathographyText sets this property back to empty. That nested set calls
                // SelectPathographyText again, and the call returns at once on blank text.
                SelectPathographyText();
            }
        }

        /// <summary>
        /// 治疗意见文本
        /// </summary>
        public string TreatmentAdviseText
        {
            get { return _treatmentAdviseText; }
            set
            {
                SetProperty(ref _treatmentAdviseText, value);
                // Same append-then-clear pattern, applied to CurrentPatient.TreatmentAdvise.
                SelectTreatmentAdviseText();
            }
        }

        /// <summary>
        /// 临床文本
        /// </summary>
        public string MainInformText
        {
            get { return _mainInformText; }
            set
            {
                SetProperty(ref _mainInformText, value);
                // Same append-then-clear pattern, applied to CurrentAdEmr.Complaint.
                SelectMainInformText();
            }
        }
        #endregion
        /// <summary>
        /// Bound radio choice. GetWine reads it when SetPatientAdemr builds the record.
        /// </summary>
        public bool Often
        {
            get { return _often; }
            set { SetProperty(ref _often, value); }
        }
        public bool Onally
        {
            get
            {
                return _onally;
            }
            set
            {
                SetProperty(ref _onally, value);
            }
        }

        /// <summary>
        /// 当前就诊生命体征信息
        /// </summary>
        public OuVitalSigns VitalSignsRecord
        {
            get { return _vitalSignsRecord; }
            set
            {
                SetProperty(ref _vitalSignsRecord, value);
            }
        }

        /// <summary>
        /// 生命体征列表
        /// </summary>
        public List<OuVitalSigns> VitalSignsRecords
        {
            get { return _vitalSignsRecords; }
            set { SetProperty(ref _vitalSignsRecords, value); }
        }
        #region 界面被动绑定属性
        /// <summary>
        /// 界面保存键
        /// </summary>
        public bool Never
        {
            get { return _never; }
            set { SetProperty(ref _never, value); }
        }
        /// <summary>
        /// 体检子宫 不显示不修改
        /// </summary>
        public string TxtUterus
        {
            get { return _txtUterus; }
            set
            {
                SetProperty(ref _txtUterus, value);
                // The rewrite is skipped when Uterus is blank or is exactly "正常大小" as a whole
                // string. In those cases SetPatientAdemr still rebuilds the full string when the
                // record is saved.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus) && CurrentAdEmr.Uterus != "正常大小")
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    // Example: Uterus "前位;正常大小;活动:可,质地:中等;骶韧带触痛结节及缩短:未及;" and a new value "偏大"
                    // differ at segment 2, so all four segments are rewritten from the current
                    // properties with a trailing ';'. An equal value leaves the string alone.
                    if (uterus.Count() < 2 || _txtUterus != uterus[1])
                    {
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }
            }
        }

        /// <summary>
        /// 体检子宫 仅共研项目使用 宫颈
        /// </summary>
        public string StrCervical1
        {
            get { return _strCervical1; }
            set
            {
                SetProperty(ref _strCervical1, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    // Rewrites Cervical from the first two properties as "first;second" with no
                    // trailing separator, so the written string holds only two segments. Setting
                    // the value already in segment 1 leaves the string untouched.
                    if (_strCervical1 != cervical[0] || cervical.Count() < 1)
                    {
                        CurrentAdEmr.Cervical = string.Format("{0};{1}", _strCervical1, _strCervical2);
                    }
                }
            }
        }//光 
        /// <summary>
        /// 体检子宫 仅共研项目使用 宫颈
        /// </summary>
        public string StrCervical2
        {
            get { return _strCervical2; }
            set
            {
                SetProperty(ref _strCervical2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    // When segment 2 differs or is absent, writes "first;second;" with a trailing
                    // ';'. That string splits into three entries, the third of them empty.
                    if (cervical.Count() < 2 || _strCervical2 != cervical[1])
                    {
                        CurrentAdEmr.Cervical = string.Format("{0};{1};", _strCervical1, _strCervical2);
                    }
                }
            }
        }//举痛(-)
        /// <summary>
        /// 体检子宫 仅共研项目使用 宫颈
        /// </summary>
        public string StrCervical3
        {
            get { return _strCervical3; }
            set
            {
                SetProperty(ref _strCervical3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    if (cervical.Count() < 3 || _strCervical3 != cervical[2])
                    {
                        // Writes all three segments with no trailing ';', the same shape that
                        // SetPatientAdemr produces.
                        CurrentAdEmr.Cervical = string.Format("{0};{1};{2}", _strCervical1, _strCervical2, _strCervical3);
                    }
                }
            }
        }
        /// <summary>
        /// 体检子宫 仅共研项目使用
        /// </summary>
        public string StrUterus1
        {
            get { return _strUterus1; }
            set
            {
                SetProperty(ref _strUterus1, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    // A different segment 1 rewrites the whole four-part string from the current
                    // properties, trailing ';' included.
                    if (_strUterus1 != uterus[0] || uterus.Count() < 1)
                    {
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }
            }
        }//前位        
        /// <summary>
        /// 体检子宫 仅共研项目使用
        /// </summary>
        public string StrUterus2
        {
            get { return _strUterus2; }
            set
            {
                SetProperty(ref _strUterus2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    if (_strUterus2 != uterus[2] || uterus.Count() < 3)
                    {
                        // A different segment 3 rewrites the four parts joined by ';'; in this
                        // setter there is no trailing separator.
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3}", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }
            }
        }//活动:可,质地:中等
        /// <summary>
        /// 体检子宫 仅共研项目使用
        /// </summary>
        public string StrUterus3
        {
            get { return _strUterus3; }
            set
            {
                SetProperty(ref _strUterus3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    if (_strUterus3 != uterus[3] || uterus.Count() < 4)
                    {
                        // A different segment 4 rewrites the four parts with a trailing ';'.
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }
            }
        }//骶韧带触痛结节及缩短:未及
        /// <summary>
        /// 临床信息
        /// </summary>
        public string ClinicMainInformText
        {
            get { return _clinicMainInformText; }
            set
            {
                SetProperty(ref _clinicMainInformText, value);
                // Appends the text to MedicalRecord.MainInform on its own line, then
                // SelectClinicMainInformText clears this property; the nested clear returns early
                // on blank text.
                SelectClinicMainInformText();
            }
        }
        /// <summary>
        /// 临床病史
        /// </summary>
        public string ClinicPathographyText
        {
            get { return _clinicPathographyText; }
            set
            {
                SetProperty(ref _clinicPathographyText, value);
                // Same pattern, adding a new line to MedicalRecord.Pathography.
                SelectClinicPathographyText();
            }
        }
        /// <summary>
        /// 临床体检
        /// </summary>
        public string ClinicPhysicalExamText
        {
            get { return _clinicPhysicalExamText; }
            set
            {
                SetProperty(ref _clinicPhysicalExamText, value);
                // Same pattern, adding a new line to MedicalRecord.PhysicalExam.
                SelectClinicPhysicalExamText();
            }
        }
        /// <summary>
        /// 生命体征加载中标志
        /// </summary>
        public bool IsVSRecordsLoading
        {
            get { return _isVSRecordsLoading; }
            set { SetProperty(ref _isVSRecordsLoading, value); }
        }
        /// <summary>
        /// 病史列表
        /// </summary>
        public ObservableCollection<MedicalHistory> MedicalHistoryList
        {
            // GetMedicalHistory reloads it for the person (PatId), ordered by MedicalTime.
            get { return _medicalHistoryList; }
            set { SetProperty(ref _medicalHistoryList, value); }
        }
        /// <summary>
        /// 当前就诊病历信息
        /// </summary>
        public AdEmrVisits CurrentAdEmrvisits
        {
            // GetUserRole loads it for the current visit, or creates a new empty record when none
            // exists. BtnSaveVExecute adds or updates it.
            get { return _currentAdEmrvisits; }
            set { SetProperty(ref _currentAdEmrvisits, value); }
        }
        /// <summary>
        /// 添加批注选项
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AddMemoList
        {
            get
            {
                return _addMemoList;
            }

            set
            {
                SetProperty(ref _addMemoList, value);
            }
        }
        #endregion
        #endregion

        #region 命令实现
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // The base commands are created first. The ones below bind view events to this class's
            // handlers, several of them through lambdas that drop the command parameter.
            base.InitCommand();
            BtnDeleteBsItemClickCommand = new ViewModelCommand(ButtonDeleteClickExecute);
            DrgCellEditEndingCommand = new ViewModelCommand(DataGridCellEditEndingExecute);
            OpenPatientInfoCommand = new ViewModelCommand(o =>
            {
                OpenPatientInfoExecute();
            });
            BtnOpenNewBookingCommand = new ViewModelCommand(OpenNewBookingExecute);
            // Changing a herbal recipe's count needs only a recalculation of totals, because
            // Collect multiplies the herbal sums by HowMany.
            TxtHowManyChangedCommand = new ViewModelCommand(parameter =>
            {
                HowManyChanged();
            });
            BtnAddMedicalHistoryCommand = new ViewModelCommand(AddMedicalHistoryExecute);
            CmbSelectionTypeChangedCommand = new ViewModelCommand(CmbSelectionChangedExecute);
            BtnSaveVCommand = new ViewModelCommand(BtnSaveVExecute);
            BtnShowInspectionCheckDetailCommand = new ViewModelCommand(BtnShowDetailExecute);
            DrgDoubleClickBsItemCommand = new ViewModelCommand(DataGridDoubleClickExecute);
            // Changing the exam location regenerates the report at once for the current patient.
            BcbcTjLocationSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                ReportViewershow();
            });
            ButtonShowDetailCommand = new ViewModelCommand(parameter =>
            {
                ButtonShowDetailExecute(parameter);
            });
            #region 就诊建议表
            // Bound to the suggestion grid's selection; only TjSuggestion parameters change the
            // selected item.
            TjSuggestionSelectedCellsChangedCommand = new ViewModelCommand(parameter =>
            {
                TjSuggestionSelectedCellsChangedExecute(parameter);
            });
            TextBoxSearchNameTextChangedCommand = new ViewModelCommand(parameter =>
            {
                TextBoxSearchNameTextChangedExecute(parameter);
            });
            // ItemSourceFilterCommand changes the candidate set by active state, while
            // FilterCommand and the text-changed command search inside whatever set is current.
            ItemSourceFilterCommand = new ViewModelCommand(parameter =>
            {
                ItemSourceFilterExecute();
            });
            FilterCommand = new ViewModelCommand(parameter =>
            {
                FilterExecute();
            });
            #endregion
        }
        public ICommand FilterCommand
        {
            get;
            private set;
        }
        public ICommand ItemSourceFilterCommand
        {
            get;
            private set;
        }
        public ICommand TextBoxSearchNameTextChangedCommand
        {
            get;
            private set;
        }
        public ICommand TjSuggestionSelectedCellsChangedCommand
        {
            get;
            private set;
        }

        public ICommand ButtonShowDetailCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 体检检查详情
        /// </summary>
        public ICommand BtnShowInspectionCheckDetailCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 分组选择变化
        /// </summary>
        public ICommand CmbSelectionTypeChangedCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 体检详情
        /// </summary>
        public ICommand DrgDoubleClickBsItemCommand
        {
            get;
            private set;
        }
        public ICommand BtnDeleteBsItemClickCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Receives the list of edited cells from the prescription grid;
        /// DataGridCellEditEndingExecute routes each row to its collection.
        /// </summary>
        public ICommand DrgCellEditEndingCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 打开病人资料
        /// </summary>
        public ICommand OpenPatientInfoCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 打开预约界面
        /// </summary>
        public ICommand BtnOpenNewBookingCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 输入行数发生变化
        /// </summary>
        public ICommand TxtHowManyChangedCommand
        {
            get;
            private set;
        }
        public ICommand TabItemClosingDeleteHerbRecipeCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 增加病史
        /// </summary>
        public ICommand BtnAddMedicalHistoryCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// 保存当前生命体征
        /// </summary>
        public ICommand BtnSaveVCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Runs ReportViewershow when the exam location selection changes.
        /// </summary>
        public ICommand BcbcTjLocationSelectionChangedCommand
        {
            get;
            private set;
        }
        #endregion

        #region 方法
        #region 重写方法
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            // Active exam item classes, read through the local cache.
            BsTjItemClassList = UtilsLocCache.GetCache<BsTjItemClass>(p => p.IsActive, true);
            // Adds a blank class with ID 0 so the combo box can show no selection.
            // CmbSelectionChangedExecute checks for ID > 0 before filtering.
            BsTjItemClassList.Add(new BsTjItemClass() { ID = 0, Name = string.Empty });
            #region 就诊建议表
            // The base TjSuggestionList and _allTjSuggestionList receive the same list of
            // suggestions matching the "IsActive" condition.
            TjSuggestionList = _allTjSuggestionList = DBClientService.GetList<TjSuggestion>("IsActive");
            // Chained assignment: CopyTjSuggestionList and LstTmpTjSuggestion point at one list
            // object from GetAllList until ItemSourceFilterExecute gives CopyTjSuggestionList a
            // new filtered list.
            CopyTjSuggestionList = LstTmpTjSuggestion = DBClientService.GetAllList<TjSuggestion>();
            // Shows the full list at the start; the setter also selects its first suggestion.
            TjSuggestionDiacrisisList = CopyTjSuggestionList;
            #endregion
        }
        /// <summary>
        /// 数据初始化完成后
        /// </summary>
        protected override void InitDataed()
        {
            base.InitDataed();
            // Snapshots the patient, the record and the vital-sign visit after loading and clears
            // the western change flag, so IsAllInfoChange starts from the loaded state.
            DeepCloneNewInfoToOldInfo();
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
            // Loads the segments into backing fields rather than properties, so the rewriting
            // setters don't run while the screen is being set up.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                string[] cervical = CurrentAdEmr.Cervical.Split(';');
                _strCervical1 = cervical[0];
                if (cervical.Count() > 1)
                {
                    _strCervical2 = cervical[1];
                }
            }
            // A string written by SetPatientAdemr, such as "a;b;c;d;", splits into five entries
            // with the last one empty, so indexes 0 to 3 hold the four parts.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                string[] uterus = CurrentAdEmr.Uterus.Split(';');
                _strUterus1 = uterus[0];
                _txtUterus = uterus[1];
                _strUterus2 = uterus[2];
                _strUterus3 = uterus[3];
            }
            //子宫不修改的情况下系统自带赋值
            if (string.IsNullOrEmpty(CurrentAdEmr.Uterus))
            {
                // With nothing stored, the defaults are written in full, for example
                // "前位;正常大小;活动:可,质地:中等;骶韧带触痛结节及缩短:未及;". The StrUterus2 and StrUterus3 getters have
                // no side effects, so reading them here gives the same values as the fields.
                CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", _strUterus1, _txtUterus, StrUterus2, StrUterus3);
            }
            if (string.IsNullOrEmpty(CurrentAdEmr.Cervical))
            {
                // The default cervical string is "光;举痛(-);". SetPatientAdEmrInfo later turns its
                // empty third entry into "/".
                CurrentAdEmr.Cervical = string.Format("{0};{1};", _strCervical1, _strCervical2);
            }
        }
        /// <summary>
        /// Loaded事件执行方法
        /// </summary>
        protected override void LoadedExecute(object parameter)
        {
            base.LoadedExecute(parameter);
            // Without a patient, neither the role nor the grid's read-only state is worked out, so
            // Index and DgInvoiceDtlIsReadOnly keep their earlier values.
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, true, "请选择客人！"))
            {
                return;
            }
            // GetUserRole also loads CurrentAdEmrvisits for the visit before it decides the role.
            GetUserRole();
            GetDgInvoiceDtlIsReadOnly();
        }

        private void GetHistory()
        {
            // Refreshes the baseline that IsAllInfoChange compares CurrentAdEmr against. It runs
            // after every tab change, so edits made before a tab switch no longer count as record
            // changes.
            _oldAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
        }

        /// <summary>
        /// 就诊建议表查询方法
        /// </summary>
        private void FilterExecute()
        {
            // Name and DiseaseCode are matched case-sensitively. PyCode is matched without regard
            // to case, because both sides are upper-cased. Example: the search "gm" matches a
            // PyCode of "GMXY" but matches nothing through a Name that only contains "GM".
            string search = TextSearch.ToString().Trim();
            if (search != string.Empty)
            {
                List<TjSuggestion> templist1 = CopyTjSuggestionList.Where(t => t.Name.Contains(search) || t.DiseaseCode.Contains(search)).ToList();
                List<TjSuggestion> templist2 = CopyTjSuggestionList.Where(t => t.PyCode.ToUpper().Contains(search.ToUpper())).ToList();
                // Union keeps the name and code matches first, then adds any pinyin-code matches
                // not already present.
                templist1 = templist1.Union(templist2).Distinct().ToList();
                TjSuggestionDiacrisisList = templist1;
            }
            else
            {
                // A blank search restores the whole current set.
                TjSuggestionDiacrisisList = CopyTjSuggestionList;
            }
        }
        /// <summary>
        /// 就诊状态分拣方法
        /// </summary>
        private void ItemSourceFilterExecute()
        {
            // Both properties get the same new list, filtered from the full set by active state;
            // the visible list's setter then selects its first entry.
            TjSuggestionDiacrisisList = CopyTjSuggestionList = LstTmpTjSuggestion.Where(t => t.IsActive == IsActive).ToList();
            // Clearing TextSearch through its property does not run a search by itself; the next
            // search starts from the filtered set.
            TextSearch = string.Empty;
        }
        /// <summary>
        /// 就诊姓名
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBoxSearchNameTextChangedExecute(object parameter)
        {
            string search = TextSearch.ToString().Trim();
            if (TextSearch != null || search != string.Empty)
            {
                // Because && binds tighter than ||, the IsActive test narrows only the
                // disease-code matches, and name or pinyin matches are taken whatever their state.
                // An empty search matches every entry, because Contains of an empty string is
                // true.
                List<TjSuggestion> templist1 = CopyTjSuggestionList.Where(t => t.Name.Contains(search) || t.DiseaseCode.Contains(search) && t.IsActive == IsActive).ToList();
                List<TjSuggestion> templist2 = CopyTjSuggestionList.Where(t => t.PyCode.ToUpper().Contains(search.ToUpper())).ToList();
                templist1 = templist1.Union(templist2).Distinct().ToList();
                TjSuggestionDiacrisisList = templist1;
            }
            else
            {
                TjSuggestionDiacrisisList = CopyTjSuggestionList;
            }
        }
        /// <summary>
        /// 选中的方法
        /// </summary>
        /// <param name="parameter"></param>
        private void TjSuggestionSelectedCellsChangedExecute(object parameter)
        {
            // Null or any other type, such as a cleared selection, leaves the current suggestion
            // in place.
            if (parameter != null && parameter is TjSuggestion)
            {
                TjSuggestion = parameter as TjSuggestion;
            }
        }
        /// <summary>
        /// 加载病人治疗信息
        /// </summary>
        protected override void LoadPatientTreatment()
        {
            // Checked before the base load, so nothing is fetched without a selected patient.
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, true, "请选择客人！"))
            {
                return;
            }
            base.LoadPatientTreatment();
            // In these queries CurrentPatient.ID is the visit key (MzRegId), while PatId
            // identifies the person.
            VitalSignsRecord = DBClientService.Get<OuVitalSigns>("MzRegId = @0", CurrentPatient.ID);
            OuMedicalRecord medicalRecord = new OuMedicalRecord();
            List<DiagnosisTempate> diagnosisList = new List<DiagnosisTempate>();
            // An existing record brings its stored diagnoses. Otherwise a new record starts with
            // the onset date set to the registration time and is linked to this visit.
            OuMedicalRecord tmMedicalRecord = DBClientService.Get<OuMedicalRecord>("MzRegId = @0", CurrentPatient.ID);
            if (tmMedicalRecord != null)
            {
                medicalRecord = tmMedicalRecord;
                diagnosisList = AlneDor.Config.Service.OuPatient.GetDiagnosisList(tmMedicalRecord.ID);
            }
            else
            {
                medicalRecord.OnsetDate = CurrentPatient.RegTime;
                medicalRecord.MzRegId = CurrentPatient.ID;
            }
            MedicalRecord = medicalRecord;
            // The diagnoses are wrapped in a new observable collection, which is empty when no
            // record exists.
            DiagnosisList = diagnosisList.ToObservableCollection();
        }

        /// <summary>
        /// 获取治疗计划信息
        /// </summary>
        protected override void GetTreatmentPlanInfo()
        {
            base.GetTreatmentPlanInfo();
            // Runs after the base fill and adds to the plan state the exam summaries, the
            // uncharged exam item records (IsCharge false), the execution rows and the visit's
            // lock record.
            _treatmentPlanInfo.TjSummaryList = DBClientService.GetList<TjSummary>("MzRegId = @0", CurrentPatient.ID);
            _treatmentPlanInfo.TjRecordList = DBClientService.GetList<TjItemRecord>("MzRegId = @0", CurrentPatient.ID).FindAll(
                t => t.IsCharge == false);
            _ouExecuteList = DBClientService.GetList<OuExecute>("MzRegId = @0", CurrentPatient.ID);
            _currentLock = DBClientService.Get<BsLock>("ouhosinfoid=@0", CurrentPatient.ID);
        }

        /// <summary>
        /// 添加处方明细
        /// </summary>
        /// <param name="recipeDtlList">处方列表</param>
        /// <param name="bsItem">要添加的项目</param>
        /// <param name="recipeType">处方类型</param>
        /// <param name="recipeNum">处方号</param>
        /// <param name="groupNum">组号</param>
        /// <param name="isPackage">isPackage</param>
        /// <returns>只在添加时返回添加结果（是否添加成功）</returns>
        protected override bool AddRecipeDtl(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, string recipeNum = "", int groupNum = 0, bool isPackage = false)
        {
            //给原有的处方明细加数量
            if (recipeDtlList != null || recipeDtlList.Any())
            {
                // Merge pass: a new row is created only when no existing modifiable row with the
                // same item and price can take the extra unit.
                for (int i = 0; i < recipeDtlList.Count; i++)
                {
                    if (recipeDtlList[i].ItemID == bsItem.ID)
                    {
                        // CheckCanAddItem can veto the whole add; a false result returns without
                        // adding a row.
                        if (!CheckCanAddItem(recipeDtlList, bsItem, recipeType, i))
                        {
                            return false;
                        }
                        // A locked row, or one whose price differs from the catalogue price, is
                        // passed over. If no other row matches, the loop ends and the item is added
                        // below as a new row instead of raising the count.
                        if (!recipeDtlList[i].CanModify || recipeDtlList[i].PriceDiag != bsItem.PriceDiag)
                        {
                            continue;
                        }
                        OuRecipeDtl recipeModify = recipeDtlList[i];
                        // Adds one unit and recomputes the money fields. Example: 2 units at 30
                        // with DiscDiag 100 become 3 units with AmountPay 90, AmountDiscount 0 and
                        // Amount 90.
                        recipeModify.Totality++;
                        recipeModify.AmountPay = recipeModify.Totality * bsItem.PriceDiag * (recipeModify.DiscDiag / 100);
                        recipeModify.AmountDiscount = recipeModify.Totality * bsItem.PriceDiag * (1 - (recipeModify.DiscDiag / 100));
                        recipeModify.Amount = recipeModify.Totality * recipeModify.PriceDiag;
                        recipeModify.LsRepType = (int)recipeType;
                        // Removing the same object and inserting it again at index i keeps the row
                        // order, and makes an observable collection raise change events so the
                        // grid row refreshes.
                        recipeDtlList.Remove(recipeDtlList[i]);
                        recipeDtlList.Insert(i, recipeModify);
                        AddRecipeDtlToTreatmentPlan(recipeModify, recipeType, true);
                        return true;
                    }
                }

                //解决同门诊该组项目，假加原有医嘱组号即成该医嘱项目组号并没有获取原来医嘱中该组处方明细项目片中又重新开了一组
                if (recipeType == EnumRecipeType.OtherVoucher)
                {
                    // In west-herb recipes AddBsItem passes the highest group number. If that
                    // group already has a row, the new item gets the next number and starts its
                    // own group. Example: with rows in groups 1 and 2 and groupNum 2, the new row
                    // gets group 3.
                    OuRecipeDtl temRecipeDtl = recipeDtlList.FirstOrDefault(t => t.GroupNum == groupNum);
                    if (temRecipeDtl != null && temRecipeDtl.GroupNum > 0)
                    {
                        groupNum++; //新增一组
                    }
                }
            }
            // Quantity already held by rows of this item that were passed over above, because they
            // are locked or at another price; it is passed on to SetOuRecipeDtl.
            double oldCount = recipeDtlList.Where(t => t.ItemID == bsItem.ID).Sum(t => t.Totality);

            OuRecipeDtl newRecipeDtl = SetOuRecipeDtl(bsItem, groupNum, recipeType, oldCount, recipeNum);
            // New rows are stamped with the current user as doctor and with the current time.
            newRecipeDtl.DoctorID = UserProfiles.UserID;
            newRecipeDtl.DoctorName = UserProfiles.UserName;
            newRecipeDtl.InputTime = DateTime.Now;
            recipeDtlList.Add(newRecipeDtl);
            AddRecipeDtlToTreatmentPlan(newRecipeDtl, recipeType, true);
            return true;
        }

        /// <summary>
        /// 设置处方Model
        /// </summary>
        /// <param name="bsItem">bsItem</param>
        /// <param name="groupNum">groupNum</param>
        /// <param name="recipeType">recipeType</param>
        /// <param name="oldCount">oldCount</param>
        /// <param name="recipeNum">recipeNum</param>
        /// <param name="Totality">WestHerbView传递的数值</param>
        /// <param name="isUsageItem">isUsageItem</param>
        /// <param name="isPackage">isPackage</param>
        /// <returns>OuRecipeDtl</returns>
        protected override OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, EnumRecipeType recipeType = EnumRecipeType.OtherVoucher, double oldCount = 0, string recipeNum = "", double Totality = 0, bool isUsageItem = false, bool isPackage = false)
        {
            // Builds a full-price row (DiscDiag 100) from the catalogue item. A Dosage of 0
            // becomes 1, and OldPriceDiag records the catalogue price.
            OuRecipeDtl recipeDtl = new OuRecipeDtl()
            {
                ItemName = bsItem.Name,
                ItemID = bsItem.ID,
                PriceDiag = bsItem.PriceDiag,
                DiscDiag = 100,
                UnitDiag = bsItem.UnitDiag,
                UnitDiagId = bsItem.UnitDiagId,
                UnitTakeId = bsItem.UnitTakeId,
                UnitTakeName = bsItem.UnitTakeName,
                Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage,
                Days = bsItem.Days,
                UsageId = bsItem.UsageId,
                FrequencyId = bsItem.FrequencyId,
                Spec = bsItem.Spec,
                GroupNum = groupNum,
                IsDisposal = bsItem.IsDiscounts,
                OldPriceDiag = bsItem.PriceDiag,
                SamlingType = bsItem.SamlingType,
                IsModify = true,
                Memo = bsItem.Memo,
                TjLocationName = bsItem.TjLocationName,
                TjLocationID = bsItem.TjLocationID,
                Duration = bsItem.Duration,
                LsRepType = (int)recipeType,
                FeeMzId = bsItem.FeeMzId,
                RecipeNum = recipeNum,
                DrugFormId = bsItem.DrugFormId,
                IsUsageItem = isUsageItem
            };
            // A positive Totality argument overrides the catalogue's default quantity; 0 or less
            // falls back to bsItem.Totality.
            if (Totality > 0)
            {
                recipeDtl.Totality = Totality;
            }
            else
            {
                recipeDtl.Totality = bsItem.Totality;
            }
            // Only inspection rows carry the item code.
            if (recipeType == EnumRecipeType.InspectionVoucher)
            {
                recipeDtl.Code = bsItem.Code;
            }
            // Amount is quantity times unit price; for example, 3 units at 25 give 75.
            recipeDtl.Amount = recipeDtl.Totality * recipeDtl.PriceDiag;
            return recipeDtl;
        }

        /// <summary>
        /// 添加一列中医项目
        /// </summary>
        /// <param name="bsItem">项目</param>
        /// <param name="isPackage">组套标志</param>
        protected override void AddBsItem(BsItem bsItem, bool isPackage = false)
        {
            //1.诊疗项目
            if (ItemsGenre == 1)
            {
                // ItemsGenre picks the target list: 1 TreatmentDtl, 2 PhysiotherapyDtl, 3
                // CheckDtl, 4 the selected herbal recipe, 5 the selected western recipe, 7
                // OtherItemDtl, 8 the selected nutrient recipe. Any other value adds nothing. For
                // 4 and 8 a negative or out-of-range index adds nothing, and for 5 a negative
                // index or an empty list does the same.
                AddRecipeDtl(TreatmentDtl, bsItem, EnumRecipeType.OrdinaryClinicRecipe);
            }//2.针灸项目
            else if (ItemsGenre == 2)
            {
                AddRecipeDtl(PhysiotherapyDtl, bsItem, EnumRecipeType.AcupunctureRecipe);
            }//3.检查项目加体检信息
            else if (ItemsGenre == 3)
            {
                // Exam records are added only when AddRecipeDtl reports success, whether it
                // created a new row or raised an existing count.
                if (AddRecipeDtl(CheckDtl, bsItem, EnumRecipeType.InspectionVoucher))
                {
                    AddTjItem(bsItem);
                }
            }//4.中草药处方加药房信息
            else if (ItemsGenre == 4 && HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
            {
                // Herbal rows carry the selected recipe's RecipeNum, which ties them to that
                // recipe.
                ChineseHerb chineseHerb = ChineseHerbList[HerbIndex];
                AddRecipeDtl(chineseHerb.ChineseHerbDtl, bsItem, EnumRecipeType.HerbalVoucher, chineseHerb.HerbOuRecipe.RecipeNum);

                // Stock lookup after the add; ItemsGenre is passed as the recipe-type value that
                // HuStores matches against.
                HuStores(bsItem.ID, ItemsGenre);
            }//5.西药处方加药房信息
            else if (ItemsGenre == 5 && WesternHerbIndex >= 0 && WesternHerbList.Any())
            {
                WestHerb westHerb = WesternHerbList[WesternHerbIndex];
                // An empty western recipe starts at group 1. Otherwise the highest group is
                // passed, and AddRecipeDtl decides whether to open a new group.
                int maxGroupNum = westHerb.WestHerbDtl.Count == 0 ? 1 : westHerb.WestHerbDtl.Max(t => t.GroupNum);
                AddRecipeDtl(westHerb.WestHerbDtl, bsItem, EnumRecipeType.OtherVoucher, westHerb.HerbOuRecipe.RecipeNum, maxGroupNum);
                // Runs after the add, so the usage-item correction sees the new row.
                CheckAndCorrectUsageItem(WesternHerbIndex);
                HuStores(bsItem.ID, ItemsGenre);
            }
            else if (ItemsGenre == 7)
            {
                AddRecipeDtl(OtherItemDtl, bsItem, EnumRecipeType.InfusionTreatment);
            }
            else if (ItemsGenre == 8 && NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
            {
                WestHerb westHerb = NutrientHerbList[NutrientIndex];
                // Same starting group number as the western branch, written with Any instead of
                // Count.
                int maxGroupNum = westHerb.WestHerbDtl.Any() ? westHerb.WestHerbDtl.Max(t => t.GroupNum) : 1;
                AddRecipeDtl(westHerb.WestHerbDtl, bsItem, EnumRecipeType.PsychologicalTreatment, westHerb.HerbOuRecipe.RecipeNum, maxGroupNum);

            }
        }

        /// <summary>
        /// 合计数据
        /// </summary>
        protected override void Collect()
        {
            // Each category total is the sum over its rows; Amount is the figure before discount
            // and AmountPay the figure after.
            FujAmount = FujiaTreatmentDtl.Sum(t => t.Amount);
            FujAfterAmount = FujiaTreatmentDtl.Sum(t => t.AmountPay);
            TreAmount = TreatmentDtl.Sum(t => t.Amount);
            TreAfterAmount = TreatmentDtl.Sum(t => t.AmountPay);
            PhyAmount = PhysiotherapyDtl.Sum(t => t.Amount);
            PhyAfterAmount = PhysiotherapyDtl.Sum(t => t.AmountPay);
            CkAmount = CheckDtl.Sum(t => t.Amount);
            CkAfterAmount = CheckDtl.Sum(t => t.AmountPay);
            OtherItemAmount = OtherItemDtl.Sum(t => t.Amount);
            OtherAfterAmount = OtherItemDtl.Sum(t => t.AmountPay);
            double herAmount = 0; //中药总金额
            double herAfterAmount = 0; //中药优惠后总金额
            double westernAmount = 0; //西药总金额
            double westernAfterAmount = 0; //西药优惠后总金额
            double nutrientAmount = 0;
            double nutrientAfterAmount = 0;
            // Herbal sums are scaled by HowMany. Example: rows of 10 and 5 with HowMany 3 add 45
            // to herAmount.
            foreach (ChineseHerb item in ChineseHerbList)
            {
                herAmount = herAmount + item.ChineseHerbDtl.Sum(t => t.Amount) * item.HerbOuRecipe.HowMany;
                herAfterAmount = herAfterAmount + item.ChineseHerbDtl.Sum(t => t.AmountPay) * item.HerbOuRecipe.HowMany;
            }
            // Western and nutrient recipes are summed as they stand, with no count multiplier.
            foreach (WestHerb item in WesternHerbList)
            {
                westernAmount = westernAmount + item.WestHerbDtl.Sum(t => t.Amount);
                westernAfterAmount = westernAfterAmount + item.WestHerbDtl.Sum(t => t.AmountPay);
            }
            foreach (WestHerb item in NutrientHerbList)
            {
                nutrientAmount = nutrientAmount + item.WestHerbDtl.Sum(t => t.Amount);
                nutrientAfterAmount = nutrientAfterAmount + item.WestHerbDtl.Sum(t => t.AmountPay);
            }

            HerAmount = herAmount;
            HerAfterAmount = herAfterAmount;
            WesternAmount = westernAmount;
            WesternAfterAmount = westernAfterAmount;
            NutrientItemAmount = nutrientAmount;
            NutrientAfterAmount = nutrientAfterAmount;

            // Grand totals over all eight categories: BeforeAmount uses the Amount sums and
            // AfterAmount uses the AmountPay sums.
            BeforeAmount = TreAmount+PhyAmount+CkAmount+HerAmount +WesternAmount+FujAmount + OtherItemAmount+NutrientItemAmount;
            AfterAmount = TreAfterAmount + PhyAfterAmount + CkAfterAmount + HerAfterAmount + WesternAfterAmount + FujAfterAmount+ OtherAfterAmount + NutrientAfterAmount;
        }

        /// <summary>
        /// 设置病人病史 诊断描述字段
        /// </summary>
        protected override void SetPatientAdEmrInfo()
        {
            // Only non-blank values are copied to the patient, so an empty history or allergy on
            // the record doesn't erase what the patient already has.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.OtherHistory))
            {
                CurrentPatient.PersonHistory = CurrentAdEmr.OtherHistory;
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.AllErgy))
            {
                CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            }

            #region 仅共研执行项目使用
            // The values go through the properties, but each one equals the segment it came from,
            // so the setters find no difference and leave Uterus untouched.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                string[] uterus = CurrentAdEmr.Uterus.Split(';');
                // With fewer than four segments, the current segment properties stay as they are.
                if (uterus.Count() >= 4)
                {
                    StrUterus1 = uterus[0];
                    TxtUterus = uterus[1];//子宫
                    StrUterus2 = uterus[2];
                    StrUterus3 = uterus[3];
                }
            }
            else
            {
                // A blank Uterus resets the properties to their defaults. The setters skip the
                // rewrite because Uterus is blank.
                StrUterus1 = "前位";
                TxtUterus = "正常大小";
                StrUterus2 = "活动:可,质地:中等";
                StrUterus3 = "骶韧带触痛结节及缩短:未及";
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                string[] cervical = CurrentAdEmr.Cervical.Split(';');
                // Needs at least three entries, which both "a;b;" and "a;b;c" provide; a two-part
                // "a;b" leaves the properties unchanged.
                if (cervical.Count() >= 3)
                {
                    StrCervical1 = cervical[0];
                    StrCervical2 = cervical[1];//宫颈
                    // The third segment is written to the field directly, so its setter doesn't
                    // run. An empty entry, as in "光;举痛(-);", becomes "/".
                    if (string.IsNullOrEmpty(cervical[2]))
                    {
                        _strCervical3 = "/";
                    }
                    else
                    {
                        _strCervical3 = cervical[2];
                    }
                }
            }
            else
            {
                // Defaults for a blank string; StrCervical3 is again set through its field.
                StrCervical1 = "光";
                StrCervical2 = "举痛(-)";
                _strCervical3 = "/";
            }
            #endregion
        }

        /// <summary>
        /// 根据TabControl的索引 刷新数据
        /// </summary>
        /// <param name="enumConTabIndex">枚举值</param>
        protected override void ConTabIndexChanged(EnumConTabIndex enumConTabIndex)
        {
            // Sets the print-button flags for each tab and loads the tab's data; after the switch,
            // GetHistory resets the record baseline.
            switch (enumConTabIndex)
            {
                case EnumConTabIndex.MedicalHistory:
                    IsPrintEmr = false;
                    IsPrintEmr1 = true;
                    break;
                case EnumConTabIndex.Clinic:
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    IsPritnShow = true;                   
                    break;
                case EnumConTabIndex.History:
                    //历次查看
                    TreatmentRecordList = DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0", CurrentPatient.ID).OrderBy(t => t.DocLevType).ToList();
                    // When the user has a doctor id, or has user id 9, a row built from the
                    // current record with DocLevType 5 is appended after sorting, so it shows
                    // last.
                    if (UserProfiles.DoctorID != 0 || UserProfiles.UserID == 9)
                    {
                        OuTreatmentRecord itemTreatmentRecord = new OuTreatmentRecord();
                        itemTreatmentRecord.MzRegId = CurrentAdEmr.MzRegId;
                        itemTreatmentRecord.PatID = CurrentAdEmr.PatID;
                        itemTreatmentRecord.LocationId = CurrentAdEmr.LocationId;
                        itemTreatmentRecord.OperId = CurrentAdEmr.OperId;
                        itemTreatmentRecord.OperTime = CurrentAdEmr.OperTime;
                        itemTreatmentRecord.DocLevType = 5;
                        itemTreatmentRecord.Diagnosis = CurrentAdEmr.Diagnosis;
                        itemTreatmentRecord.Treatment = CurrentAdEmr.Treatment;
                        if (TreatmentRecordList.Count != 0)
                        {
                            TreatmentRecordList.Add(itemTreatmentRecord);
                        }
                        else
                        {
                            TreatmentRecordList = new List<OuTreatmentRecord> { itemTreatmentRecord };
                        }
                        // Adding to the existing list raises no change event, so a deep clone is
                        // assigned to give the binding a new reference.
                        TreatmentRecordList = TreatmentRecordList.DeepClone<List<OuTreatmentRecord>>();
                    }
                    break;
                case EnumConTabIndex.MedicalHistoryRecords:
                    // Reloads the person's medical history list.
                    GetMedicalHistory();
                    break;
                default:
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    IsPritnShow = false;
                    break;
            }
            GetHistory();
        }

        /// <summary>
        /// 处方单元格编辑结束
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            #region 分字段修改处方信息
            // Ignores anything that is not a list of cell infos, and skips any row that is not a
            // prescription row.
            if (parameter == null || !(parameter is IList<DataGridCellInfo>))
            {
                return;
            }
            IList<DataGridCellInfo> cellInfoList = parameter as IList<DataGridCellInfo>;
            foreach (var cellInfo in cellInfoList)
            {
                if (!(cellInfo.Item is OuRecipeDtl))
                {
                    continue;
                }
                OuRecipeDtl recipeDtl = cellInfo.Item as OuRecipeDtl;
                // The row's LsRepType decides which collection the edit is applied to.
                if (recipeDtl.LsRepType == (int)EnumRecipeType.OrdinaryClinicRecipe)
                {
                    ModifyOuRecipeDtl(TreatmentDtl, recipeDtl, EnumRecipeType.OrdinaryClinicRecipe);
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.AcupunctureRecipe)
                {
                    ModifyOuRecipeDtl(PhysiotherapyDtl, recipeDtl, EnumRecipeType.AcupunctureRecipe);
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.InspectionVoucher)
                {
                    ModifyOuRecipeDtl(CheckDtl, recipeDtl, EnumRecipeType.InspectionVoucher);
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.InfusionTreatment)
                {
                    ModifyOuRecipeDtl(OtherItemDtl, recipeDtl, EnumRecipeType.InfusionTreatment);
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.PsychologicalTreatment)
                {
                    // Nutrient, herbal and western rows are matched against the recipe currently
                    // selected on their tab; with an invalid index the edit is not applied.
                    if (NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
                    {
                        ModifyOuRecipeDtl(NutrientHerbList[NutrientIndex].WestHerbDtl, recipeDtl, EnumRecipeType.PsychologicalTreatment);
                    }
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.HerbalVoucher)
                {
                    if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                    {
                        ModifyOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, recipeDtl, EnumRecipeType.HerbalVoucher);
                    }
                    continue;
                }
                if (recipeDtl.LsRepType == (int)EnumRecipeType.OtherVoucher)
                {
                    if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                    {
                        ModifyOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, recipeDtl, EnumRecipeType.OtherVoucher);
                    }
                    continue;
                }
            }
            #endregion
        }

        /// <summary>
        /// 处方添加功能库存查询
        /// </summary>
        /// <param name="UspHuStoresDtl"></param>
        /// <param name="LsRepType"></param>
        private void HuStores(OuRecipeDtl UspHuStoresDtl, int LsRepType, bool isTrue)
        {

            //该住院科室不消减药库库存(依据：BsHouse -->IsBan=0启用状态是否启用 IsEnable=否否，只要满足该条件则是药库)
            BsHouse okh = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive",
                UserProfiles.LocationID).FirstOrDefault();
            // Looks up the plan row for this item and type. If the user's location has no active
            // house, or there is no plan row, no stock check is made.
            OuRecipeDtl ouRecipeDtlHu = _treatmentPlanInfo.RecipeDtlList.Where(t => t.ItemID == UspHuStoresDtl.ItemID && t.LsRepType == LsRepType).FirstOrDefault();
            if (okh == null || ouRecipeDtlHu == null)
            {
                return;
            }
            // Stock is summed over every stock row of the item in that house.
            List<HuStores> list = DBClientService.GetList<HuStores>
                ("ItemId = @0 and HouseId =@1 ", UspHuStoresDtl.ItemID, okh.ID).ToList();
            _recipeTotal = ouRecipeDtlHu.Totality;
            _stockLeft = list.Sum(t => t.StockNum);

            // When the prescribed total exceeds the stock, a 10-second reminder is shown and the
            // row is removed through ButtonDeleteHuStoresExecute.
            if (_recipeTotal > _stockLeft)
            {
                FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", ouRecipeDtlHu.ItemName, _recipeTotal, _stockLeft), new TimeSpan(0, 0, 10));
                ButtonDeleteHuStoresExecute(UspHuStoresDtl);

            }

        }

        private void HuStores(int itemid, int LsRepType)
        {
            // Same lookup as the overload above, with an extra ISWZGL condition on the house. On a
            // shortage no message is shown; the calling thread pauses for half a second, and
            // _recipeTotal and _stockLeft are still updated.
            BsHouse okh = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL",
                UserProfiles.LocationID).FirstOrDefault();
            OuRecipeDtl ouRecipeDtlHu = _treatmentPlanInfo.RecipeDtlList.Where(t => t.ItemID == itemid && t.LsRepType == LsRepType).FirstOrDefault();
            if (okh == null || ouRecipeDtlHu == null)
            {
                return;
            }
            List<HuStores> list = DBClientService.GetList<HuStores>
                ("ItemId = @0 and HouseId =@1 ", itemid, okh.ID).ToList();
            _recipeTotal = ouRecipeDtlHu.Totality;
            _stockLeft = list.Sum(t => t.StockNum);

            if (_recipeTotal > _stockLeft)
            {
                Thread.Sleep(500);
            }
        }
        /// <summary>
        /// Returns the total stock of the item in the location's house. The result is 0 when no
        /// house matches, and _stockLeft is updated only when a house is found.
        /// </summary>
        private double HuStores(int itemId)
        {
            BsHouse okh = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL", UserProfiles.LocationID).FirstOrDefault();
            if (okh == null)
            {
                return 0;
            }
            List<HuStores> list = DBClientService.GetList<HuStores>
                ("ItemId = @0 and HouseId =@1 ", itemId, okh.ID).ToList();
            // No stock rows give 0.
            _stockLeft = list.Sum(t => t.StockNum);
            return _stockLeft;
        }

        /// <summary>
        /// 删除子项目ss
        /// </summary>
        ///<param name="parameter">参数列表</param> 
        private void ButtonDeleteHuStoresExecute(object parameter)
        {
            // Removes a row from the selected herbal or western recipe and marks the western data
            // as changed.
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            OuRecipeDtl recipeDtl = parameter as OuRecipeDtl;
            _westHerbIsChange = true;
            // A row with a database ID was saved before, so _isSave is cleared and IsAllInfoChange
            // can report the change.
            if (recipeDtl.ID != 0)
            {
                _isSave = false;
            }
            // Rows of other types are not removed here, but the totals are still recalculated at
            // the end.
            if (recipeDtl.LsRepType == (int)EnumRecipeType.HerbalVoucher)
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                {
                    RemoveOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, recipeDtl);
                }
            }
            else if (recipeDtl.LsRepType == (int)EnumRecipeType.OtherVoucher)
            {
                if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                {
                    RemoveOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, recipeDtl);
                    CheckAndCorrectUsageItem(WesternHerbIndex);
                    _westHerbIsChange = true;
                }
            }
            Collect();
        }

        /// <summary>
        /// 修改处方明细
        /// </summary>
        /// <param name="OuRecipeDtlList">需要修改的处方集合</param>
        /// <param name="OuRecipeDtl">需要修改的处方详细</param>
        /// <param name="recipeType">处方类型</param>
        private void ModifyOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList,
            OuRecipeDtl OuRecipeDtl, EnumRecipeType recipeType)
        {
            // Replaces the first modifiable row of the same item with the edited row, after the
            // type-specific checks. If there is no such row, nothing happens, not even a
            // recalculation.
            for (int i = 0; i < OuRecipeDtlList.Count; i++)
            {
                if (OuRecipeDtlList[i].ItemID == OuRecipeDtl.ItemID)
                {
                    if (OuRecipeDtlList[i].CanModify)
                    {
                        if (recipeType == EnumRecipeType.OtherVoucher)
                        {
                            WestHerbRecipeType(OuRecipeDtlList, OuRecipeDtl, recipeType, i);
                        }

                        // A herbal edit only warns about stock; its quantity is not changed.
                        if (recipeType == EnumRecipeType.HerbalVoucher)
                        {
                            UnderstockShow(OuRecipeDtl);
                        }
                        // Recomputes the money fields, and resets the discount and price for items
                        // that may not be discounted.
                        IsBsItemDiscDiag(OuRecipeDtl);//项目属性类似折扣优惠界限已点击不能配置折扣
                        // Editing clears the row's red marking and its memo operator.
                        if (OuRecipeDtl.IsRed)
                        {
                            OuRecipeDtl.IsRed = false;
                            OuRecipeDtl.MemoOperID = 0;
                        }
                        OuRecipeDtlList.Remove(OuRecipeDtlList[i]);
                        OuRecipeDtlList.Insert(i, OuRecipeDtl);
                        AddRecipeDtlToTreatmentPlan(OuRecipeDtl, recipeType, true);
                        // Runs the usage-item check for ChangeIndex, which WestHerbRecipeType sets
                        // to -1 when the user keeps the group and takes on the group's values.
                        CheckAndCorrectUsageItem(ChangeIndex);//自动添加液体诊疗项目
                        Collect();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 西药处方处方类型
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="recipeType"></param>
        /// <param name="i"></param>
        private void WestHerbRecipeType(ObservableCollection<OuRecipeDtl> OuRecipeDtlList,
           OuRecipeDtl OuRecipeDtl, EnumRecipeType recipeType, int i)
        {
            // When the group holds another item, its first item is the reference for shared
            // frequency, usage and days. Group 0 is treated as having no group.
            OuRecipeDtl temRecipeDtl = FirstOfGroupWithOtherItem(OuRecipeDtlList, OuRecipeDtl);
            //西药对组内不同项目的医嘱修改
            if (temRecipeDtl != null && temRecipeDtl.GroupNum > 0)
            {
                // The edited row heads its group, so its frequency, usage and days are copied to
                // every group member whose frequency differs. Members with the same frequency but
                // other usage or days are left as they are.
                if (OuRecipeDtlList.IndexOf(temRecipeDtl) == i)
                {
                    for (int j = 0; j < OuRecipeDtlList.Count; j++)
                    {
                        if (OuRecipeDtlList[j].GroupNum == OuRecipeDtl.GroupNum &&
                            OuRecipeDtlList[j].FrequencyId != OuRecipeDtl.FrequencyId)
                        {
                            OuRecipeDtl temSetTypeRecipeDtl = OuRecipeDtlList[j];
                            temSetTypeRecipeDtl.FrequencyId = OuRecipeDtl.FrequencyId;
                            temSetTypeRecipeDtl.UsageId = OuRecipeDtl.UsageId;
                            temSetTypeRecipeDtl.Days = OuRecipeDtl.Days;                            
                            OuRecipeDtlList.Remove(OuRecipeDtlList[j]);
                            OuRecipeDtlList.Insert(j, temSetTypeRecipeDtl);
                            AddRecipeDtlToTreatmentPlan(temSetTypeRecipeDtl, recipeType, true);
                        }
                    }
                }
                else
                {
                    // The edited row is a later member of the group. The first mismatch with the
                    // head is reported, checking frequency, then usage, then days.
                    if (OuRecipeDtlList.Contains(temRecipeDtl))
                    {
                        string msg = string.Empty;
                        if (OuRecipeDtl.FrequencyId != temRecipeDtl.FrequencyId)
                        {
                            msg = "频率";
                        }
                        else if (OuRecipeDtl.UsageId != temRecipeDtl.UsageId)
                        {
                            msg = "用法";
                        }
                        else if (OuRecipeDtl.Days != temRecipeDtl.Days)
                        {
                            msg = "天数";
                        }

                        if (msg != string.Empty)
                        {
                            if (FrmMessageBox.ShowDialog(string.Format("【{0}】不一致，是否修改组号？", msg), "系统提示") ==
                                true)
                            {
                                // Accepting moves the row into a new group one above the highest
                                // number in the recipe; for example, a highest group of 3 gives 4.
                                OuRecipeDtl.GroupNum = OuRecipeDtlList.Max(t => t.GroupNum) + 1;
                            }
                            else
                            {
                                // Declining makes the row follow the group head's frequency, usage
                                // and days.
                                OuRecipeDtl.FrequencyId = temRecipeDtl.FrequencyId;
                                OuRecipeDtl.UsageId = temRecipeDtl.UsageId;
                                OuRecipeDtl.Days = temRecipeDtl.Days;
                                ChangeIndex = -1;
                            }
                        }
                    }
                }
                //针剂的剂量取整
                if (OuRecipeDtl.DrugFormId > 0)
                {
                    // Dosage truncation applies only to grouped rows whose drug form is named
                    // "针剂"; for example, 1.8 becomes 1.
                    BsDrugForm drugForm = DBClientService.GetModelByID<BsDrugForm>(OuRecipeDtl.DrugFormId);
                    if (drugForm != null)
                    {
                        //针剂
                        if (drugForm.Name == "针剂")
                        {
                            OuRecipeDtl.Dosage = Math.Truncate(OuRecipeDtl.Dosage);
                        }
                    }
                }
            }//对西药天数与其剂量（含小数的当成片）相应药品数量的监测提醒和相应不合理数量提醒药剂师核对
            // Convert.ToInt32 rounds to the nearest integer, with halves to even, so the
            // difference is positive only for fractions below one half or a half rounded down.
            // Example: 2.3 gives 0.3 and 2.5 gives 0.5, so both take the warning branch; 2.7 gives
            // -0.3 and takes the recalculation branch.
            double decimalPoint = OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality);
            if (decimalPoint > 0 && decimalPoint < 1)
            {
                OuRecipeDtl.Totality = OuRecipeDtl.Totality;
                UnderstockShow(OuRecipeDtl);
            }
            else
            {
                // Whole quantities are compared with the total that Utils.GetYpTotality derives
                // from days, dosage, frequency and units. A different result replaces Totality and
                // triggers the stock warning.
                if (OuRecipeDtl.Totality !=
                    Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days, OuRecipeDtl.Dosage,
                    OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId, OuRecipeDtl.Totality))
                {
                    OuRecipeDtl.Totality = Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days,
                        OuRecipeDtl.Dosage, OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId,
                        OuRecipeDtl.Totality);
                    UnderstockShow(OuRecipeDtl);
                }
                else if (OuRecipeDtl.Days == 0)
                {
                    // A quantity that already matches but has 0 days still gets a stock check.
                    UnderstockShow(OuRecipeDtl);
                }
            }
        }

        /// <summary>
        /// 中药库存不足提示
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        private void UnderstockShow(OuRecipeDtl OuRecipeDtl)
        {
            // The comparison uses the _stockLeft field, which the HuStores call just above sets.
            HuStores(OuRecipeDtl.ItemID);
            // The message is only a warning; the row and its quantity stay as entered.
            if (OuRecipeDtl.Totality > _stockLeft)
            {
                AlneDor.Toolkit.MessageBox.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, _stockLeft), "系统提示");
            }
        }
        /// <summary>
        /// 项目属性类似折扣优惠界限已点击不能配置折扣 
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        private static void IsBsItemDiscDiag(OuRecipeDtl OuRecipeDtl)
        {
            BsItem bsItem = DBClientService.GetModelByID<BsItem>(OuRecipeDtl.ItemID);
            // The catalogue item decides whether discounts are allowed. A non-discountable row
            // with a DiscDiag other than 100, or with a changed price, is reset. Example: 2 units
            // at catalogue price 50 edited to DiscDiag 90 end with DiscDiag 100, AmountPay 100,
            // AmountDiscount 0 and Amount 100.
            if (!bsItem.IsDiscounts && (OuRecipeDtl.DiscDiag != 100 || OuRecipeDtl.PriceDiag != bsItem.PriceDiag))
            {
                FrmMessageRemind.Show("该项不可以打折！");
                OuRecipeDtl.DiscDiag = 100;
                OuRecipeDtl.AmountDiscount = 0;
                OuRecipeDtl.PriceDiag = bsItem.PriceDiag;
                OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.IsVipDeduction = false;
                OuRecipeDtl.TjLocationName = bsItem.TjLocationName;
                OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (1 - (OuRecipeDtl.DiscDiag / 100));
                OuRecipeDtl.Amount = OuRecipeDtl.Totality * bsItem.PriceDiag;
                OuRecipeDtl.IsModify = true;
            }
            else
            {
                // When the item may be discounted, the money fields are recomputed from the row's
                // own price and discount, and Amount is the undiscounted total.
                OuRecipeDtl.AmountPay = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (OuRecipeDtl.DiscDiag / 100);
                OuRecipeDtl.TjLocationName = bsItem.TjLocationName;
                OuRecipeDtl.IsVipDeduction = false;
                OuRecipeDtl.AmountDiscount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag * (1 - (OuRecipeDtl.DiscDiag / 100));
                OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                OuRecipeDtl.IsModify = true;
            }
        }

        /// <summary>
        /// 输入行数发生变化
        /// </summary>
        private void HowManyChanged()
        {
            // Only the totals change with HowMany; no rows are edited.
            Collect();
        }

        /// <summary>
        ///设置就诊病历内容
        /// </summary>
        protected override void SetPatientAdemr()
        {
            // Runs after the base setup and stamps the location, visit, operator and patient ids.
            // OperTime keeps its first value once it has been set.
            base.SetPatientAdemr();
            CurrentAdEmr.LocationId = UserProfiles.LocationID;
            CurrentAdEmr.MzRegId = CurrentPatient.ID;
            CurrentAdEmr.OperId = UserProfiles.UserID;
            if (CurrentAdEmr.OperTime == DateTime.MinValue)
            {
                CurrentAdEmr.OperTime = DateTime.Now;
            }
            CurrentAdEmr.PatID = CurrentPatient.PatId;
            // Wine is built from the radio flags, not from the stored value.
            CurrentAdEmr.Wine = GetWine();
            // Cervical is saved as three segments without a trailing ';', and Uterus as four
            // segments with one.
            CurrentAdEmr.Cervical = string.Format("{0};{1};{2}", StrCervical1, StrCervical2, StrCervical3);
            // The allergy typed on the screen (bound to the visit record) is kept and copied to the
            // patient; other history is copied from the patient onto the visit record.
            CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            CurrentAdEmr.OtherHistory = CurrentPatient.PersonHistory;
            CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
        }
        /// <summary>
        /// 重写（添加体检相关信息到治疗计划：TjRecord,TjSummary等）
        /// </summary>
        protected override void SetTreatmentPlanInfo()
        {
            // After the base fill, adds the rows of _allTreatmentDtlList to the plan, then points
            // the plan at the current record and patient.
            base.SetTreatmentPlanInfo();
            #region 设置处方
            foreach (OuRecipeDtl item in _allTreatmentDtlList)
            {
                _treatmentPlanInfo.RecipeDtlList.Add(item);
            }
            _treatmentPlanInfo.ademr = CurrentAdEmr;
            // Every recipe header is marked as modified and tied to the current location,
            // hospital, visit and patient. The doctor is filled in only when the header has none.
            _treatmentPlanInfo.RecipeList.ForEach(t =>
            {
                t.IsModify = true;
                t.LocationId = UserProfiles.LocationID;
                if (t.DoctorId == 0)
                {
                    t.DoctorId = UserProfiles.DoctorID;
                }
                t.HospitalID = UserProfiles.HospitalID;
                t.MzRegId = CurrentPatient.ID;
                t.PatId = CurrentPatient.PatId;
            });
            // The patient's doctor defaults to the current doctor when it is unset.
            if (CurrentPatient.DoctorId == 0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }
            _treatmentPlanInfo.CurrentPatient = CurrentPatient;
            #endregion
        }
        /// <summary>
        /// 保存病人信息
        /// </summary>
        protected override bool SavePatientTreatment()
        {
            // The permission check comes first, then the uterus text, then DealExecuteDtl; the
            // base save runs only when both checks pass.
            if (!CheckRecipeIsCanModify(EnumAudit.Doctor, EnumCanAccesTwoModul.Basic, EnumCanAccessFirstModul.Case, INT_NUMBER_1018))
            {
                return false;
            }
            if (string.IsNullOrEmpty(TxtUterus))
            {
                FrmMessageRemind.Show("【子宫】项未填写完整！");
                return false;
            }
            DealExecuteDtl();
            return base.SavePatientTreatment();
        }

        /// <summary>
        /// 选中病史文本
        /// </summary>
        private void SelectPathographyText()
        {
            // Appends the snippet with no separator; for example, "头痛" plus "三天" gives "头痛三天". The
            // record is replaced by a deep clone so bindings see a new object, and then the
            // snippet is cleared, which re-enters the setter and stops at this check.
            if (CurrentAdEmr == null || string.IsNullOrWhiteSpace(PathographyText))
            {
                return;
            }
            CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory + PathographyText;
            CurrentAdEmr.PresentHistory.Trim();
            CurrentAdEmr = CurrentAdEmr.DeepClone<AdEmr>();
            PathographyText = string.Empty;
        }
        /// <summary>
        /// 选中治疗意见文本
        /// </summary>
        private void SelectTreatmentAdviseText()
        {
            // Same pattern on CurrentPatient.TreatmentAdvise; without a patient nothing is
            // appended.
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, false, "请选择客人！") || string.IsNullOrWhiteSpace(TreatmentAdviseText))
            {
                return;
            }
            CurrentPatient.TreatmentAdvise = CurrentPatient.TreatmentAdvise + TreatmentAdviseText;
            CurrentPatient.TreatmentAdvise.Trim();
            CurrentPatient = CurrentPatient.DeepClone<uspHisOuPatientQry>();
            TreatmentAdviseText = string.Empty;
        }
        /// <summary>
        /// 选中临床文本
        /// </summary>
        private void SelectMainInformText()
        {
            if (CurrentAdEmr == null || string.IsNullOrWhiteSpace(MainInformText))
            {
                return;
            }
            // Same pattern on CurrentAdEmr.Complaint.
            CurrentAdEmr.Complaint = CurrentAdEmr.Complaint + MainInformText;
            CurrentAdEmr.Complaint.Trim();
            CurrentAdEmr = CurrentAdEmr.DeepClone<AdEmr>();
            MainInformText = string.Empty;
        }

        /// <summary>
        /// 门诊记录顶部-临床-临床信息库
        /// </summary>
        private void SelectClinicMainInformText()
        {
            if (MedicalRecord == null || string.IsNullOrWhiteSpace(ClinicMainInformText))
            {
                return;
            }
            // Adds a line break only when the field already has text. Example: "A" plus "B" gives
            // "A", a new line, then "B", while an empty field gives just "B".
            MedicalRecord.MainInform = MedicalRecord.MainInform + string.Format("{0}{1}", string.IsNullOrWhiteSpace(MedicalRecord.MainInform) ? string.Empty : Environment.NewLine, ClinicMainInformText);
            MedicalRecord.MainInform.Trim();
            // The clone gives MedicalRecord a new reference so that bindings refresh.
            MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
            ClinicMainInformText = string.Empty;
        }
        /// <summary>
        /// 门诊记录顶部-临床-临床病史库
        /// </summary>
        private void SelectClinicPathographyText()
        {
            if (MedicalRecord == null || string.IsNullOrWhiteSpace(ClinicPathographyText))
            {
                return;
            }
            // Same append on a new line, for Pathography.
            MedicalRecord.Pathography = MedicalRecord.Pathography + string.Format("{0}{1}", string.IsNullOrWhiteSpace(MedicalRecord.Pathography) ? string.Empty : Environment.NewLine, ClinicPathographyText);
            MedicalRecord.Pathography.Trim();
            MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
            ClinicPathographyText = string.Empty;
        }
        /// <summary>
        /// 门诊记录顶部-临床-临床体检库
        /// </summary>
        private void SelectClinicPhysicalExamText()
        {
            if (MedicalRecord == null || string.IsNullOrWhiteSpace(ClinicPhysicalExamText))
            {
                return;
            }
            // Same append on a new line, for PhysicalExam.
            MedicalRecord.PhysicalExam = MedicalRecord.PhysicalExam + string.Format("{0}{1}", string.IsNullOrWhiteSpace(MedicalRecord.PhysicalExam) ? string.Empty : Environment.NewLine, ClinicPhysicalExamText);
            MedicalRecord.PhysicalExam.Trim();
            MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
            ClinicPhysicalExamText = string.Empty;
        }

        /// <summary>
        /// 计算体重指数
        /// </summary>
        private void CountBMI()
        {
            // Returns without change when either measure is 0, which avoids a division by zero.
            if (VitalSignsRecord == null || VitalSignsRecord.Weight == 0 || VitalSignsRecord.Height == 0)
            {
                return;
            }
            // Height is taken in centimetres. Example: 170 cm and 65 kg give 65 / 2.89, which
            // rounds to 22.49 with two places and halves away from zero.
            double height = VitalSignsRecord.Height / 100;
            VitalSignsRecord.BMI = Math.Round(VitalSignsRecord.Weight / (height * height), 2, MidpointRounding.AwayFromZero);
            // Assigning a clone makes the binding pick up the new BMI.
            VitalSignsRecord = VitalSignsRecord.DeepClone() as OuVitalSigns;
        }

        /// <summary>
        /// 体检检查详情
        /// </summary>
        /// <param name="parameter"></param>
        private void BtnShowDetailExecute(object parameter)
        {
            // Returns quietly when the detail window can't be resolved.
            Window window = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
            if (window == null)
            {
                return;
            }
            BsItem bsItem = new BsItem();
            if (parameter is OuRecipeDtl)
            {
                OuRecipeDtl item = parameter as OuRecipeDtl;
                // For a prescription row, the catalogue item is loaded and given the exam
                // sub-items whose Code equals its own.
                ChangTjitemObservableCollection = SystemMaintenance.GetBsTjGroupByCode().ToObservableCollection();
                bsItem = DBClientService.GetModelByID<BsItem>(item.ItemID);
                bsItem.BsChangTjitem = ChangTjitemObservableCollection.Where(t => t.Code == bsItem.Code).ToList();
                parameter = bsItem;
            }
            bsItem = parameter as BsItem;
            // An item without sub-items shows a reminder instead of the window.
            if (bsItem.BsChangTjitem.Count == 0)
            {
                FrmMessageRemind.Show("该项目没有详情");
                return;
            }
            // The item is published before ShowDialog, so the detail view model already has it
            // when the modal window opens.
            EventAggregatorInstance.Publish(parameter, "FrmShowDetailViewModel-详细");
            window.Topmost = true;
            window.ShowDialog();
        }

        /// <summary>
        /// 保存当前生命体征
        /// </summary>
        /// <param name="parameter">参数列表</param>
        private void BtnSaveVExecute(object parameter)
        {
            // Requires doctor access to the case module before anything is saved.
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.Case, EnumCanAccesTwoModul.Basic, EnumAudit.Doctor))
            {
                return;
            }
            if (CurrentAdEmrvisits == null)
            {
                return;
            }
            // Ties the visit record to the current visit before saving.
            CurrentAdEmrvisits.HosId = CurrentPatient.ID;
            // The baseline is refreshed before the write, so IsAllInfoChange stops counting these
            // edits.
            _oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;
            try
            {
                // An ID of 0 means the record has not been stored yet, so it is inserted;
                // otherwise it is updated. Errors are shown with their message and not rethrown.
                if (CurrentAdEmrvisits.ID == 0)
                {
                    DBClientService.Add(CurrentAdEmrvisits);
                }
                else
                {
                    DBClientService.Update(CurrentAdEmrvisits);
                }
                FrmMessageRemind.Show("保存成功！");
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show(string.Format("保存失败！{0}", ex.Message));
            }
        }

        /// <summary>
        /// 添加病史
        /// </summary>
        /// <param name="parameter">参数列表</param>
        private void AddMedicalHistoryExecute(object parameter)
        {
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.Case, EnumCanAccesTwoModul.Basic, EnumAudit.Doctor))
            {
                return;
            }
            Window window = RoleModuleTreeHelper.SelectWindow("FrmMedicalHistory");
            if (window == null)
            {
                return;
            }
            // The history window receives the person id by message before it opens.
            EventAggregatorInstance.Publish(CurrentPatient.PatId, "FrmMedicalHistoryViewModel-病史");
            window.Topmost = true;
            // WPF's ShowDialog returns false when the window closes without a true DialogResult,
            // and that is when the history list is reloaded.
            if (window.ShowDialog() == false)
            {
                GetMedicalHistory();
            }
        }

        /// <summary>
        /// 未选择分组之前禁止触发分组选择查询
        /// </summary>
        /// <param name="parameter">参数列表</param>
        private void CmbSelectionChangedExecute(object parameter)
        {
            // Reacts only when NewTreatmentTabIndex is 2.
            if (parameter == null || !(parameter is BsTjItemClass))
            {
                return;
            }
            BsTjItemClass temClass = parameter as BsTjItemClass;
            if (NewTreatmentTabIndex == 2)
            {
                if (temClass.ID > 0)
                {
                    // A real class filters the cached charge items down to that class.
                    ChargeItem = UserProfiles.chargeItemAll.Where(t => t.ClassID == temClass.ID).ToList();
                }
                else
                {
                    // The blank class reassigns NewTreatmentTabIndex to its own value, which hands
                    // that case to the property's setter.
                    NewTreatmentTabIndex = NewTreatmentTabIndex;
                }
            }
        }

        /// <summary>
        /// 获取病史
        /// </summary>
        public void GetMedicalHistory()
        {
            // Loaded by PatId, so the list shows history from every visit of the person, oldest
            // first.
            MedicalHistoryList = DBClientService.GetList<MedicalHistory>("PatId = @0", CurrentPatient.PatId).OrderBy(t => t.MedicalTime).ToObservableCollection();
        }

        /// <summary>
        /// 打开预约界面
        /// </summary>
        /// <param name="parameter">参数列表</param>
        private void OpenNewBookingExecute(object parameter)
        {
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, false, "请选择客人！"))
            {
                return;
            }
            // The booking window learns the person id from the message published just before
            // ShowDialog.
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmNewEditBooking", true);
            EventAggregatorInstance.Publish(CurrentPatient.PatId,
                "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号");//发送消息
            window.ShowDialog();
        }

        /// <summary>
        /// 显示详情窗口
        /// </summary>
        /// <param name="parameter">参数列表</param>
        private void ButtonShowDetailExecute(object parameter)
        {
            Window window = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
            if (window == null)
            {
                return;
            }
            // Same as BtnShowDetailExecute but without the empty-detail check; any other parameter
            // is passed through unchanged.
            if (parameter is OuRecipeDtl)
            {
                OuRecipeDtl item = parameter as OuRecipeDtl;
                BsItem bsitem = DBClientService.GetModelByID<BsItem>(item.ItemID);
                ChangTjitemObservableCollection = SystemMaintenance.GetBsTjGroupByCode().ToObservableCollection();
                bsitem.BsChangTjitem = ChangTjitemObservableCollection.Where(t => t.Code == bsitem.Code).ToList();
                parameter = bsitem;
            }
            EventAggregatorInstance.Publish(parameter, "FrmShowDetailViewModel-详细");
            window.Topmost = true;
            window.ShowDialog();
        }

        /// <summary>
        /// 打开病人资料
        /// </summary>
        private void OpenPatientInfoExecute()
        {
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, false, "请选择客人！"))
            {
                return;
            }
            // The patient is handed to the window loader, and the null-conditional call skips the
            // dialog when no window comes back.
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix",
                CurrentPatient);//载入模块
            window?.ShowDialog();
        }

        private void DeepCloneNewInfoToOldInfo()
        {
            // Baselines for IsAllInfoChange. They must be taken after the current objects are
            // loaded, which calling this from InitDataed provides.
            _oldInfoClone = CurrentPatient.DeepClone() as uspHisOuPatientQry;
            _oldAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
            _oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;
            
            _westHerbIsChange = false;
        }

        public bool IsAllInfoChange()
        {

            // Reports unsaved work: a record difference, a western recipe change or a vital-sign
            // visit difference counts, unless _isSave is set. Example: an edited complaint with
            // _isSave false gives true.
            if ((Utilities.Common.InfoIsChange(CurrentAdEmr, _oldAdEmr) 
                || _westHerbIsChange
                || Utilities.Common.InfoIsChange(_oldCurrentAdEmrvisits, CurrentAdEmrvisits)
                ) && !_isSave)//西药处方变化项目发生改变单独判断
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否可点击打印按钮
        /// </summary>
        private void PrintBtnVisibility()
        {
            // Tab 0 enables the second print button and the print-show flag, tab 1 sets only the
            // print-show flag, and other tabs enable the first print button.
            switch (ConTabIndexEnum)
            {
                case 0:
                    IsPrintEmr = false;
                    IsPrintEmr1 = true;
                    IsPritnShow = true;                    
                    break;
                case 1:
                    IsPritnShow = true;
                    break;
                default:
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    IsPritnShow = false;
                    break;
            }
            GetHistory();
        }

        /// <summary>
        /// 获取处方列表是否只读
        /// </summary>
        private void GetDgInvoiceDtlIsReadOnly()
        {
            // The grid becomes editable when the user has view access.
            if (IsCanAccessThisModule(FuctionAccess.View, true))
            {
                DgInvoiceDtlIsReadOnly = false;
            }
            else
            {
                DgInvoiceDtlIsReadOnly = true;
            }
        }

        /// <summary>
        /// 获取角色标志
        /// </summary>
        private void GetUserRole()
        {
            // Without a patient, neither the visit record nor Index is updated.
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, false, "请选择客人！"))
            {
                return;
            }
            //查询病历
            CurrentAdEmrvisits = DBClientService.Get<AdEmrVisits>("HosId=@0", CurrentPatient.ID) ?? new AdEmrVisits();
            // The patient's own doctor gets role 1, whatever specialist flags the user also has.
            if (CurrentPatient.DoctorId == UserProfiles.UserID)
            {
                Index = 1;
                return;
            }
            //2运动医学师 3中医师 4精神心理疾病科医生 5营养师 6健康管理师
            //运动医学师
            if (UserProfiles.IsSportDoctor)
            {
                // The specialist flags are checked in this order and the first match wins: sport
                // 2, TCM 3, psych 4, dietitian 5.
                Index = 2;
            }
            //中医师
            else if (UserProfiles.IsTCMDoctor)
            {
                Index = 3;
            }
            //精神心理科
            else if (UserProfiles.IsPsyDocDoctor)
            {
                Index = 4;
            }
            //营养师
            else if (UserProfiles.IsDietitianDoc)
            {
                Index = 5;
            }
            else
            {
                OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                BsUser user = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
                // Role 6 requires the visit record, the user's name among the comma-separated
                // participants with spaces trimmed, and a user allowed to prescribe. Example:
                // "userA, userB" matches userB. Otherwise Index keeps its value.
                if (ouHosInfo.ID != 0 && !string.IsNullOrWhiteSpace(ouHosInfo.Participants)
                    && ouHosInfo.Participants.Split(',').Any(p => p.Trim() == UserProfiles.UserName) && user.ID != 0
                    && user.IsRecipe)
                {
                    Index = 6;
                }
            }
        }
        private void SetWine()
        {
            // Clears all three first so that exactly one flag ends true: "J" sets Often, "C" sets
            // Onally, and anything else, including null, sets Never.
            Often = false;
            Onally = false;
            Never = false;
            if (CurrentAdEmr.Wine == STRING_PARAMETER_WINE_J)
            {
                Often = true;
            }
            else if (CurrentAdEmr.Wine == STRING_PARAMETER_WINE_C)
            {
                Onally = true;
            }
            else
            {
                Never = true;
            }
        }
        private string GetWine()
        {
            // Reverse of SetWine for Often and Onally; when both are false the result is "N".
            if (Often)
            {
                return STRING_PARAMETER_WINE_J;
            }
            else if (Onally)
            {
                return STRING_PARAMETER_WINE_C;
            }
            else
            {
                return STRING_PARAMETER_WINE_N;
            }
        }
        #endregion

        #region 不确定功能方法
        /// <summary>
        /// 打印体检报告
        /// </summary>
        private void ReportViewershow()
        {
            if (!ClientValidationHelper.ValidationPatientIsNULL(CurrentPatient, true, "请选择客人！"))
            {
                return;
            }

            // Uses only approved results for this visit, age, sex and exam location.
            List<uspTjItemRecordResult> uspTjItemRecordResultList = Config.Business.OuPatientBusiness
                .GetTjItemRecordResultBY(CurrentPatient.ID, CurrentPatient.Age, CurrentPatient.Sex, TjLocationID)
                .Where(t => t.IsApproval).ToList();
            BsPatient patient = DBClientService.GetModelByID<BsPatient>(CurrentPatient.PatId);
            // Group rows are dropped; if nothing is left, no report is produced.
            List<uspTjItemRecordResult> uspTjItemRecordResultListTmp = uspTjItemRecordResultList.FindAll(t => !t.IsGroup);
            if (!uspTjItemRecordResultListTmp.Any())
            {
                return;
            }
            List<ReportParameter> templistParameter = AddReportParameter(patient, uspTjItemRecordResultListTmp);
            PrintTjItemRecordReport(uspTjItemRecordResultListTmp, templistParameter);
        }
        /// <summary>
        /// 添加打印列表
        /// </summary>
        /// <param name="bsPatient"></param>
        /// <param name="tjItemRecordResultList"></param>
        /// <returns></returns>
        private List<ReportParameter> AddReportParameter(BsPatient bsPatient, List<uspTjItemRecordResult> tjItemRecordResultList)
        {
            List<ReportParameter> parameterList = new List<ReportParameter>();
            parameterList.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
            parameterList.Add(new ReportParameter("PatientName", CurrentPatient.PatientName));
            // Age comes from the stored patient record when one exists, and from the visit data
            // otherwise.
            if (bsPatient != null)
            {
                parameterList.Add(new ReportParameter("AgeString", bsPatient.Age.ToString()));
            }
            else
            {
                parameterList.Add(new ReportParameter("AgeString", CurrentPatient.Age.ToString()));
            }
            parameterList.Add(new ReportParameter("Weight", CurrentPatient.Weight.ToString()));
            // Height is multiplied by 100 for the report, and BMI divides by Height squared
            // directly. BMI is added only when both measures are non-zero; for example, 55 and 1.6
            // give 21.48.
            parameterList.Add(new ReportParameter("Height", (CurrentPatient.Height * 100).ToString()));
            if (CurrentPatient.Weight != 0 && CurrentPatient.Height != 0)
            {
                string bmi = Math.Round(CurrentPatient.Weight / (CurrentPatient.Height * CurrentPatient.Height), 2).ToString();
                parameterList.Add(new ReportParameter("BMI", bmi));
            }
            parameterList.Add(new ReportParameter("Sex", CurrentPatient.Sex));
            parameterList.Add(new ReportParameter("LocationName", UserProfiles.LocationName));
            parameterList.Add(new ReportParameter("RegTime", CurrentPatient.RegTime.ToString()));
            parameterList.Add(new ReportParameter("VipCardID", CurrentPatient.VipCardNo == null ? string.Empty : CurrentPatient.VipCardNo.ToString()));
            parameterList.Add(new ReportParameter("Mobile", CurrentPatient.Mobile == null ? string.Empty : CurrentPatient.Mobile.ToString()));
            if (tjItemRecordResultList.Any())
            {
                // The sample times come from the prescription row of the first result; both are
                // left out when that row is not found.
                OuRecipeDtl recipeDtlModel = DBClientService.GetModelByID<OuRecipeDtl>(tjItemRecordResultList[0].OuRecipeDtlID);
                if (recipeDtlModel != null)
                {
                    parameterList.Add(new ReportParameter("AcquisitionTime", recipeDtlModel.AcquisitionTime.ToString()));
                    parameterList.Add(new ReportParameter("ReceiveTime", recipeDtlModel.ReceiveTime.ToString()));
                }
            }
            return parameterList;
        }
        /// <summary>
        /// 根据选择打印不同的体检报告
        /// </summary>
        /// <param name="tjItemRecordResultList"></param>
        /// <param name="parameterList"></param>
        private void PrintTjItemRecordReport(List<uspTjItemRecordResult> tjItemRecordResultList, List<ReportParameter> parameterList)
        {
            switch (TjLocationID)
            {
                // Locations 225, 226 and 246 each print one dataset under a report of the same
                // name.
                case 225://亚健康专科
                    List<ReportDataSource> list225 = new List<ReportDataSource>();
                    list225.Add(new ReportDataSource("InterimTestReport", tjItemRecordResultList));
                    ReportShow("InterimTestReport", list225, parameterList, null);
                    break;
                // Location 245 depends on SelectedTjName; no selection, or a text other than "90项"
                // or "14项", prints nothing.
                case INT_TJLOCATIONID://孕期体检
                    List<ReportDataSource> list = new List<ReportDataSource>();
                    if (SelectedTjName == null)
                    {
                        break;
                    }
                    if ((SelectedTjName as ComboBoxItem).Content.ToString() == "90项")
                    {
                        foreach (uspTjItemRecordResult item in tjItemRecordResultList)
                        {
                            item.TjResultLevel = GetTjResultLevel(item.TjResult);
                        }
                        list.Add(new ReportDataSource("TjIntolerance", tjItemRecordResultList));
                        // The second dataset holds only the rows graded above 0.
                        List<uspTjItemRecordResult> tempList = tjItemRecordResultList.Where(t => t.TjResultLevel > 0).ToList();
                        list.Add(new ReportDataSource("tjseef", tempList));
                        ReportShow("TjIntolerance", list, parameterList, null);
                    }
                    else if ((SelectedTjName as ComboBoxItem).Content.ToString() == "14项")
                    {

                        foreach (uspTjItemRecordResult item in tjItemRecordResultList)
                        {
                            // The 14-item grading trims the result text first.
                            item.TjResultLevel = GetTjResultLevel14(item.TjResult.Trim());
                        }
                        list.Add(new ReportDataSource("TjIntolerance", tjItemRecordResultList));
                        List<uspTjItemRecordResult> tempList = tjItemRecordResultList.Where(t => t.TjResultLevel > 0).ToList();
                        list.Add(new ReportDataSource("tjseef", tempList));
                        ReportShow("TjIntolerance14", list, parameterList, null);
                    }
                    break;
                case 226://特色中医科
                    List<ReportDataSource> list226 = new List<ReportDataSource>();
                    list226.Add(new ReportDataSource("SpecialTestReport", tjItemRecordResultList));
                    ReportShow("SpecialTestReport", list226, parameterList, null);
                    break;
                case 246://特殊
                    List<ReportDataSource> list246 = new List<ReportDataSource>();
                    list246.Add(new ReportDataSource("TjSortingResultReport", tjItemRecordResultList));
                    ReportShow("TjSortingResultReport", list246, parameterList, null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 确认检验结果等级
        /// </summary>
        /// <param name="tjResult"></param>
        /// <returns></returns>
        private int GetTjResultLevel(string tjResult)
        {
            // Unparseable text gives 0, except ">100", which gives 6. The numeric bands are: below
            // 0.35 is 0, then 1 up to 0.7, 2 up to 3.5, 3 up to 17.5, 4 up to 50, 5 from 50 to 100
            // inclusive, and 6 above 100. Examples: 12 gives 3, 100 gives 5, and a null result
            // converts to 0 and grades 0.
            double tempResult = 0;
            int tempLevel = 0;
            try
            {
                tempResult = Convert.ToDouble(tjResult);
            }
            catch (Exception)
            {
                if (tjResult == REFERTYPE_GREATER_100)
                {
                    tempLevel = INT_NUMBER_SIX;
                    return tempLevel;
                }
                else
                {
                    tempLevel = 0;
                    return tempLevel;
                }
            }
            if (tempResult < DOUBLE_NUMBER_0_35 || tjResult == REFERTYPE_LESS_0_35)
            {
                tempLevel = 0;
            }
            else if (tempResult >= DOUBLE_NUMBER_0_35 && tempResult < DOUBLE_NUMBER_0_7)
            {
                tempLevel = 1;
            }
            else if (tempResult >= DOUBLE_NUMBER_0_7 && tempResult < DOUBLE_NUMBER_3_5)
            {
                tempLevel = 2;
            }
            else if (tempResult >= DOUBLE_NUMBER_3_5 && tempResult < DOUBLE_NUMBER_17_5)
            {
                tempLevel = 3;
            }
            else if (tempResult >= DOUBLE_NUMBER_17_5 && tempResult < INT_NUMBER_50)
            {
                tempLevel = INT_NUMBER_FOUR;
            }
            else if (tempResult >= INT_NUMBER_50 && tempResult <= 100)
            {
                tempLevel = INT_NUMBER_FIVE;
            }
            else if (tempResult > 100 || tjResult == REFERTYPE_GREATER_100)
            {
                tempLevel = INT_NUMBER_SIX;
            }
            return tempLevel;
        }
        /// <summary>
        /// 14项取报告所用等级
        /// </summary>
        /// <param name="tjResult"></param>
        /// <returns></returns>
        private int GetTjResultLevel14(string tjResult)
        {
            // The unparseable texts ">400", ">=400" and "=400" give 3; anything else that fails to
            // parse, such as "<50", gives 0. The numbers grade as: below 50 is 0, 50 up to 100 is
            // 1, 100 up to 200 is 2, and above 200 is 3. Example: 150 gives 2.
            double tempResult = 0;
            int tempLevel = 0;
            try
            {
                tempResult = Convert.ToDouble(tjResult);
            }
            catch (Exception)
            {
                if (tjResult == REFERTYPE_GREATER_400 || tjResult == REFERTYPE_ISGREATER_400 || tjResult == REFERTYPE_EQUAL_400 || tjResult == REFERTYPE_400)
                {
                    tempLevel = 3;
                    return tempLevel;
                }
                else
                {
                    tempLevel = 0;
                    return tempLevel;
                }
            }
            if (tempResult < INT_NUMBER_50 || tjResult == REFERTYPE_LESS_50)
            {
                tempLevel = 0;
            }
            else if (tempResult >= INT_NUMBER_50 && tempResult < 100)
            {
                tempLevel = 1;
            }
            else if (tempResult >= 100 && tempResult < INT_NUMBER_200)
            {
                tempLevel = 2;
            }
            else if (tempResult > INT_NUMBER_200 || tjResult == REFERTYPE_GREATER_200)
            {
                tempLevel = 3;
            }
            else if (tempResult >= INT_NUMBER_400 || tjResult == REFERTYPE_GREATER_400 || tjResult == REFERTYPE_ISGREATER_400 || tjResult == REFERTYPE_EQUAL_400 || tjResult == REFERTYPE_400)
            {
                tempLevel = 3;
            }
            return tempLevel;
        }

        /// <summary>
        /// 获取医生级别
        /// </summary>
        public void GetDocLevel()
        {
            // Checks the roles in a different order from GetUserRole: dietitian 1, sport 2, TCM 3,
            // psych 4, and 0 when none applies.
            if (UserProfiles.IsDietitianDoc)//营养师
            {
                DocLevel = 1;
            }
            else if (UserProfiles.IsSportDoctor)//运动
            {
                DocLevel = 2;
            }
            else if (UserProfiles.IsTCMDoctor)//中医
            {
                DocLevel = 3;
            }
            else if (UserProfiles.IsPsyDocDoctor)//精神
            {
                DocLevel = INT_NUMBER_FOUR;
            }
            else
            {
                DocLevel = 0;
            }
        }

        #endregion
        #endregion
    }
}
