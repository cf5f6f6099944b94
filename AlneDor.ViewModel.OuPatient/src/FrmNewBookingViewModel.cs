/*
 * Backs the outpatient appointment booking window by holding the patient, booking and billing-item
 * state the view binds to, and by wiring each view command to a handler. The constructor reads
 * configuration flags, optionally prepares a blank patient and booking record, then runs Init,
 * InitCommand and SubscribeInit in that order. Init loads dictionaries and cached item lists once.
 * Other screens drive the instance through event-aggregator messages carrying a booking ID, a
 * patient ID or a scheduler appointment. These either load an existing booking or start a new one
 * for the given patient or time slot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.IServices.Common;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.ViewModel.Presenter;
using AlneDor.WebInterface;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 预约
    /// </summary>
    public partial class FrmNewBookingViewModel : AlneDor.MvvmFrame.Auxiliary.ViewModelBase
    {
        public ReturnValue _returnValue = new ReturnValue();

        /// <summary>
        /// Static, so the doctor list held here is shared by every instance of this view model,
        /// including the separate ones made by GetNewInstance.
        /// </summary>
        private static List<uspOuDoctorQry> _lstOuDoctor;

        private RadScheduler _currentRadScheduler;

        /// <summary>
        /// Set once in the constructor; true only when the IsEnableSchedule system setting is
        /// exactly "1".
        /// </summary>
        private bool IsEnableSchedule = false;

        /// <summary>
        /// 窗体关闭事件，由后台赋值
        /// </summary>
        public Action CloseThisWindow;
        /// <summary>
        /// 打开患者详情事件，由后台赋值
        /// </summary>
        public Action OpenPatientInfoAction;

        /// <summary>
        /// Backing field for BMI: the rounded value as text, or an empty string when weight or
        /// height is zero.
        /// </summary>
        private string _BMI;

        private ClinicAppointmentCollection _currentClinicAppointmentCollection;
        /// <summary>
        /// 预约挂号页面  ：body见面礼
        /// </summary>
        private int _regTypeId;

        /// <summary>
        /// 医院信息
        /// </summary>
        private OuHosInfo _ouHosInfo;

        private bool _CanLoadExistPatient = true;
        /// <summary>
        /// Starts true and is set true again before the add-new steps in the constructor. Init sets
        /// it false as its first steps run, so it is true only during that construction phase.
        /// </summary>
        private bool _isLoading = true;
        /// <summary>
        /// 日程安排的时间，精确到小时的第几部分（0~2）
        /// </summary>
        private int _timeSpanID = 0;

        /// <summary>
        /// 当前患者ID，如果是新病人初始默认为0
        /// </summary>
        private int _currentPatID = 0;

        /// <summary>
        /// 窗体状态（0：新增  1：编辑）
        /// </summary>
        private int _viewModelStatus = 0;

        /// <summary>
        /// 选择的就诊时间
        /// </summary>
        private DateTime _selectRegTime = DateTime.Now;

        /// <summary>
        /// 选择的医生ID
        /// </summary>
        private int _selectDoctorId = 0;

        /// <summary>
        /// 手机或者固定电话（用于保存）
        /// </summary>
        private string _temMobileOrPhone = "";

        /// <summary>
        /// 身份证号
        /// </summary>
        private string _idCardNo = "";

        /// <summary>
        /// 出生日期
        /// </summary>
        private DateTime _birthDate = DateTime.MinValue;

        /// <summary>
        /// 年龄
        /// </summary>
        private int _age;

        /// <summary>
        /// 月
        /// </summary>
        private int _months;

        /// <summary>
        /// 天
        /// </summary>
        private int _days;

        /// <summary>
        /// 性别（男）
        /// </summary>
        private bool _male;

        /// <summary>
        /// 性别（女）
        /// </summary>
        private bool _female;

        /// <summary>
        /// Third sex choice. It starts true while the male and female flags start false, so a new
        /// record begins with neither sex chosen.
        /// </summary>
        private bool _other = true;

        /// <summary>
        /// 病患信息
        /// </summary>
        private BsPatient _bsPatientInfo;

        /// <summary>
        /// 日期值
        /// </summary>
        private string _selectedFullDate = "";

        /// <summary>
        /// 新老病人标志
        /// </summary>
        private bool _OldReg;
        /// <summary>
        /// exendable icon
        /// </summary>
        private bool _uiIsExpanded;

        /// <summary>
        /// 搜索条件,老病人查询条件(登记号,一卡通,身份证,姓名,电话,拼音,手机)回车查询，
        /// </summary>
        private string _searchConditionOldReg = string.Empty;

        /// <summary>
        /// 搜索条件,老病人查询条件(一卡通,身份证,登记号,手机,患者姓名)回车查询，
        /// </summary>
        private string _searchCondition = string.Empty;

        private VipCard _currentVipCard;

        /// <summary>
        /// 首诊,复诊类型
        /// </summary>
        private int _caseHistoryType = 0;
        /// <summary>
        /// 首诊,复诊过滤器
        /// </summary>
        private Dictionary<string, object> _caseHistoryTypeFilters = new Dictionary<string, object>();



        /// <summary>
        /// Assigned only at the end of Init, after the first GetItems call has run, so it stays
        /// null if any load in Init throws first.
        /// </summary>
        private Action SetItems;//设置项目（新、复诊,病人列表加载后调用）

        /// <summary>
        /// Filled in Init with every cached consultation-fee entry.
        /// </summary>
        private List<BsMzFeety> MzFeetyList;//诊疗费

        /// <summary>
        /// Filled in Init with every cached physical-exam group.
        /// </summary>
        private List<BsTjGroup> BsTjGroupList;//体检类型



        /// <summary>
        /// Active prescription templates from the local cache, filled in Init.
        /// </summary>
        private List<BsXdRp> BsXdRpList;
        /// <summary>
        /// Template detail rows already converted to BsItem by the charge service, filled in Init.
        /// </summary>
        private List<BsItem> XdRpDtlList;

        /// <summary>
        /// Copied in Init from the global use-range list kept for physical exams.
        /// </summary>
        private List<BsCmmonData> UseRangeList;

        /// <summary>
        /// Active exam packages from the local cache, filled in Init.
        /// </summary>
        private List<TjPackage> TjPackageList;
        /// <summary>
        /// Package detail rows as BsItem for the current user's location, filled in Init.
        /// </summary>
        private List<BsItem> PackageDtlList;

        //***********界面数据定义开始************************************//
        /// <summary>
        /// 记录病人欠费
        /// </summary>
        private double _currentArrears = 0;
        /// <summary>
        /// 内容展开或折叠
        /// </summary>
        private Thickness _uiMargin = new Thickness(0, 10, 0, 0);

        /// <summary>
        /// 配置医生，医生为Custum查询
        /// </summary>
        private List<uspOuDoctorQry> _lstuspOuDoctorQry = new List<uspOuDoctorQry>();
        /// <summary>
        /// 护士
        /// </summary>
        private List<BsUser> _lstBsUserNurse = new List<BsUser>();

        /// <summary>
        /// 输入的时候描述类型列表
        /// </summary>
        private List<BsObjective> _lstBsObjective = new List<BsObjective>();

        private DateTime _startTime = DateTime.MinValue;

        /// <summary>
        /// 初复诊页面（对应的按钮点击时候，页面跳转）
        /// </summary>
        private object _layoutDisplayContent = null;
        /// <summary>
        /// 接诊医生列表
        /// </summary>
        private ObservableCollection<uspAdviserQry> _adviserList = new ObservableCollection<uspAdviserQry>();

        /// <summary>
        /// 1-门诊，2-体检，3-物理
        /// </summary>
        private int _genre = 0;
        /// <summary>
        /// 0-诊疗费，1-处方项目，2-体检套餐
        /// </summary>
        private int _itemsType = 0;
        /// <summary>
        /// 是否绑定项目
        /// </summary>
        private bool _isDownLoad = false;
        /// <summary>
        /// 项目列表
        /// </summary>
        private List<BsItem> _itemsList = new List<BsItem>();
        /// <summary>
        /// 到树业务需要绑定的样例
        /// </summary>
        private List<ItemsTreeNodeTempate> _curItemsTreeNode = new List<ItemsTreeNodeTempate>();
        /// <summary>
        /// 处方项目列表
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> _uspOuRecipeDtlList = new ObservableCollection<UspOuRecipeDtl>();
        /// <summary>
        /// 费用合计
        /// </summary>
        private double _beforeAmount = 0;
        /// <summary>
        /// 应缴费用
        /// </summary>
        private double _actualAmount = 0;
        /// <summary>
        /// vip充值,消费项目列表
        /// </summary>
        private List<VipReckoningCharge> _vipItemList = new List<VipReckoningCharge>();
        /// <summary>
        /// 执行标识操作确认 默认为0；0为保存执行操作1为，执行修改操作
        /// </summary>
        private bool _isNewRecord = false;

        private List<OuRecipe> OuRecipeList = new List<OuRecipe>();
        private List<OuRecipeDtl> OuRecipeDtlList = new List<OuRecipeDtl>();
        /// <summary>
        /// 体检方案
        /// </summary>
        private List<TjSummary> TjSummaryList = new List<TjSummary>();

        //***********界面数据定义结束************************************//

        //***********单例模式构造函数调用********************************//
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="vmStatus"></param>
        /// <returns></returns>
        public static FrmNewBookingViewModel GetInstance(int vmStatus = 0)
        {
            // Double-checked locking. The outer test skips the lock once an instance exists. The
            // inner test stops two threads that both saw null from each creating one. Only the
            // creating call's vmStatus is used; later calls return the existing instance whatever
            // they pass.
            if (_instance == null)
                lock (_thisLock)
                {
                    if (_instance == null)
                        _instance = new FrmNewBookingViewModel(vmStatus);
                }
            return _instance;
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="vmStatus"></param>
        /// <returns></returns>
        public static FrmNewBookingViewModel GetNewInstance(int vmStatus = 0, bool isAddNew = true)
        {
            // Bypasses the shared instance. Each call builds a fresh view model, and isAddNew
            // false skips the blank patient, booking record and adviser list setup.
            return new FrmNewBookingViewModel(vmStatus, isAddNew);
        }

        private FrmNewBookingViewModel(int vmStatus = 0, bool isAddNew = true)
        {
            // Set first, before anything else in construction reads the edit/new state.
            ViewModelStatus = vmStatus;

            // MoreInfo is parsed as an integer and then converted to bool, so "0" collapses the
            // extra section and any other number expands it. A non-numeric value throws here. When
            // the key is absent, UiIsExpanded keeps its default.
            if (System.Configuration.ConfigurationManager.AppSettings["MoreInfo"] != null)
                UiIsExpanded = Convert.ToBoolean(Int32.Parse(System.Configuration.ConfigurationManager.AppSettings["MoreInfo"]));

            IsEnableSchedule = Config.Common.Utils.GetSystemSetting("IsEnableSchedule") == "1";

            // Birth date input is required only when IsEnableBirthDateInput is "1". A phone is
            // required unless PhoneNotMustInput is "1", so a missing setting keeps the phone
            // required.
            AgeMustInput = Config.Common.Utils.GetSystemSettingEx("IsEnableBirthDateInput") == "1";
            PhoneMustInput = !(Config.Common.Utils.GetSystemSettingEx("PhoneNotMustInput") == "1");

            _isLoading = true;
            // Blank patient, booking record and adviser list are prepared only for the add-new
            // path.
            if (isAddNew)
            {
                AddNewPatient();
                AddOuHosInfo();
                GetAdviserList();
            }

            // Runs on both paths, and commands and subscriptions are set up only after the data it
            // loads is in place.
            Init();

            InitCommand();
            SubscribeInit();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Every instance begins in new-patient mode, whatever status it was created with.
            this.OldReg = false;
            _isLoading = false;
            try
            {

                // Loads everything the item lists need. Any exception in this block goes to the
                // error dialog, leaving the later lists unfilled.
                InitDoctorAndNurse();

                // Only objectives flagged IsActive are loaded for the description input.
                LstBsObjective = Config.Service.DBClientService.GetList<BsObjective>("IsActive");
                MzFeetyList = Config.Common.UtilsLocCache.GetCacheAll<BsMzFeety>(true);
                BsTjGroupList = Config.Common.UtilsLocCache.GetCacheAll<BsTjGroup>(true);
                BsXdRpList = Config.Common.UtilsLocCache.GetCache<BsXdRp>(t => t.IsActive, true);
                TjPackageList = Config.Common.UtilsLocCache.GetCache<TjPackage>(t => t.IsActive, true);
                XdRpDtlList = Config.Service.OuCharge.GetXdRpDtlToBsItem();
                PackageDtlList = Config.Service.OuCharge.GetTjPackageDtlToBsItem(UserProfiles.LocationID);
                UseRangeList = Config.Global.LstUserangeForTj;
                // First item load. Later reloads (new or follow-up visit, item type, sex) go
                // through SetItems.
                GetItems();
                SetItems = GetItems;//此后切换新、复诊，项目类型或性别时重新加载项目
            }
            catch (Exception Ex)
            {
                FrmShowError.Show(Ex);
            }
        }

        #region 控制命令定义/*-------------------*/
        /// <summary>
        /// Each command just forwards its parameter to a handler. Handlers that expect event data
        /// cast it with as, so a different parameter type arrives as null.
        /// </summary>
        protected override void InitCommand()
        {
            this.OnLoadCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
              (System.Object obj) =>
              {
                  this.OnLoad(obj);
              }
          );
            this.SearchPatientCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.SearchPatient2(obj as MvvmFrame.Auxiliary.EventInformation<EventArgs>);
                }
            );
            this.SearchVipCardCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.SearchVipCard(obj as MvvmFrame.Auxiliary.EventInformation<EventArgs>);
                }
            );
            this.BookingCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.SavePatientExcute2();
                }
            );
            this.ResetCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.ResetCommandClick(obj);
                }
            );
            this.BirthDateSelectionChangedCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.BirthDateSelectionChangedCommandEvent();
                }
            );
            this.AgeChangedCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.AgeChangedEvent();
                }
            );
            this.SearchPatientNameCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.SearchPatientByName(obj);
                }
            );
            this.CheckTelephoneCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.CheckTelephone(obj);
                }
            );
            this.SchedulerOnSelectedViewStartDateChangedCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.SchedulerOnSelectedViewStartDateChanged(obj);
                }
            );
            this.CloseThisWindowCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.CloseThisWindowEx(obj);
                }
            );
            this.BsDoctorSelectionChangedCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
               (System.Object obj) =>
               {
                   this.BsDoctorSelectionChanged(obj);
               }
            );
            this.OpenPatientInfoCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
               (System.Object obj) =>
               {
                   this.OpenPatientInfoExcute(obj);
               }
            );

            this.RadioDictClickCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
             (System.Object obj) =>
             {
                 this.RadioDictClickExecute();
             }
           );

            this.RadioGropClickCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.RadioGropClickExecute();
                }
            );

            this.DataGridDoubleClickCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
              (System.Object obj) =>
              {
                  this.DataGridDoubleClickExecute(obj);
              }
          );

            this.ButtonDeleteClickCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
             (System.Object obj) =>
             {
                 this.ButtonDeleteClickExecute(obj);
             }
           );

            this.DataGridCellEditEndingCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
            (System.Object obj) =>
            {
                this.DataGridCellEditEndingExecute(obj);
            }
          );

            this.PrintGuideTipsCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.PrintGuideTips();
                }
            );
            this.OpenPatientDetailsCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    this.OpenPatientDetails();
                }
            );

         
            this.OpenVIPManagementCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
               (System.Object obj) =>
               {
                   this.OpenVIPManagement();
               }
            );

            this.CountBmiCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object parameter) =>
                {
                    this.CountBmiCommandExecute(parameter);
                }
            );


            this.IdCardNoLostFocusCommand = new MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object parameter) =>
                {
                    this.IdCardNoLostFocusExecute(parameter);
                }
            );

            this.ControlUnLoadedCommand = new AlneDor.MvvmFrame.Auxiliary.ViewModelCommand(
                (System.Object obj) =>
                {
                    // Cleanup runs before the flag is set, so IsCleanupSubscribeInit becomes true
                    // only after cleanup has returned without throwing.
                    this.Cleanup();
                    IsCleanupSubscribeInit = true;
                }
            );
        }
        private void IdCardNoLostFocusExecute(object parameter)
        {
            // Null or empty input is ignored silently; any other value must pass the ID card check
            // before parsing.
            if (parameter != null && parameter.ToString() != string.Empty)
            {
                string cardNo = parameter.ToString();
                bool isIdCard = Config.ValidationHelper.IsIDCard(cardNo);
                if (!isIdCard)
                {
                    FrmMessageRemind.Show("请核对身份证是否有误！");
                    return;
                }
                else
                { 
                    string date, year, month, day, sexNum;
                    // A 15-digit number holds a six-digit yymmdd birth date at index 6 and its sex
                    // digit in the last position. "19" is prefixed, so a yy of 85 gives year 1985.
                    if (cardNo.Length == 15)
                    {
                        date = cardNo.Substring(6, 6);
                        year = date.Substring(0, 2);
                        month = date.Substring(2, 2);
                        day = date.Substring(4, 2);
                        sexNum = cardNo.Substring(14, 1);
                        GetSexByNumToBool(Int32.Parse(sexNum));
                        // Birth date is assigned and then passed to SetBirthDate, which works from
                        // it further.
                        BirthDate = Convert.ToDateTime("19" + year + "-" + month + "-" + day);
                        SetBirthDate(BirthDate);
                    }
                    else if (cardNo.Length == 18)
                    {
                        date = cardNo.Substring(6, 8);
                        year = date.Substring(0, 4);
                        month = date.Substring(4, 2);
                        day = date.Substring(6, 2);
                        sexNum = cardNo.Substring(16, 1);
                        GetSexByNumToBool(Int32.Parse(sexNum));
                        BirthDate = Convert.ToDateTime(year + "-" + month + "-" + day);
                        SetBirthDate(BirthDate);
                    }
                    else
                    {
                        // Reached only when the number passes validation but has neither 15 nor 18
                        // characters.
                        FrmMessageRemind.Show("请输入完整的身份证！");
                    }
                }
            }
        }
        /// <summary>
        /// 根据传入的num  设置Male Female
        /// </summary>
        private void GetSexByNumToBool(int num)
        {
            if (num % 2 == 0)
                Female = true;//如果该数字对2求余结果为0，说明此数字为偶数，身份证倒数第二位该数字也为偶数（女性）                   
            else
                Male = true;//如果该数字对2求余结果为1，说明此数字为奇数，身份证倒数第二位该数字也为奇数（男性） 
        }

        #endregion

        private void CountBmiCommandExecute(object parameter)
        {
            // Weight divided by height squared, rounded to two places. For example, weight 70 and
            // height 1.75 give 70 / 3.0625 = 22.857…, shown as "22.86". A zero in either value
            // clears the text instead of dividing.
            if (this.Ouhosinfo.Weight != 0 && this.Ouhosinfo.Height != 0)
                this.BMI = Math.Round(this.Ouhosinfo.Weight / (this.Ouhosinfo.Height * this.Ouhosinfo.Height), 2).ToString();
            else
                this.BMI = "";
        }


        /// <summary>
        /// 系统维护-----》项目字典维护
        /// </summary>
        private void RadioDictClickExecute()
        {
            // Permission check runs before anything is shown. Without the open right for the
            // dictionary maintenance module, the user gets a message and the content is left
            // unchanged.
            if (!this.IsCanAccessThisModule("系统维护", "项目字典维护", "打开"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有权限使用此功能,请与系统管理员联系！");
                return;
            }

            // The dictionary maintenance screen is placed into the layout content area of this
            // window rather than opened separately.
            this.LayoutDisplayContent = Config.RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain");
            
        }
        /// <summary>
        /// 系统决绝-----》常用项目检索条件维护
        /// </summary>

        private void RadioGropClickExecute()
        {
            // Fetches the current user's functions for window 41 and stores them in the shared
            // field, replacing any earlier list.
            _lstUspWindowOperFunction = AlneDor.Config.Service.CommonServices.GetUspWindowOperFunction(41, AlneDor.Config.UserProfiles.UserID);
            // Access is granted when at least one returned function is the Save function;
            // otherwise only a message is shown.
            if (_lstUspWindowOperFunction.ToArray().Where(t => t.FunctionId == AlneDor.Config.WindowOperFunction.Save).ToArray().Length > 0)
            {
                this.LayoutDisplayContent = Config.RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmGroupPackage");
            }
            else
            {
                FrmMessageRemind.Show("你没有权限使用该项目功能,请与系统管理员联系！");
            }
            
        }

        /// <summary>
        /// 订阅
        /// </summary>
        private void SubscribeInit()
        {
            #region 绑定id时，页面信息绑定

            // Editing an existing booking receives a booking ID and loads that booking's details
            // into the form.
            Action<int> bindingIDInfo = delegate (int mzRegId){

                this.SetOuHosInfo(mzRegId);

            };
            this.EventAggregatorInstance.Subscribe<int>(this, "FrmNewBookingViewModel-编辑预约挂号", bindingIDInfo);
            #endregion

            #region 新增预约挂号 单击   in：预约时间、医生
            // ------ 单击后，——》日程框的时间及预约医生 （FrmNewBookingViewModel） ------
            this.EventAggregatorInstance.Subscribe<ClinicAppointment>(this, "FrmNewBookingViewModel-新增预约挂号", (ClinicAppointment appointment) =>
            {
                // A scheduler click passes an appointment whose start time and doctor become the
                // preselected time and doctor of a new booking.
                this.AddNewBooking(appointment.Start, appointment.Doctor);
            });
            #endregion

            #region 复诊新增 

            //复诊新增
            this.EventAggregatorInstance.Subscribe<int>(this, "新增复诊预约", (int patId) =>
            {
                this.AddNewBookingByPatID(patId, Convert.ToDateTime(SelectRegTime.Date));
            });
            #endregion

            #region 从病患详情 单击
            Action<int> addNewBooking = delegate (int patId)
            {
                this.AddNewBookingByPatID(patId, Convert.ToDateTime(SelectRegTime.Date));

            };
            this.EventAggregatorInstance.Subscribe<int>(this, "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号", addNewBooking);
            #endregion

            #region 患者全局唯一搜索---病人角度
            //患者全局唯一搜索---病人角度
            Action<int> PateintSearchUnique = delegate (int patId)
            {
                this.AddNewBookingByPatID(patId, Convert.ToDateTime(SelectRegTime.Date));
            };
            this.EventAggregatorInstance.Subscribe<int>(this, "FrmPatientQueryViewModel-FrmNewBookingViewModel-新增预约挂号", PateintSearchUnique);
            #endregion

            #region 简化流程中 接诊今天病人列表 单击
            Action<int> todayPat = delegate (int mzRegId)
            {

                this.SetOuHosInfo(mzRegId);
            };
            // A click on today's patient in the simplified flow carries a booking ID, so it loads
            // that booking as an edit, like the edit message above.
            this.EventAggregatorInstance.Subscribe<int>(this, "SimplifedStreamLineIndexViewModel-FrmNewBookingViewModel-今天病人单击", todayPat);
            #endregion

            #region 简化流程中 接诊以往病人列表 单击
            Action<int> beforePat = delegate (int patId)
            {

                this.AddNewBookingByPatID(patId, Convert.ToDateTime(SelectRegTime.Date));
            };
            this.EventAggregatorInstance.Subscribe<int>(this, "SimplifedStreamLineIndexViewModel-FrmNewBookingViewModel-以往病人单击", beforePat);

            #endregion

            #region 病人信息表整理
            // Reacts only when a patient is loaded and the message names that same patient. The
            // patient is reread and the phone, ID card, birth date and sex fields are refreshed
            // from it.
            Action<int> patientInfoTidy = (int patID) =>
             {
                 if (BsPatientInfo != null)
                 {
                     if (BsPatientInfo.ID == patID)
                     {
                         BsPatientInfo = Config.Service.DBClientService.GetModelByID<BsPatient>(patID);


                         // A trimmed mobile of 11 characters starting with "1" is used as the
                         // contact number; otherwise the landline Phone value is used.
                         if (BsPatientInfo.Mobile.Trim() != "" && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
                         {
                             TemMobileOrPhone = BsPatientInfo.Mobile;
                         }
                         else
                         {
                             TemMobileOrPhone = BsPatientInfo.Phone;
                         }


                         IdCardNo = BsPatientInfo.IdCardNo;

                         SetBirthDate(BsPatientInfo.BirthDate);

                         SetSex();

                         // Callback set by the view, invoked last so it sees the refreshed patient
                         // fields. Nothing is called when it is unassigned.
                         if (SetBabyClick != null) SetBabyClick();
                     }
                 }
             };
            // Subscriptions are all made with this instance as subscriber, and
            // ControlUnLoadedCommand's Cleanup runs when the view unloads.
            this.EventAggregatorInstance.Subscribe<int>(this, "NewRegViewModel-整理病人信息表", patientInfoTidy);
            #endregion
        }
        #region//数据绑定属性
        /// <summary>
        /// 订阅是否已清理
        /// </summary>
        public bool IsCleanupSubscribeInit {
            get;
            set;
        }
        /// <summary>
        /// BMI
        /// </summary>
        public string BMI
        {
            get
            {
                return _BMI;
            }
            set
            {
                SetProperty<string>(ref _BMI, value, true);
            }
        }
        /// <summary>
        /// 病人信息整理后的回调（由后台为其赋值）
        /// </summary>
        public Action SetBabyClick { get; set; }

        /// <summary>
        /// 窗体状态（0：新增  1：编辑）
        /// </summary>
        public int ViewModelStatus
        {
            get
            {
                return _viewModelStatus;
            }
            set
            {
                SetProperty<int>(ref _viewModelStatus, value, true);
            }
        }
        #endregion
    }
}
