/*
 * Backs a window for sending SMS and WeChat messages to patients and for maintaining message
 * templates. This part holds the view model's state, creates its background workers and supplies
 * their work handlers. One worker loads the drop-down lists, the follow-up filters, the SMS
 * balance, the templates and three patient lists. Two workers each stamp the shared
 * CurrentOuCommunicateLog, save it as one SMS or WeChat record, and report the result through the
 * shared _returnValue. A fourth worker reads stringText and passes a batch send to one of four
 * save routines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telemedicine.Core;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Extension;
using DrameTix.API.Models;
using System.Collections.Concurrent;
using AlneDor.WebInterface;
namespace AlneDor.ViewModel.OuPatient
{
    /// <remarks>
    /// 概述：发送短信和模板维护
    /// </remarks>
    public partial class FrmSendMessageAndAegisViewModel : ViewModelBase
    {
        public Action ChangeFormSize;

        public Dictionary<string, List<string>> _dictFalure = new Dictionary<string, List<string>>();//key：发送类型(微信/短信)，value：失败记录的类型列表（比如 自动回访状态，非微信用户）

        private readonly UserInterface _userInterface = new UserInterface();
        private readonly List<OuCommunicateLog> _saveOuCommunicateLogList = new List<OuCommunicateLog>();//保存的ou_communcate_log信息
        /// <summary>
        /// Each single-send worker overwrites this with the outcome of its save. ErrorCode 0 means
        /// success, and any other code has its ErrorMsg shown.
        /// </summary>
        private ReturnValue _returnValue = new ReturnValue();
        private readonly BackgroundWorker _bwSendSms;
        private readonly BackgroundWorker _bwSendWx;
        private readonly BackgroundWorker _bwBatchSendSmsAndWx;
        /// <summary>
        /// 出发点击事件的来源
        /// </summary>
        private string stringText = "";

        public BackgroundWorker _bwGetData = null;//加载数据

        private UspPatBookDtlQry _bookTime = new UspPatBookDtlQry();
        private FollowPatient _followPatient;
        public int _isUpdateOrSave;
        public DispatcherTimer _timer;
        private OuCommunicateLog _currentOuCommunicateLog = new OuCommunicateLog();
        private OuCommunicateLog _batchCurrentOuCommunicateLog = new OuCommunicateLog();
        private List<OuCommunicateLog> _lstHistorySMS;
        /// <summary>
        /// This field is static, so the template list is shared by every instance of this view
        /// model rather than kept per window.
        /// </summary>
        private static List<BsInformationTmp> _lstInfoTemplate;
        private string _phoneWX;
        private int _textLegth;
        private BsInformationTmp _informationTmp = new BsInformationTmp();
        private BsInformationTmp _defaultInformationTmp = new BsInformationTmp();
        private bool _isProcessBusy = false;
        private List<BsInformationTmp> _dataGridLstInformationTmp;
        private BsInformationTmp _tempLstInformationTmp;
        private bool _isToolEnabledByNewData;
        private bool _isToolEnabledByUpData;
        private bool _isToolEnabledBySaveData;
        private bool _isTempTextEnabled;
        private bool? _isAllSelectSendIsBook = false;
        private bool? _isAllSelectSendIsFollow = false;
        private bool? _isAllSelectSendIsOther = false;
        private bool? _isAllSelectSendIsVip = false;
        private bool? _isAllSelectSendTask = false;
        private List<TempateUspPreRegInfoQry> _selectBookBatchSendPatient = new List<TempateUspPreRegInfoQry>();
        private List<TempateFollowPatient> _selectFollowBatchSendPatient = new List<TempateFollowPatient>();
        private List<TempateBsPatient> _selectOtherBatchSendPatient = new List<TempateBsPatient>();
        private ObservableCollection<PatientTempate> _selectVipBatchSendPatient = new ObservableCollection<PatientTempate>();
        private List<TempateUspPreRegInfoQry> _bookBatchSendFailurePatientToMsm = new List<TempateUspPreRegInfoQry>();
        private List<TempateUspPreRegInfoQry> _bookBatchSendFailurePatientToWx = new List<TempateUspPreRegInfoQry>();
        private List<TempateFollowPatient> _followBatchSendFailurePatientToMsm = new List<TempateFollowPatient>();
        private List<TempateFollowPatient> _followBatchSendFailurePatientToWx = new List<TempateFollowPatient>();
        private List<TempateBsPatient> _otherBatchSendFailurePatientToMsm = new List<TempateBsPatient>();
        private List<TempateBsPatient> _otherBatchSendFailurePatientToWx = new List<TempateBsPatient>();
        private List<TempateUspPreRegInfoQry> _bookBatchSendPatients = new List<TempateUspPreRegInfoQry>();
        private List<TempateFollowPatient> _followBatchSendPatients = new List<TempateFollowPatient>();
        private List<TempateBsPatient> _otherBatchSendPatients = new List<TempateBsPatient>();
        private List<BsCmmonData> _lstComTaskType = new List<BsCmmonData>();
        private List<TempTimingMessage> _lstTempTimingMessage = new List<TempTimingMessage>();
        private List<TimingSendTask> _lstTimingSendTask = new List<TimingSendTask>();
        private List<TimingMessage> _lstTimingMessage = new List<TimingMessage>();
        private TimingSendTask _timingSendTask = new TimingSendTask();
        /// <summary>
        /// The booked and follow-up batch ranges both default to today through the same day one
        /// month ahead. Both ends come from the local clock with the time part dropped.
        /// </summary>
        private DateTime _bookBatchPatientByBeginTime = DateTime.Now.Date;
        private DateTime _bookBatchPatientByEndTime = DateTime.Now.AddMonths(1).Date;
        private DateTime _followBatchPatientByBeginTime = DateTime.Now.Date;
        private DateTime _followBatchPatientByEndTime = DateTime.Now.AddMonths(1).Date;
        /// <summary>
        /// The other-patient range looks back instead, from three days ago through today, so it
        /// covers four calendar dates.
        /// </summary>
        private DateTime _otherBatchPatientByBeginTime = DateTime.Now.AddDays(-3).Date;
        private DateTime _otherBatchPatientByEndTime = DateTime.Now.Date;
        private int _newSelectTabItemTrunk;
        private string _bookBatchSendText = "";
        private string _followBatchSendText = "";
        private string _otherBatchSendText = "";
        private string _vipBatchSendText = "";
        private int _batchSendPatientCountToMsm;
        private int _batchSendPatientSurplusCountToMsm;
        private int _batchSendPatientSuccessCountToMsm;
        private int _batchSendPatientFailureCountToMsm;
        private int _batchSendPatientCountToWx;
        private int _batchSendPatientSurplusCountToWx;
        private int _batchSendPatientSuccessCountToWx;
        private int _batchSendPatientFailureCountToWx;
        private bool _isBatchSendMsmAndWx;
        private Visibility _isBatchSendSmsSurplus = Visibility.Visible;
        private bool _isCanSendMsmButtonEnabled;
        private bool _isBatchSendMsm;
        private int _batchSendMessageType;
        private double _smsSurplus;
        private string _clinicSign = "";
        private string _searchOtherName;
        private int _searchStartAge;
        private int _searchEndAge;
        private bool _isCanQueryVip = false;
        private string _sex = "";
        private int _searchDoctorId;
        private string _searchCnBookingPurpose = "";
        private bool _isCanQueryOther;
        private Visibility _isCanQuerySeeOther = Visibility.Collapsed;
        private bool _isCanQueryFollow;
        private Visibility _isCanQuerySeeFollow = Visibility.Collapsed;
        private int _searchFollowOperID;
        private string _searchFollowTimeQuantum = "";
        private int _searchFollowType;
        private int _searchFollowStatus;
        private int _searchFollowWay;
        private bool _isCanQueryBook;
        private Visibility _isCanQuerySeeBook = Visibility.Collapsed;
        private int _searchBookOperID;
        private string _searchBookName = "";
        private string _searchBookIsReturnVisit = "";
        private bool _isComplete;
        /// <summary>
        /// Unlike the batch ranges above, the query range is taken from the server clock: one month
        /// back to the server's current date.
        /// </summary>
        private DateTime _queryStartTime = DBClientService.GetServerTime().Date.AddMonths(-1);
        private DateTime _queryEndTime = DBClientService.GetServerTime().Date;
        private string _queryPhone = "";
        private string _patientName = "";
        private int _patientID;
        private List<BsVipLevel> _vipLevelList = new List<BsVipLevel>();
        private DateTime _searchPStartDate = DateTime.MinValue;
        private DateTime _searchPEndDate = DateTime.MinValue;
        private int _searchPStartAge = 0;
        private int _searchPEndAge = 0;
        private string _searchPSex = "";
        /// <summary>
        /// -2 is the ID of the "病人全部" entry that _bwGetData_DoWork puts in the VIP level list, so
        /// the patient search starts on that entry.
        /// </summary>
        private int _searchPVIPLvId = -2;
        private string _searchPPatName = "";
        private string _searchPCardNo = "";
        private string _searchPVIPCardNo = "";
        private bool _isPVIPCardNoEnabled = false;
        private ObservableCollection<PatientTempate> _patientQryList = new ObservableCollection<PatientTempate>();
        private bool _isInfoTemplateTreeViewDoubleClick;

        public FrmSendMessageAndAegisViewModel()
        {
            // _bwSendSms, _bwSendWx, _bwBatchSendSmsAndWx and _bwGetData are still null while
            // these three calls run. They are only assigned below.
            Init();
            SubscribeInit();
            EnableTimer();

            _bwSendSms = new BackgroundWorker();
            _bwSendSms.WorkerSupportsCancellation = true;//设置为支持异常终止
            _bwSendSms.DoWork += new DoWorkEventHandler(bw_DoWork);
            _bwSendWx = new BackgroundWorker();
            _bwSendWx.WorkerSupportsCancellation = true;//设置为支持异常终止
            _bwSendWx.DoWork += new DoWorkEventHandler(_bwSendWx_DoWork);
            _bwGetData = new BackgroundWorker();
            _bwGetData.WorkerSupportsCancellation = true;//设置为支持异常终止
            _bwGetData.DoWork += new DoWorkEventHandler(_bwGetData_DoWork);

            _bwBatchSendSmsAndWx = new BackgroundWorker();
            _bwBatchSendSmsAndWx.WorkerSupportsCancellation = true;//设置为支持异常终止
            _bwBatchSendSmsAndWx.DoWork += new DoWorkEventHandler(_bwBatchSendSmsAndWx_DoWork);
        }
        void _bwSendWx_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each send is stored as a new record (the bridge hands the last record's ID back).
            CurrentOuCommunicateLog.ID = 0;
            CurrentOuCommunicateLog.OperId = UserProfiles.UserID;
            // Only the WeChat path overwrites Phone, here with PhoneWX. The SMS handler keeps
            // whatever phone the log already carries.
            CurrentOuCommunicateLog.Phone = PhoneWX;
            CurrentOuCommunicateLog.OperTime = DBClientService.GetServerTime();
            CurrentOuCommunicateLog.NotifyType = (int)NotifyType.WX;

            // The result replaces the shared _returnValue. On success the SMS balance is reloaded
            // through GetSmsSurplus; otherwise the service's error text is shown.
            _returnValue = OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(CurrentOuCommunicateLog);
            if (_returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("发送成功！", "提示");
                GetSmsSurplus();
            }
            else
                FrmMessageRemind.Show(_returnValue.ErrorMsg, "提示");
        }
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // This uses the same stamping as the WeChat handler: ID reset to 0 so a new record is
            // stored, the current user, and server time. NotifyType is set to SMS instead of WX.
            CurrentOuCommunicateLog.ID = 0;
            CurrentOuCommunicateLog.OperId = UserProfiles.UserID;
            CurrentOuCommunicateLog.OperTime = DBClientService.GetServerTime();
            CurrentOuCommunicateLog.NotifyType = (int)NotifyType.SMS;

            _returnValue = OuPatientBusiness.SaveSmsOuCommunicateLogToDatabase(CurrentOuCommunicateLog);
            if (_returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("发送成功！", "提示");
                GetSmsSurplus();
            }
            else
                FrmMessageRemind.Show(_returnValue.ErrorMsg, "提示");
        }
        /// <summary>
        /// 获取页面下拉值
        /// </summary>
        void _bwGetData_DoWork(object sender, DoWorkEventArgs e)
        {

            //医生信息
            if (LstBsDoctor.Count == 0)
            {
                // The doctor list is loaded only while LstBsDoctor is empty, so later runs keep
                // the list they already hold.
                List<BsUser> lstDoctor = UtilsLocCache.GetCacheAll<BsUser>(true);
                if (lstDoctor != null && lstDoctor.Count > 0)
                {

                    // A blank BsUser is inserted at index 0 to give the list an empty first entry.
                    // If the cache returns null, LstBsDoctor becomes null.
                    lstDoctor.Insert(0, new BsUser());
                }
                LstBsDoctor = lstDoctor;
            }

            // Each follow-up filter list is built from its enum and gets an extra 所有回访 entry with
            // empty text. The property is then reassigned a deep copy, so it ends up holding a new
            // list instance that already contains that entry.
            LstFollowType = EumConvertor.ConvertToKeyValueList(typeof(EnumFollowType).FullName);
            //添加去不去回访
            LstFollowType.Add(new KeyValuePair<int, string>((int)EnumFollowType.所有回访, ""));
            LstFollowType = LstFollowType.DeepClone() as List<KeyValuePair<int, string>>;
            LstFollowStatus = EumConvertor.ConvertToKeyValueList(typeof(EnumFollowStatus).FullName);
            //添加去不去回访
            LstFollowStatus.Add(new KeyValuePair<int, string>((int)EnumFollowStatus.所有回访, ""));
            LstFollowStatus = LstFollowStatus.DeepClone() as List<KeyValuePair<int, string>>;
            LstFollowWay = EumConvertor.ConvertToKeyValueList(typeof(EnumFollowWay).FullName);
            //添加去不去回访
            LstFollowWay.Add(new KeyValuePair<int, string>((int)EnumFollowWay.所有回访, ""));
            LstFollowWay = LstFollowWay.DeepClone() as List<KeyValuePair<int, string>>;

            // The three follow-up filters start on the 所有回访 entry just added to each list.
            SearchFollowType = (int)EnumFollowType.所有回访;
            SearchFollowStatus = (int)EnumFollowStatus.所有回访;
            SearchFollowWay = (int)EnumFollowWay.所有回访;
            // The balance, the templates and the booked, follow-up and other patient lists are
            // then loaded one after another on this worker thread.
            GetSmsSurplus();
            GetInformationTmpList();
            QueryBookPatientByTimeExecute();
            QueryFollowPatientByTimeExecute();
            QueryOtherPatientByTimeExecute();
            //会员级别
            List<BsVipLevel> LstVipLevel = DBClientService.GetList<BsVipLevel>("IsActive");
            // Three pseudo-levels are added and the list is sorted by ID. For example, active
            // levels with IDs 1 and 2 give the order -2 病人全部, -1 非会员全部, 0 会员全部, 1, 2.
            LstVipLevel.Insert(0, new BsVipLevel { ID = -2, Name = "病人全部" });
            LstVipLevel.Insert(1, new BsVipLevel { ID = -1, Name = "非会员全部" });
            LstVipLevel.Insert(2, new BsVipLevel { ID = 0, Name = "会员全部" });
            VIPLevelList = LstVipLevel.OrderBy(t => t.ID).ToList();


        }

        /// <summary>
        /// 保存信息到数据库
        /// </summary>
        void _bwBatchSendSmsAndWx_DoWork(object sender, DoWorkEventArgs e)
        {
            // stringText must hold one of these enum names before this worker starts, because it
            // picks which of the four save routines runs. A value that matches none of them makes
            // the worker finish without saving anything.
            if (stringText == EnumOuCommunicateType.预约.GetEnumName())
            {
                SaveBookedBatchSendMsgAndWx();
            }
            else if (stringText == EnumOuCommunicateType.回访.GetEnumName())
            {
                SaveFollowedBatchSendMsgAndWx();
            }
            else if (stringText == EnumOuCommunicateType.病人.GetEnumName())
            {
                // The 病人 source is routed to the VIP batch save routine.
                SaveVipBatchSendMsgAndWx();
            }
            else if (stringText == EnumOuCommunicateType.其它.GetEnumName())
            {
                SaveOtheredBatchSendMsgAndWx();
            }
        }
    }
}
