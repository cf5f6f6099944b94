/*
 * Holds the bindable state of a WPF messaging and communication-log view model. This state covers
 * the SMS and WeChat batch recipient and failure lists, per-channel batch counters, search filters
 * for the booking, follow-up, other-message and VIP patient queries, timed-send task data, and the
 * ICommand properties the view binds to. Nearly every property stores its value through
 * SetProperty. Some setters also drive dependent state: tab and message-type changes call
 * TabControlChanged, query toggles show or hide preview lists and clear their filters, and the VIP
 * level and date toggles reset related fields. Single SMS and WeChat sends start their background
 * worker only on a zero error code; any other code shows the user a failure message. GetSmsSurplus
 * refreshes the balance and signature, and EnableTimer prepares a one-second DispatcherTimer whose
 * tick can reset the template being edited.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;


using AlneDor.Utilities;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IServices.OuSystem;
using AlneDor.Client.Base;
using AlneDor.IBusiness.OuSystem;
using AlneDor.WebInterface;
using DrameTix.Tool;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Discription:短信发送与沟通记录模块
    /// </summary>
    public partial class FrmSendMessageAndAegisViewModel : ViewModelBase
    {
        #region property
        /// <summary>
        /// 批量发送回访任务--失败数据(短信)
        /// </summary>
        public List<TempateFollowPatient> FollowBatchSendFailurePatientToMsm
        {
            // Follow-up patients whose batch send failed on the SMS channel. The WeChat failures
            // for the same batch are kept in a separate list, so each channel's failures can be
            // counted and shown on their own.
            get { return _followBatchSendFailurePatientToMsm; }
            set
            {
                // Only replacing the whole list passes through SetProperty. Adding items to or
                // removing them from the existing List<T> raises no change events, because List<T>
                // has none of its own; the same holds for every List property in this class.
                SetProperty(ref _followBatchSendFailurePatientToMsm, value);
            }
        }

        /// <summary>
        /// 批量发送回访任务--失败数据(微信)
        /// </summary>
        public List<TempateFollowPatient> FollowBatchSendFailurePatientToWx
        {
            // WeChat counterpart of FollowBatchSendFailurePatientToMsm, holding the same
            // TempateFollowPatient item type.
            get { return _followBatchSendFailurePatientToWx; }
            set
            {
                SetProperty(ref _followBatchSendFailurePatientToWx, value);
            }
        }

        /// <summary>
        /// 批量发送其他短信任务--失败数据(短信)
        /// </summary>
        public List<TempateBsPatient> OtherBatchSendFailurePatientToMsm
        {
            // Failures of the other-message batch on the SMS channel. Its item type is
            // TempateBsPatient, unlike the follow-up lists, so the two kinds of failures cannot
            // share one list.
            get { return _otherBatchSendFailurePatientToMsm; }
            set
            {
                SetProperty(ref _otherBatchSendFailurePatientToMsm, value);
            }
        }

        /// <summary>
        /// 批量发送其他短信任务--失败数据(微信)
        /// </summary>
        public List<TempateBsPatient> OtherBatchSendFailurePatientToWx
        {
            // WeChat counterpart of OtherBatchSendFailurePatientToMsm.
            get { return _otherBatchSendFailurePatientToWx; }
            set
            {
                SetProperty(ref _otherBatchSendFailurePatientToWx, value);
            }
        }


        /// <summary>
        /// 批量发送预约任务--患者信息
        /// </summary>
        public List<TempateUspPreRegInfoQry> BookBatchSendPatients
        {
            // Recipients of a booking batch send. Its items are TempateUspPreRegInfoQry, a
            // different type from the follow-up and other-message recipients.
            get { return _bookBatchSendPatients; }
            set
            {
                SetProperty(ref _bookBatchSendPatients, value);
            }
        }
        /// <summary>
        /// 批量发送回访任务--患者信息
        /// </summary>
        public List<TempateFollowPatient> FollowBatchSendPatients
        {
            // Recipients of a follow-up batch send, sharing the TempateFollowPatient type with
            // both follow-up failure lists.
            get { return _followBatchSendPatients; }
            set
            {
                SetProperty(ref _followBatchSendPatients, value);
            }
        }
        /// <summary>
        /// 批量发送其他短信任务--患者信息
        /// </summary>
        public List<TempateBsPatient> OtherBatchSendPatients
        {
            // Recipients of an other-message batch send, sharing the TempateBsPatient type with
            // both other-message failure lists.
            get { return _otherBatchSendPatients; }
            set
            {
                SetProperty(ref _otherBatchSendPatients, value);
            }
        }
        #endregion

        #region Auto Timingsendtime
        /// <summary>
        /// 短信集合
        /// </summary>
        public List<BsCmmonData> LstComTaskType
        {
            // BsCmmonData entries bound as the list of task or message types for the timed-send
            // section.
            get { return _lstComTaskType; }
            set
            {
                SetProperty(ref _lstComTaskType, value);
            }
        }
        /// <summary>
        /// 短信Commond集合
        /// </summary>
        public List<TempTimingMessage> LstTempTimingMessage
        {
            // TempTimingMessage items listed for the timed-send section.
            get { return _lstTempTimingMessage; }
            set
            {
                SetProperty(ref _lstTempTimingMessage, value);
            }
        }
        /// <summary>
        ///定时发送任务集合
        /// </summary>
        public List<TimingSendTask> LstTimingSendTask
        {
            // All timed-send tasks. TimingSendTask below holds the single task currently being
            // edited or shown.
            get { return _lstTimingSendTask; }
            set
            {
                SetProperty(ref _lstTimingSendTask, value);
            }
        }
        /// <summary>
        /// 定时发送任务短信集合
        /// </summary>
        public List<TimingMessage> LstTimingMessage
        {
            // Messages that belong to timed-send tasks, held as TimingMessage items.
            get { return _lstTimingMessage; }
            set
            {
                SetProperty(ref _lstTimingMessage, value);
            }
        }
        /// <summary>
        /// 定时发送任务实体
        /// </summary>
        public TimingSendTask TimingSendTask
        {
            // The one TimingSendTask in focus. Replacing it notifies through SetProperty, but
            // editing its fields does not pass through this setter.
            get { return _timingSendTask; }
            set
            {
                SetProperty(ref _timingSendTask, value);
            }
        }
        #endregion

        #region 属性绑定
        /// <summary>
        /// 预约批量发送--预约开始时间
        /// </summary>
        public DateTime BookBatchPatientByBeginTime
        {
            // Start of the time window for the booking batch query; BookBatchPatientByEndTime
            // holds the matching end.
            get { return _bookBatchPatientByBeginTime; }
            set
            {
                SetProperty(ref _bookBatchPatientByBeginTime, value);
            }
        }
        /// <summary>
        /// 预约批量发送--预约结束时间
        /// </summary>
        public DateTime BookBatchPatientByEndTime
        {
            // End of the booking batch query window.
            get { return _bookBatchPatientByEndTime; }
            set
            {
                SetProperty(ref _bookBatchPatientByEndTime, value);
            }
        }
        /// <summary>
        /// 回访批量发送--预约开始时间
        /// </summary>
        public DateTime FollowBatchPatientByBeginTime
        {
            // Start of the follow-up batch query window, stored independently of the booking
            // window.
            get { return _followBatchPatientByBeginTime; }
            set
            {
                SetProperty(ref _followBatchPatientByBeginTime, value);
            }
        }
        /// <summary>
        /// 回访批量发送--预约结束时间
        /// </summary>
        public DateTime FollowBatchPatientByEndTime
        {
            // End of the follow-up batch query window.
            get { return _followBatchPatientByEndTime; }
            set
            {
                SetProperty(ref _followBatchPatientByEndTime, value);
            }
        }
        /// <summary>
        /// 其他短信批量发送--预约开始时间
        /// </summary>
        public DateTime OtherBatchPatientByBeginTime
        {
            // Start of the other-message batch query window.
            get { return _otherBatchPatientByBeginTime; }
            set
            {
                SetProperty(ref _otherBatchPatientByBeginTime, value);
            }
        }
        /// <summary>
        /// 其他短信批量发送--预约结束时间
        /// </summary>
        public DateTime OtherBatchPatientByEndTime
        {
            // End of the other-message batch query window.
            get { return _otherBatchPatientByEndTime; }
            set
            {
                SetProperty(ref _otherBatchPatientByEndTime, value);
            }
        }
        /// <summary>
        /// 界面TabItem切换
        /// </summary>
        public int NewSelectTabItemTrunk
        {
            // Index of the selected tab. Setting it does more than store the value, so assigning
            // the same index from code still runs the follow-up steps below.
            get { return _newSelectTabItemTrunk; }
            set
            {
                // The new index is stored before TabControlChanged runs, so that method sees the
                // tab just chosen rather than the previous one.
                SetProperty(ref _newSelectTabItemTrunk, value);
                //权限
                TabControlChanged();
                // ChangeFormSize is an optional callback. The null check lets a tab switch succeed
                // when no handler has been attached, and otherwise the handler runs after
                // TabControlChanged.
                if (ChangeFormSize != null)
                    ChangeFormSize();
            }
        }
        /// <summary>
        /// 预约短信批量发送--内容
        /// </summary>
        public string BookBatchSendText
        {
            // Body text for a booking batch send.
            get { return _bookBatchSendText; }
            set
            {
                SetProperty(ref _bookBatchSendText, value);
            }
        }
        /// <summary>
        /// 回访短信批量发送--内容
        /// </summary>
        public string FollowBatchSendText
        {
            // Body text for a follow-up batch send.
            get { return _followBatchSendText; }
            set
            {
                SetProperty(ref _followBatchSendText, value);
            }
        }
        /// <summary>
        /// 其他短信--内容
        /// </summary>
        public string OtherBatchSendText
        {
            // Body text for an other-message batch send.
            get { return _otherBatchSendText; }
            set
            {
                SetProperty(ref _otherBatchSendText, value);
            }
        }
        /// <summary>
        /// VIP短信群发--内容
        /// </summary>

        public string VipBatchSendText
        {
            // Body text for the VIP group send; it uses the same SetProperty path as the other
            // text properties.
            get { return _vipBatchSendText; }
            set { SetProperty(ref _vipBatchSendText, value); }
        }

        /// <summary>
        /// 短信批量发送--发送患者数
        /// </summary>
        public int BatchSendPatientCountToMsm
        {
            // Total patients targeted by an SMS batch. The surplus, success and failure counters
            // below are separate fields, and nothing in this class derives one from another.
            get { return _batchSendPatientCountToMsm; }
            set
            {
                SetProperty(ref _batchSendPatientCountToMsm, value);
            }
        }
        /// <summary>
        /// 短信批量发送--剩余数量
        /// </summary>
        public int BatchSendPatientSurplusCountToMsm
        {
            // Remaining count for the SMS batch. Whether it is shown depends on
            // IsBatchSendSmsSurplus, which the IsBatchSendMsmAndWx setter decides.
            get { return _batchSendPatientSurplusCountToMsm; }
            set
            {
                SetProperty(ref _batchSendPatientSurplusCountToMsm, value);
            }
        }
        /// <summary>
        /// 短信批量发送--发送成功数
        /// </summary>
        public int BatchSendPatientSuccessCountToMsm
        {
            // SMS sends that succeeded in the current batch.
            get { return _batchSendPatientSuccessCountToMsm; }
            set
            {
                SetProperty(ref _batchSendPatientSuccessCountToMsm, value);
            }
        }
        /// <summary>
        /// 短信批量发送--发送失败数
        /// </summary>
        public int BatchSendPatientFailureCountToMsm
        {
            // SMS sends that failed; the failed patients themselves are kept in the *ToMsm failure
            // lists.
            get { return _batchSendPatientFailureCountToMsm; }
            set
            {
                SetProperty(ref _batchSendPatientFailureCountToMsm, value);
            }
        }
        /// <summary>
        /// 微信批量发送--发送患者数
        /// </summary>
        public int BatchSendPatientCountToWx
        {
            // Total patients targeted by a WeChat batch, counted independently of the SMS
            // counters.
            get { return _batchSendPatientCountToWx; }
            set
            {
                SetProperty(ref _batchSendPatientCountToWx, value);
            }
        }
        /// <summary>
        /// 微信批量发送--剩余数量
        /// </summary>
        public int BatchSendPatientSurplusCountToWx
        {
            // Remaining count for the WeChat batch.
            get { return _batchSendPatientSurplusCountToWx; }
            set
            {
                SetProperty(ref _batchSendPatientSurplusCountToWx, value);
            }
        }
        /// <summary>
        /// 微信批量发送--发送成功数
        /// </summary>
        public int BatchSendPatientSuccessCountToWx
        {
            // WeChat sends that succeeded.
            get { return _batchSendPatientSuccessCountToWx; }
            set
            {
                SetProperty(ref _batchSendPatientSuccessCountToWx, value);
            }
        }
        /// <summary>
        /// 微信批量发送--发送失败数
        /// </summary>
        public int BatchSendPatientFailureCountToWx
        {
            // WeChat sends that failed; the failed patients are kept in the *ToWx failure lists.
            get { return _batchSendPatientFailureCountToWx; }
            set
            {
                SetProperty(ref _batchSendPatientFailureCountToWx, value);
            }
        }
        /// <summary>
        /// 是否短信 微信全部发送
        /// </summary>
        public bool IsBatchSendMsmAndWx
        {
            // Flag for sending on both SMS and WeChat. Its setter also recomputes whether the SMS
            // remaining count is visible.
            get { return _isBatchSendMsmAndWx; }
            set
            {
                // The flag is stored first, because the branch below reads the backing field
                // rather than the incoming value.
                SetProperty(ref _isBatchSendMsmAndWx, value);
                // When both channels are sent, the SMS remaining count is always shown.
                if (_isBatchSendMsmAndWx)
                {
                    //剩余数量
                    IsBatchSendSmsSurplus = Visibility.Visible;
                }
                else
                {
                    // With both channels off, visibility follows IsBatchSendMsm. For example,
                    // MsmAndWx false and Msm true gives Visible, while both false gives Collapsed.
                    if (!IsBatchSendMsm)
                    {
                        //剩余数量
                        IsBatchSendSmsSurplus = Visibility.Collapsed;
                    }
                    else
                    {
                        //剩余数量
                        IsBatchSendSmsSurplus = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// 是否短信剩余数量show
        /// </summary>
        public Visibility IsBatchSendSmsSurplus
        {
            // Visibility of the SMS remaining count. It is only written by the IsBatchSendMsmAndWx
            // setter, apart from direct assignment.
            get { return _isBatchSendSmsSurplus; }
            set
            {
                SetProperty(ref _isBatchSendSmsSurplus, value);
            }
        }
        /// <summary>
        /// 能否点击群发按钮
        /// </summary>
        public bool IsCanSendMsmButtonEnabled
        {
            get { return _isCanSendMsmButtonEnabled; }
            set
            {
                // Enables or disables the batch send button. It is a plain stored flag, with no
                // checks in the setter.
                SetProperty(ref _isCanSendMsmButtonEnabled, value);
            }
        }
        /// <summary>
        /// 是否发送短信（V2.8.5）
        /// </summary>
        public bool IsBatchSendMsm
        {
            // Whether the SMS channel is chosen.
            get { return _isBatchSendMsm; }
            set
            {
                // This setter does not touch IsBatchSendSmsSurplus. The visibility only reflects a
                // change made here once IsBatchSendMsmAndWx is next assigned, so set this flag
                // before that one.
                SetProperty(ref _isBatchSendMsm, value);
            }
        }
        /// <summary>
        /// 批量发送类型
        /// </summary>
        public int BatchSendMessageType
        {
            // Batch send type. Like the tab index, changing it runs TabControlChanged.
            get { return _batchSendMessageType; }
            set
            {
                SetProperty(ref _batchSendMessageType, value);
                // Runs after the new type is stored, so TabControlChanged works with the type just
                // selected.
                TabControlChanged();
            }
        }

        /// <summary>
        /// 短信余量
        /// </summary>
        public double SmsSurplus
        {
            // SMS balance. The private setter means only this class writes it, through
            // GetSmsSurplus.
            get { return _smsSurplus; }
            private set
            {
                SetProperty(ref _smsSurplus, value);
            }
        }
        /// <summary>
        /// 短信签名
        /// </summary>
        public string ClinicSign
        {
            // Signature text for messages. It can only be set inside this class, where
            // GetSmsSurplus copies it from UserProfiles.LocationName.
            get { return _clinicSign; }
            private set
            {
                SetProperty(ref _clinicSign, value);
            }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string SearchOtherName
        {
            // Name filter for the other-message patient query.
            get { return _searchOtherName; }
            set
            {
                SetProperty(ref _searchOtherName, value);
            }
        }
        /// <summary>
        /// 最小年龄
        /// </summary>
        public int SearchStartAge
        {
            // Lower age bound for the other-message query. No check against SearchEndAge happens
            // here.
            get { return _searchStartAge; }
            set
            {
                SetProperty(ref _searchStartAge, value);
            }
        }
        /// <summary>
        /// 最大年龄
        /// </summary>
        public int SearchEndAge
        {
            // Upper age bound for the other-message query.
            get { return _searchEndAge; }
            set
            {
                SetProperty(ref _searchEndAge, value);
            }
        }

        /// <summary>
        /// Toggle for the VIP date filter. It resets SearchPStartDate and SearchPEndDate every time
        /// it is set, even when the value is unchanged.
        /// </summary>
        public bool IsCanQueryVip
        {
            get { return _isCanQueryVip; }
            set
            {
                SetProperty(ref _isCanQueryVip, value);
                // Turning the toggle off sets both dates to DateTime.MinValue, which discards any
                // dates the user had picked.
                if (!value)
                {
                    SearchPStartDate = DateTime.MinValue;
                    SearchPEndDate = DateTime.MinValue;
                }
                else
                {
                    // Turning it on gives a seven-day window ending now. For example, at 10:30 the
                    // start is 10:30 seven days earlier. Each line reads the clock separately and
                    // keeps the time of day.
                    SearchPStartDate = System.DateTime.Now.AddDays(-7);
                    SearchPEndDate = System.DateTime.Now;
                }
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex
        {
            // Sex filter, stored as a string.
            get { return _sex; }
            set
            {
                SetProperty(ref _sex, value);
            }
        }
        /// <summary>
        /// 医生
        /// </summary>
        public int SearchDoctorId
        {
            // Doctor filter, held as an integer id.
            get { return _searchDoctorId; }
            set
            {
                SetProperty(ref _searchDoctorId, value);
            }
        }
        /// <summary>
        /// 诊疗类型
        /// </summary>
        public string SearchCnBookingPurpose
        {
            // Filter by treatment or booking purpose, stored as text.
            get { return _searchCnBookingPurpose; }
            set
            {
                SetProperty(ref _searchCnBookingPurpose, value);
            }
        }

        /// <summary>
        /// 其他短信批量发送可查询
        /// </summary>
        public bool IsCanQueryOther
        {
            // Toggle for the other-message query. Turning it on shows the preview list; turning it
            // off hides the list and clears its filters.
            get { return _isCanQueryOther; }
            set
            {
                SetProperty(ref _isCanQueryOther, value);
                // The branch reads the backing field, which SetProperty has just written.
                if (_isCanQueryOther)
                    IsCanQuerySeeOther = Visibility.Visible;
                else
                {
                    IsCanQuerySeeOther = Visibility.Collapsed;
                    // When turned off, EmptySearchConditionOther runs after the list is collapsed,
                    // so the hidden list's filters are reset together.
                    EmptySearchConditionOther();
                }
            }
        }
        /// <summary>
        /// 其他短信--可查看列表
        /// </summary>
        public Visibility IsCanQuerySeeOther
        {
            // Visibility of the other-message preview list. It is driven by IsCanQueryOther rather
            // than set on its own.
            get { return _isCanQuerySeeOther; }
            set
            {
                SetProperty(ref _isCanQuerySeeOther, value);
            }
        }

        /// <summary>
        /// 回访批量发送可查询
        /// </summary>
        public bool IsCanQueryFollow
        {
            // Follow-up counterpart of IsCanQueryOther. It shows the follow-up preview when on,
            // and hides it and clears the follow-up filters when off.
            get { return _isCanQueryFollow; }
            set
            {
                SetProperty(ref _isCanQueryFollow, value);
                if (_isCanQueryFollow)
                    IsCanQuerySeeFollow = Visibility.Visible;
                else
                {
                    IsCanQuerySeeFollow = Visibility.Collapsed;
                    // Clears the follow-up search fields, such as operator, time range, type,
                    // status and way, through EmptySearchConditionFollow.
                    EmptySearchConditionFollow();
                }
            }
        }
        /// <summary>
        /// 可预览回访短信群发列表
        /// </summary>
        public Visibility IsCanQuerySeeFollow
        {
            // Visibility of the follow-up preview list, driven by IsCanQueryFollow.
            get { return _isCanQuerySeeFollow; }
            set
            {
                SetProperty(ref _isCanQuerySeeFollow, value);
            }
        }
        /// <summary>
        /// 随访操作员
        /// </summary>
        public int SearchFollowOperID
        {
            // Follow-up operator filter, held as an integer id.
            get { return _searchFollowOperID; }
            set
            {
                SetProperty(ref _searchFollowOperID, value);
            }
        }
        /// <summary>
        /// 下次通知时间段
        /// </summary>
        public string SearchFollowTimeQuantum
        {
            // Time-range filter for the next notification, held as a string.
            get { return _searchFollowTimeQuantum; }
            set
            {
                SetProperty(ref _searchFollowTimeQuantum, value);
            }
        }
        /// <summary>
        /// 随访类型
        /// </summary>
        public int SearchFollowType
        {
            // Follow-up type filter. Its integer keys match the ones in LstFollowType.
            get { return _searchFollowType; }
            set
            {
                SetProperty(ref _searchFollowType, value);
            }
        }

        /// <summary>
        /// 实施情况
        /// </summary>
        public int SearchFollowStatus
        {
            // Follow-up status filter, keyed like LstFollowStatus.
            get { return _searchFollowStatus; }
            set
            {
                SetProperty(ref _searchFollowStatus, value);
            }
        }

        /// <summary>
        /// 通知途径
        /// </summary>
        public int SearchFollowWay
        {
            // Notification-way filter, keyed like LstFollowWay.
            get { return _searchFollowWay; }
            set
            {
                SetProperty(ref _searchFollowWay, value);
            }
        }


        /// <summary>
        /// 预约批量发送可查询
        /// </summary>
        public bool IsCanQueryBook
        {
            // Booking counterpart of IsCanQueryOther. It shows the booking preview when on, and
            // hides it and clears the booking filters when off.
            get { return _isCanQueryBook; }
            set
            {
                SetProperty(ref _isCanQueryBook, value);
                if (_isCanQueryBook)
                    IsCanQuerySeeBook = Visibility.Visible;
                else
                {
                    IsCanQuerySeeBook = Visibility.Collapsed;
                    // Clears the booking search fields through EmptySearchConditionBook after the
                    // preview has been collapsed.
                    EmptySearchConditionBook();
                }
            }
        }

        /// <summary>
        /// 可预览预约短信群发列表
        /// </summary>
        public Visibility IsCanQuerySeeBook
        {
            // Visibility of the booking preview list, driven by IsCanQueryBook.
            get { return _isCanQuerySeeBook; }
            set
            {
                SetProperty(ref _isCanQuerySeeBook, value);
            }
        }


        /// <summary>
        /// 预约操作员
        /// </summary>
        public int SearchBookOperID
        {
            // Booking operator filter, held as an integer id.
            get { return _searchBookOperID; }
            set
            {
                SetProperty(ref _searchBookOperID, value);
            }
        }
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string SearchBookName
        {
            // Patient name filter for the booking query.
            get { return _searchBookName; }
            set
            {
                SetProperty(ref _searchBookName, value);
            }
        }
        /// <summary>
        /// 是否回访
        /// </summary>
        public string SearchBookIsReturnVisit
        {
            // Follow-up flag filter for bookings, held as a string rather than a bool.
            get { return _searchBookIsReturnVisit; }
            set
            {
                SetProperty(ref _searchBookIsReturnVisit, value);
            }
        }

        /// <summary>
        /// 随访状态类型集合
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowType
        {
            // Key and label pairs for follow-up types. Unlike the other properties, these three
            // lists assign the backing field directly without SetProperty, so they take no part in
            // whatever notification SetProperty performs.
            get => _lstFollowType;
            set => _lstFollowType = value;
        }

        /// <summary>
        /// 随访实施情况集合
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowStatus
        {
            // Key and label pairs for follow-up status. Like LstFollowType, it is set without
            // SetProperty.
            get => _lstFollowStatus;
            set => _lstFollowStatus = value;
        }

        /// <summary>
        /// 随访结果集合
        /// </summary>
        public List<KeyValuePair<int, string>> LstFollowWay
        {
            // Key and label pairs for follow-up results. Like LstFollowType, it is set without
            // SetProperty.
            get => _lstFollowWay;
            set => _lstFollowWay = value;
        }


        #endregion

        #region Sendmsm auto send patient
        /// <summary>
        /// 是否已经发送
        /// </summary>
        public bool IsComplete
        {
            // Flag for whether the automatic send has already been done, stored without side
            // effects.
            get { return _isComplete; }
            set
            {
                SetProperty(ref _isComplete, value);
            }
        }


        /// <summary>
        /// 查询起始时间
        /// </summary>
        public DateTime QueryStartTime
        {
            // Start of the time window for the automatic-send record query.
            get { return _queryStartTime; }
            set
            {
                SetProperty(ref _queryStartTime, value);
            }
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime QueryEndTime
        {
            // End of the automatic-send record query window.
            get { return _queryEndTime; }
            set
            {
                SetProperty(ref _queryEndTime, value);
            }
        }

        /// <summary>
        /// 查询手机号
        /// </summary>
        public string QueryPhone
        {
            // Phone number used to filter the automatic-send records.
            get { return _queryPhone; }
            set
            {
                SetProperty(ref _queryPhone, value);
            }
        }
        /// <summary>
        /// 患者姓名
        /// </summary>
        public string PatientName
        {
            // Patient name used in the automatic-send section.
            get { return _patientName; }
            set
            {
                SetProperty(ref _patientName, value);
            }
        }
        /// <summary>
        /// 患者ID
        /// </summary>
        public int PatientID
        {
            // Patient id used in the automatic-send section.
            get { return _patientID; }
            set
            {
                SetProperty(ref _patientID, value);
            }
        }
        #endregion

        #region VipPatientQuery 属性绑定
        /// <summary>
        /// Vip等级查询集合
        /// </summary>
        public List<BsVipLevel> VIPLevelList
        {
            // VIP levels offered for the patient query. SearchPVIPLvId selects one of them.
            get { return _vipLevelList; }
            set
            {
                SetProperty(ref _vipLevelList, value);
            }
        }

        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime SearchPStartDate
        {
            // Start date for the VIP patient query. The IsCanQueryVip setter overwrites it.
            get { return _searchPStartDate; }
            set
            {
                SetProperty(ref _searchPStartDate, value);
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime SearchPEndDate
        {
            // End date for the VIP patient query. The IsCanQueryVip setter overwrites it as well.
            get { return _searchPEndDate; }
            set
            {
                SetProperty(ref _searchPEndDate, value);
            }
        }

        /// <summary>
        /// 最小年龄
        /// </summary>
        public int SearchPStartAge
        {
            // Lower age bound for the VIP patient query.
            get { return _searchPStartAge; }
            set
            {
                SetProperty(ref _searchPStartAge, value);
            }
        }
        /// <summary>
        /// 最大年龄
        /// </summary>
        public int SearchPEndAge
        {
            // Upper age bound for the VIP patient query.
            get { return _searchPEndAge; }
            set
            {
                SetProperty(ref _searchPEndAge, value);
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string SearchPSex
        {
            // Sex filter for the VIP patient query.
            get { return _searchPSex; }
            set
            {
                SetProperty(ref _searchPSex, value);
            }
        }

        /// <summary>
        /// 等级
        /// </summary>
        public int SearchPVIPLvId
        {
            // Selected VIP level id. A negative value is treated as no level chosen, which clears
            // and disables the member number field.
            get { return _searchPVIPLvId; }
            set
            {
                SetProperty(ref _searchPVIPLvId, value);
                // For example, -1 empties SearchPVIPCardNo and sets IsPVIPCardNoEnabled to false.
                // Any value of 0 or more re-enables the field but does not restore the cleared
                // text.
                if (value < 0)
                {
                    SearchPVIPCardNo = "";
                    IsPVIPCardNoEnabled = false;
                }
                else
                    IsPVIPCardNoEnabled = true;
            }
        }

        /// <summary>
        /// 患者名
        /// </summary>
        public string SearchPPatName
        {
            // Patient name filter for the VIP query.
            get { return _searchPPatName; }
            set
            {
                SetProperty(ref _searchPPatName, value);
            }
        }

        /// <summary>
        /// 住院号
        /// </summary>
        public string SearchPCardNo
        {
            // Card number filter for the VIP query, separate from the member number below.
            get { return _searchPCardNo; }
            set
            {
                SetProperty(ref _searchPCardNo, value);
            }
        }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string SearchPVIPCardNo
        {
            // Member number filter. The SearchPVIPLvId setter blanks it when the level is
            // negative.
            get { return _searchPVIPCardNo; }
            set
            {
                SetProperty(ref _searchPVIPCardNo, value);
            }
        }

        /// <summary>
        /// 会员编号是否可用
        /// </summary>
        public bool IsPVIPCardNoEnabled
        {
            // Whether the member number box is editable. Its state follows SearchPVIPLvId.
            get { return _isPVIPCardNoEnabled; }
            set
            {
                SetProperty(ref _isPVIPCardNoEnabled, value);
            }
        }

        /// <summary>
        /// 患者查询集合
        /// </summary>
        public ObservableCollection<PatientTempate> PatientQryList
        {
            // Results of the VIP patient query. As an ObservableCollection it raises
            // CollectionChanged for in-place adds and removes, while replacing the whole
            // collection goes through SetProperty.
            get { return _patientQryList; }
            set
            {
                SetProperty(ref _patientQryList, value);
            }
        }

        #endregion
        #region 命令
        /// <summary>
        /// 预约时间
        /// </summary>
        public ICommand SendtimeCommand { get;private set; }
        /// <summary>
        /// 保存短信 SaveSmsOuCommunicateLogCommand
        /// </summary>
        public ICommand SaveSmsOuCommunicateLogCommand { get;private set; }
        /// <summary>
        /// 保存微信 微信
        /// </summary>
        public ICommand SaveWxOuCommunicateLogCommand { get;private set; }
        /// <summary>
        /// SendMessage--button（预约批量发送）
        /// </summary>
        public ICommand SaveBookBatchInfoOuCommunicateLogCommand { get;private set; }
        /// <summary>
        /// SaveFollowBatchInfoOuCommunicateLogCommand
        /// </summary>
        public ICommand SaveFollowBatchInfoOuCommunicateLogCommand { get;private set; }
        /// <summary>
        /// SendMessage--button（手动发送）
        /// </summary>
        public ICommand SaveOtherBatchInfoOuCommunicateLogCommand { get;private set; }
        /// <summary>
        /// 查询信息记录 -QueryHistoryLogCommand
        /// </summary>
        public ICommand QueryHistoryLogCommand { get;private set; }
        /// <summary>
        /// 界面加载
        /// </summary>
        public ICommand LoadedDoBackgroundThreadCommand { get;private set; }
        /// <summary>
        /// 根据产学进行查询
        /// </summary>
        public ICommand InfoTemplateTreeViewDoubleClickCommand { get;private set; }
        /// <summary>
        /// 通知类型模板查询
        /// </summary>
        public ICommand InfoTemplateTreeViewSelectedItemChangedCommand { get;private set; }
        /// <summary>
        /// 通知类型模板加载
        /// </summary>
        public ICommand InfoTemplateDataGridSelectedItemChangedCommand { get;private set; }
        /// <summary>
        /// 通知类型删除
        /// </summary>
        public ICommand InfoTemplateDataGridDeleteItemCommand { get;private set; }
        /// <summary>
        /// 保存模板
        /// </summary>
        public ICommand SaveInformationTmpCommand { get;private set; }
        /// <summary>
        /// 保存默认模板
        /// </summary>
        public ICommand SaveInformationTmpByDefaultChangeCommand { get;private set; }
        /// <summary>
        /// 模板查询
        /// </summary>
        public ICommand InformationTmpTreeViewSelectedItemChangedCommand { get;private set; }
        /// <summary>
        /// 类型改变
        /// </summary>
        public ICommand MessageTypeChangedCommand { get;private set; }
        /// <summary>
        /// TabControl改变
        /// </summary>
        public ICommand TabControlChangedCommand { get;set; }
        #region commond
        /// <summary>
        /// 回访短信群发--复选框用来预览
        /// </summary>
        public ICommand CbSelectSendCommand { get;private set; }
        /// <summary>
        /// 全选复选框发送
        /// </summary>
        public ICommand CbAllSelectSendCommand { get;private set; }
        /// <summary>
        /// 加载复选框选中患者(预约)
        /// </summary>
        public ICommand QueryBookPatientByTimeCommand { get;private set; }
        /// <summary>
        /// 加载复选框选中患者(复诊)
        /// </summary>
        public ICommand QueryFollowPatientByTimeCommand { get;private set; }
        /// <summary>
        /// 加载复选框选中患者(其他)
        /// </summary>
        public ICommand QueryOtherPatientByTimeCommand { get;private set; }
        /// <summary>
        /// 批量发送按钮权限执行
        /// </summary>
        public ICommand CanBatchSendMSMExecuteCommand { get;private set; }
        /// <summary>
        /// 年龄下拉框改变时执行（就诊患者维护）
        /// </summary>
        public ICommand StartAgeChangedCommand { get;private set; }
        /// <summary>
        /// 年龄下拉框改变时执行（就诊患者维护）
        /// </summary>
        public ICommand EndAgeChangedCommand { get;private set; }
        #endregion
        #region 自动发送短信维护
        /// <summary>
        /// 删除选中的行
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get;private set; }
        /// <summary>
        /// 保存新设定任务
        /// </summary>
        public ICommand SaveTaskCommand { get;private set; }
        /// <summary>
        /// 点击Cell单选框
        /// </summary>
        public ICommand DataGridSelectedCellsChangedCommand { get;private set; }
        /// <summary>
        /// 增加任务
        /// </summary>
        public ICommand NewTaskCommand { get;private set; }
        /// <summary>
        /// 短信群发--单选框
        /// </summary>
        public ICommand CbSelectSendTaskCommand { get;private set; }
        /// <summary>
        /// 短信群发--全选复选框
        /// </summary>
        public ICommand CbAllSelectSendTaskCommand { get;private set; }
        /// <summary>
        /// 导入患者
        /// </summary>
        public ICommand ImportPatientCommand { get;private set; }
        /// <summary>
        /// 手动执行
        /// </summary>
        public ICommand StartTaskCommand { get;private set; }
        /// <summary>
        /// 全部重置
        /// </summary>
        public ICommand AllResetCommand { get;private set; }
        #endregion
        #region VipPatientQuery 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand QueryVipPatientByTimeCommand { get; private set; }
        /// <summary>
        /// 起始日期改变
        /// </summary>
        public ICommand SelectedSearchPStartDateChangedCommand { get; private set; }
        /// <summary>
        /// 结束日期改变
        /// </summary>
        public ICommand SelectedSearchPEndDateChangedCommand { get; private set; }
        /// <summary>
        /// 起始年龄改变
        /// </summary>
        public ICommand SearchPStartAgeChangedCommand { get; private set; }
        /// <summary>
        /// 结束年龄改变
        /// </summary>
        public ICommand SearchPEndAgeChangedCommand { get; private set; }
        #endregion
        #endregion
        #region method
        /// <summary>
        /// 启用定时器
        /// </summary>
        private void EnableTimer()
        {
            // Each call builds a new DispatcherTimer. Its ticks run on the Dispatcher of the
            // thread that calls EnableTimer.
            _timer = new DispatcherTimer();
            // The interval is one second, so timer_Tick checks the edit state once a second while
            // the timer runs.
            _timer.Interval = new TimeSpan(0, 0, 1);
            // Only the handler is attached here. The timer is not started, so ticks begin only
            // after something calls Start on _timer.
            _timer.Tick += timer_Tick;
        }
        /// <summary>
        /// 定时器每次执行方法
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Acts only while _isUpdateOrSave equals 1; any other value makes each tick do
            // nothing.
            if (_isUpdateOrSave == 1)
            {
                // A template with a non-zero ID is swapped for a fresh BsInformationTmp, which
                // discards the one loaded for editing.
                if (InformationTmp.ID != 0)
                {
                    InformationTmp = new BsInformationTmp();
                }
            }

        }
        #endregion





        #region event

        #region msm

        #region 短信
        /// <summary>
        /// 发短信,预约时提醒、催还款（发送备忘录）usp_ou_reminder_info
        /// </summary>
        /// <param name="obj">没有用接受格式为IEnumerable(为了提示)</param>
        private void SaveSmsOuCommunicateLog(object obj)
        {
            // Sends the log's phone number and comment text, with the location name passed as the
            // third argument. The obj parameter is ignored.
            var returnValue = CommonServices.SendMessage(CurrentOuCommunicateLog.Phone, CurrentOuCommunicateLog.Comments, UserProfiles.LocationName);
            // Only a zero error code counts as sent. On any other code the user is told the send
            // failed and the background worker is not started.
            if (returnValue.ErrorCode == 0)
            {
                // BackgroundWorker.RunWorkerAsync throws while the worker is already running, so a
                // second successful send during a running job does not start the worker again.
                if (!_bwSendSms.IsBusy)
                    _bwSendSms.RunWorkerAsync();
            }
            else
                FrmMessageRemind.Show("短信发送失败！\n" + "详细信息：错误代码 " + returnValue.ErrorCode, "提示");
        }
        /// <summary>
        /// 获取短信余量
        /// </summary>
        private void GetSmsSurplus()
        {
            // Asks the message service for the remaining balance.
            var returnValue = AlneDor.Config.Service.CommonServices.GetMessageBalance();
            double balance = 0;
            // The return value is turned into a string and parsed with the current culture. If
            // parsing fails, SmsSurplus keeps its previous value rather than dropping to 0; for
            // example, a return of "250" sets it to 250.
            if (Double.TryParse(returnValue.Returns.ToString(), out balance))
            {
                SmsSurplus = balance;
            }
            // The signature is refreshed from the location name whether or not the balance parsed.
            ClinicSign = UserProfiles.LocationName;
        }

        #region 微信
        /// <summary>
        /// 发微信
        /// </summary>
        /// <param name="obj"></param>
        private void SaveWxOuCommunicateLog(object obj)
        {

            // A new UserInterface client is created for each send.
            UserInterface client = new UserInterface();

           
            // WeChat uses PhoneWX, whereas SMS uses CurrentOuCommunicateLog.Phone. The result goes
            // into the shared _returnValue field, so each call overwrites the previous result.
            _returnValue = client.NoticeToWx(PhoneWX, CurrentOuCommunicateLog.Comments);
            if (_returnValue.ErrorCode == 0)
            {
                // As with SMS, the WeChat worker starts only on error code 0 and only when it is
                // not already busy.
                if (!_bwSendWx.IsBusy) _bwSendWx.RunWorkerAsync();
            }
            else
            {
                // An ErrorMsg containing "45015" gets the fixed explanation shown below; any other
                // message is shown to the user as returned.
                if (_returnValue.ErrorMsg.Contains("45015"))
                {

                    FrmMessageRemind.Show("微信发送失败！\n" + "详细信息：你发送的用户已经超过了48小时没有登录公众号", "提示");
                }
                else
                    FrmMessageRemind.Show("微信发送失败！\n" + "详细信息：" + _returnValue.ErrorMsg, "提示");
            }

        }


        #endregion

        #endregion

        #endregion

        #endregion
    }
}
