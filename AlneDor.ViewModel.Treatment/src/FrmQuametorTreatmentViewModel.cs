/*
 * Runs a WPF outpatient treatment screen on top of TreatmentBase. The medical record lives in
 * CurrentAdEmr, the chosen items in per-category collections, and the plan object in
 * _treatmentPlanInfo. Item double-clicks go through DataGridDoubleClickExecute into AddBsItem,
 * then AddRecipeDtl, AddRecipeDtlToTreatmentPlan and Collect, which recomputes every amount
 * property. Gynaecological findings are stored as semicolon-joined strings in CurrentAdEmr.Uterus
 * and Cervical, and paired string properties rewrite those strings from their setters.
 * SetPatientAdemr and SetTreatmentPlanInfo copy record fields, modified lines and department
 * summaries into the plan. The shared field _bsItemInfoId must hold the right package ID before
 * each AddBsItem call.
 */
using ESFramework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Presenter;

namespace AlneDor.ViewModel.Treatment
{
    public class FrmQuametorTreatmentViewModel : TreatmentBase
    {
        /// <summary>
        ///  VIP现价处方项
        /// </summary>
        private List<VipReckoningCharge> _vipItemList = new List<VipReckoningCharge>();

        /// <summary>
        /// 检查类型列表
        /// </summary>
        private List<BsCmmonData> _checkTypeList;

        /// <summary>
        /// 体征记录
        /// </summary>
        private OuVitalSigns _vitalSignsRecord;

        public const string STRING_PARAMETER = ""; //参数

        /// <summary>
        /// Named integer constants used in the comparisons below, for example NewTreatmentTabIndex
        /// against INT_NUMBER_0 and the western-prescription index and count checks in
        /// DataGridDoubleClickExecute.
        /// </summary>
        public const int INT_NUMBER_0 = 0;//数字
        public const int INT_NUMBER_ONE = 1;//数字

        public const int INT_NUMBER_TWO = 2;//数字

        public const int INT_NUMBER_THREE = 3;//数字

        public const int INT_NUMBER_FOUR = 4;//数字

        public const int INT_NUMBER_FIVE = 5;//数字

        public const int INT_NUMBER_SIX = 6;//数字

        public const int INT_NUMBER_SEVEN = 7;//数字

        /// <summary>
        /// 标本编码
        /// </summary>
        public const string SPECIMEN_CODE = "0";

        /// <summary>
        /// 参数 1
        /// </summary>
        public const string STRING_PARAMETER_ONE = "1";  //参数1

        /// <summary>
        /// 参数 2
        /// </summary>
        public const string STRING_PARAMETER_TWO = "2";  //参数2

        /// <summary>
        /// 参数 3
        /// </summary>
        public const string STRING_PARAMETER_THREE = "3";  //参数3

        /// <summary>
        /// 参数 4
        /// </summary>
        public const string STRING_PARAMETER_FOUR = "4";  //参数4

        /// <summary>
        /// 经常饮酒
        /// </summary>
        public const string STRING_PARAMETER_WINE_J = "J";  //经常

        /// <summary>
        /// 偶尔
        /// </summary>
        public const string STRING_PARAMETER_WINE_C = "C";  //偶尔

        /// <summary>
        /// 不饮酒
        /// </summary>
        public const string STRING_PARAMETER_WINE_N = "N";  //不饮酒

        /// <summary>
        /// 当前AdEmr旧数据
        /// </summary>
        private AdEmr OldPAdemr = null;

        /// <summary>
        /// 处方金额
        /// </summary>
        private double _beforeAmount = 0;

        /// <summary>
        /// 个人账户支付(暂不实现);
        /// </summary>
        private double _actualAmount = 0;

        /// <summary>
        /// 自付金额
        /// </summary>
        private double _afterAmount = 0;

        /// <summary>
        /// 治疗
        /// </summary>
        private double _treAmount = 0;

        /// <summary>
        /// 治疗
        /// </summary>
        private double _treAfterAmount = 0;

        /// <summary>
        /// 物理
        /// </summary>
        private double _phyAmount = 0;

        /// <summary>
        /// 物理
        /// </summary>
        private double _phyAfterAmount = 0;

        /// <summary>
        /// 检查
        /// </summary>
        private double _ckAmount = 0;

        /// <summary>
        /// 其他
        /// </summary>
        private double _otherAmount = 0;

        /// <summary>
        /// 其他
        /// </summary>
        private double _otherAfterAmount = 0;

        /// <summary>
        /// 检查
        /// </summary>
        private double _ckAfterAmount = 0;

        /// <summary>
        /// 中药
        /// </summary>
        private double _herAmount = 0;

        /// <summary>
        /// 中药
        /// </summary>
        private double _herAfterAmount = 0;

        /// <summary>
        /// 加载收入信息
        /// </summary>
        private bool _loadingChargeInfo = false;

        /// <summary>
        /// 病程
        /// </summary>
        private string _pathographyText = string.Empty;

        /// <summary>
        /// 处置建议(老师建议)
        /// </summary>
        private string _treatmentAdviseText = string.Empty;

        /// <summary>
        /// 主诉
        /// </summary>
        private string _mainInformText = string.Empty;

        /// <summary>
        /// 频次
        /// </summary>
        private List<BsFrequency> _bsFrequencyList = new List<BsFrequency>();

        /// <summary>
        /// Starts true, so a patient with no stored drinking code shows the 'never' option. SetWine
        /// clears all three flags and then sets exactly one of them from CurrentAdEmr.Wine.
        /// </summary>
        private bool _never = true;

        /// <summary>
        /// Default uterus findings. InitControl and SetPatientAdEmrInfo overwrite them from
        /// CurrentAdEmr.Uterus, which joins them in the order position;size;mobility;ligament with
        /// ';' between the parts.
        /// </summary>
        private string _txtUterus = "正常大小";
        /// <summary>
        /// Default cervix findings. They are joined into CurrentAdEmr.Cervical in the order 1;2;3,
        /// and InitControl and SetPatientAdEmrInfo read them back from that string by position.
        /// </summary>
        private string _strCervical1 = "光";
        private string _strCervical2 = "举痛(-)";
        private string _strCervical3 = "/";
        private string _strUterus1 = "前位";
        private string _strUterus2 = "活动:可,质地:中等";
        private string _strUterus3 = "骶韧带触痛结节及缩短:未及";

        // 过敏药物项目
        private string _mscSensitiveWhere;

        /// <summary>
        /// 诊断选择索引
        /// </summary>
        private int _diagSelectIndex;

        // 过敏药物项目值
        private object[] _mscSensitiveWhereArgs;

        // 是否显示病历打印
        private bool _isPrintEmr;

        // 是否显示处方打印
        private bool _isPrintEmr1;

        /// <summary>
        /// 西药
        /// </summary>
        private double _westernAmount;

        /// <summary>
        /// 额外收费
        /// </summary>
        private double _allPagePrice;

        /// <summary>
        /// 西药
        /// </summary>
        private double _westernAfterAmount;

        /// <summary>
        /// 用来标记是否执行了AddBsItem方法
        /// </summary>
        private bool isRun = false;

        /// <summary>
        /// 体检套餐组别集合
        /// </summary>
        private List<BsTjGroup> BsTjGroupList;

        /// <summary>
        /// 医保用药范围集合
        /// </summary>
        private List<BsCmmonData> UseRangeList;

        /// <summary>
        /// 体检套餐集合(模板套餐)
        /// </summary>
        private List<TjPackage> TjPackageList;

        /// <summary>
        /// 体检套餐明细
        /// </summary>
        private List<BsItem> PackageDtlList;

        /// <summary>
        /// Backing fields for the 'often' and 'occasionally' drinking options. GetWine checks Often
        /// before Onally, so if both were true the stored code would be J.
        /// </summary>
        private bool _often;
        private bool _onally;

        /// <summary>
        /// 客人变更之前的数据
        /// </summary>
        private AdEmr _oldPAdemr = null;

        #region set  get方法

        /// <summary>
        /// 根据身高体重计算BMI
        /// </summary>
        public ICommand AtxtPatientHeightCountCommand { get; private set; }

        /// <summary>
        /// 项目速查双击
        /// </summary>
        public ICommand BtnQuicklyFindDoubleClickCommand { get; private set; }

        /// <summary>
        /// 删除项目点击
        /// </summary>
        public ICommand BtnDeleteBsItemClickCommand { get; private set; }

        /// <summary>
        /// drgRecipel编辑结束
        /// </summary>
        public ICommand DrgRecipelCellEditEndingCommand { get; private set; }

        /// <summary>
        /// 打开客人信息
        /// </summary>
        public ICommand BtnOpenPatientInfoCommand { get; private set; }

        /// <summary>
        /// 打印按钮
        /// </summary>
        public ICommand BtnPrintEmrCommand { get; private set; }

        /// <summary>
        /// 新开预约
        /// </summary>
        public ICommand BtnOpenFrmNewEditBookingCommand { get; private set; }

        /// <summary>
        /// 体检建议双击
        /// </summary>
        public ICommand DrgTjSuggestionDoubleClickCommand { get; private set; }

        /// <summary>
        /// 体检建议过滤
        /// </summary>
        public ICommand TbxSuggestionChangedCommand { get; private set; }

        /// <summary>
        /// 已缴费处方
        /// </summary>
        public List<OuRecipeDtl> ChargedOuRecipeDtlList { get; set; }

        /// <summary>
        /// VIP现价项目
        /// </summary>
        public List<VipReckoningCharge> VIPItemList
        {
            get
            {
                return this._vipItemList;
            }

            set
            {
                this.SetProperty(ref this._vipItemList, value, true, null);
            }
        }

        /// <summary>
        /// 检查类型列表
        /// </summary>
        public List<BsCmmonData> CheckTypeList
        {
            get
            {
                return this._checkTypeList;
            }

            set
            {
                this.SetProperty(ref this._checkTypeList, value, true, null);
            }
        }

        /// <summary>
        /// 体征记录
        /// </summary>
        public OuVitalSigns VitalSignsRecord
        {
            get
            {
                return this._vitalSignsRecord;
            }

            set
            {
                this.SetProperty(ref this._vitalSignsRecord, value, true, null);
            }
        }

        /// <summary>
        /// 过敏药物项目
        /// </summary>
        public string MscSensitiveWhere
        {
            get
            {
                return this._mscSensitiveWhere;
            }

            set
            {
                this.SetProperty(ref this._mscSensitiveWhere, value, true, null);
            }
        }

        /// <summary>
        /// 诊断选择索引
        /// </summary>
        public int DiagSelectIndex
        {
            get
            {
                return this._diagSelectIndex;
            }

            set
            {
                this.SetProperty(ref this._diagSelectIndex, value, true, null);
            }
        }

        /// <summary>
        /// 过敏药物项目值
        /// </summary>
        public object[] MscSensitiveWhereArgs
        {
            get
            {
                return this._mscSensitiveWhereArgs;
            }

            set
            {
                this.SetProperty(ref this._mscSensitiveWhereArgs, value, true, null);
            }
        }

        /// <summary>
        /// 更新当前AdEmr旧数据
        /// </summary>
        private void UpdateOldInfo()
        {
            // Takes a deep copy, so later edits to CurrentAdEmr do not change the stored snapshot.
            OldPAdemr = this.CurrentAdEmr.DeepClone<AdEmr>(); //赋值修改前的对象

        }
        /// <summary>
        ///是否显示病历打印
        /// </summary>
        public bool IsPrintEmr
        {
            get
            {
                return this._isPrintEmr;
            }

            set
            {
                this.SetProperty(ref this._isPrintEmr, value, true, null);
            }
        }

        /// <summary>
        ///是否显示处方打印
        /// </summary>
        public bool IsPrintEmr1
        {
            get
            {
                return this._isPrintEmr1;
            }

            set
            {
                this.SetProperty(ref this._isPrintEmr1, value, true, null);
            }
        }

        /// <summary>
        /// 处方金额
        /// </summary>
        public double BeforeAmount
        {
            get
            {
                return this._beforeAmount;
            }

            set
            {
                // Collect sets this to the sum of the treatment, physiotherapy, check, Chinese
                // herb, western and other totals, each taken from the full Amount of its lines.
                this.SetProperty(ref this._beforeAmount, value, true, null);
            }
        }

        /// <summary>
        /// 个人账户支付
        /// </summary>
        public double ActualAmount
        {
            get
            {
                return this._actualAmount;
            }

            set
            {
                this.SetProperty(ref this._actualAmount, value, true, null);
            }
        }

        /// <summary>
        /// 自付金额
        /// </summary>
        public double AfterAmount
        {
            get
            {
                return this._afterAmount;
            }

            set
            {
                // Collect sets this to the AmountPay totals of the categories plus AllPagePrice,
                // so package lines count here at their package price instead of their AmountPay.
                this.SetProperty(ref this._afterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 治疗
        /// </summary>
        public double TreAmount
        {
            get
            {
                return this._treAmount;
            }

            set
            {
                // Sum of Amount over every treatment line, package lines included.
                this.SetProperty(ref this._treAmount, value, true, null);
            }
        }

        /// <summary>
        /// 治疗
        /// </summary>
        public double TreAfterAmount
        {
            get
            {
                return this._treAfterAmount;
            }

            set
            {
                // Only lines with IsPage false are summed here, and AmountPay is used rather than
                // Amount, so discounts show in this figure.
                this.SetProperty(ref this._treAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 物理
        /// </summary>
        public double PhyAmount
        {
            get
            {
                return this._phyAmount;
            }

            set
            {
                this.SetProperty(ref this._phyAmount, value, true, null);
            }
        }

        /// <summary>
        /// 物理
        /// </summary>
        public double PhyAfterAmount
        {
            get
            {
                return this._phyAfterAmount;
            }

            set
            {
                this.SetProperty(ref this._phyAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        public double CkAmount
        {
            get
            {
                return this._ckAmount;
            }

            set
            {
                this.SetProperty(ref this._ckAmount, value, true, null);
            }
        }

        /// <summary>
        /// 其他
        /// </summary>
        public double OtherAmount
        {
            get
            {
                return this._otherAmount;
            }

            set
            {
                this.SetProperty(ref this._otherAmount, value, true, null);
            }
        }

        /// <summary>
        /// 其他
        /// </summary>
        public double OtherAfterAmount
        {
            get
            {
                return this._otherAfterAmount;
            }

            set
            {
                this.SetProperty(ref this._otherAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        public double CkAfterAmount
        {
            get
            {
                return this._ckAfterAmount;
            }

            set
            {
                this.SetProperty(ref this._ckAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 中药
        /// </summary>
        public double HerAmount
        {
            get
            {
                return this._herAmount;
            }

            set
            {
                this.SetProperty(ref this._herAmount, value, true, null);
            }
        }

        /// <summary>
        /// 中药
        /// </summary>
        public double HerAfterAmount
        {
            get
            {
                return this._herAfterAmount;
            }

            set
            {
                // Collect multiplies each Chinese prescription's line totals by its HowMany before
                // adding them in, so this and HerAmount are whole-course figures.
                this.SetProperty(ref this._herAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 西药
        /// </summary>
        public double WesternAmount
        {
            get
            {
                return this._westernAmount;
            }

            set
            {
                // Unlike the other categories, both western totals leave out package lines, so a
                // packaged western drug appears only in AllPagePrice.
                this.SetProperty(ref this._westernAmount, value, true, null);
            }
        }

        /// <summary>
        /// 额外收费
        /// </summary>
        public double AllPagePrice
        {
            get
            {
                return this._allPagePrice;
            }

            set
            {
                // Sum of PagePrice over _allTreatmentDtlList. SetOuRecipeDtl(BsItem) sets
                // PagePrice to the catalogue price only for package lines and to 0 otherwise.
                this.SetProperty(ref this._allPagePrice, value, true, null);
            }
        }

        /// <summary>
        /// 西药
        /// </summary>
        public double WesternAfterAmount
        {
            get
            {
                return this._westernAfterAmount;
            }

            set
            {
                this.SetProperty(ref this._westernAfterAmount, value, true, null);
            }
        }

        /// <summary>
        /// 加载收入信息
        /// </summary>
        public bool LoadingChargeInfo
        {
            get
            {
                return this._loadingChargeInfo;
            }

            set
            {
                this.SetProperty(ref this._loadingChargeInfo, value, true, null);
            }
        }

        /// <summary>
        /// 病程
        /// </summary>
        public string PathographyText
        {
            get
            {
                return this._pathographyText;
            }

            set
            {
                this.SetProperty(ref this._pathographyText, value, true, null);

                // After storing the text, SelectPathographyText appends it to PresentHistory and
                // sets this property back to empty. That re-enters this setter once, where the
                // blank-text check stops the chain.
                this.SelectPathographyText();
            }
        }

        /// <summary>
        /// 处置建议
        /// </summary>
        public string TreatmentAdviseText
        {
            get
            {
                return this._treatmentAdviseText;
            }

            set
            {
                this.SetProperty(ref this._treatmentAdviseText, value, true, null);

                // Same pattern as PathographyText: the advice is appended to
                // CurrentPatient.TreatmentAdvise and this property is then cleared.
                this.SelectTreatmentAdviseText();
            }
        }

        /// <summary>
        /// 主诉
        /// </summary>
        public string MainInformText
        {
            get
            {
                return this._mainInformText;
            }

            set
            {
                this.SetProperty(ref this._mainInformText, value, true, null);

                // Same pattern: the text is appended to CurrentAdEmr.Complaint and this property
                // is then cleared.
                this.SelectMainInformText();
            }
        }

        /// <summary>
        /// 经常
        /// </summary>
        public bool Often
        {
            get
            {
                return this._often;
            }

            set
            {
                this.SetProperty(ref this._often, value, true, null);
            }
        }

        /// <summary>
        /// 偶尔
        /// </summary>
        public bool Onally
        {
            get
            {
                return this._onally;
            }

            set
            {
                this.SetProperty(ref this._onally, value, true, null);
            }
        }

        /// <summary>
        /// 不饮酒
        /// </summary>
        public bool Never
        {
            get
            {
                return this._never;
            }

            set
            {
                this.SetProperty(ref this._never, value, true, null);
            }
        }

        /// <summary>
        /// 子宫大小
        /// </summary>
        public string TxtUterus
        {
            get
            {
                return this._txtUterus;
            }

            set
            {
                this.SetProperty(ref this._txtUterus, value, true, null);
                // An empty record or one holding only the default size text is left untouched, so
                // only the field and its bindings change.
                if (string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus) || CurrentAdEmr.Uterus == "正常大小") return;
                // Split keeps empty parts, so "前位;正常大小;活动:可,质地:中等;骶韧带触痛结节及缩短:未及;" gives five
                // parts, and the size sits at index 1.
                string[] arr = CurrentAdEmr.Uterus.Split(';');
                if (!(arr.Count() < 2) && _txtUterus == arr[1])
                {
                    _txtUterus = arr[1];
                }
                else
                {
                    // The string is rebuilt from all four current properties. The field was
                    // already updated by SetProperty above, so the new size is included.
                    CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                }

            }
        }

        /// <summary>
        /// 光 宫颈光滑 
        /// </summary>
        public string StrCervical1
        {
            get
            {
                return this._strCervical1;
            }

            set
            {
                this.SetProperty(ref this._strCervical1, value, true, null);
                // Cervical is only rewritten when it already holds text. An empty value is filled
                // later by InitControl or SetPatientAdemr.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] arr = CurrentAdEmr.Cervical.Split(';');
                    // When the first part already equals the new value, the record keeps its
                    // current string. Any other value rewrites Cervical using the first two parts
                    // only.
                    if (_strCervical1 == arr[0] && !(arr.Count() < 1))
                    {
                        _strCervical1 = arr[0];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = string.Format("{0};{1}", _strCervical1, _strCervical2);
                    }
                }
            }
        }

        /// <summary>
        /// 举痛(-)
        /// </summary>
        public string StrCervical2
        {
            get
            {
                return this._strCervical2;
            }

            set
            {
                this.SetProperty(ref this._strCervical2, value, true, null);

                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] arr = CurrentAdEmr.Cervical.Split(';');

                    // Compares against the second part only when there are at least two parts.
                    // Otherwise it rebuilds Cervical as "first;second;".
                    if (!(arr.Count() < 2) && _strCervical2 == arr[1])
                    {
                        _strCervical2 = arr[1];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = string.Format("{0};{1};", _strCervical1, _strCervical2);
                    }

                }
            }
        }

        /// <summary>
        /// 宫颈其他
        /// </summary>
        public string StrCervical3
        {
            get
            {
                return this._strCervical3;
            }

            set
            {
                this.SetProperty(ref this._strCervical3, value, true, null);

                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] arr = CurrentAdEmr.Cervical.Split(';');
                    // Needs three parts to compare. With fewer, the setter writes all three values
                    // followed by a trailing ';'.
                    if (!(arr.Count() < 3) && _strCervical3 == arr[2])
                    {
                        _strCervical3 = arr[2];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = string.Format("{0};{1};{2};", _strCervical1, _strCervical2, _strCervical3);
                    }
                }

            }
        }

        /// <summary>
        /// 子宫位置
        /// </summary>
        public string StrUterus1
        {
            get
            {
                return this._strUterus1;
            }

            set
            {
                this.SetProperty(ref this._strUterus1, value, true, null);

                // Setting the position rebuilds the whole four-part Uterus string unless its first
                // part already matches. Matching is what stops SetPatientAdEmrInfo from rewriting
                // a record it is reading from.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] arr = CurrentAdEmr.Uterus.Split(';');
                    if (_strUterus1 == arr[0] && !(arr.Count() < 1))
                    {
                        _strUterus1 = arr[0];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }

            }
        }

        /// <summary>
        /// 活动:可,质地:中等
        /// </summary>
        public string StrUterus2
        {
            get
            {
                return this._strUterus2;
            }

            set
            {
                this.SetProperty(ref this._strUterus2, value, true, null);

                // Unlike TxtUterus, this setter does not treat a record holding only "正常大小"
                // specially; only an empty record stops it.
                if (string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus)) return;

                string[] arr = CurrentAdEmr.Uterus.Split(';');
                // The mobility text is the third part. A record with fewer than three parts is
                // always rebuilt in the full four-part form.
                if (!(arr.Count() < 3) && _strUterus2 == arr[2])
                {
                    _strUterus2 = arr[2];
                }
                else
                {
                    CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                };


            }
        }

        /// <summary>
        /// 骶韧带触痛结节及缩短:未及
        /// </summary>
        public string StrUterus3
        {
            get
            {
                return this._strUterus3;
            }

            set
            {
                this.SetProperty(ref this._strUterus3, value, true, null);
                // The ligament finding is the fourth part. A record with fewer than four parts is
                // rebuilt from all four properties.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] arr = CurrentAdEmr.Uterus.Split(';');
                    if (!(arr.Count() < 4) && _strUterus3 == arr[3])
                    {
                        _strUterus3 = arr[3];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
                    }
                }

            }
        }

        #endregion

        #region 检查用到的

        /// <summary>
        /// bsitem id 的id
        /// </summary>
        private int _bsItemInfoId = 0;

        /// <summary>
        /// 检验检查执行位置
        /// </summary>
        private List<BsInvMzItem> _bsInvMzItemList = new List<BsInvMzItem>();

        /// <summary>
        /// Initializes a new instance of the FrmQuametorTreatmentViewModel class.
        /// </summary>
        public FrmQuametorTreatmentViewModel()
            : base(false, true, true)
        {
        }

        #endregion

        #region 初始化数据

        #region  ===========================================初始化方法==============================================

        /// <summary>
        /// 初始化控件
        /// </summary>

        protected override void InitControl()
        {

            base.InitControl();
            // The where-clause uses a positional @0 placeholder, and MscSensitiveWhereArgs
            // supplies its value.
            this.MscSensitiveWhere = "UseType = @0";
            this.MscSensitiveWhereArgs = new object[] { "过敏史" };

            //宫颈有异常
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                // Writes the backing fields directly instead of the properties, so the setters'
                // rewrite of CurrentAdEmr.Cervical does not run while the values are being read
                // from it.
                string[] arr = CurrentAdEmr.Cervical.Split(';');
                _strCervical1 = arr[0];
                // A Cervical value with no ';' fills only the first finding; the second keeps its
                // default "举痛(-)".
                if (arr.Count() > 1)
                    _strCervical2 = arr[1];
            }

            //子宫
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                string[] arr = CurrentAdEmr.Uterus.Split(';');
                // The position part is always taken. The other three are taken only when the split
                // yields more than three parts, so a short string keeps the defaults for size,
                // mobility and ligament.
                _strUterus1 = arr[0];
                if (arr.Count() > 3)
                {
                    _txtUterus = arr[1];

                    _strUterus2 = arr[2];
                    _strUterus3 = arr[3];
                }
            }

            // Only an empty record gets the default uterus text, built from the fields just read
            // or their defaults, with a trailing ';'.
            if (string.IsNullOrEmpty(CurrentAdEmr.Uterus))
            {
                // 子宫

                CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};", _strUterus1, _txtUterus, StrUterus2, StrUterus3);
            }


            //宫颈
            if (string.IsNullOrEmpty(CurrentAdEmr.Cervical))
            {
                // An empty record gets the first two cervix findings followed by ';'. The third
                // finding is not written here.
                CurrentAdEmr.Cervical = string.Format("{0};{1};", _strCervical1, _strCervical2);
            }

            // Sets the two print flags from the current tab once at start; ConTabIndexChanged
            // keeps them updated afterwards.
            this.PrintBtnVisibility();
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // The base commands are created first, then this screen's own commands are set; each
            // ICommand property is assigned once here.
            base.InitCommand();

            // 删除项目点击
            this.BtnDeleteBsItemClickCommand = new ViewModelCommand(new Action<object>(this.DeleteBsItemClickExecute));

            // 处方编辑结束
            this.DrgRecipelCellEditEndingCommand = new ViewModelCommand(new Action<object>(this.DataGridRecipelCellEditEndingExecute));

            // 打开客人信息
            this.BtnOpenPatientInfoCommand = new ViewModelCommand((object obj) =>
            {
                this.OpenPatientInfoExecute();
            });

            BtnOpenFrmNewEditBookingCommand = new ViewModelCommand(OpenFrmNewEditBookingExecute);

            this.DrgTjSuggestionDoubleClickCommand = new ViewModelCommand(new Action<object>(this.TjSuggestionDoubleClick));

            this.TbxSuggestionChangedCommand = new ViewModelCommand(new Action<object>(this.TextSuggestionChangedExecute));

            //计算BMI
            this.AtxtPatientHeightCountCommand = new ViewModelCommand(new Action<object>(this.PatientHeightCountExecute));

            //项目速查双击
            this.BtnQuicklyFindDoubleClickCommand = new ViewModelCommand(new Action<object>(this.DataGridDoubleClickExecute));

            //打印按钮
            this.BtnPrintEmrCommand = new ViewModelCommand(new Action<object>(this.ButtonPrintEmrClickExecute));
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        protected override void InitData()
        {

            // Base data loads first; the filter below then narrows the loaded BsUsageList.
            base.InitData();
            //过滤掉不属于诊疗应用的用法
            BsUsageList = BsUsageList.FindAll(t => t.IsMzDrop || t.IsMzReject);
            // Check-up groups, active packages and package details are cached for later use by the
            // item and template handlers.
            this.BsTjGroupList = Config.Common.UtilsLocCache.GetCacheAll<BsTjGroup>(false);//获取体检组别
            this.TjPackageList = Config.Common.UtilsLocCache.GetCache<TjPackage>(t => t.IsActive, false);//获取套餐信息
            this.PackageDtlList = Config.Service.OuCharge.GetTjPackageDtlToBsItem();//获取套餐执行具体信息
            this.UseRangeList = Config.Global.LstUserangeForTj;
            this.CheckTypeList = Config.Global.LstCheckType;
            // The full list is kept in _allTjSuggestionList, so TextSuggestionChangedExecute
            // always filters from the complete set and never from an earlier filtered result.
            this.TjSuggestionList = this._allTjSuggestionList = Config.Service.DBClientService.GetList<TjSuggestion>("IsActive");
        }
        #endregion

        #region ====================================命令执行方法==============================================
        /// <summary>
        /// 体检建议双击
        /// </summary>
        /// <param name="parameter">体检建议</param>
        private void TjSuggestionDoubleClick(object parameter)
        {
            // Ignores anything that is not a TjSuggestion and does nothing without a current
            // record.
            if (!(parameter != null && parameter is TjSuggestion) || this.CurrentAdEmr == null) return;

            TjSuggestion selectTjSuggestion = parameter as TjSuggestion;
            // Each of the four record fields is either filled with the suggestion text when blank,
            // or gets it appended on a new line when the result stays under its limit.
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Diagnosis))
            {
                CurrentAdEmr.Diagnosis = selectTjSuggestion.Name;
            }
            else if (string.Format("{0}{1}{2}", this.CurrentAdEmr.Diagnosis.Trim(), Environment.NewLine, selectTjSuggestion.Name).Length < 200)
            {
                // Limit is 200 characters. A 190-character diagnosis plus Environment.NewLine
                // ("\r\n" on Windows) plus a 10-character name gives 202, so the name is silently
                // not added.
                CurrentAdEmr.Diagnosis = string.Format("{0}{1}{2}", this.CurrentAdEmr.Diagnosis.Trim(), Environment.NewLine, selectTjSuggestion.Name);
            }

            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Treatment))
            {
                CurrentAdEmr.Treatment = selectTjSuggestion.Suggestion;
            }
            else if (string.Format("{0}{1}{2}", CurrentAdEmr.Treatment.Trim(), Environment.NewLine, selectTjSuggestion.Suggestion).Length < 500)
            {
                // Treatment and PresentHistory allow up to 499 characters; Diagnosis and Complaint
                // allow up to 199.
                CurrentAdEmr.Treatment = string.Format("{0}{1}{2}", this.CurrentAdEmr.Treatment.Trim(), Environment.NewLine, selectTjSuggestion.Suggestion);
            }

            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Complaint))
            {
                CurrentAdEmr.Complaint = selectTjSuggestion.Complaint;
            }
            else if (string.Format("{0}{1}{2}", this.CurrentAdEmr.Complaint.Trim(), Environment.NewLine, selectTjSuggestion.Complaint).Length < 200)
            {
                CurrentAdEmr.Complaint = string.Format("{0}{1}{2}", this.CurrentAdEmr.Complaint.Trim(), Environment.NewLine, selectTjSuggestion.Complaint);
            }

            if (string.IsNullOrWhiteSpace(this.CurrentAdEmr.PresentHistory))
            {
                CurrentAdEmr.PresentHistory = selectTjSuggestion.PresentHistory;
            }
            else if (string.Format("{0}{1}{2}", this.CurrentAdEmr.PresentHistory.Trim(), Environment.NewLine, selectTjSuggestion.PresentHistory).Length < 500)
            {
                CurrentAdEmr.PresentHistory = string.Format("{0}{1}{2}", this.CurrentAdEmr.PresentHistory.Trim(), Environment.NewLine, selectTjSuggestion.PresentHistory);
            }

            // Assigns a deep copy back, so CurrentAdEmr receives a new instance instead of the
            // same object edited in place. Every in-place record edit in this class ends this way.
            CurrentAdEmr = this.CurrentAdEmr.DeepClone() as AdEmr;
        }




        /// <summary>
        ///  编写诊断变化时，为实现提示功能需要加载全部病种药方
        /// </summary>
        /// <param name="parameter">,诊断内容</param>
        private void TextSuggestionChangedExecute(object parameter)
        {
            // Null, non-string or whitespace input restores the full list.
            if ((parameter == null) || string.IsNullOrWhiteSpace(parameter as string))
            {
                // Otherwise rows whose Name or DiseaseCode contains the trimmed text are kept.
                // String.Contains compares ordinally, so the match is case-sensitive.
                this.TjSuggestionList = _allTjSuggestionList;
            }
            else
                this.TjSuggestionList = _allTjSuggestionList.FindAll(t => t.Name.Contains(parameter.ToString().Trim()) || t.DiseaseCode.Contains(parameter.ToString().Trim()));
        }

        /// <summary>
        /// 体检建议显示文本
        /// </summary>
        /// <param name="tjSuggestion">体检建议</param>
        /// <returns>显示文本</returns>
        private string GetSuggestion(TjSuggestion tjSuggestion)
        {
            // Produces "[Name]  Suggestion", with two spaces after the bracket.
            return string.Format("[{0}]  {1}", tjSuggestion.Name, tjSuggestion.Suggestion);
        }

        /// <summary>
        ///  新开预约挂号
        /// </summary>
        /// <param name="parameter">命令参数</param>
        private void OpenFrmNewEditBookingExecute(object parameter)
        {
            // Without a selected patient there is nothing to book.
            if (CurrentPatient == null) return;
            Window window = Config.RoleModuleTreeHelper.SelectWindow("AlneDor.Client.FrontDesk.FrmNewEditBooking", true);

            // Published before ShowDialog because ShowDialog blocks until the window closes, and
            // the booking view model needs the patient ID while the window is open.
            EventAggregatorInstance.Publish(CurrentPatient.PatId, "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号");
            window.ShowDialog();
        }

        /// <summary>
        /// 打开客人信息
        /// </summary>
        private void OpenPatientInfoExecute()
        {
            if (CurrentPatient == null) return;
            // The patient-info window receives the current patient object and is shown modally.
            Window window = Config.RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix", CurrentPatient);
            window.ShowDialog();
        }
        /// <summary>
        /// 打印按钮
        /// </summary>
        /// <param name="parameter">打印参数</param>
        private void ButtonPrintEmrClickExecute(object parameter)
        {
            // On the diagnosis and medical-record tabs the parameter selects the record report.
            // Any value other than "1" or "2" prints nothing.
            if (ConTabIndexEnum == (int)EnumConTabIndex.Diagnosis || ConTabIndexEnum == (int)EnumConTabIndex.MedicalRecord)
            {
                switch (parameter as string)
                {
                    case STRING_PARAMETER_ONE:
                        // Record-report variant passed as 1 to ButtonPrintEmrExecute.
                        PrintHelper.ButtonPrintEmrExecute("QuametorEmrReport", CurrentPatient, CurrentAdEmr, 1);
                        break;
                    case STRING_PARAMETER_TWO:
                        // Return-visit report, passed as 2.
                        PrintHelper.ButtonPrintEmrExecute("ReturnVisitEmr", CurrentPatient, CurrentAdEmr, 2);
                        break;
                }
            }
            else
            {
                // On other tabs, only the first inner treatment tab prints, using the prescription
                // report with an empty invoice-detail list.
                if (NewTreatmentTabIndex == INT_NUMBER_0)
                {
                    PrintHelper.ButtonPrintExecute("RxReport", CurrentPatient.ID, CurrentPatient, new List<uspOuInvoiceDtlQry>(), 5, false);
                }




            }
        }

        /// <summary>
        /// 设置打印按钮的显示
        /// </summary>
        private void PrintBtnVisibility()
        {
            // The two flags are always opposite: the Treatment tab shows the prescription print
            // and hides the record print; every other tab does the reverse. ConTabIndexChanged
            // repeats this mapping.
            switch (this.ConTabIndexEnum)
            {
                case (int)EnumConTabIndex.Treatment:
                    this.IsPrintEmr = false;
                    this.IsPrintEmr1 = true;
                    break;
                default:
                    this.IsPrintEmr = true;
                    this.IsPrintEmr1 = false;
                    break;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 设置药品退费属性
        /// </summary>
        /// <param name="OuRecipeDtlList">药品列表</param>
        /// <returns>结果</returns>
        private List<OuRecipeDtl> SetOuRecipeDtlAmountPay(List<OuRecipeDtl> OuRecipeDtlList)
        {
            // Edits each line in place and returns the same list object.
            for (int i = 0; i < OuRecipeDtlList.Count; i++)
            {
                // Amounts follow the percentage discount DiscDiag. Totality 2, PriceDiag 50 and
                // DiscDiag 80 give AmountPay 2*50*0.8 = 80 and AmountDiscount 2*50*0.2 = 20.
                OuRecipeDtlList[i].IsVipDeduction = false;
                //实付金额
                OuRecipeDtlList[i].AmountPay = OuRecipeDtlList[i].Totality * OuRecipeDtlList[i].PriceDiag * (OuRecipeDtlList[i].DiscDiag / 100);

                //折扣金额=原价-实付
                OuRecipeDtlList[i].AmountDiscount = OuRecipeDtlList[i].Totality * OuRecipeDtlList[i].PriceDiag * (1 - OuRecipeDtlList[i].DiscDiag / 100);
            }

            return OuRecipeDtlList;
        }

        /// <summary>
        /// 项目速查双击
        /// </summary>
        /// <param name="parameter">选中项</param>
        private void DataGridDoubleClickExecute(object parameter)
        {
            isRun = false; //所有的if都需要执行AddBsItem方法，如果走了其他的逻辑中间没有执行AddBsItem方法，那么在最后一次循环时补充添加
            // Every path needs a patient: the limit checks read CurrentPatient and the added lines
            // carry its registration.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择客人！");
                return;
            }

            if (parameter == null)
            {
                return;
            }

            // Three parameter kinds are handled: a search control (via its selected item), a
            // catalogue BsItem, or a template tree node. Anything else only reaches Collect.
            if (parameter is SearchBsItemControl)
            {
                BsItem bsItem = (parameter as SearchBsItemControl).SelectBsItemInfo;
                this.AddItemsTreeNodeTempate(bsItem);
            }

            else if (parameter is BsItem)
            {

                BsItem bsItem = parameter as BsItem;

                // A single catalogue pick is never a package line, so the package ID used by
                // SetOuRecipeDtl is reset first.
                _bsItemInfoId = 0;

                if (NewTreatmentTabIndex == INT_NUMBER_0)
                {
                    // Recipe limits are checked only on the first inner treatment tab; other tabs
                    // add the item directly.
                    List<BsRecipeLimit> bsRecipeLimit = Config.Service.DBClientService.GetList<BsRecipeLimit>("ItemId=@0", bsItem.ID);

                    if (WesternHerbIndex < INT_NUMBER_0 || WesternHerbList.Count <= INT_NUMBER_0)
                    {
                        // Creates a western prescription when none is selected or none exists, so
                        // that AddBsItem has a target for medicine items.
                        AddWestHerbExecute();
                    }

                    //既往史 过敏史 不为空 
                    if (bsRecipeLimit.Count > 0)
                    {
                        //循环药物限制 
                        for (int i = 0; i < bsRecipeLimit.Count; i++)
                        {
                            //客人既往史中包含 药物限制中既往史
                            if (!string.IsNullOrEmpty(CurrentPatient.PersonHistory) && bsRecipeLimit[i].LimitName == "既往史" && CurrentPatient.PersonHistory.Contains(bsRecipeLimit[i].LimitContent))
                            {
                                //如果是提示的话就提示医生 
                                bool add;
                                // LimitType 1 asks the doctor. Every other type counts as a
                                // refusal and is then split into forbidden (2) or a silent stop.
                                if (bsRecipeLimit[i].LimitType == 1)
                                {
                                    bool? result = FrmMessageBox.ShowDialog(string.Format("该客人既往史中包含【{0}】,是否继续开该项药物?", bsRecipeLimit[i].LimitContent), "系统提示");
                                    // Only an explicit Yes adds the item; No or a closed dialog
                                    // (null) does not.
                                    add = (result == true) ? true : false;
                                }
                                else add = false;

                                //如果是添加的话就执行添加项目
                                if (add)
                                {
                                    // isRun stops the final iteration from adding the item again
                                    // after it was added here.
                                    AddBsItem(bsItem, false);

                                    isRun = true;
                                }
                                //如果是禁止添加弹出提示禁止添加
                                else if (bsRecipeLimit[i].LimitType == 2)
                                {
                                    FrmMessageRemind.Show(string.Format("该客人既往史中包含【{0}】,禁止开该项药物", bsRecipeLimit[i].LimitContent));
                                    // Setting isRun on a forbidden match blocks the end-of-loop
                                    // add. With limits [history match, type 2] and [no match], the
                                    // second iteration sees isRun true and adds nothing.
                                    isRun = true;
                                }
                                else
                                {
                                    // A declined type-1 prompt or an unknown type with a match
                                    // leaves the method at once, so Collect does not run either.
                                    return;
                                }
                            }
                            //客人过敏史中包含 药物限制中过敏史 
                            else if (bsRecipeLimit[i].LimitName == "过敏史" && !string.IsNullOrWhiteSpace(CurrentPatient.Sensitive) && CurrentAdEmr.AllErgy.Contains(bsRecipeLimit[i].LimitContent))
                            {
                                //如果是提示的话就提示医生 
                                bool add;
                                if (bsRecipeLimit[i].LimitType == 1)
                                {
                                    bool? result = FrmMessageBox.ShowDialog(string.Format("该客人过敏史中包含【{0}】,是否继续开该项药物?", bsRecipeLimit[i].LimitContent), "系统提示");
                                    add = (result == true) ? true : false;
                                }
                                else add = false;

                                //如果是添加的话就执行添加项目
                                if (add)
                                {
                                    // Same handling as the history branch: add on Yes, block on
                                    // type 2, leave otherwise.
                                    AddBsItem(bsItem, false);
                                    isRun = true;
                                }
                                //如果是禁止添加弹出提示禁止添加
                                else if (bsRecipeLimit[i].LimitType == 2)
                                {
                                    FrmMessageRemind.Show(string.Format("该客人过敏史中包含【{0}】,禁止开该项药物。", bsRecipeLimit[i].LimitContent));
                                    isRun = true;
                                }
                                else
                                {
                                    // Leaves without running Collect, the same as the history
                                    // branch.
                                    return;
                                }
                            }
                            else
                            {
                                //判断是不是最后一个循环如果是最后一个循环就判断执行AddBsItem中方法没有执行如果为执行就执行添加方法
                                if (i == bsRecipeLimit.Count - 1 && !isRun)
                                {
                                    // A non-matching limit adds the item only on the last
                                    // iteration, and only if no earlier iteration handled it. A
                                    // single non-matching limit therefore adds it once.
                                    AddBsItem(bsItem, false);
                                }
                            }

                        }
                    }
                    else
                    {
                        // Without any recipe limits the item is added straight away.
                        AddBsItem(bsItem, false);
                    }
                }
                else
                {
                    AddBsItem(bsItem, false);
                }
            }
            else if (parameter is ItemsTreeNodeTempate)
            {
                // Template nodes are expanded by level in GetBsItemInfo.
                GetBsItemInfo(parameter);
            }

            //汇总所有条数和价格 
            Collect();

        }

        /// <summary>
        /// 获取BsItem信息
        /// </summary>
        /// <param name="parameter"></param>
        private void GetBsItemInfo(object parameter)
        {
            // Level 2 nodes stand for a package: every child is added as a package line whose
            // TjPackageID is the node's own item ID. Level 3 is a single non-package item. Other
            // levels add nothing.
            ItemsTreeNodeTempate itemsTreeNodeTempate = parameter as ItemsTreeNodeTempate;

            if (itemsTreeNodeTempate.NodeLv == 2)
            {
                foreach (var treeNodeTempate in itemsTreeNodeTempate.ItemsTreeNodeDtl)
                {
                    // Must be set before AddBsItem, because SetOuRecipeDtl(BsItem) copies
                    // _bsItemInfoId into TjPackageID and AddRecipeDtl uses it for package lines.
                    _bsItemInfoId = itemsTreeNodeTempate.BsItemInfo.ID;

                    AddBsItem(treeNodeTempate.BsItemInfo, true);
                }
            }
            else if (itemsTreeNodeTempate.NodeLv == 3)
            {
                _bsItemInfoId = 0;

                // A single template item is added as a normal line with package ID 0.
                AddBsItem(itemsTreeNodeTempate.BsItemInfo, false);
            }


        }

        /// <summary>
        /// 添加治疗方案模板项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddItemsTreeNodeTempate(BsItem bsItem)
        {
            // In the Other item type, the search result is looked up among the children of each
            // top template node. The children of the first match are added instead of the item
            // itself.
            if (ItemsType == (int)EnumTreatmentItemsType.Other)
            {
                foreach (ItemsTreeNodeTempate node in ItemsTreeNodeTempateList)
                {
                    ItemsTreeNodeTempate nodeTempate = node.ItemsTreeNodeDtl.Find(t => t.BsItemInfo.ID == bsItem.ID);

                    if (nodeTempate == null)
                    {
                        // Nodes that do not contain the item are skipped. If no node contains it,
                        // nothing is added.
                        continue;
                    }

                    foreach (ItemsTreeNodeTempate nodeDtl in nodeTempate.ItemsTreeNodeDtl)
                    {
                        AddBsItem(nodeDtl.BsItemInfo, false);
                    }

                    // Stops after the first node that contains the item, so its children are added
                    // only once.
                    break;
                }
            }
            else
            {
                // Other item types add the selected item directly, using whatever value
                // _bsItemInfoId currently holds.
                AddBsItem(bsItem, false);
            }
        }
        /// <summary>
        /// 体检建议和主记录
        /// </summary>
        private void FilterTjSummary()
        {
            //获取主单中存在的科室建议
            List<string> locationIDS = CheckDtl.ToList().CopyTo("TjLocationID").Distinct().ToList();

            //现价项目中存在的存在的科室建议
            List<string> recipelocationIDS = _chargedRecipeDtlList.CopyTo("TjLocationID").Distinct().ToList();

            // Locations from charged lines are merged in without duplicates, and location "0" from
            // that list is skipped.
            foreach (string s in recipelocationIDS)
            {
                if (!locationIDS.Contains(s) && s != "0")
                {
                    locationIDS.Add(s);
                }
            }

            //如果套餐中有科室则生成科室建议
            if (locationIDS.Count > 0)
            {
                //添加科室建议
                AddTjSummary(locationIDS);
                //添加科室建议主记录列表
                AddTjSummaryList(locationIDS);

                // Stamps the patient and registration IDs onto the summary rows, including rows
                // just created by AddTjSummaryList.
                _treatmentPlanInfo.TjSummaryList.Fill("PatID", CurrentPatient.PatId);
                _treatmentPlanInfo.TjSummaryList.Fill("MzRegId", CurrentPatient.ID);
            }
            else
            {
                RemoveTjSummary();
            }
        }

        /// <summary>
        /// 移除科室建议
        /// </summary>
        private void RemoveTjSummary()
        {
            if (_treatmentPlanInfo.TjSummaryList == null || _treatmentPlanInfo.TjSummaryList.Count < 0)
            {
                return;
            }

            foreach (TjSummary summary in _treatmentPlanInfo.TjSummaryList.DeepClone() as List<TjSummary>)
            {
                if (summary.ID < 0)
                {
                    return;
                }

                // Saved summaries have their IDs queued in DelTjSummaryIDs for deletion.
                _treatmentPlanInfo.DelTjSummaryIDs.Add(summary.ID);
                _treatmentPlanInfo.TjSummaryList.Remove(summary);
            }
        }

        /// <summary>
        /// 添加科室建议主记录
        /// </summary>
        /// <param name="tjLocationIDs"></param>
        private void AddTjSummaryList(List<string> tjLocationIDs)
        {
            // Adds one summary per location that has none yet. Int32.Parse throws FormatException
            // on a location string that is not an integer.
            foreach (string strParameter in tjLocationIDs)
            {
                if (!_treatmentPlanInfo.TjSummaryList.Any(t => t.TjLocationID == Int32.Parse(strParameter)))
                {
                    TjSummary tjSummary = new TjSummary();
                    tjSummary.TjLocationID = Int32.Parse(strParameter);

                    // A location missing from the local cache gets no summary row.
                    BsTjLocation bsTjLocation = Config.Common.UtilsLocCache.GetCacheByID<BsTjLocation>(tjSummary.TjLocationID);

                    if (bsTjLocation == null)
                    {
                        continue;
                    }

                    //查询是否为自动汇总
                    if (bsTjLocation.IsAutoSummary)
                    {
                        // Auto-summary locations are created already finished, with the location's
                        // guide tips as text and the current time.
                        tjSummary.IsOver = true;
                        tjSummary.Summary = bsTjLocation.GuideTips;
                        tjSummary.OperTime = DateTime.Now;
                    }

                    // The new summary has ID 0 here; PatID and MzRegId are filled afterwards by
                    // FilterTjSummary.
                    _treatmentPlanInfo.TjSummaryList.Add(tjSummary);
                }
            }

        }
        /// <summary>
        ///移除科室建议
        /// </summary>
        /// <param name="tjLocationIDs"></param>
        private void AddTjSummary(List<string> tjLocationIDs)
        {
            // Collects summaries whose location is no longer in the list.
            var tjSummaryList = SetTjSummaryItem(tjLocationIDs);

            foreach (TjSummary summary in tjSummaryList.Distinct().ToList())
            {
                if (summary.ID < 0)
                {
                    _treatmentPlanInfo.TjSummaryList.Remove(summary);
                    return;
                }
                // Saved stale summaries get their IDs queued in DelTjSummaryIDs.
                _treatmentPlanInfo.DelTjSummaryIDs.Add(summary.ID);
            }
        }

        /// <summary>
        /// 获取需要移除的科室建议
        /// </summary>
        /// <param name="tjLocationIDs"></param>
        /// <returns></returns>
        private List<TjSummary> SetTjSummaryItem(List<string> tjLocationIDs)
        {
            // Returns the summaries whose TjLocationID equals none of the given IDs.
            List<TjSummary> tjSummaries = new List<TjSummary>();

            foreach (var item in _treatmentPlanInfo.TjSummaryList)
            {
                // With IDs ["3","5"], a summary at location 4 fails both and is added at i = 1;
                // one at location 5 breaks out at i = 1 and is kept. An empty ID list adds
                // nothing.
                for (int i = 0; i < tjLocationIDs.Count; i++)
                {
                    if (item.TjLocationID == int.Parse(tjLocationIDs[i]))
                    {
                        break;
                    }

                    if (i + 1 == tjLocationIDs.Count)
                    {
                        tjSummaries.Add(item);
                    }
                }
            }

            // The returned items are the same objects held in TjSummaryList, not copies.
            return tjSummaries;
        }

        /// <summary>
        /// 删除客人处置
        /// </summary>
        /// <param name="parameter">客人处置</param>
        private void DeleteBsItemClickExecute(object parameter)
        {
            // Only OuRecipeDtl rows from the grid are handled.
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }

            OuRecipeDtl removeOuRecipeDtl = parameter as OuRecipeDtl;

            //检验检查鉴于选择标本已经生成那么不可删除
            if (removeOuRecipeDtl.RecipeDtlId > 0 && removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Check)
            {
                // A saved check line is blocked when its first TjItemRecord is marked finished.
                // Unsaved lines (RecipeDtlId 0) skip this lookup.
                List<TjItemRecord> list = Config.Service.DBClientService.GetList<TjItemRecord>("OuRecipeDtlID =@0", removeOuRecipeDtl.RecipeDtlId);
                if (list.Count > 0)
                {
                    if (list.FirstOrDefault().IsOver)
                    {
                        FrmMessageRemind.Show("该项目已完成不允许删除！如需删除请联系健康管理师取消完成！");
                        return;
                    }
                }
            }

            // Items that have been executed or charged are also blocked, before the doctor is
            // asked to confirm.
            // 执行过几次（未执行完）的也不能删
            if (removeOuRecipeDtl.IsAttach || HasExecutedSessions(removeOuRecipeDtl))
            {
                FrmMessageRemind.Show("该项目已经执行不允许删除！");
                return;
            }

            // Charged lines are blocked after the execution check, so an executed and charged line
            // shows the execution message.
            if (removeOuRecipeDtl.IsCharge)
            {
                FrmMessageRemind.Show("该项目已经收费不允许删除！");
                return;
            }

            bool? messResult = (FrmMessageBox.ShowDialog(string.Format("您确定要删除项目【{0}】？", removeOuRecipeDtl.ItemName), "系统提示"));

            // Only an explicit No cancels; a null dialog result goes on to delete.
            if (messResult == false)
            {
                return;
            }

            // The line type picks the visible list it is removed from; RemoveOuRecipeDtl then
            // updates the plan and totals.
            if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Treatment)
            {
                this.RemoveOuRecipeDtl(TreatmentDtl, removeOuRecipeDtl);
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Physiotherapy)
            {
                this.RemoveOuRecipeDtl(PhysiotherapyDtl, removeOuRecipeDtl);
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Check)
            {
                this.RemoveOuRecipeDtl(CheckDtl, removeOuRecipeDtl);
                // Check lines also drop their sample record via RemoveTjItemRecord.
                this.RemoveTjItemRecord(removeOuRecipeDtl);
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Medicine)
            {
                // Medicine lines are removed only from the currently selected western
                // prescription, and only when the index is in range.
                if (this.WesternHerbIndex >= 0 && this.WesternHerbList.Count > this.WesternHerbIndex)
                {
                    this.RemoveOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, removeOuRecipeDtl);
                }
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.ChinaMedicine)
            {
                if (this.HerbIndex >= 0 && this.ChineseHerbList.Count > this.HerbIndex)
                {
                    this.RemoveOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, removeOuRecipeDtl);
                }
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Other)
            {
                // Other and Chil lines share OtherItemDtl, which matches where AddBsItem puts Chil
                // items.
                this.RemoveOuRecipeDtl(this.OtherItemDtl, removeOuRecipeDtl);
            }
            else if (removeOuRecipeDtl.LsRepType == (int)EnumRecipeType.Chil)
            {
                this.RemoveOuRecipeDtl(this.OtherItemDtl, removeOuRecipeDtl);
            }

        }
        /// <summary>
        /// 移除处方项目 并重新计算汇总结果
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="removeOuRecipeDtl"></param>
        private void RemoveOuRecipeDtl(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, OuRecipeDtl removeOuRecipeDtl)
        {
            // The line is removed from the visible list before the plan is updated.
            OuRecipeDtlList.Remove(removeOuRecipeDtl);
            // Only the first plan row with the same item and ID is dropped (two lines of one item
            // differ by ID; unsaved lines all have ID 0). A saved row (ID > 0) is also queued for
            // deletion on save.
            foreach (OuRecipeDtl ouRecipeDtl in _treatmentPlanInfo.RecipeDtlList)
            {
                if (ouRecipeDtl.ItemID == removeOuRecipeDtl.ItemID && ouRecipeDtl.ID == removeOuRecipeDtl.ID)
                {
                    if (ouRecipeDtl.ID > 0)
                    {
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(ouRecipeDtl.ID);
                    }

                    _treatmentPlanInfo.RecipeDtlList.Remove(ouRecipeDtl);
                    break;
                }
            }
            // Totals are recomputed after each removal so the amount properties match the
            // remaining lines.
            this.Collect();
        }

        /// <summary>
        ///BMI数据 计算
        /// </summary>
        /// <param name="param">参数</param>
        private void PatientHeightCountExecute(object param)
        {
            // Needs the patient's height and weight.
            if (CurrentPatient == null)
            {
                return;
            }

            if (CurrentPatient.Weight != 0 && CurrentPatient.Height != 0)
            {
                // BMI is Weight divided by Height squared, rounded to two decimals and stored as
                // text. Weight 60 and Height 1.6 give 60/2.56 = 23.4375, stored as "23.44".
                CurrentAdEmr.BMI = Math.Round(CurrentPatient.Weight / (CurrentPatient.Height * CurrentPatient.Height), 2).ToString();
            }
            // Reassigned even when either value is 0, which leaves the stored BMI unchanged.
            this.CurrentAdEmr = this.CurrentAdEmr.DeepClone() as AdEmr;
        }


        #region ==================================初始化数据==============================================
        /// <summary>
        /// 配置病历数据
        /// </summary>
        protected override void SetPatientAdemr()
        {
            // Base setup runs first; the fields below then overwrite it with this screen's IDs,
            // time and encodings.
            base.SetPatientAdemr();

            // A registration without a doctor is given the logged-in doctor.
            if (CurrentPatient.DoctorId == 0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }

            CurrentAdEmr.LocationId = UserProfiles.LocationID;

            CurrentAdEmr.MzRegId = CurrentPatient.ID;

            CurrentAdEmr.OperId = UserProfiles.UserID;

            CurrentAdEmr.OperTime = DateTime.Now;

            CurrentAdEmr.PatID = CurrentPatient.PatId;

            // Encodes the three drinking flags as J, C or N.
            CurrentAdEmr.Wine = GetWine();

            // 宫颈

            CurrentAdEmr.Cervical = string.Format("{0};{1};{2}", this.StrCervical1.ToString(), this.StrCervical2.ToString(), this.StrCervical3.ToString());

            // 子宫

            CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3}", StrUterus1, TxtUterus, StrUterus2, StrUterus3);
        }

        /// <summary>
        /// 配置治疗计划相关信息属性
        /// </summary>
        protected override void SetTreatmentPlanInfo()
        {
            // Base plan setup runs first; the copy loop, DealExecuteDtl, FilterTjSummary and the
            // prescription stamping then follow in that order.
            base.SetTreatmentPlanInfo();

            //重新赋值信息
            foreach (OuRecipeDtl ouRecipeDtl in _allTreatmentDtlList)
            {
                // Only lines flagged IsModify are sent; unchanged lines are not copied into the
                // plan.
                if (ouRecipeDtl.IsModify == false)
                {
                    continue;
                }

                // The line's LsRepType is turned back into EnumRecipeType, and
                // SetOuRecipeDtl(OuRecipeDtl, ...) builds a fresh save copy.
                _treatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(ouRecipeDtl, EnumHelper.GetEnumItem<EnumRecipeType>(ouRecipeDtl != null ? ouRecipeDtl.LsRepType.ToString() : null)));
            }
            // Execution rows are built from the lines being sent, as the other treatment screens do.
            DealExecuteDtl();

            // Runs after the lines are copied, because FilterTjSummary reads check and charged
            // lines to decide which department summaries to keep.
            this.FilterTjSummary();

            // 设置处方的科室、医生和客人信息
            _treatmentPlanInfo.RecipeList.ForEach(t =>
            {
                // Every prescription is marked modified and stamped with the current location,
                // hospital and patient registration.
                t.IsModify = true;
                t.LocationId = UserProfiles.LocationID;
                // A doctor already on a prescription is kept, as the other treatment screens do.
                if (t.DoctorId == 0)
                    t.DoctorId = UserProfiles.DoctorID;
                t.HospitalID = UserProfiles.HospitalID;
                t.MzRegId = CurrentPatient.ID;
                t.PatId = CurrentPatient.PatId;
            });

            // Attaches the current patient and record to the plan object.
            _treatmentPlanInfo.CurrentPatient = CurrentPatient;

            _treatmentPlanInfo.ademr = this.CurrentAdEmr;


        }

        #endregion

        #region  病例事件
        /// <summary>
        /// 选择输入病程
        /// </summary>
        private void SelectPathographyText()
        {
            // Does nothing without a record or when the input text is blank.
            if (CurrentAdEmr == null || string.IsNullOrWhiteSpace(this.PathographyText))
            {
                return;
            }

            // Text is appended directly with no separator.
            CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory + this.PathographyText;

            CurrentAdEmr.PresentHistory.Trim();

            // A new instance is assigned after the edit.
            CurrentAdEmr = this.CurrentAdEmr.DeepClone() as AdEmr;

            // Clearing the property re-enters its setter, which returns immediately because the
            // text is now blank.
            this.PathographyText = string.Empty;
        }

        /// <summary>
        /// 选择处置建议
        /// </summary>
        private void SelectTreatmentAdviseText()
        {
            // Works on CurrentPatient, not the medical record.
            if (CurrentPatient == null || string.IsNullOrWhiteSpace(this.TreatmentAdviseText))
            {
                return;
            }

            CurrentPatient.TreatmentAdvise = CurrentPatient.TreatmentAdvise + this.TreatmentAdviseText;

            CurrentPatient.TreatmentAdvise.Trim();

            // The patient is replaced with a deep copy after the edit.
            CurrentPatient = this.CurrentPatient.DeepClone() as uspHisOuPatientQry;

            this.TreatmentAdviseText = string.Empty;
        }

        /// <summary>
        /// 选择输入主诉信息
        /// </summary>
        private void SelectMainInformText()
        {
            if (CurrentAdEmr == null || string.IsNullOrWhiteSpace(this.MainInformText))
            {
                return;
            }

            // Appended directly to the complaint with no separator.
            CurrentAdEmr.Complaint = CurrentAdEmr.Complaint + this.MainInformText;

            CurrentAdEmr.Complaint.Trim();

            CurrentAdEmr = this.CurrentAdEmr.DeepClone() as AdEmr;

            this.MainInformText = string.Empty;
        }
        #endregion


        #region 酒

        /// <summary>
        /// 设置酒
        /// </summary>
        private void SetWine()
        {
            // All three flags are cleared first so only one stays set.
            this.Often = false;
            this.Onally = false;
            this.Never = false;

            // J selects 'often', C selects 'occasionally', and any other value, including null or
            // N, selects 'never'.
            if (CurrentAdEmr.Wine == STRING_PARAMETER_WINE_J)
            {
                this.Often = true;
            }
            else if (CurrentAdEmr.Wine == STRING_PARAMETER_WINE_C)
            {
                this.Onally = true;
            }
            else
            {
                this.Never = true;
            }
        }

        /// <summary>
        ///酒属性值
        /// </summary>
        /// <returns>酒属性值</returns>
        private string GetWine()
        {
            // Checked in order Often, Onally, then 'never' as the fallback, so no flags set gives
            // N.
            if (this.Often)
            {
                return STRING_PARAMETER_WINE_J;
            }
            else if (this.Onally)
            {
                return STRING_PARAMETER_WINE_C;
            }
            else
            {
                return STRING_PARAMETER_WINE_N;
            }
        }
        #endregion

        /// <summary>
        /// 过敏史
        /// </summary>
        private void GetHistoryAndSensitive()
        {
            // Rebuilds the patient's history text from the record's history fields and disease
            // flags.
            if (CurrentPatient == null)
            {
                return;
            }

            string personHistory = string.Empty;
            string sensitive = string.Empty;

            // Sections are added in fixed order. SurgeryHistory "阑尾" with only Hypertension set
            // gives "外科手术史:阑尾; 高血压;".
            if (!string.IsNullOrWhiteSpace(this.CurrentAdEmr.SurgeryHistory))
            {
                personHistory = string.Format("外科手术史:{0};", this.CurrentAdEmr.SurgeryHistory);
            }

            if (!string.IsNullOrWhiteSpace(this.CurrentAdEmr.MedicalHistory))
            {
                personHistory += string.Format(" 内科疾病史:{0};", this.CurrentAdEmr.MedicalHistory);
            }

            if (!string.IsNullOrWhiteSpace(this.CurrentAdEmr.InfectionHistory))
            {
                personHistory += string.Format(" 传染病史:{0};", this.CurrentAdEmr.InfectionHistory);
            }

            if (!string.IsNullOrWhiteSpace(this.CurrentAdEmr.OtherHistory))
            {
                personHistory += string.Format(" 其他既往史:{0};", this.CurrentAdEmr.OtherHistory);
            }

            // Each true disease flag adds its name with a leading space and a trailing ';'.
            if (this.CurrentAdEmr.TheFlu)
            {
                personHistory = string.Format("{0} 流感;", personHistory);
            }

            if (this.CurrentAdEmr.ChickenPox)
            {
                personHistory = string.Format("{0} 水痘;", personHistory);
            }

            if (this.CurrentAdEmr.Rubella)
            {
                personHistory += " 风疹;";
            }

            if (this.CurrentAdEmr.HPV)
            {
                personHistory = string.Format("{0} HPV;", personHistory);
            }

            if (this.CurrentAdEmr.Hypertension)
            {
                personHistory = string.Format("{0} 高血压;", personHistory);
            }

            if (this.CurrentAdEmr.Asthma)
            {
                personHistory = string.Format("{0} 哮喘;", personHistory);
            }

            if (this.CurrentAdEmr.Diabetes)
            {
                personHistory = string.Format("{0} 糖尿病;", personHistory);
            }

            if (this.CurrentAdEmr.ThyroidDisease)
            {
                personHistory = string.Format("{0} 甲状腺疾病;", personHistory);
            }

            if (this.CurrentAdEmr.Cardiopathy)
            {
                personHistory = string.Format("{0} 心脏病;", personHistory);
            }

            if (this.CurrentAdEmr.ThromboticDiseases)
            {
                personHistory = string.Format("{0} 血栓性疾病;", personHistory);
            }

            if (!string.IsNullOrWhiteSpace(this.CurrentAdEmr.FamilyHistoryOther))
            {
                personHistory += string.Format(" 其他家族病史:{0};", this.CurrentAdEmr.FamilyHistoryOther);
            }

            // Writes the rebuilt text and the allergy text to the patient;
            // DataGridDoubleClickExecute later checks recipe limits against PersonHistory.
            sensitive = this.SetPresentPatient(personHistory);

        }
        /// <summary>
        /// 设置客人信息中的过敏史
        /// </summary>
        /// <param name="personHistory">客人既往史</param>
        /// <returns>客人过敏史</returns>
        private string SetPresentPatient(string personHistory = null)
        {
            // The allergy text comes only from CurrentAdEmr.AllErgy.
            string strSensitive = this.CurrentAdEmr.AllErgy;

            // PersonHistory is replaced outright, so it becomes empty when no section applies.
            this.CurrentPatient.PersonHistory = personHistory;
            this.CurrentPatient.Sensitive = strSensitive;
            this.CurrentPatient = this.CurrentPatient.DeepClone() as uspHisOuPatientQry;

            // Publishes the updated copy under this topic string so subscribers receive it.
            EventAggregatorInstance.Publish(this.CurrentPatient, "DcindexViewModel-CurrentPatient");
            return strSensitive;
        }
        /// <summary>
        /// 更新客人信息
        /// </summary>
        /// <param name="value">客人数据</param>
        protected override bool SetPatientOuHosInfo(uspHisOuPatientQry value)
        {
            // Wine flags are synced from the record only when the base accepts the new patient.
            if(base.SetPatientOuHosInfo(value))
            {
                this.SetWine();
                return true;
            }

            return false;
        }



        /// <summary>
        /// 获取治疗计划相关信息
        /// </summary>
        protected override void GetTreatmentPlanInfo()
        {
            // After the base load, summaries, uncharged sample records and execution records are
            // fetched by registration ID.
            base.GetTreatmentPlanInfo();

            //获取科室建议
            _treatmentPlanInfo.TjSummaryList = Config.Service.DBClientService.GetList<TjSummary>("MzRegId = @0", CurrentPatient.ID);

            //获取样本录入信息
            _treatmentPlanInfo.TjRecordList = Config.Service.DBClientService.GetList<TjItemRecord>("MzRegId = @0", CurrentPatient.ID).FindAll(t => t.IsCharge == false);

            //获取执行记录
            this._ouExecuteList = Config.Service.DBClientService.GetList<OuExecute>("MzRegId = @0", CurrentPatient.ID);
        }

        /// <summary>
        /// 处理TabControl Index变化
        /// </summary>
        /// <param name="enumConTabIndex"></param>
        protected override void ConTabIndexChanged(EnumConTabIndex enumConTabIndex)
        {
            // Same flag mapping as PrintBtnVisibility.
            switch (enumConTabIndex)
            {
                case EnumConTabIndex.Treatment:
                    this.IsPrintEmr = false;
                    this.IsPrintEmr1 = true;
                    break;
                default:
                    this.IsPrintEmr = true;
                    this.IsPrintEmr1 = false;
                    break;
            }

            // Each tab switch rebuilds the patient's history and allergy text.
            this.GetHistoryAndSensitive();
        }
        /// <summary>
        /// 设置病历信息
        /// </summary>
        protected override void SetPatientAdEmrInfo()
        {
            // Uses the property setters. The values come from the record itself, so each setter
            // finds its slot equal and leaves Uterus unchanged.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                string[] arr = CurrentAdEmr.Uterus.Split(';');

                // Fewer than four parts leaves the current uterus values in place.
                if (!(arr.Count() < 4))
                {
                    StrUterus1 = arr[0];
                    TxtUterus = arr[1];
                    StrUterus2 = arr[2];
                    StrUterus3 = arr[3];
                }
            }
            else
            {
                // With an empty record the setters' own guards skip any rewrite, so only the
                // fields and bindings get the defaults.
                StrUterus1 = "前位";
                TxtUterus = "正常大小";
                StrUterus2 = "活动:可,质地:中等";
                StrUterus3 = "骶韧带触痛结节及缩短:未及";
            }

            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                string[] arr = CurrentAdEmr.Cervical.Split(';');

                // Needs at least three parts. The third is written to the field directly, so no
                // Cervical rewrite happens for it.
                if (!(arr.Count() < 3))
                {
                    StrCervical1 = arr[0];
                    StrCervical2 = arr[1];

                    // An empty third part, as produced by the "a;b;" form, is shown as "/".
                    if (string.IsNullOrEmpty(arr[2]))
                    {
                        this._strCervical3 = "/";
                    }
                    else
                    {
                        this._strCervical3 = arr[2];
                    }
                }
            }
            else
            {
                // Defaults for an empty record; the third finding is set through its field.
                StrCervical1 = "光";
                StrCervical2 = "举痛(-)";
                this._strCervical3 = "/";
            }
        }

        #region  =======================================检查方法==================================

        /// <summary>
        ///  设置处方明细
        /// </summary>
        /// <param name="OuRecipeDtl">处方明细</param>
        /// <param name="recipeType">处方种类</param>
        /// <returns>处方明细</returns>
        protected override OuRecipeDtl SetOuRecipeDtl(OuRecipeDtl OuRecipeDtl, EnumRecipeType recipeType)
        {
            // Builds a new save copy. ID comes from RecipeDtlId, and package lines are saved at
            // their PagePrice with IsAutoCharge set.
            OuRecipeDtl ouRecipeDtl = new OuRecipeDtl
            {
                ID = OuRecipeDtl.RecipeDtlId,
                ItemName = OuRecipeDtl.ItemName,
                ItemID = OuRecipeDtl.ItemID,
                UnitDiagId = OuRecipeDtl.UnitDiagId,
                UnitDiag = OuRecipeDtl.UnitDiag,
                Spec = OuRecipeDtl.Spec,
                UsageId = OuRecipeDtl.UsageId,
                Totality = OuRecipeDtl.Totality,
                DiscDiag = OuRecipeDtl.DiscDiag,
                Amount = OuRecipeDtl.Amount,
                AmountPay = OuRecipeDtl.AmountPay,
                AmountDiscount = OuRecipeDtl.AmountDiscount,
                RecipeId = OuRecipeDtl.RecipeId,
                PriceDiag = OuRecipeDtl.IsPage ? OuRecipeDtl.PagePrice : OuRecipeDtl.PriceDiag,
                Memo = OuRecipeDtl.Memo,
                IsOtherFee = OuRecipeDtl.IsOtherFee,
                IsDisposal = OuRecipeDtl.IsDisposal,
                ListNum = 1,
                IsAutoCharge = OuRecipeDtl.IsPage,
                IsAttach = false,
                IsCharged = false,
                IsIssue = false,
                IsBack = false,
                IsDoctorInput = true,
                LocationId = UserProfiles.LocationID,
                DoctorId = UserProfiles.DoctorID,
                PatTypeName = CurrentPatient != null ? this.CurrentPatient.PatTypeName : string.Empty,
                GroupNum = (int)recipeType,
                LsRepType = (int)recipeType,
                TjLocationID = OuRecipeDtl.TjLocationID,
                IsModify = true,
                RecipeNum = OuRecipeDtl.RecipeNum,
                IsVipDeduction = OuRecipeDtl.IsVipDeduction,
                FrequencyId = OuRecipeDtl.FrequencyId,
                Days = OuRecipeDtl.Days,
                Dosage = OuRecipeDtl.Dosage,
                UnitTakeId = OuRecipeDtl.UnitTakeId,
                TjPackageID = OuRecipeDtl.TjPackageID,
            };
            // Status flags are reset to false, DoctorInput is true, and GroupNum and LsRepType
            // both take the recipe type value.
            return ouRecipeDtl;
        }

        /// <summary>
        /// 添加处置项目
        /// </summary>
        /// <param name="bsItem">处方项目</param>
        /// <param name="isPackage">是否为套餐项目</param>
        protected override void AddBsItem(BsItem bsItem, bool isPackage = false)
        {
            // Items flagged IsOnlyForSys are checked against store stock. They are blocked only
            // when store rows exist and their stock sums to 0 or less; an item with no store rows
            // passes.
            if (bsItem.IsOnlyForSys)
            {
                List<HuStores> stores = Config.Service.DBClientService.GetList<HuStores>("ItemId=@0", bsItem.ID);
                if (stores.Count > 0 && stores.Sum(p => p.StockNum) <= 0)
                {
                    FrmMessageRemind.Show(string.Format("项目【{0} 】库存为0,请先入库存！", bsItem.Name));
                    return;
                }
            }
            if (isPackage)
            {
                bsItem.PriceDiag = bsItem.PriceDiag;
            }

            // ItemsGenre picks the target list. A genre not listed here adds nothing.
            if (ItemsGenre == (int)EnumTreatGenre.Treatment)
            {
                this.AddRecipeDtl(this.TreatmentDtl, bsItem, EnumRecipeType.Treatment, string.Empty, 0, isPackage);
            }
            else if (ItemsGenre == (int)EnumTreatGenre.Check)
            {
                // The sample item record is created only after AddRecipeDtl reports a successful
                // add or increment.
                if (this.AddRecipeDtl(this.CheckDtl, bsItem, EnumRecipeType.Check, string.Empty, 0, isPackage))
                {
                    this.AddTjItem(bsItem);
                }
            }
            else if (ItemsGenre == (int)EnumTreatGenre.Medicine)
            {
                // Medicine goes into the selected western prescription and takes that
                // prescription's RecipeNum.
                if (this.WesternHerbIndex >= 0 && this.WesternHerbList.Count > 0)
                {
                    WestHerb westHerb = this.WesternHerbList[this.WesternHerbIndex];
                    this.AddRecipeDtl(westHerb.WestHerbDtl, bsItem, EnumRecipeType.Medicine, westHerb.HerbOuRecipe.RecipeNum, 0, isPackage);
                }
            }
            else if (ItemsGenre == (int)EnumTreatGenre.Chil)
            {
                // Chil items go into OtherItemDtl.
                this.AddRecipeDtl(OtherItemDtl, bsItem, EnumRecipeType.Chil, string.Empty, 0, isPackage);
            }
            else if (ItemsGenre == (int)EnumTreatGenre.ChinaMedicine && this.HerbIndex >= 0 && this.ChineseHerbList.Count() > 0)
            {
                // Chinese medicine needs a valid selected herb prescription; otherwise the item is
                // ignored.
                ChineseHerb chineseHerb = this.ChineseHerbList[this.HerbIndex];
                this.AddRecipeDtl(chineseHerb.ChineseHerbDtl, bsItem, EnumRecipeType.ChinaMedicine, chineseHerb.HerbOuRecipe.RecipeNum, 0, isPackage);
            }
        }

        /// <summary>
        /// 添加处置项目到列表
        /// </summary>
        /// <param name="recipeDtlList">处方明细列表</param>
        /// <param name="bsItem">处置项目信息</param>
        /// <param name="recipeType">处方种类</param>
        /// <param name="recipeNum">处方号</param>
        /// <param name="groupNum">组号</param>
        /// <param name="isPackage">是否为套餐项目</param>
        protected override bool AddRecipeDtl(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, string recipeNum = "", int groupNum = 0, bool isPackage = false)
        {
            if (recipeDtlList != null || recipeDtlList.Any())
            {
                // An item already in the list is counted up rather than added as a second line.
                for (int i = 0; i < recipeDtlList.Count; i++)
                {
                    if (recipeDtlList[i].ItemID == bsItem.ID)
                    {
                        // The base CheckCanAddItem can refuse the increment, in which case nothing
                        // changes.
                        if (!this.CheckCanAddItem(recipeDtlList, bsItem, recipeType, i))
                        {
                            return false;
                        }

                        // The line is removed and inserted again at the same index after editing.
                        // On an ObservableCollection this raises change notifications, so a bound
                        // grid redraws the row.
                        OuRecipeDtl ouRecipeDtl = recipeDtlList[i];
                        recipeDtlList.Remove(recipeDtlList[i]);
                        // Totality 1 becomes 2. With catalogue price 50, DiscDiag 90 and line
                        // PriceDiag 50 this gives AmountPay 90, AmountDiscount 10 and Amount 100.
                        ouRecipeDtl.Totality++;
                        // AmountPay and AmountDiscount use the catalogue price bsItem.PriceDiag,
                        // while Amount uses the line's own PriceDiag.
                        ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * bsItem.PriceDiag * (ouRecipeDtl.DiscDiag / 100);
                        ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * bsItem.PriceDiag * (1 - ouRecipeDtl.DiscDiag / 100);
                        ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;
                        // Package lines take the current _bsItemInfoId as package ID; other lines
                        // are reset to 0.
                        if (ouRecipeDtl.IsPage == true)
                        {
                            ouRecipeDtl.TjPackageID = _bsItemInfoId;
                        }
                        else
                        {
                            ouRecipeDtl.TjPackageID = 0;
                        }

                        ouRecipeDtl.LsRepType = (int)recipeType;

                        recipeDtlList.Insert(i, ouRecipeDtl);
                        // Increments are sent to the plan as well as new lines.
                        AddRecipeDtlToTreatmentPlan(ouRecipeDtl, recipeType);
                        return true;
                    }
                }
            }


            double oldCount = recipeDtlList.Where(t => t.ItemID == bsItem.ID).Sum(t => t.Amount);


            // No matching line was found, so a new one is built with group 0 and the given recipe
            // number.
            OuRecipeDtl newOuRecipeDtl = SetOuRecipeDtl(bsItem, 0, recipeType, oldCount, recipeNum, 0, false, isPackage);

            // Appended at the end of the list, then registered in the plan.
            recipeDtlList.Add(newOuRecipeDtl);
            AddRecipeDtlToTreatmentPlan(newOuRecipeDtl, recipeType);
            return true;
        }

        /// <summary>
        /// 处方项目加入治疗计划相关信息
        /// </summary>
        /// <param name="recipeDtl">处方新项目</param>
        /// <param name="recipeType">处方种类</param>
        /// <param name="isCheckUsageItem">检查是否有拆分项目</param>
        protected override void AddRecipeDtlToTreatmentPlan(OuRecipeDtl recipeDtl, EnumRecipeType recipeType, bool isCheckUsageItem = true)
        {
            // Always passes false for isCheckUsageItem, whatever the caller gave.
            base.AddRecipeDtlToTreatmentPlan(recipeDtl, recipeType, false);
        }

        /// <summary>
        /// 设置处方明细
        /// </summary>
        /// <param name="bsItem">处方项目</param>
        /// <param name="groupNum">组号</param>
        /// <param name="recipeType">处方种类</param>
        /// <param name="isPackage">是否为套餐项目</param>
        /// <returns>处方明细</returns>
        protected override OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, EnumRecipeType recipeType = EnumRecipeType.Medicine, double oldCount = 0, string recipeNum = "", double totality = 0, bool isUsageItem = false, bool isPackage = false)
        {
            // Builds a new line from a catalogue item. A package line records PagePrice as the
            // catalogue price and zeroes OldPriceDiag and VipPriceDiag.
            OuRecipeDtl ouRecipeDtl = new OuRecipeDtl
            {
                ItemName = bsItem.Name,
                ItemID = bsItem.ID,
                PriceDiag = bsItem.PriceDiag,
                UnitDiag = bsItem.UnitDiag,
                UnitDiagId = bsItem.UnitDiagId,
                UnitTakeId = bsItem.UnitTakeId,
                UnitTakeName = bsItem.UnitTakeName,
                TjPackageID = _bsItemInfoId,
                IsPage = isPackage,
                PagePrice = isPackage ? bsItem.PriceDiag : 0,
                Totality = bsItem.ItemNumber > 1 ? bsItem.ItemNumber : 1,
                Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage,
                Days = 1,
                UsageId = bsItem.UsageId,
                FrequencyId = bsItem.FrequencyId,
                Spec = bsItem.Spec,
                GroupNum = groupNum,
                IsDisposal = bsItem.IsDiscounts,
                OldPriceDiag = isPackage ? 0 : bsItem.PriceDiag,
                VipPriceDiag = isPackage ? 0 : bsItem.VIPPrice,
                IsVipDeduction = false,
                DiscDiag = 100,
                RecipeNum = recipeNum,
                IsModify = true,
                Memo = bsItem.Memo,
                TjLocationName = bsItem.TjLocationName,
                TjLocationID = bsItem.TjLocationID,
                Duration = bsItem.Duration,
                LsRepType = (int)recipeType,
                FeeMzId = bsItem.GroupMainId
            };

            // Only check lines carry the catalogue Code.
            if (recipeType == EnumRecipeType.Check)
            {
                ouRecipeDtl.Code = bsItem.Code;
            }

            // DiscDiag starts at 100, so AmountPay equals Amount and AmountDiscount is 0.
            // ItemNumber 3 at price 20 gives Amount 60, AmountPay 60 and AmountDiscount 0.
            double disDiag = 100;
            ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (disDiag / 100);

            ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (1 - ouRecipeDtl.DiscDiag / 100);


            ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;


            // The caller adds the returned line to a list; it is not added anywhere here.
            return ouRecipeDtl;
        }
        #endregion
        #region  属性变化
        /// <summary>
        /// 费用合计
        /// </summary>
        protected override void Collect()
        {

            //主治疗
            TreAmount = this.TreatmentDtl.Sum(t => t.Amount);
            //主治疗 在现价内的
            TreAfterAmount = this.TreatmentDtl.Where(m => !m.IsPage).Sum(t => t.AmountPay);

            //体检项目总金额
            PhyAmount = this.PhysiotherapyDtl.Sum(t => t.Amount);
            //体检项目总金额 在现价内的
            PhyAfterAmount = this.PhysiotherapyDtl.Where(m => !m.IsPage).Sum(t => t.AmountPay);

            //检查项目总金额
            CkAmount = this.CheckDtl.Sum(t => t.Amount);
            //检查项目总金额 在现价内的
            CkAfterAmount = this.CheckDtl.Where(m => !m.IsPage).Sum(t => t.AmountPay);

            //其他
            OtherAmount = this.OtherItemDtl.Sum(t => t.Amount);
            //其他 在现价内的
            OtherAfterAmount = this.OtherItemDtl.Where(m => !m.IsPage).Sum(t => t.AmountPay);


            //西药项目总金额
            double westernAmount = 0;
            // Western and herb totals are gathered in locals across all prescriptions, then
            // assigned once.
            double westernAfterAmount = 0;
            // Every western prescription counts, not only the selected one.
            foreach (WestHerb westHerb in WesternHerbList)
            {
                //在现价内的
                westernAmount += westHerb.WestHerbDtl.Where(m => !m.IsPage).Sum(t => t.Amount);
                // Package lines are left out of both western totals.
                westernAfterAmount += westHerb.WestHerbDtl.Where(m => !m.IsPage).Sum(t => t.AmountPay);
            }
            WesternAmount = westernAmount;
            WesternAfterAmount = westernAfterAmount;

            //中药
            double herAmount = 0;
            //中药 在现价内的
            double herAfterAmount = 0;
            // Each Chinese prescription's line totals are multiplied by its HowMany.
            foreach (ChineseHerb chineseHerb in ChineseHerbList)
            {
                // Lines summing to 30 with HowMany 7 add 210.
                herAmount += chineseHerb.ChineseHerbDtl.Sum(t => t.Amount) * chineseHerb.HerbOuRecipe.HowMany;
                herAfterAmount += chineseHerb.ChineseHerbDtl.Sum(t => t.AmountPay) * chineseHerb.HerbOuRecipe.HowMany;

            }
            // Herb totals, like the others, are assigned after the loop.
            HerAmount = herAmount;
            HerAfterAmount = herAfterAmount;


            //额外收费,不是现价里面的总价钱
            this.AllPagePrice = this._allTreatmentDtlList.Sum(m => m.PagePrice);

            //处方总金额
            BeforeAmount = TreAmount + PhyAmount + CkAmount + HerAmount + WesternAmount + OtherAmount;

            // Package lines left out of each category's paid total come back here through
            // AllPagePrice.
            AfterAmount = TreAfterAmount + PhyAfterAmount + CkAfterAmount + HerAfterAmount + WesternAfterAmount + AllPagePrice + OtherAfterAmount;
        }

        #endregion

    }
}
