/*
 * Drives a WPF form that registers, edits and soft-deletes outpatient records, plus a panel that
 * tops up or refunds a member's prepaid balance. Each way of loading a patient (messages from
 * other modules, quick search, card-number or name lookup) sets BsPatientInfo, rebuilds the
 * history rows with Arrangement, then mirrors sex, residency, age, photo and ID number into bound
 * UI properties. Saving runs the reverse path: SavePatientExcute copies those UI properties back,
 * validates through SaveCheck, sends the record and GetDhInfo's rows to SavePatientEx, then
 * reloads and publishes the ID. The recharge panel works on CurrentMember, apart from
 * BsPatientInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Business;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using System.ComponentModel;

using System.Windows.Controls;
using Oraycn.MCapture;
using AlneDor.WebInterface;
using System.Drawing.Imaging;
using Telemedicine.Core;
namespace AlneDor.ViewModel.OuPatient
{
    public partial class NewRegViewModel : ViewModelBase
    {
        /// <summary>
        /// The patient record the form edits. It stays null after construction until
        /// OnLoadViewModel runs Cancel or another module sends a patient ID; most handlers
        /// dereference it without a null check.
        /// </summary>
        private BsPatient _bsPatientInfo = null;
        private List<BsPatDisease> _lstPatDisease = null;
        /// <summary>
        /// Six single-entry history slots. Arrangement fills them from rows whose DhType is 1 to 6,
        /// in the order declared here, and GetDhInfo restamps those same types before saving.
        /// </summary>
        public BsPatDisease _opertion1 = null;
        public BsPatDisease _opertion2 = null;
        public BsPatDisease _traumatic1 = null;
        public BsPatDisease _traumatic2 = null;
        public BsPatDisease _transFusionHistory1 = null;
        public BsPatDisease _transFusionHistory2 = null;
        /// <summary>
        /// Radio-button states for sex. SetSex leaves exactly one of Male, Female and Other true,
        /// and GetSex reads them back with Male taking precedence.
        /// </summary>
        private bool _male = false;
        private bool _female = false;
        /// <summary>
        /// Residency radio pair with NoRes; SetResidents sets exactly one of them from
        /// BsPatientInfo.IsResidents.
        /// </summary>
        private bool _isRes = false;
        /// <summary>
        /// Age split into years, months and days. SetBirthDate fills all three from a birth date,
        /// and GetBirthDate turns them back into a date.
        /// </summary>
        private int _age = 0;
        private int _months = 0;
        private int _days = 0;
        /// <summary>
        /// Raw photo bytes that SavePatientExcute writes into BsPatientInfo.Photo; null is saved as
        /// an empty array.
        /// </summary>
        private byte[] _patientPhoto = null;
        /// <summary>
        /// Image shown in the view, built either from PatientPhoto bytes or straight from a chosen
        /// file.
        /// </summary>
        private BitmapImage _btmImg = null;
        /// <summary>
        /// Patient whose balance the recharge panel shows. It is set by MemberRechargeClickEvent or
        /// QuickSearchPatient2 and cleared when the panel closes.
        /// </summary>
        private BsPatient _currentMember = null;
        // 证件类型
        private List<BsCertificate> _lstCertificate = null;
        // 省级
        private List<BsAreaProvince> _lstBsAreaProvince = null;
        // 市级
        private List<BsAreaRegion> _lstBsAreaRegion = null;
        // 县级
        private List<BsCountry> _lstBsCountry = null;


        #region  错误消息
        /// <summary>
        /// Cleared at the start of every save and set afterwards to the save's error message or to
        /// the caught exception's message.
        /// </summary>
        public string ErrorString { get; set; }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public NewRegViewModel()
        {
            // Init starts the lookup-list load before commands exist. InitCommand must run before
            // the view binds, and SubscribeInit must run before other modules publish patient IDs
            // to this view.
            this.Init();
            this.InitCommand();
            this.SubscribeInit();

            // The worker runs Arrangement off the UI thread. BsPatientInfo is still null here, so
            // it only produces the blank history rows and empty slots.
            this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            this.bw.RunWorkerAsync();
        }


        #region 2017年08月01日 关闭摄像头，并且显示之前的照片
        /// <summary>
        /// Callbacks that the view assigns. Every caller checks each one for null before invoking
        /// it, so an unassigned callback is skipped.
        /// </summary>
        public Action SetBabyClick { get; set; }
        public Action CloseCamera { get; set; }
        public Action DisplayPhoto { get; set; }
        #endregion
        #region 2017年08月02日 关闭病人登记信息
        /// <summary>
        /// Invoked by Delete after a deletion attempt when the form was opened to edit a patient
        /// from another module.
        /// </summary>
        public Action CloseForm { get; set; }
        #endregion

        /// <summary>
        /// Runs on the worker thread, so Arrangement's property assignments happen off the UI
        /// thread on this path.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            //病人个人信息整理
            Arrangement();
        }
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        #region  ICommand
        /// <summary>
        /// 病人所有资料
        /// </summary>
        public ICommand PatientAllInfoClickCommand { get; set; }
        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand OnLoadCommand
        {
            get { return onLoadCommand; }
            private set { onLoadCommand = value; }
        }
        /// <summary>
        /// 选择出生日期命令
        /// </summary>
        public ICommand BirthDateSelectionChangedCommand
        {
            get { return birthDateSelectionChangedCommand; }
            private set { birthDateSelectionChangedCommand = value; }
        }
        /// <summary>
        /// 选择省份命令
        /// </summary>
        public ICommand ProvinceIdSelectionChangedCommand
        {
            get { return provinceIdSelectionChangedCommand; }
            private set { provinceIdSelectionChangedCommand = value; }
        }
        /// <summary>
        /// 选择市
        /// </summary>
        public ICommand RegionIdSelectionChangedCommand
        {
            get { return regionIdSelectionChangedCommand; }
            private set { regionIdSelectionChangedCommand = value; }
        }
        /// <summary>
        /// 保存病人信息命令
        /// </summary>
        public ICommand BsPatientCommitCommand
        {
            get { return bsPatientCommitCommand; }
            private set { bsPatientCommitCommand = value; }
        }
        /// <summary>
        /// 年龄变化
        /// </summary>
        public ICommand AgeChangedCommand
        {
            get { return ageChangedCommand; }
            private set { ageChangedCommand = value; }
        }
        /// <summary>
        /// 保存家庭信息命令
        /// </summary>
        public ICommand BsFamilyCommitCommand
        {
            get { return bsFamilyCommitCommand; }
            private set { bsFamilyCommitCommand = value; }
        }


        /// <summary>
        /// 验证身份证命令
        /// </summary>
        public ICommand CheckCardNoCommand
        {
            get { return checkCardNoCommand; }
            private set { checkCardNoCommand = value; }
        }


        private ICommand checkCardNoCommand;

        /// <summary>
        /// 上传病人头像命令
        /// </summary>
        public ICommand UpLoadImageCommand
        {
            get { return upLoadImageCommand; }
            private set { upLoadImageCommand = value; }
        }
        /// <summary>
        /// 根据姓名查找病人命令
        /// </summary>
        public ICommand SearchPatientCommand
        {
            get { return searchPatientCommand; }
            private set { searchPatientCommand = value; }
        }
        /// <summary>
        /// 快速病人病人查找
        /// </summary>
        public ICommand QuickSearchPatientCommand
        {
            get { return quickSearchPatientCommand; }
            private set { quickSearchPatientCommand = value; }
        }
        /// <summary>
        /// 会员充值快速病人查找
        /// </summary>
        public ICommand QuickSearchPatientCommand2
        {
            get { return quickSearchPatientCommand2; }
            private set { quickSearchPatientCommand2 = value; }
        }
        /// <summary>
        /// 会员充值
        /// </summary>
        public ICommand RechargeCommand
        {
            get { return rechargeCommand; }
            private set { rechargeCommand = value; }
        }
        /// <summary>
        /// 会员充值保存
        /// </summary>
        public ICommand SaveOuRechargeCommand
        {
            get { return saveOuRechargeCommand; }
            private set { saveOuRechargeCommand = value; }
        }
        /// <summary>
        /// 充值记录打印
        /// </summary>
        public ICommand RechargePrintCommand
        {
            get { return rechargePrintCommand; }
            private set { rechargePrintCommand = value; }
        }
        /// <summary>
        /// 照片删除
        /// </summary>
        public ICommand DelectPhotoCommand
        {
            get { return delectPhotoCommand; }
            private set { delectPhotoCommand = value; }
        }
        /// <summary>
        /// 会员充值关闭按钮命令
        /// </summary>
        public ICommand CloseMemberRechargeCommand
        {
            get { return closeMemberRechargeCommand; }
            private set { closeMemberRechargeCommand = value; }
        }
        /// <summary>
        /// 保存病人信息命令
        /// </summary>
        public ICommand BsPatientCommit2Command
        {
            get { return bsPatientCommit2Command; }
            private set { bsPatientCommit2Command = value; }
        }
        /// <summary>
        /// Backing fields for the commands. Each is assigned once, in InitCommand, through the
        /// private setters.
        /// </summary>
        private ICommand onLoadCommand;
        private ICommand birthDateSelectionChangedCommand;
        private ICommand provinceIdSelectionChangedCommand;
        private ICommand regionIdSelectionChangedCommand;
        private ICommand bsPatientCommitCommand;
        private ICommand ageChangedCommand;
        private ICommand bsFamilyCommitCommand;
        private ICommand upLoadImageCommand;
        private ICommand searchPatientCommand;
        private ICommand quickSearchPatientCommand;
        private ICommand quickSearchPatientCommand2;
        private ICommand rechargeCommand;
        private ICommand saveOuRechargeCommand;
        private ICommand rechargePrintCommand;
        private ICommand delectPhotoCommand;
        private ICommand closeMemberRechargeCommand;
        private ICommand bsPatientCommit2Command;
        #endregion
        #region 属性
        /// <summary>
        /// Replaced with the VIP management element after a successful save started by
        /// BsPatientCommit2Command.
        /// </summary>
        private object _layoutDisplayContent = null;
        /// <summary>
        /// Cleared by OnLoadViewModel and by Cancel.
        /// </summary>
        private string _searchCondition = string.Empty;
        /// <summary>
        /// 改变屏幕
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { this.SetProperty(ref this._layoutDisplayContent, value, true); }
        }
        /// <summary>
        /// 根据姓名查询
        /// </summary>
        public string SearchCondition
        {
            get { return _searchCondition; }
            set { this.SetProperty(ref this._searchCondition, value, true); }
        }
        public bool PhoneMustInput { get; set; }
        public bool AgeMustInput { get; set; }
        /// <summary>
        /// 当前用户控件
        /// </summary>
        private System.Windows.Controls.UserControl CurrentUserControl { get; set; }

        /// <summary>
        /// 病人信息记录
        /// </summary>
        public BsPatient BsPatientInfo
        {
            get { return _bsPatientInfo; }
            set { this.SetProperty(ref this._bsPatientInfo, value, true); }
        }

        /// <summary>
        /// Starts as an empty family record so bindings never see null. Cancel replaces it through
        /// AddNewFamilyInfo, and a name search can replace it with a stored family record.
        /// </summary>
        private BsFamily _bsFamilyInfo = new BsFamily();
        /// <summary>
        /// 家庭信息记录
        /// </summary>
        public BsFamily BsFamilyInfo
        {
            get { return _bsFamilyInfo; }
            set { this.SetProperty(ref this._bsFamilyInfo, value, true); }
        }
        /// <summary>
        /// 病史信息
        /// </summary>
        public List<BsPatDisease> LstPatDisease
        {
            get { return _lstPatDisease; }
            set { this.SetProperty(ref this._lstPatDisease, value, true); }
        }

        /// <summary>
        /// 手术史1
        /// </summary>
        public BsPatDisease Opertion1
        {
            get { return _opertion1; }
            set { this.SetProperty(ref this._opertion1, value, true); }
        }
        /// <summary>
        /// 手术史2
        /// </summary>
        public BsPatDisease Opertion2
        {
            get { return _opertion2; }
            set { this.SetProperty(ref this._opertion2, value, true); }
        }

        /// <summary>
        /// 外伤史1
        /// </summary>
        public BsPatDisease Traumatic1
        {
            get { return _traumatic1; }
            set { this.SetProperty(ref this._traumatic1, value, true); }
        }
        /// <summary>
        /// 外伤史2
        /// </summary>
        public BsPatDisease Traumatic2
        {
            get { return _traumatic2; }
            set { this.SetProperty(ref this._traumatic2, value, true); }
        }
        /// <summary>
        /// 输血史1
        /// </summary>
        public BsPatDisease TransFusionHistory1
        {
            get { return _transFusionHistory1; }
            set { this.SetProperty(ref this._transFusionHistory1, value, true); }
        }
        /// <summary>
        /// 输血史2
        /// </summary>
        public BsPatDisease TransFusionHistory2
        {
            get { return _transFusionHistory2; }
            set { this.SetProperty(ref this._transFusionHistory2, value, true); }
        }

        /// <summary>
        /// 男
        /// </summary>
        public bool Male
        {
            get { return _male; }
            set { this.SetProperty(ref this._male, value, true); }
        }
        /// <summary>
        /// 女
        /// </summary>
        public bool Female
        {
            get { return _female; }
            set { this.SetProperty(ref this._female, value, true); }
        }

        /// <summary>
        /// Defaults to true so that the unknown-sex option starts selected, matching the "O" sex
        /// code that AddNewPatient gives a blank patient.
        /// </summary>
        private bool _other = true;
        /// <summary>
        /// 未知
        /// </summary>
        public bool Other
        {
            get { return _other; }
            set { this.SetProperty(ref this._other, value, true); }
        }


        /// <summary>
        /// 户籍[本地]
        /// </summary>
        public bool IsRes
        {
            get { return _isRes; }
            set { this.SetProperty(ref this._isRes, value, true); }
        }
        /// <summary>
        /// Defaults to true, matching IsResidents being false on a blank patient.
        /// </summary>
        private bool _noRes = true;
        /// <summary>
        /// 户籍[外地]
        /// </summary>
        public bool NoRes
        {
            get { return _noRes; }
            set { this.SetProperty(ref this._noRes, value, true); }
        }

        /// <summary>
        /// DateTime.MinValue stands for "no birth date entered". SaveCheck and AgeChangedEvent both
        /// test for it.
        /// </summary>
        private DateTime _birthDate = DateTime.MinValue;
        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate
        {
            get { return _birthDate; }
            set { this.SetProperty(ref this._birthDate, value, true); }
        }
        /// <summary>
        /// 岁
        /// </summary>
        public int Age
        {
            get { return _age; }
            set { this.SetProperty(ref this._age, value, true); }
        }
        /// <summary>
        /// 月
        /// </summary>
        public int Months
        {
            get { return _months; }
            set { this.SetProperty(ref this._months, value, true); }
        }
        /// <summary>
        /// 天
        /// </summary>
        public int Days
        {
            get { return _days; }
            set { this.SetProperty(ref this._days, value, true); }
        }

        /// <summary>
        /// 病人图片
        /// </summary>
        public byte[] PatientPhoto
        {
            get { return _patientPhoto; }
            set { this.SetProperty(ref this._patientPhoto, value, true); }
        }

        /// <summary>
        /// 新增病人图片入库
        /// </summary>
        public BitmapImage Photo
        {
            get { return _btmImg; }
            set { this.SetProperty(ref this._btmImg, value, true); }
        }


        /// <summary>
        /// ID number as typed. SavePatientExcute copies it into BsPatientInfo.IdCardNo, or a single
        /// space when it is blank.
        /// </summary>
        private string _idCardNo = "";
        /// <summary>
        /// 证件号码
        /// </summary>
        public string IdCardNo
        {
            get { return _idCardNo; }
            // Loading paths assign this property too, so loading a patient whose certificate code
            // is "01" recomputes the birth date and age from the stored number.
            set
            {
                // The value is stored before parsing, so it is kept even when parsing fails. The
                // value must not be null because Trim is called on it, and BsPatientInfo must
                // already exist for the certificate lookup.
                this.SetProperty(ref this._idCardNo, value, true);
                // The birth date is parsed only for a non-blank number whose certificate type,
                // looked up through the cached BsCertificate, has code "01". Other certificate
                // types are stored untouched.
                if (value.Trim() != string.Empty && GetCertificateCodeByID(BsPatientInfo.CertificateId) == "01")
                {
                    // GetBirthdayByIdCard signals a number it cannot read by returning
                    // DateTime.MinValue, which the next line tests for.
                    DateTime tempBirthday = value.GetBirthdayByIdCard();
                    if (tempBirthday != DateTime.MinValue)
                    {
                        // BirthDate is set before SetBirthDate recomputes Age, Months and Days, so
                        // the bound date picker and the age fields agree.
                        BirthDate = tempBirthday;
                        this.SetBirthDate(this.BirthDate.Date);
                    }
                    else
                    {

                        // Only warns. The typed number and the earlier birth date both stay in
                        // place, and SaveCheck validates the number again before saving.
                        FrmMessageRemind.Show("身份证输入不正确，请核对！");
                    }
                }
            }
        }

        /// <summary>
        /// Set true at the start of SavePatientExcute and cleared in its finally block, including
        /// on early returns.
        /// </summary>
        private bool _progressIsBusy = false;
        /// <summary>
        /// 进度条状态
        /// </summary>
        public bool ProgressIsBusy
        {
            get { return _progressIsBusy; }
            set { this.SetProperty(ref this._progressIsBusy, value, true); }
        }
        /// <summary>
        /// Gate for CheckCardNo and SearchPatientByName, which return at once while it is false. It
        /// is true on a blank form (AddNewPatient, SetBsPatient(0), after a successful save) and
        /// false once an existing patient has been loaded, so those lookups never offer to replace
        /// a record already on screen.
        /// </summary>
        private bool _CanLoadExistPatient = true;
        /// <summary>
        /// 会员充值病人信息
        /// </summary>
        public BsPatient CurrentMember
        {
            get { return _currentMember; }
            set
            {
                this.SetProperty(ref this._currentMember, value, true);
            }
        }


        /// <summary>
        /// 0 is a recharge and 1 is a refund in SaveOuRechargeClickEvent. Gift records are written
        /// with 2, and RechargePrint labels 3 as a payment. Setting OperType to 1 zeroes GiftAmount
        /// before storing, so a refund never carries a gift, and switching back to 0 does not
        /// restore it.
        /// </summary>
        private int _operType = 0;        //操作类型
        /// <summary>
        /// 0 means no payment method has been chosen, and SaveOuRechargeClickEvent refuses to save
        /// in that case.
        /// </summary>
        private int _payWay = 0;          //支付方式
        private double _amount = 0;       //充退金额
        private double _giftAmount = 0;   //赠送金额
        private string _rechargeComments = "";//摘要
        private List<OuRecharge> _lstOuRecharge = new List<OuRecharge>();//充值记录
        private OuRecharge _selectedOuRecharge = null;
        /// <summary>
        /// Current balance. GetPatientBalance takes it from the first record of LstOuRecharge.
        /// </summary>
        private double _banlance = 0;//余额
        /// <summary>
        /// When true, a successful recharge or refund opens the print preview straight away.
        /// </summary>
        private bool _isAutoPrintRecharge = true;//充退自动打印
        /// <summary>
        /// Set after a successful recharge or refund. Closing the recharge panel then publishes the
        /// member ID so the patient query view can refresh, and resets the flag.
        /// </summary>
        bool IsOKToRecharge = false;
        /// <summary>
        /// 操作类型
        /// </summary>
        public int OperType { get { return _operType; } set { if (value == 1) GiftAmount = 0; this.SetProperty(ref this._operType, value, true); } }
        /// <summary>
        /// 支付方式
        /// </summary>
        public int PayWay { get { return _payWay; } set { this.SetProperty(ref this._payWay, value, true); } }
        /// <summary>
        /// 充退金额
        /// </summary>
        public double Amount { get { return _amount; } set { this.SetProperty(ref this._amount, value, true); } }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public double GiftAmount { get { return _giftAmount; } set { this.SetProperty(ref this._giftAmount, value, true); } }
        /// <summary>
        /// 摘要
        /// </summary>
        public string RechargeComments { get { return _rechargeComments; } set { this.SetProperty(ref this._rechargeComments, value, true); } }
        /// <summary>
        /// 充值记录
        /// </summary>
        public List<OuRecharge> LstOuRecharge { get { return _lstOuRecharge; } set { this.SetProperty(ref this._lstOuRecharge, value, true); } }
        /// <summary>
        /// 选择充值记录
        /// </summary>
        public OuRecharge SelectedOuRecharge { get { return _selectedOuRecharge; } set { this.SetProperty(ref this._selectedOuRecharge, value, true); } }
        /// <summary>
        /// 余额
        /// </summary>
        public double Balance { get { return _banlance; } set { this.SetProperty(ref this._banlance, value, true); } }
        /// <summary>
        /// 充退自动打印
        /// </summary>
        public bool IsAutoPrintRecharge { get { return _isAutoPrintRecharge; } set { this.SetProperty(ref this._isAutoPrintRecharge, value, true); } }
        #region 证件类型信息列表
        /// <summary>
        /// 证件类型信息列表
        /// </summary>
        public List<BsCertificate> LstCertificate
        {
            get { return _lstCertificate; }
            set { this.SetProperty(ref this._lstCertificate, value, true); }
        }
        #endregion
        #region 省级行政区列表
        /// <summary>
        /// 省级行政区列表
        /// </summary>
        public List<BsAreaProvince> LstBsAreaProvince
        {
            get { return _lstBsAreaProvince; }
            set { this.SetProperty(ref this._lstBsAreaProvince, value, true); }
        }
        #endregion
        #region 市级行政区列表
        /// <summary>
        /// 市级行政区列表
        /// </summary>
        public List<BsAreaRegion> LstBsAreaRegion
        {
            get { return _lstBsAreaRegion; }
            set { this.SetProperty(ref this._lstBsAreaRegion, value, true); }
        }
        #endregion


        /// <summary>
        /// Starts empty; OnLoadViewModel only queries areas while the list is still empty.
        /// </summary>
        private List<BsArea> _lstBsArea = new List<BsArea>();
        /// <summary>
        /// 片区行政区列表
        /// </summary>
        public List<BsArea> LstBsArea
        {
            get { return _lstBsArea; }
            set { this.SetProperty(ref this._lstBsArea, value, true); }
        }
        #region 县级行政区列表
        /// <summary>
        /// 县级行政区列表
        /// </summary>
        public List<BsCountry> LstBsCountry
        {
            get { return _lstBsCountry; }
            set { this.SetProperty(ref this._lstBsCountry, value, true); }
        }
        #endregion
        #endregion
        /// <summary>
        /// Aggregator keyed by this view model's type. SavePatientExcute publishes saved IDs on it.
        /// SubscribeInit declares a local variable with the same name that refers to a different
        /// aggregator.
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(NewRegViewModel));

        #region 其他方法
        /// <summary>
        /// 异步初始化数据
        /// </summary>
        public void InitComboBox()
        {
            // Loads the lookup lists on a thread-pool task that nobody awaits, so the constructor
            // returns before they are filled. Exceptions are shown with FrmShowError inside the
            // task instead of being thrown to the caller.
            Task.Factory.StartNew(() =>
            {
                // The city is matched by name: UserProfiles.CurrCity with the suffix "市" appended
                // must equal a cached region's Name exactly, or the default province and city stay
                // 0.
                try
                {
                    //根据当前市级获取ID
                    BsAreaRegion CacheByName = AlneDor.Config.Common.UtilsLocCache.GetCacheEntity<BsAreaRegion>(t => t.Name == UserProfiles.CurrCity + "市");
                    if (CacheByName != null)
                    {
                        // These IDs become the default province and city in AddNewPatient.
                        _currentCityID = CacheByName.ID;
                        this._currentProvID = CacheByName.ProvId;
                    }
                    //证件类型
                    LstCertificate = AlneDor.Config.Common.UtilsLocCache.GetCache<BsCertificate>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
                    //省级
                    LstBsAreaProvince = AlneDor.Config.Common.UtilsLocCache.GetCache<BsAreaProvince>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
                    //市级
                    LstBsAreaRegion = AlneDor.Config.Common.UtilsLocCache.GetCache<BsAreaRegion>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
                    //县级
                    LstBsCountry = AlneDor.Config.Common.UtilsLocCache.GetCache<BsCountry>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
                }
                catch (Exception ex)
                {
                    // Any failure leaves the lists that were not yet assigned as null.
                    FrmShowError.Show(ex);
                }
            });
        }
        /// <summary>
        /// 初始化默认数据
        /// </summary>
        private void Init()
        {
            //判断当前登记模式
            PhoneMustInput = AlneDor.Config.Common.Utils.GetSystemSettingEx("PhoneNotMustInput") == "1" ? false : true;
            // Birth date or age is required only when the "IsEnableBirthDateInput" setting is
            // exactly "1". PhoneMustInput above works the other way: phone is required unless
            // "PhoneNotMustInput" is "1".
            AgeMustInput = AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableBirthDateInput") == "1";
            // Returns immediately; the lists arrive later from the background task.
            this.InitComboBox();
        }

        /// <summary>
        /// Each command forwards to a private handler. Several handlers ignore the command
        /// parameter, while others expect view elements packed into an object array.
        /// </summary>
        protected override void InitCommand()
        {
            //病人所有信息
            PatientAllInfoClickCommand = new ViewModelCommand(obj =>
                this.PatientAllInfoClickEx(obj));
            //加载
            OnLoadCommand = new ViewModelCommand(obj => { this.OnLoadViewModel(obj); });
            //选择出生日期ComboBox
            BirthDateSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                BirthDateSelectionChangedCommandEvent();
            });
            //选择省份ComboBox
            ProvinceIdSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                ProvinceSelectionEvent();
            });
            //选择市ComboBox
            RegionIdSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                AreaRegionSelectionChangedEvent();
            });
            //保存
            BsPatientCommitCommand = new ViewModelCommand(obj =>
            {
                SavePatientExcute(obj);
            });
            //年龄变化
            AgeChangedCommand = new ViewModelCommand(obj =>
            {
                AgeChangedEvent();
            });
            //保存家族病史
            BsFamilyCommitCommand = new ViewModelCommand(obj =>
            {
                CommitFamilyInfo();
            });
            //检查卡号
            CheckCardNoCommand = new ViewModelCommand(obj =>
            {
                this.CheckCardNo(obj);
            });
            //取消
            CancelCommand = new ViewModelCommand(obj =>
            {
                CancelCommandClickEvent(obj);
            });

            //上传病人照片
            UpLoadImageCommand = new ViewModelCommand(obj =>
            {
                UpLoadPic(obj);
            });
            //查询老病人
            SearchPatientCommand = new ViewModelCommand(obj =>
            {
                SearchPatientByName(obj);
            });
            //删除
            DeleteCommand = new ViewModelCommand(obj =>
            {
                Delete();
            });
            //快速查询病人
            QuickSearchPatientCommand = new ViewModelCommand(obj =>
            {
                // A parameter that is not an EventInformation<EventArgs> becomes null, and
                // QuickSearchPatient ignores null.
                QuickSearchPatient(obj as EventInformation<EventArgs>);
            });
            QuickSearchPatientCommand2 = new ViewModelCommand(obj =>
            {
                QuickSearchPatient2(obj as EventInformation<EventArgs>);
            });
            //会员充值
            RechargeCommand = new ViewModelCommand(obj =>
            {
                MemberRechargeClickEvent(obj);
            });
            //会员充值保存
            SaveOuRechargeCommand = new ViewModelCommand(obj =>
            {
                SaveOuRechargeClickEvent(obj);
            });
            //充值记录打印
            RechargePrintCommand = new ViewModelCommand(obj =>
            {
                RechargePrint();
            });
            //删除照片
            DelectPhotoCommand = new ViewModelCommand(obj =>
            {
                DelectPhotoExecute(obj);
            });
            //会员充值关闭
            CloseMemberRechargeCommand = new ViewModelCommand(obj =>
            {
                // The ID is published only when a recharge or refund succeeded while this panel
                // was open and a member is still selected. The lines after it clear the panel's
                // state whether or not that happened.
                if (IsOKToRecharge && CurrentMember != null)
                    EventAggregatorInstance.Publish<int>(CurrentMember.ID, "FrmPatientQueryViewModel-OuRecharge-PatID");
                IsOKToRecharge = false;
                Balance = 0;
                ResetRecharge();
                CurrentMember = null;
                LstOuRecharge = new List<OuRecharge>();
            });

            // Same save as BsPatientCommitCommand, but isVip makes a successful save switch
            // LayoutDisplayContent to VIP management and publish the patient.
            BsPatientCommit2Command = new ViewModelCommand(obj =>
            {
                SavePatientExcute(obj, true);
            });
        }
        /// <summary>
        /// 原来病人资料页面
        /// </summary>
        /// <param name="obj"></param>
        private void PatientAllInfoClickEx(object obj)
        {
            // The full-information window needs a stored patient, and an ID of 0 means the record
            // has never been saved.
            if (BsPatientInfo == null || BsPatientInfo.ID == 0)
            {
                FrmMessageRemind.Show("请选择病人！");
                return;
            }
            // The window type is resolved by name through RoleModuleTreeHelper and receives the
            // patient ID in the query object. ShowDialog blocks until it closes.
            uspHisOuPatientQry uspHisOuPatientQry = new uspHisOuPatientQry { PatId = BsPatientInfo.ID };
            Window wd = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", uspHisOuPatientQry);
            wd.ShowDialog();
        }
        /// <summary>
        /// 取消病人建档
        /// </summary>
        public void CancelThePage()
        {
            // Publishes the value 1 on the "移除控件" topic for whatever container hosts this view.
            EventAggregatorInstance.Publish<int>(1, "移除控件"); ;
        }
        /// <summary>
        /// Default province and city for new patients, filled by InitComboBox.
        /// </summary>
        private int _currentCityID = 0;
        private int _currentProvID = 0;
        /// <summary>
        /// Server date read once, when the view model is constructed. SaveCheck compares birth
        /// dates against it, so it does not advance while the form stays open.
        /// </summary>
        DateTime _CurrentDate = AlneDor.Config.Service.DBClientService.GetServerTime().Date;
        /// <summary>
        /// Set by quick search and cleared by Cancel.
        /// </summary>
        int _currentPatientID = 0;
        /// <summary>
        /// 快速病人查找
        /// </summary>
        /// <param name="eventInformation"></param>
        private void QuickSearchPatient(EventInformation<EventArgs> eventInformation)
        {
            // Only a RoutedPropertyChangedEventArgs<int> is handled; its NewValue is taken as the
            // patient ID.
            if (null != eventInformation && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                var e = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int temp = e.NewValue;
                // Inactive or hidden patients are refused before anything on the form changes.
                var CurrentPetientModel = AlneDor.Config.Service.DBClientService.GetModelByID<BsPatient>(temp); 
                if (!CurrentPetientModel.IsActive || CurrentPetientModel.IsHide)
                {
                    FrmMessageRemind.Show("该病人已被删除，无法调阅");
                    return;
                }
                // The record must be assigned before Arrangement, because Arrangement queries
                // history rows by BsPatientInfo.ID.
                BsPatientInfo = CurrentPetientModel;
                this.Arrangement();
                _currentPatientID = temp;
                this.SetSex();
                this.SetResidents();
                // Age fields are derived first, then the picker value is set from the stored birth
                // date.
                this.SetBirthDate(this.BsPatientInfo.BirthDate.Date);
                this.BirthDate = this.BsPatientInfo.BirthDate.Date;
                // The photo comes from a separate table, and GetPhoto closes the camera before
                // showing it.
                PatientPhoto = this.GetPatientPhoto(BsPatientInfo.ID);
                GetPhoto(PatientPhoto);
                if (SetBabyClick != null) SetBabyClick();//关闭摄像头
                                                         //显示病人之前照
                if (DisplayPhoto != null) DisplayPhoto();
                // Assigned last, because the IdCardNo setter may overwrite BirthDate and the age
                // fields from the card number when the certificate code is "01".
                this.IdCardNo = BsPatientInfo.IdCardNo;
                // Blocks card and name lookups until the form is reset or the record is saved.
                _CanLoadExistPatient = false;
            }
        }
        /// <summary>
        /// 病史信息
        /// </summary>
        private void Arrangement()
        {
            //病人所有信息
            if (BsPatientInfo != null)
            {
                // Fetches every history row for the patient. The DhType of each row then decides
                // where it goes.
                List<BsPatDisease> list = AlneDor.Config.Service.DBClientService.GetList<BsPatDisease>("PatId = @0", new object[] { BsPatientInfo.ID });
                #region 病人病史
                // No stored history (or a null list) gives six blank general rows for the grid and
                // fresh, empty single-entry slots.
                if (list == null || list.Count() == 0)
                {
                    LstPatDisease = new List<BsPatDisease>()
                                    {
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now}
                                    };
                    Opertion1 = new BsPatDisease();
                    Opertion2 = new BsPatDisease();
                    Traumatic1 = new BsPatDisease();
                    Traumatic2 = new BsPatDisease();
                    TransFusionHistory1 = new BsPatDisease();
                    TransFusionHistory2 = new BsPatDisease();
                }
                else
                {
                    // General history rows have DhType 0. If the patient only has typed rows this
                    // list is empty, and missing types leave their slots null.
                    LstPatDisease = list.Where(t => t.DhType == 0).ToList();
                    // SingleOrDefault throws when two rows share a type, so at most one stored row
                    // may exist for each DhType from 1 to 6.
                    Opertion1 = list.SingleOrDefault(t => t.DhType == 1);
                    Opertion2 = list.SingleOrDefault(t => t.DhType == 2);
                    Traumatic1 = list.SingleOrDefault(t => t.DhType == 3);
                    Traumatic2 = list.SingleOrDefault(t => t.DhType == 4);
                    TransFusionHistory1 = list.SingleOrDefault(t => t.DhType == 5);
                    TransFusionHistory2 = list.SingleOrDefault(t => t.DhType == 6);
                }
                #endregion
            }
            else
            {
                #region 病人病史
                // Same blank state as a patient with no stored history, used when no patient is
                // loaded.
                LstPatDisease = new List<BsPatDisease>()
                                    {
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now}
                                    };
                Opertion1 = new BsPatDisease();
                Opertion2 = new BsPatDisease();
                Traumatic1 = new BsPatDisease();
                Traumatic2 = new BsPatDisease();
                TransFusionHistory1 = new BsPatDisease();
                TransFusionHistory2 = new BsPatDisease();
                #endregion
            }

        }
        /// <summary>
        /// 会员充值快速病人查找
        /// </summary>
        /// <param name="eventInformation"></param>
        private void QuickSearchPatient2(EventInformation<EventArgs> eventInformation)
        {
            // Loads a member for the recharge panel only; the registration form and BsPatientInfo
            // are left as they are.
            if (null != eventInformation && eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>)
            {
                var e = eventInformation.EventArgs as RoutedPropertyChangedEventArgs<int>;
                int temp = e.NewValue;
                var CurrentPetientModel = AlneDor.Config.Service.DBClientService.GetModelByID<BsPatient>(temp);
                if (!CurrentPetientModel.IsActive || CurrentPetientModel.IsHide)
                {
                    FrmMessageRemind.Show("该病人已被删除，无法调阅");
                    return;
                }
                // Inactive or hidden patients are refused before anything changes. The balance is
                // then derived from the first record of the reloaded list.
                CurrentMember = CurrentPetientModel;
                LstOuRecharge = AlneDor.Config.Service.OuPatient.GetOuRechargeListByPatID(CurrentMember.ID);
                Balance = this.GetPatientBalance();
            }
        }
        /// <summary>
        /// 跨模块通知
        /// </summary>
        private void SubscribeInit()
        {
            //预约模块查修改病人模块获取病人ID
            EventAggregatorInstance.Subscribe<int>(this, "BookingViewModel-PatID", (patID) =>
                {
                    // This topic only loads the patient. Unlike the other three subscriptions, it
                    // does not switch on edit or save state.
                    this.SetBsPatient(patID);
                });
            //病人管理模块-修改病人
            IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmPatientQueryViewModel");
            SelfEventAggregator.Subscribe<int>(this, patID =>
            {
                // These flags make a later save publish to the patient-information listeners and a
                // later delete close the hosting window. SavePatientExcute clears both flags after
                // every save attempt.
                _EditState = true;
                _SaveState = true;
                this.SetBsPatient(patID);
            });
            //病人信息整理接收
            IEventAggregator SelfEventAggregatorAll = AggregateMediator.Instance.GetEventAggregator(typeof(FrmPatientAllInfoViewModel));
            SelfEventAggregatorAll.Subscribe<int>(this, patID =>
            {
                _EditState = true;
                _SaveState = true;
                this.SetBsPatient(patID);
            });
            //预约模块修改病人
            EventAggregatorInstance.Subscribe<int>(this, "FrmNewBookingViewModel-NewRegViewModel-修改病人", patID =>
            {
                _EditState = true;
                _SaveState = true;
                this.SetBsPatient(patID);
            });
        }

        /// <summary>
        /// 从预约或病人库中修改病人(第一次接收)
        /// </summary>
        private void SetBsPatient(int patID)
        {
            // An ID of 0 only re-enables card and name lookups; whatever is on the form stays
            // there.
            if (patID == 0)
            {
                _CanLoadExistPatient = true;
                return;
            }
            // The record is replaced and its history rows rebuilt before the sex, residency and
            // age fields are derived from it.
            BsPatientInfo = AlneDor.Config.Service.DBClientService.GetModelByID<BsPatient>(patID);
            this.Arrangement();
            this.SetSex();
            this.SetResidents();
            this.SetBirthDate(this.BsPatientInfo.BirthDate.Date);
            if (BsPatientInfo != null)
            {
                // Refreshes the area list for the loaded patient's region. The quick-search and
                // lookup paths do not do this.
                this.AreaRegionSelectionChangedEvent();
            }
            BirthDate = this.BsPatientInfo.BirthDate.Date;
            PatientPhoto = GetPatientPhoto(BsPatientInfo.ID);
            GetPhoto(PatientPhoto);
            if (SetBabyClick != null) SetBabyClick();
            if (DisplayPhoto != null) DisplayPhoto();
            // Assigned after the birth date, so an ID card with certificate code "01" has the last
            // word on BirthDate.
            this.IdCardNo = BsPatientInfo.IdCardNo;
            _CanLoadExistPatient = false;
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void OnLoadViewModel(object obj)
        {
            // Runs each time the view loads. A UserControl parameter is remembered as
            // CurrentUserControl.
            SearchCondition = "";
            if (obj is System.Windows.Controls.UserControl)
                CurrentUserControl = obj as System.Windows.Controls.UserControl;

            // The first load, with no record yet, builds a blank patient through Cancel, so later
            // handlers have a record to dereference.
            if (BsPatientInfo == null)
                Cancel();
            // The area query runs only while the list is empty, so reloading the view does not
            // repeat it.
            if (LstBsArea.Count == 0)
                AreaRegionSelectionChangedEvent();
        }
        /// <summary>
        /// 添加新病人
        /// </summary>
        private void AddNewPatient()
        {
            // A blank form allows card and name lookups again.
            _CanLoadExistPatient = true;
            //重置为空
            DateTime NowTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            // Defaults for a new record: server time for creation and modification, the current
            // user as operator, sex "O", MinValue birth date meaning "none", certificate type 1,
            // and the city found by InitComboBox.
            this.BsPatientInfo = new BsPatient
            {
                LsMarriage = 0,
                IsBaby = false,
                OperTime = NowTime,
                OperID = UserProfiles.UserID,
                IsActive = true,
                IconIndex = 0,
                ModiTime = NowTime,
                BirthDate = DateTime.MinValue,
                Age = 0,
                Sex = "O",
                ProvinceId = this._currentProvID,
                RegionId = this._currentCityID,
                AreaId = 0,
                CertificateId = 1,
                Photo = null
            };

            // Loads the region list for the default province so the city combo box matches; with
            // province 0 the list is left as it is.
            if (BsPatientInfo.ProvinceId != 0)
                this.ProvinceSelectionEvent();
        }
        /// <summary>
        /// 新增家庭信息
        /// </summary>
        private void AddNewFamilyInfo()
        {
            // Copies name and home address from BsPatientInfo, so this must run after
            // AddNewPatient, as it does in Cancel.
            DateTime NowTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            this.BsFamilyInfo = new BsFamily
            {
                OperTime = NowTime,
                OperID = 1,
                IsActive = true,
                IconIndex = 0,
                ModiTime = NowTime,
                Name = BsPatientInfo.Name,
                AddressHome = BsPatientInfo.AddressHome
            };
        }
        /// <summary>
        /// 留待后用
        /// </summary>
        private void CommitFamilyInfo()
        {
            // Only sets RowStatus, 1 for a record without an ID and 2 for one with an ID. Nothing
            // is written to the database here.
            if (BsFamilyInfo.ID == 0)
            {
                BsFamilyInfo.RowStatus = 1;
            }
            else
            {
                BsFamilyInfo.RowStatus = 2;
            }
        }

        /// <summary>
        /// 获取病人照片
        /// </summary>
        /// <param name="ID">病人ID</param>
        /// <returns></returns>
        private byte[] GetPatientPhoto(int ID)
        {
            // Photos live in BsPatientPhoto rows keyed by PatientId. A patient without a row gets
            // null.
            var photo = AlneDor.Config.Service.DBClientService.Get<BsPatientPhoto>("PatientId=@0", new object[] { ID });
            if (photo != null)
                return photo.Photo;
            return null;
        }

        /// <summary>
        /// 检查卡号是否已被使用
        /// </summary>
        /// <param name="param"></param>
        private void CheckCardNo(object param)
        {
            // Does nothing while a loaded patient is on the form.
            if (_CanLoadExistPatient == false) return;
            // The trimmed card number is used for all queries, and a blank number skips the
            // lookup.
            string orderByCardNo = BsPatientInfo.CardNo.Trim();
            if (orderByCardNo != string.Empty)
            {
                bool existCardNo;
                // Users who cannot see illness-hidden patients are not told that such a card
                // exists. The later load query filters on the card number alone.
                if (Global.CanSeeIllness)
                    existCardNo = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("CardNo = @0 and !IsHide", new object[] { orderByCardNo }).Count > 0;
                else
                    existCardNo = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("CardNo = @0 and !IsHide and !IsHideIllness", new object[] { orderByCardNo }).Count > 0;
                if (existCardNo)
                {
                    // Shows a modal question. Only an explicit yes loads the stored patient; any
                    // other answer clears the typed card number.
                    bool? result = FrmMessageBox.ShowDialog("该卡号已存在，是否调阅？", "系统提示");
                    if (result == true)
                    {
                        // The first row with this card number is loaded, following the same load
                        // sequence as the other paths.
                        List<BsPatient> patientList = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("CardNo = @0", new object[] { orderByCardNo });
                        if (patientList.Count > 0)
                        {
                            this.BsPatientInfo = patientList[0];
                            this.Arrangement();
                            this.SetSex();
                            this.SetResidents();
                            this.SetBirthDate(this.BsPatientInfo.BirthDate.Date);
                            IdCardNo = BsPatientInfo.IdCardNo;
                            PatientPhoto = GetPatientPhoto(BsPatientInfo.ID);
                            GetPhoto(PatientPhoto);
                            if (DisplayPhoto != null) DisplayPhoto();
                            BirthDate = this.BsPatientInfo.BirthDate.Date;
                            _CanLoadExistPatient = false;
                        }
                    }
                    else
                    {
                        // The card number is cleared, then BsPatientInfo is replaced with a deep
                        // copy, giving the property a new instance that carries the empty card
                        // number.
                        this.BsPatientInfo.CardNo = string.Empty;
                        BsPatientInfo = BsPatientInfo.DeepClone() as BsPatient;
                    }
                }
            }
        }
        /// <summary>
        /// 获取性别字段
        /// </summary>
        /// <returns></returns>
        private string GetSex()
        {
            // Male is checked first, and "O" is returned when neither Male nor Female is set.
            if (this.Male)
                return "M";
            else if (Female)
                return "F";
            else
                return "O";
        }
        /// <summary>
        /// 根据性别字段设置radiobutton选中项
        /// </summary>
        private void SetSex()
        {
            // All three flags are cleared first so exactly one ends up true. Any stored sex other
            // than "M" or "F", null included, selects Other.
            this.Male = false;
            this.Female = false;
            Other = false;
            if (this.BsPatientInfo.Sex == "M")
                this.Male = true;
            else if (this.BsPatientInfo.Sex == "F")
                this.Female = true;
            else
                Other = true;
        }
        /// <summary>
        /// 获取户籍字段
        /// </summary>
        /// <returns></returns>
        private bool GetResidents()
        {
            // Residency is stored as a bool and comes only from IsRes; NoRes is never read back.
            if (this.IsRes)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 设置户籍
        /// </summary>
        private void SetResidents()
        {
            // Both flags are cleared so exactly one matches BsPatientInfo.IsResidents.
            this.IsRes = false;
            NoRes = false;
            if (this.BsPatientInfo.IsResidents)
                this.IsRes = true;
            else
                NoRes = true;
        }
        /// <summary>
        /// 根据日期生成年龄
        /// </summary>
        private void SetBirthDate(DateTime birdate)
        {
            // Age is measured against server time, not the local clock.
            DateTime ServerTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            CalBirthday csb = new CalBirthday(birdate, ServerTime);
            Age = csb.Age;
            Months = csb.Months;
            Days = csb.Days;
            // The view's callback, if assigned, receives the same birth date.
            if (SetAgeYearMonth != null) SetAgeYearMonth(birdate);
        }
        /// <summary>
        /// 根据年龄生成出生年日
        /// </summary>
        /// <returns></returns>
        private DateTime GetBirthDate()
        {
            // Inverse of SetBirthDate: the three age fields are passed as strings together with
            // the server date to CalculateBirthday.
            DateTime ServerTime = AlneDor.Config.Service.DBClientService.GetServerTime().Date;
            return CalBirthday.CalculateBirthday(this.Age.ToString(), this.Months.ToString(), this.Days.ToString(), ServerTime);
        }



        /// <summary>
        /// 获取照片到客户端
        /// </summary>
        /// <param name="photo"></param>
        private void GetPhoto(byte[] photo)
        {
            if (CloseCamera != null) CloseCamera();//如果打开的话就关闭摄像头
            this.Photo = FileHelper.ByteArrayToBitmapImage(photo);

        }


        /// <summary>
        /// 年龄发生变化时
        /// </summary>
        private void AgeChangedEvent()
        {
            // With no birth date yet and a non-zero age, Months and Days are first set from
            // today's local date. On 15 March, for example, Months becomes 2 and Days becomes 14.
            // Once a birth date exists, the date is recomputed from whatever the three fields
            // hold.
            if (this.BirthDate == DateTime.MinValue && this.Age != 0)
            {
                DateTime now = DateTime.Now.Date;
                this.Days = now.Day - 1;
                this.Months = now.Month - 1;
            }
            // Only the bound BirthDate changes here; BirthDateSelectionChangedCommandEvent is
            // where the date is copied into BsPatientInfo.
            this.BirthDate = this.GetBirthDate();
        }
        /// <summary>
        /// 出生日期发生变化时
        /// </summary>
        private void BirthDateSelectionChangedCommandEvent()
        {
            // The age fields are refreshed first, then the picked date is copied into the record
            // that SaveCheck and the save use.
            this.SetBirthDate(this.BirthDate.Date);
            this.BsPatientInfo.BirthDate = BirthDate.Date;
        }
        /// <summary>
        /// 省份发生变化时 设置最新市级数据
        /// </summary>
        private void ProvinceSelectionEvent()
        {
            //省级发生变化时，重新绑定市级
            this.LstBsAreaRegion = AlneDor.Config.Common.UtilsLocCache.GetCache<BsAreaRegion>(t => t.ProvId == BsPatientInfo.ProvinceId, true);
        }
        /// <summary>
        /// 市发生变化时
        /// </summary>
        private void AreaRegionSelectionChangedEvent()
        {
            // Areas are read from the database, not the local cache, for the region currently set
            // on BsPatientInfo, which therefore must not be null.
            this.LstBsArea = AlneDor.Config.Service.DBClientService.GetList<BsArea>("RegionId =@0 ", new object[] { BsPatientInfo.RegionId });
        }

        /// <summary>
        /// 保存前检查
        /// </summary>
        /// <returns></returns>
        private bool SaveCheck()
        {
            // Starts true, and any failed rule clears it. The else-if chain stops at its first
            // failure, so only one of those messages appears. The certificate and duplicate checks
            // below run regardless and can add more messages.
            bool flag = true;
            // Mobile is dereferenced further down; SavePatientExcute replaces a null Mobile with
            // "" before calling this method.
            if (this.BsPatientInfo.Name == "")
            {
                FrmMessageRemind.Show("姓名不能为空！");
                flag = false;
            }
            else if (PhoneMustInput && this.BsPatientInfo.Mobile.Trim() == "")
            {
                FrmMessageRemind.Show("请输入手机号码！", "系统提示");
                flag = false;
            }
            else if (this.BsPatientInfo.Mobile.Trim() != "" && this.BsPatientInfo.Mobile.Trim().Length != 11)
            {
                // A non-blank mobile must be exactly 11 characters after trimming, so a 10-digit
                // entry fails here.
                FrmMessageRemind.Show("手机号码输入不完整，请补充完整！");
                flag = false;
            }
            else if (this.BsPatientInfo.BirthDate.Date > this._CurrentDate)
            {
                FrmMessageRemind.Show("出生日期不能大于今天！");
                flag = false;
            }
            else if (this.BsPatientInfo.BirthDate.Date == DateTime.MinValue && AgeMustInput)
            {
                FrmMessageRemind.Show("请填写出生日期或年龄！");
                flag = false;
            }
            else if (string.IsNullOrWhiteSpace(this.BsPatientInfo.IdCardNo))
            {
                // SavePatientExcute stores a blank ID number as a single space, which
                // IsNullOrWhiteSpace still treats as missing, so an ID number is required for
                // every save.
                FrmMessageRemind.Show("请填写证件号！");
                flag = false;
            }
            // Only certificates with code "01" get the number checked against the record's birth
            // date.
            if (GetCertificateCodeByID(BsPatientInfo.CertificateId) == "01")
            {
                if (BsPatientInfo.IdCardNo.Trim() != string.Empty)
                {
                    if (!BsPatientInfo.IdCardNo.Trim().ValidateIdCard(BsPatientInfo.BirthDate.Date))
                    {
                        FrmMessageRemind.Show("身份证输入不正确，请核对！");
                        flag = false;
                    }
                }
            }
            // One query fetches every row that shares either the mobile or the ID card number. The
            // two checks below then filter that one list, so only a single round trip is needed.
            // IdCardNo has been set to " " when empty, so Trim() gives "" and blank cards match
            // only other blank cards. The IsNullOrWhiteSpace guards below drop those matches (and blank mobiles').
            List<BsPatient> patList = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("Mobile =@0 or IdCardNo=@1 ", new object[] { BsPatientInfo.Mobile.Trim(), BsPatientInfo.IdCardNo.Trim() });//查询电话号是否存在
            // A record that has an ID conflicts only with other active records, judged by ID,
            // sharing its non-blank mobile or ID number.
            if (BsPatientInfo.ID != 0)
            {
                if (patList.FindAll(t => !string.IsNullOrWhiteSpace(t.Mobile) && t.Mobile == BsPatientInfo.Mobile && t.ID != BsPatientInfo.ID && t.IsActive).Count != 0)
                {
                    FrmMessageRemind.Show("手机号码已存在！");
                    flag = false;
                }

                if (patList.FindAll(t => !string.IsNullOrWhiteSpace(t.IdCardNo) && t.IdCardNo == BsPatientInfo.IdCardNo && t.ID != BsPatientInfo.ID && t.IsActive).Count != 0)
                {
                    FrmMessageRemind.Show("身份证已存在！");
                    flag = false;
                }
            }
            else
            {
                // A new record conflicts only when the matching active record has a different
                // name. A new "A" with the mobile of an existing active "A" passes, while the same
                // mobile on an existing "B" fails.
                if (patList.Count > 0)
                {
                    if (patList.FindAll(t => !string.IsNullOrWhiteSpace(t.Mobile) && t.Mobile == BsPatientInfo.Mobile && t.Name != BsPatientInfo.Name && t.IsActive).Count != 0)
                    {
                        FrmMessageRemind.Show("手机号码已存在！");
                        flag = false;
                    }

                    if (patList.FindAll(t => !string.IsNullOrWhiteSpace(t.IdCardNo) && t.IdCardNo == BsPatientInfo.IdCardNo && t.Name != BsPatientInfo.Name && t.IsActive).Count != 0)
                    {
                        FrmMessageRemind.Show("身份证已存在！");
                        flag = false;
                    }
                }
            }

            // False means SavePatientExcute returns before saving; the messages have already been
            // shown.
            return flag;
        }

        /// <summary>
        /// 获取微信用户登记ID
        /// </summary>
        /// <param name="name">姓名</param>
        /// <param name="sex">性别</param>
        /// <param name="birtdate">出生日期</param>
        /// <param name="phone">电话</param>
        /// <returns></returns>
        private string GetWebUserCode(string name, string sex, string birtdate, string phone)
        {
            // Stays empty unless registration reports ErrorCode 0.
            string weiXinCode = string.Empty;
            AlneDor.Model.Parameter.ReturnValue returnValue = new AlneDor.Model.Parameter.ReturnValue();
            UserInterface userInterface = new UserInterface();
            // Registers the user through UserInterface.UserRegister and, on success, returns its
            // Returns value as a string.
            returnValue = userInterface.UserRegister(name, sex, birtdate, phone);
            if (returnValue.ErrorCode == 0)
            {
                weiXinCode = returnValue.Returns.ToString();
            }
            return weiXinCode;
        }
        /// <summary>
        /// Reads the Code of the cached certificate type with this ID. The ID-card rules compare it
        /// with "01".
        /// </summary>
        public string GetCertificateCodeByID(int Id)
        {
            return AlneDor.Config.Common.UtilsLocCache.GetCacheByID<BsCertificate>(Id).Code;
        }
        #endregion
        #region 事件

        /// <summary>
        /// 取消
        /// </summary>
        protected override void Cancel()
        {
            // Resets to a blank record. AddNewPatient must come before SetSex and SetResidents,
            // because those read the new record's Sex "O" and IsResidents false.
            base.Cancel();
            //重置为空
            this.AddNewPatient();
            // Clearing the bound date and age fields separately keeps a previous patient's values
            // from lingering in the view.
            this.BirthDate = DateTime.MinValue;
            this.SetSex();
            this.SetResidents();
            this.Age = 0;
            this.Months = 0;
            this.Days = 0;
            this.Photo = null;
            this.PatientPhoto = null;
            // An empty string skips the ID-card parsing in the setter.
            this.IdCardNo = "";
            this.SearchCondition = "";
            this._currentPatientID = 0;
            // Runs last so it copies the blank name and address of the new record.
            this.AddNewFamilyInfo();
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        /// <param name="param"></param>
        private void CancelCommandClickEvent(object param)
        {
            #region 2017年08月01日，病人照片逻辑处理
            // The history rows and slots are reset even when no parameter was passed.
            LstPatDisease = new List<BsPatDisease>() { 
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now},
                                        new BsPatDisease(){ID=0,DhName="",Dhid=0,DhType=0,Patid=0,DhDate=DateTime.Now}
                                    };


            Opertion1 = new BsPatDisease();
            Opertion2 = new BsPatDisease();
            Traumatic1 = new BsPatDisease();
            Traumatic2 = new BsPatDisease();
            TransFusionHistory1 = new BsPatDisease();
            TransFusionHistory2 = new BsPatDisease();
            // A null parameter stops after clearing history, leaving the patient record itself in
            // place.
            if (param == null) return;
            // The parameter carries view elements. The name search passes its own array with the
            // name at index 0, so when there are more than three elements the Image and
            // UserControl sit one slot later.
            object[] objs = param as object[];
            this.Cancel();
            if (objs.Length > 3)
            {
                (objs[1] as Image).Visibility = Visibility.Hidden;
                (objs[2] as UserControl).Visibility = Visibility.Visible;
            }
            else
            {
                (objs[0] as Image).Visibility = Visibility.Hidden;
                (objs[1] as UserControl).Visibility = Visibility.Visible;
            }
            // The camera callback runs and the area list is refreshed for the blank record's
            // default region.
            if (SetBabyClick != null) SetBabyClick();//关闭摄像头
            this.AreaRegionSelectionChangedEvent();
            #endregion
        }

        /// <summary>
        /// 上传病人头像
        /// </summary>
        /// <param name="param"></param>
        private void UpLoadPic(object param)
        {
            // The camera closes before the dialog opens. objs[0] must be the preview Image and
            // objs[1] the camera UserControl.
            if (CloseCamera != null) CloseCamera();//如果打开的话就关闭摄像头
            #region 2017年08月01日，新加拍照逻辑
            object[] objs = param as object[];
            (objs[0] as Image).Visibility = Visibility.Visible;
            (objs[1] as UserControl).Visibility = Visibility.Hidden;
            #region 原上传照片
            // Only jpg, png and jpeg files are offered. Cancelling leaves the previous photo and
            // bytes untouched.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "图片|*.jpg;*.png;*.jpeg";
            dialog.RestoreDirectory = true;
            bool? IsPic = dialog.ShowDialog();
            if (IsPic == true)
            {
                string fileName = dialog.FileName;
                // The display image is loaded from the file path, while the bytes for saving are
                // read separately from the same file.
                this.Photo = new BitmapImage(new Uri(fileName));
                this.PatientPhoto = FileHelper.FileContentToByteArray(fileName);
                if (objs[0] is Image)
                {
                    (objs[0] as Image).SetCurrentValue(Image.SourceProperty, Photo);
                    (objs[0] as Image).Stretch = System.Windows.Media.Stretch.Fill;
                    (objs[0] as Image).Visibility = Visibility.Visible;
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// 删除照片
        /// </summary>

        private void DelectPhotoExecute(object param)
        {
            #region 2017年08月01日，删除照片

            Image image = param as Image;
            // An empty BitmapImage replaces the picture, and the null bytes mean the next save
            // writes an empty photo array.
            this.Photo = new BitmapImage();
            this.PatientPhoto = null;

            if (image is Image)
            {
                image.SetCurrentValue(Image.SourceProperty, Photo);
                image.Stretch = System.Windows.Media.Stretch.Fill;
            }
            #endregion
        }

        /// <summary>
        /// 根据姓名查询病人
        /// </summary>
        /// <param name="param"></param>
        private void SearchPatientByName(object param)
        {
            // The lookup runs only on a blank form and only with a parameter. objs[0] is the typed
            // name, objs[1] the Image and objs[2] the camera control.
            if (_CanLoadExistPatient == false) return;
            if (param == null) return;
            object[] objs = param as object[];
            string name = objs[0].ToString();
            List<BsPatient> CanSeeList = new List<BsPatient>();
            // Matches are limited to active, visible patients at the user's location, and
            // illness-hidden patients are excluded unless Global.CanSeeIllness is set.
            if (Global.CanSeeIllness)
                CanSeeList = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("Name = @0 and IsActive and !IsHide and LocationId=@1", new object[] { name, UserProfiles.LocationID });
            else
                CanSeeList = AlneDor.Config.Service.DBClientService.GetList<BsPatient>("Name = @0 and IsActive and !IsHide and !IsHideIllness and LocationId=@1", new object[] { name, UserProfiles.LocationID });
            if (CanSeeList.Count > 0)
            {
                //.是否调阅
                bool? result = FrmMessageBox.ShowDialog("该病人有建档记录，是否调阅？", "系统提示");
                if (result == true)
                {
                    // With several matches the user picks one; closing the picker without a choice
                    // returns and leaves the form as it was.
                    if (CanSeeList.Count > 1)
                    {
                        BsPatient bsPat = FrmSelectPatient.SelectShow(CanSeeList);
                        if (bsPat != null)
                        {
                            // The form is reset first, which also replaces BsFamilyInfo and shows
                            // the camera control, then the chosen patient is assigned.
                            this.CancelCommandClickEvent(param);
                            this.BsPatientInfo = bsPat;
                            this.Arrangement();
                        }
                        else
                            return;
                    }
                    else
                    {
                        this.CancelCommandClickEvent(param);
                        this.BsPatientInfo = CanSeeList[0];
                        this.Arrangement();
                    }
                    this.SetSex();
                    this.SetResidents();
                    this.SetBirthDate(this.BsPatientInfo.BirthDate.Date);
                    if (this.SetBabyClick != null) this.SetBabyClick();
                    this.IdCardNo = BsPatientInfo.IdCardNo;
                    this.BirthDate = this.BsPatientInfo.BirthDate.Date;
                    // The photo is read into the record itself. PatientPhoto is cleared and set
                    // again only when a photo exists, in which case the preview Image is shown
                    // instead of the camera.
                    this.BsPatientInfo.Photo = GetPatientPhoto(BsPatientInfo.ID);
                    PatientPhoto = null;
                    if (BsPatientInfo != null && BsPatientInfo.Photo != null)
                    {
                        GetPhoto(BsPatientInfo.Photo);
                        PatientPhoto = BsPatientInfo.Photo;
                        (objs[1] as Image).Visibility = Visibility.Visible;
                        (objs[2] as UserControl).Visibility = Visibility.Hidden;
                    }

                    //查询家族史
                    List<BsFamily> ls_family = AlneDor.Config.Service.DBClientService.GetList<BsFamily>("Code = @0", new object[] { BsPatientInfo.CardNo });
                    // The family record is looked up by Code equal to the patient's card number,
                    // and the first match is deep-copied into BsFamilyInfo.
                    if (ls_family.Count > 0)
                    {
                        BsFamilyInfo = ls_family.FirstOrDefault();
                        BsFamilyInfo = BsFamilyInfo.DeepClone() as BsFamily;
                    }

                    _CanLoadExistPatient = false;
                }

            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        protected override void Delete()
        {
            base.Delete();
            // Unsaved records (ID 0) are ignored.
            if (BsPatientInfo.ID != 0)
            {
                // Deleting needs the "删除/作废" right under the resident health record module,
                // separate from the edit right that saving checks.
                if (!IsCanAccessThisModule("前台咨询", "居民健康档案", "删除/作废"))
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                bool? b = FrmMessageBox.ShowDialog(string.Format("确定对病人：【{0}】的档案记录进行作废删除？", BsPatientInfo.Name), "系统提示");
                if (b == true)
                {
                    // Deletion is soft: the record is marked inactive and saved through the same
                    // SavePatientEx call with its history rows.
                    BsPatientInfo.IsActive = false;
                    BsPatientInfo.OperID = UserProfiles.UserID;
                    AlneDor.Model.Parameter.ReturnValue rv = AlneDor.Config.Business.OuPatientBusiness.SavePatientEx(BsPatientInfo, GetDhInfo());

                    if (rv.ErrorCode == 0)
                    {
                        // On success the patient leaves the local patient cache, and the form is
                        // reset to a blank record after publishing the ID when in edit state.
                        AlneDor.Config.Common.UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(BsPatientInfo.ID);
                        FrmMessageRemind.Show("作废成功！");
                        if (_EditState)
                        {
                            this.EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "NewRegViewModel-整理病人信息表");


                        }
                        this.Cancel();
                    }
                    else
                        FrmMessageRemind.Show(rv.ErrorMsg);

                    // This block sits outside the success check, so in edit state the hosting
                    // window is closed after a failed save as well.
                    if (_EditState)
                    {

                        //2017年08月02日，关闭病人信息账户
                        if (CloseForm != null)
                        {
                            CloseForm();
                            // Closes the first open window whose type name matches the
                            // full-information dialog and returns.
                            foreach (var win in Application.Current.Windows) // Load open windows 
                            {
                                var wd = win as Window;
                                if (win.GetType().FullName == "AlneDor.Client.OuPatient.FrmPatientAllInfo_2")
                                {
                                    wd.Close();
                                    return;
                                }
                            }
                            // Without such a window, the embedded full-information control is
                            // removed from the main window's "LayoutRootContent3" panel, if that
                            // panel exists.
                            var mainWindow = Application.Current.MainWindow;
                            var layoutRoot = mainWindow.FindName("LayoutRootContent3");

                            if (layoutRoot != null && layoutRoot is Panel)
                            {
                                foreach (var win in (layoutRoot as Panel).Children) // Load open windows 
                                {
                                    var wd = win as UserControl;
                                    if (win.GetType().FullName == "AlneDor.Client.OuPatient.FrmPatientAllInfo")
                                    {
                                        (layoutRoot as Panel).Children.Remove(wd);
                                        return;
                                    }
                                }

                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="param"></param>
        private void MemberRechargeClickEvent(object param)
        {
            // Only a saved patient can be opened in the recharge panel. The panel's member,
            // records and balance are taken from it, and the patient is published to other
            // listeners.
            if (BsPatientInfo.ID > 0)
            {
                CurrentMember = BsPatientInfo;
                LstOuRecharge = AlneDor.Config.Service.OuPatient.GetOuRechargeListByPatID(CurrentMember.ID);
                Balance = this.GetPatientBalance();
                EventAggregatorInstance.Publish<BsPatient>(BsPatientInfo, "NewRegViewModel-BsPatient");
            }
        }

        /// <summary>
        /// 获取余额
        /// </summary>
        /// <returns></returns>
        private double GetPatientBalance()
        {
            // The balance is the Balance of the first record in LstOuRecharge, so it depends on
            // the order that GetOuRechargeListByPatID returns. An empty list gives 0.
            double money = 0;
            OuRecharge recharge = LstOuRecharge.FirstOrDefault();
            if (recharge != null)
                money = recharge.Balance;
            return money;
        }
        /// <summary>
        /// 会员充值保存
        /// </summary>
        /// <param name="param"></param>
        private void SaveOuRechargeClickEvent(object param)
        {
            if (CurrentMember == null)
            {
                FrmMessageRemind.Show("请先查找病人！");
                return;
            }
            // Saving needs a positive amount or a non-zero gift, plus a chosen payment method.
            if ((Amount <= 0 && GiftAmount == 0))
            {
                FrmMessageRemind.Show("充(退)金额不小于0元");
                return;
            }
            if (PayWay == 0)
            {
                FrmMessageRemind.Show("请选择支付方式");
                return;
            }
            // New balances are computed from the current Balance, and every record in this save
            // shares one server timestamp.
            double temp = Balance;
            DateTime dt = AlneDor.Config.Service.DBClientService.GetServerTime();
            OuRecharge recharge = new OuRecharge();
            List<OuRecharge> lst = new List<OuRecharge>();
            // A recharge writes up to two records in one Save call: the paid amount with OperType
            // 0, then the gift with OperType 2. Each record carries the running balance.
            if (OperType == 0)
            {
                if (Amount > 0)
                {
                    temp = temp + Amount;
                    recharge = new OuRecharge();
                    recharge.PatID = CurrentMember.ID;
                    recharge.CardNo = CurrentMember.CardNo;
                    recharge.Balance = temp;
                    recharge.Income = Amount;
                    recharge.PayOut = 0;
                    recharge.OperTime = dt;
                    recharge.OperId = UserProfiles.UserID;
                    recharge.Comments = RechargeComments;
                    recharge.OperType = OperType;
                    recharge.LocationId = UserProfiles.LocationID;
                    recharge.PayWay = PayWay;
                    lst.Add(recharge);
                }
                if (GiftAmount > 0)
                {
                    recharge = new OuRecharge();
                    recharge.PatID = CurrentMember.ID;
                    recharge.CardNo = CurrentMember.CardNo;
                    // With a balance of 100, Amount 50 and GiftAmount 10, the first record holds
                    // 150 and this record holds 160. With Amount 0, only this gift record is
                    // written, holding 110.
                    recharge.Balance = temp + GiftAmount;
                    recharge.Income = GiftAmount;
                    recharge.LocationId = UserProfiles.LocationID;
                    recharge.PayOut = 0;
                    recharge.OperTime = dt;
                    recharge.OperId = UserProfiles.UserID;
                    recharge.Comments = RechargeComments;
                    recharge.OperType = 2;
                    recharge.PayWay = PayWay;
                    lst.Add(recharge);
                }
                if (AlneDor.Config.Service.DBClientService.Save(lst, true))
                {
                    // The balance comes from the last record built, then is recomputed from the
                    // reloaded list after the save.
                    Balance = recharge.Balance;
                    FrmMessageRemind.Show("充值成功！");
                }
                else
                {
                    FrmMessageRemind.Show("充值失败！");
                    return;
                }
            }
            else if (OperType == 1)
            {
                // A refund is refused when it exceeds the balance rounded to two decimals. The new
                // balance is rounded too, so 80 minus 30.5 is stored as 49.5.
                if (Math.Round(Balance, 2) < Amount)
                {
                    FrmMessageRemind.Show("余额不足，不允许退款！");
                    return;
                }
                temp = Math.Round(temp - Amount, 2);
                recharge = new OuRecharge();
                recharge.PatID = CurrentMember.ID;
                recharge.CardNo = CurrentMember.CardNo;
                recharge.Balance = temp;
                recharge.Income = 0;
                recharge.PayOut = Amount;
                recharge.LocationId = UserProfiles.LocationID;
                recharge.OperTime = dt;
                recharge.OperId = UserProfiles.UserID;
                recharge.Comments = RechargeComments;
                recharge.OperType = OperType;
                recharge.PayWay = PayWay;
                lst.Add(recharge);
                if (AlneDor.Config.Service.DBClientService.Save(lst, true))
                {
                    Balance = recharge.Balance;
                    FrmMessageRemind.Show("退款成功！");
                }
                else
                {
                    FrmMessageRemind.Show("退款失败！");
                    return;
                }
            }
            // Reached only after a successful save. It marks the session for the close
            // notification, reloads records and balance, and prints before ResetRecharge, so the
            // print still sees this operation's amounts.
            IsOKToRecharge = true;
            LstOuRecharge = AlneDor.Config.Service.OuPatient.GetOuRechargeListByPatID(CurrentMember.ID);
            Balance = this.GetPatientBalance();
            if (IsAutoPrintRecharge)
                PrintRecharge();
            ResetRecharge();
        }
        /// <summary>
        /// 打印充退记录
        /// </summary>
        private void PrintRecharge()
        {
            #region 充退记录
            // The printed record ID and time come from the first record of the freshly reloaded
            // list.
            PrintOuRecharge PatRecharge = new PrintOuRecharge();

            PatRecharge.PatID = CurrentMember.ID;//病人Id
            PatRecharge.CardNo = CurrentMember.CardNo;
            PatRecharge.PatientName = CurrentMember.Name;
            PatRecharge.Balance = Balance;
            // FirstOrDefault is dereferenced directly, so the reloaded list must not be empty; it
            // follows a successful save.
            PatRecharge.ID = LstOuRecharge.FirstOrDefault().ID;
            PatRecharge.OperTime = LstOuRecharge.FirstOrDefault().OperTime;
            PatRecharge.HospitalName = UserProfiles.LocationName;//医院名称
            if (OperType == 0)
            {
                PatRecharge.RechargeType = "充值";
                PatRecharge.Amount = Amount;
                PatRecharge.GiveAmount = GiftAmount;
            }
            else if (OperType == 1)
            {
                PatRecharge.RechargeType = "退款";
                PatRecharge.Amount = Amount;
                PatRecharge.GiveAmount = 0;

            }
            List<PrintOuRecharge> patList = new List<PrintOuRecharge>();
            PatRecharge.PrintTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            patList.Add(PatRecharge);
            #endregion
            // Opens a preview of the "OuRecharge" report with this single entry.
            AlneDor.Reports.ReportHelper.PrintPreview("OuRecharge", patList, null);
        }
        /// <summary>
        /// 充退记录打印
        /// </summary>
        private void RechargePrint()
        {
            // Reprints a record chosen in the list. The label and amount follow its OperType: 0
            // recharge from Income, 1 refund from PayOut, 2 gift from Income, 3 payment from
            // PayOut. Any other value leaves both unset.
            if (CurrentMember == null)
            {
                FrmMessageRemind.Show("请先查找病人！");
                return;
            }
            if (SelectedOuRecharge == null)
            {
                FrmMessageRemind.Show("请选择要打印的内容！");
                return;
            }
            #region 充退记录
            PrintOuRecharge PatRecharge = new PrintOuRecharge();

            PatRecharge.HospitalName = UserProfiles.LocationName;
            PatRecharge.ID = SelectedOuRecharge.ID;
            PatRecharge.OperTime = SelectedOuRecharge.OperTime;
            PatRecharge.CardNo = CurrentMember.CardNo;
            PatRecharge.PatientName = CurrentMember.Name;
            if (SelectedOuRecharge.OperType == 0)
            {
                PatRecharge.RechargeType = "充值";
                PatRecharge.Amount = SelectedOuRecharge.Income;
            }
            else if (SelectedOuRecharge.OperType == 1)
            {
                PatRecharge.RechargeType = "退款";
                PatRecharge.Amount = SelectedOuRecharge.PayOut;
            }
            else if (SelectedOuRecharge.OperType == 2)
            {
                PatRecharge.RechargeType = "赠送";
                PatRecharge.Amount = SelectedOuRecharge.Income;
            }
            else if (SelectedOuRecharge.OperType == 3)
            {
                PatRecharge.RechargeType = "缴费";
                PatRecharge.Amount = SelectedOuRecharge.PayOut;
            }
            PatRecharge.GiveAmount = 0;
            // The balance printed is the member's current Balance, not the balance stored on the
            // selected record.
            PatRecharge.Balance = Balance;
            List<PrintOuRecharge> patList = new List<PrintOuRecharge>();
            PatRecharge.PrintTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            patList.Add(PatRecharge);
            #endregion
            AlneDor.Reports.ReportHelper.PrintPreview("OuRecharge", patList, null);
        }
        /// <summary>
        /// 重置充时
        /// </summary>
        private void ResetRecharge()
        {
            // Clears the entry fields after a saved operation or when the panel closes. OperType
            // is set to 0, so GiftAmount is not cleared a second time by its setter.
            Amount = 0;
            GiftAmount = 0;
            OperType = 0;
            RechargeComments = "";
        }

        /// <summary>
        /// Builds the history list for saving: every general row is restamped to DhType 0 and each
        /// slot to its own type from 1 to 6, whatever those objects held before. General rows come
        /// first, then the six slots in type order. All six slots must be non-null.
        /// </summary>
        private List<BsPatDisease> GetDhInfo()
        {
            List<BsPatDisease> lstDis = new List<BsPatDisease>();
            LstPatDisease.ForEach(t => t.DhType = 0);
            Opertion1.DhType = 1;
            Opertion2.DhType = 2;
            Traumatic1.DhType = 3;
            Traumatic2.DhType = 4;
            TransFusionHistory1.DhType = 5;
            TransFusionHistory2.DhType = 6;
            lstDis.AddRange(LstPatDisease);
            lstDis.Add(Opertion1);
            lstDis.Add(Opertion2);
            lstDis.Add(Traumatic1);
            lstDis.Add(Traumatic2);
            lstDis.Add(TransFusionHistory1);
            lstDis.Add(TransFusionHistory2);
            return lstDis;

        }

        /// <summary>
        /// Set when a record with ID 0 reaches validation. After a successful save it triggers the
        /// offer to print a patient card and is then cleared.
        /// </summary>
        private bool _isNewRecord = false;
        /// <summary>
        /// 保存病人信息
        /// </summary>
        /// <param name="param"></param>
        private void SavePatientExcute(object param,bool isVip=false)
        {
            // Every exit, including the early returns for missing rights or failed checks, goes
            // through the finally block, which clears the busy flag and both edit flags.
            try
            {
                if (!IsCanAccessThisModule("前台咨询", "居民健康档案", "编辑"))
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                ProgressIsBusy = true;
                ErrorString = "";
                // Null phone fields become "" so that SaveCheck can call Trim on Mobile.
                if (string.IsNullOrEmpty(BsPatientInfo.Mobile))
                { BsPatientInfo.Mobile = ""; }
                if (string.IsNullOrEmpty(BsPatientInfo.Phone))
                { BsPatientInfo.Phone = ""; }
                // The UI-side age, sex, residency and photo are copied into the record before
                // validation. A null photo becomes an empty byte array.
                this.BsPatientInfo.Age = this.Age;
                this.BsPatientInfo.Sex = GetSex();
                this.BsPatientInfo.IsResidents = GetResidents();
                if (this.PatientPhoto == null)
                {
                    this.BsPatientInfo.Photo = new byte[0];
                }
                else
                {
                    this.BsPatientInfo.Photo = this.PatientPhoto;
                }
                #region 2017年08月21日，病人必须标识“普通病人“
                // The patient type is always overwritten with the fixed value 116 on every save.
                this.BsPatientInfo.PatTypeId = 116;
                #endregion
                // A blank ID number, medicare number or web user code is stored as a single space.
                // MedicareNo must not be null because Trim is called on it.
                if (IdCardNo.Trim() != string.Empty)
                    BsPatientInfo.IdCardNo = IdCardNo;
                else
                    BsPatientInfo.IdCardNo = " ";

                if (BsPatientInfo.MedicareNo.Trim() == string.Empty)
                    BsPatientInfo.MedicareNo = " ";

                if ((BsPatientInfo.WebUserCode == null) || (BsPatientInfo.WebUserCode.Trim() == string.Empty))
                    BsPatientInfo.WebUserCode = " ";

                #region 判断是 增加还是更新 
                // A record with ID 0 is new; it gets the user's location and is flagged for the
                // card-print prompt.
                if (BsPatientInfo.ID == 0)
                {
                    this.BsPatientInfo.LocationId = UserProfiles.LocationID;
                    this._isNewRecord = true;
                }
                #endregion
                if (!this.SaveCheck())
                    return;

                // The age text is derived from the record's birth date against server time.
                this.BsPatientInfo.AgeString = new CalBirthday(this.BsPatientInfo.BirthDate, AlneDor.Config.Service.DBClientService.GetServerTime()).AgeString;
                // Creation time and operator are filled only when still unset, while the modifier
                // and modification date are refreshed on every save.
                if (this.BsPatientInfo.OperTime == DateTime.MinValue)
                    this.BsPatientInfo.OperTime = AlneDor.Config.Service.DBClientService.GetServerTime().Date;
                if (this.BsPatientInfo.OperID == 0)
                    this.BsPatientInfo.OperID = UserProfiles.UserID;
                this.BsPatientInfo.ModiOperId = UserProfiles.UserID;
                this.BsPatientInfo.ModiTime = AlneDor.Config.Service.DBClientService.GetServerTime().Date;

                AlneDor.Model.Parameter.ReturnValue rv = AlneDor.Config.Business.OuPatientBusiness.SavePatientEx(BsPatientInfo, GetDhInfo());

                // ErrorCode 0 means success; any other code shows the error instead.
                if (rv.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功！");

                    //更新缓存
                    string[] ss = null;
                    // Returns is either a string array or a JSON string of one, and its first
                    // element is the saved patient's ID.
                    if (rv.Returns is string[])
                        ss = rv.Returns as string[];
                    else
                        ss = new DrameTix.Tool.SerializerReverse().Json<string[]>(rv.Returns.ToString());
                    // The record is reloaded from the database and its history rebuilt, so the
                    // form shows stored values and newly assigned IDs. Lookups are re-enabled.
                    BsPatientInfo = AlneDor.Config.Service.DBClientService.GetModelByID<BsPatient>(Convert.ToInt32(ss[0]));
                    this.Arrangement();
                    _CanLoadExistPatient = true;
                    // The local patient cache is refreshed, or the entry removed when the patient
                    // is illness-hidden and the user cannot see such patients.
                    if (Global.CanSeeIllness)
                    {
                        AlneDor.Config.Common.UtilsLocCache.RenewCacheEntity<BsPatientCache>(Utils.BsPatientConvertToCache(BsPatientInfo));
                    }
                    else
                    {
                        if (!BsPatientInfo.IsHideIllness)
                        {
                            AlneDor.Config.Common.UtilsLocCache.RenewCacheEntity<BsPatientCache>(Utils.BsPatientConvertToCache(BsPatientInfo));
                        }
                        else
                        {
                            AlneDor.Config.Common.UtilsLocCache.RemoveCacheEntityByID<BsPatientCache>(BsPatientInfo.ID);
                        }

                    }

                    EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "P2P通知刷新--新建病人刷新缓存-Send");
                    // In edit state the ID goes to the patient-information listeners and to
                    // FrmPatientAllInfoViewModel's topic; otherwise it is published on this type's
                    // aggregator.
                    if (_SaveState)
                    {
                        this.EventAggregatorInstance.Publish<int>(BsPatientInfo.ID, "NewRegViewModel-整理病人信息表");
                        SelfEventAggregator.Publish<int>(BsPatientInfo.ID, typeof(FrmPatientAllInfoViewModel));
                    }
                    else
                    {
                        SelfEventAggregator.Publish<int>(BsPatientInfo.ID);
                    }
                    #region 跳到会员管理页面 
                    if (isVip)
                    {
                        LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("VIPManagement");
                        EventAggregatorInstance.Publish<BsPatient>(BsPatientInfo, "NewRegViewModel-BsPatient");
                    }
                    #endregion
                    if (_isNewRecord)
                    {
                        bool? result = FrmMessageBox.ShowDialog(string.Format("是否打印【{0}】病人的病人资料卡？", BsPatientInfo.Name), "系统提示");
                        if (result == true)
                        {
                            PrintHelper.PrintPatientCard(BsPatientInfo);
                        }
                        this._isNewRecord = false;
                    }

                }
                else
                {
                    // A message containing "IX_BA_PATIENT_2" is shown as a duplicate card number;
                    // any other error text is shown as is.
                    if (rv.ErrorMsg.Contains("IX_BA_PATIENT_2"))
                        FrmMessageRemind.Show("卡号重复，请核对卡号或重新保存试试！");
                    else
                        FrmMessageRemind.Show(rv.ErrorMsg);
                }
                //提示框
                ErrorString = rv.ErrorMsg.ToString();
            }
            catch (Exception ex)
            {
                // Exceptions are shown and their message is kept in ErrorString instead of being
                // rethrown.
                FrmShowError.Show(ex);
                ErrorString = ex.Message.ToString();
            }
            finally
            {
                // Files in the PatientPhoto folder under the application directory are deleted
                // after every save attempt.
                AlneDor.Config.Common.FileHelper.DeleteFiles(_directory);
                ProgressIsBusy = false;
                // An edit session started by another module therefore lasts until one save
                // attempt, whether that attempt succeeded or not.
                _SaveState = false;
                _EditState = false;
            }
        }
        #endregion
        string _directory = AppDomain.CurrentDomain.BaseDirectory + "PatientPhoto";
        /// <summary>
        /// Used once, by the constructor, to run Arrangement in the background; its completion
        /// handler does nothing.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        #region 2017年08月01日，

        #region 编辑)
        /// <summary>
        /// Public flags set by three of the subscriptions in SubscribeInit. SavePatientExcute
        /// clears both after each attempt, and Delete reads _EditState.
        /// </summary>
        public bool _EditState = false;//标识编辑
        public bool _SaveState = false;//标识保存
        #endregion
        #endregion
    }
}
