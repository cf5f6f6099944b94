/*
 * Builds and updates the outpatient queue screen for the current location and day. RefreshScore
 * loads today's registrations, fills in each patient's consulting room from the doctor's day
 * schedule, groups patients by room, numbers them and writes the "please come in" text for each
 * room. Calling a patient (VoiceClickExecute, or the "删除被叫号病人" event via DtlVoicePatient) sets
 * IsVoice on that registration, clears it for the others in the same room, and publishes
 * "P2P通知刷新--叫号". Refreshes are started by window load, the refresh command and two subscribed
 * events. The bound queue collection is replaced with a new instance after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

using System.IO;


using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Presenter;
using AlneDor.Toolkit.Telerik.Windows.Controls;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊室资源
    /// </summary>
    [Serializable]
    public class DiogRoom : Resource
    {
        /// <summary>
        /// 科室资料资源
        /// </summary>
        public DiogRoom()
        {
        }

        /// <summary>
        /// 科室资料资源
        /// </summary>
        public DiogRoom(int diagId, string diagRoomName)
        {
            // ResourceName carries the room ID as text, and both DoctorName and DiagRoomName get
            // the room name, so the same label appears whichever name a view shows. For example,
            // room 7 "内科一" gets ResourceName "7".
            this.ResourceName = diagId.ToString();
            this.DoctorName = diagRoomName;
            this.DiagRoomName = diagRoomName;
        }
    }

    /// <summary>
    /// 门诊打号视图模型
    /// </summary>
    public class FrmQueueSystemViewModel : ViewModelBase
    {
        #region 属性
        private ClinicAppointmentCollection _currentClinicAppointmentCollection;
        private List<Doctor> _lstDoctor = new List<Doctor>();
        private List<DiogRoom> _lstDiagRoom = new List<DiogRoom>();
        private List<BsDiagRoom> _lstDiagRoom1 = new List<BsDiagRoom>();
        /// <summary>
        /// Holds today's registrations for the current location, ordered by registration time and
        /// with room data filled in by RefreshScore. Unlike the bound lists, its property assigns
        /// the field directly without SetProperty.
        /// </summary>
        private List<uspOuHosInfoEx> lstOuHosInfoEx;
        private object _layoutDisplayContent = null;
        private SchedulerCongfig currentSchedulerCongfig;

        private bool _isDIntergral = false;
        /// <summary>
        /// 是否已清理订阅
        /// </summary>
        public bool IsCleanupSubscribeInit { get; set; }
        /// <summary>
        /// 当前排班信息
        /// </summary>
        public ClinicAppointmentCollection CurrentClinicAppointmentCollection
        {
            get
            {
                return this._currentClinicAppointmentCollection;
            }
            set
            {

                base.SetProperty<ClinicAppointmentCollection>(ref this._currentClinicAppointmentCollection, value);

            }
        }
        /// <summary>
        /// 当前院部挂号信息
        /// </summary>
        public List<uspOuHosInfoEx> LstOuHosInfoEx { get => lstOuHosInfoEx; set => lstOuHosInfoEx = value; }

        /// <summary>
        /// 当前排班医生
        /// </summary>
        public List<Doctor> LstDoctor
        {
            get
            {
                return this._lstDoctor;
            }
            set
            {
                base.SetProperty<List<Doctor>>(ref this._lstDoctor, value);
            }
        }
        /// <summary>
        /// 当前科室
        /// </summary>
        public List<DiogRoom> LstDiagRoom
        {
            get
            {
                return this._lstDiagRoom;
            }
            set
            {
                base.SetProperty<List<DiogRoom>>(ref this._lstDiagRoom, value);
            }
        }
        /// <summary>
        /// 当前科室
        /// </summary>
        public List<BsDiagRoom> LstDiagRoom1
        {
            get
            {
                return this._lstDiagRoom1;
            }
            set
            {
                base.SetProperty<List<BsDiagRoom>>(ref this._lstDiagRoom1, value);
            }
        }

        /// <summary>
        /// 布局显示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get
            {
                return this._layoutDisplayContent;
            }
            set
            {
                base.SetProperty<object>(ref this._layoutDisplayContent, value);
            }
        }
        /// <summary>
        /// 排班类别
        /// </summary>
        public SchedulerCongfig CurrentSchedulerCongfig { get => currentSchedulerCongfig; set => currentSchedulerCongfig = value; }
        /// <summary>
        /// 是否有证件
        /// </summary>
        public bool IsDIntergral
        {
            get
            {
                return this._isDIntergral;
            }
            set
            {
                base.SetProperty<bool>(ref this._isDIntergral, value);
            }
        }
        /// <summary>
        ///被叫号病人挂号ID
        /// </summary>
        private int _voiceMzregID = 0;
        /// <summary>
        ///被叫号病人挂号ID
        /// </summary>
        public int VoiceMzregID
        {
            get
            {
                return this._voiceMzregID;
            }
            set
            {
                base.SetProperty<int>(ref this._voiceMzregID, value);
            }
        }

        /// <summary>
        ///排号详细
        /// </summary>
        private ObservableCollection<uspQueueSystem> _lstQueueSystemScoure = new ObservableCollection<uspQueueSystem>();

        /// <summary>
        ///杠杆排号详细
        /// </summary>
        public ObservableCollection<uspQueueSystem> LstQueueSystemScoure
        {
            get
            {
                return this._lstQueueSystemScoure;
            }
            set
            {
                base.SetProperty<ObservableCollection<uspQueueSystem>>(ref this._lstQueueSystemScoure, value);
            }
        }
        /// <summary>
        /// 排班控件
        /// </summary>
        private RadScheduler _currentRadScheduler;
        public Action<Action> OpenFrmWaitingChargeAction;
        /// <summary>
        /// Set once in the constructor from the "IsEnableSchedule" system setting.
        /// </summary>
        private readonly bool IsEnableSchedule = true;

        /// <summary>
        /// Per-location file path built in the constructor.
        /// </summary>
        private readonly string _doctorsJsonPath;

        #endregion

        #region 构造方法
        /// <summary>
        /// 门诊打号视图模型构造方法
        /// </summary>
        public FrmQueueSystemViewModel()
        {
            // The flag is true only when the setting text is exactly "1"; any other value,
            // including a missing one, leaves it false.
            IsEnableSchedule = Utils.GetSystemSetting("IsEnableSchedule") == "1";

            // The path joins the application base directory, the ConfigFiles folder and the
            // location ID. For location 3 it ends in "ConfigFiles\3DoctorsJson.txt".
            _doctorsJsonPath = $"{AppDomain.CurrentDomain.BaseDirectory}ConfigFiles\\{UserProfiles.LocationID}DoctorsJson.txt";

            // Subscribing in the constructor means messages published after construction reach
            // this instance before the window has loaded. UnLoaded undoes the subscriptions
            // through Cleanup.
            SubscribeInit();
            Init();

        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private void Init()
        {
            //窗口加载事件命令初始化
            this.OnLoadedCommand = new ViewModelCommand(new Action<object>((object obj) => OnLoaded(obj)));

            //窗口卸载事件命令初始化
            this.UnLoadedCommand = new ViewModelCommand(new Action<object>((object obj) => UnLoaded(obj)));

            // Manual refresh reloads everything from the database rather than patching the current
            // lists.
            this.RefreshCommand = new ViewModelCommand(new Action<object>((object obj) => RefreshScore()));

            // VoiceClickExecute rebuilds this command in its finally block after every call.
            this.VoiceClickCommand = new ViewModelCommand(new Action<object>((object obj) => VoiceClickExecute(obj)));
        }

        /// <summary>
        /// 订阅Event消息
        /// </summary>
        private void SubscribeInit()
        {
            //删除叫号病人
            base.EventAggregatorInstance.Subscribe<int>(this, "删除被叫号病人", (int mzregID) =>
                            {
                                // The ID is recorded before the in-memory lists are updated, so it
                                // holds the latest called patient even when that patient is not
                                // found in any room group.
                                VoiceMzregID = mzregID;
                                DtlVoicePatient(mzregID);

                            });
            //窗口提醒刷新
            base.EventAggregatorInstance.Subscribe<int>(this, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人", (int mzregID) =>
                        {
                            // Any booking change announced by the booking window triggers a full
                            // reload. The payload ID is ignored.
                            RefreshScore();
                        });
            //P2P通知刷新叫号
            base.EventAggregatorInstance.Subscribe<bool>(this, "P2P通知刷新--刷新叫号", (bool istrue) =>
            {
                // The boolean payload is ignored; every peer notification causes a full reload.
                RefreshScore();
            });
        }
        #endregion

        #region Command
        public ICommand OnLoadedCommand { get; private set; }

        public ICommand UnLoadedCommand { get; private set; }
        public ICommand SchedulerOnSelectedViewStartDateChangedCommand { get; private set; }
        public ICommand EditBookingCommand { get; private set; }
        public ICommand VoiceClickCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }


        #endregion

        #region 添加数据事件方法

        /// <summary>
        /// 窗口加载事件方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void OnLoaded(object obj)
        {
            // The queue is only loaded when the window loads, not at construction.
            RefreshScore();

        }


        /// <summary>
        /// 获取诊室
        /// </summary>
        /// <param name="lstpat"></param>
        /// <returns></returns>
        private List<uspOuHosInfoEx> GetBsDiogRoom(List<uspOuHosInfoEx> lstpat)
        {
            // Empty input returns a new empty list instead of the same instance. Non-empty input
            // is modified in place and returned.
            if (lstpat.Count > 0)
            {
                // 每位医生当天排班的诊室只取一次
                Dictionary<int, int> roomOfDoctor = new Dictionary<int, int>();
                foreach (var item in lstpat)
                {
                    #region
                    // A DoctorID of zero or less means no doctor was chosen, so the else branch
                    // writes the placeholder doctor and room.
                    if (item.DoctorID > 0)
                    {
                        // If the doctor is not in the local user cache, the item is left
                        // unchanged, including any DiagRoomId it already had.
                        var bsDoctor = UtilsLocCache.GetCacheByID<BsUser>(item.DoctorID);
                        if (bsDoctor != null)
                        {

                            // The schedule is queried once per doctor per refresh. For example,
                            // five registrations for doctor 12 cause one lookup, and all five get
                            // the same DiagRoomID.
                            if (!roomOfDoctor.ContainsKey(item.DoctorID))
                                roomOfDoctor[item.DoctorID] = SystemMaintenance.GetTimeSpanIdByOuDaySchedule(item.DoctorID, DateTime.Today).DiagRoomID;
                            item.DiagRoomId = roomOfDoctor[item.DoctorID];
                            // A room ID of zero from the schedule means no room, which gets the
                            // placeholder name. A positive ID missing from the room cache keeps
                            // the item's old DiagRoomName.
                            if (item.DiagRoomId > 0)
                            {
                                var BSDiagRoom = UtilsLocCache.GetCacheByID<BsDiagRoom>(item.DiagRoomId);

                                if (BSDiagRoom != null)
                                    item.DiagRoomName = BSDiagRoom.Name;
                            }
                            else
                                item.DiagRoomName = "未选择诊室";

                        }

                    }
                    else
                    {
                        // These placeholders, with DiagRoomId 0, put the patient in the
                        // placeholder room group that RefreshScore adds.
                        item.DoctorName = "未选择医生";
                        item.DiagRoomId = 0;
                        item.DiagRoomName = "未选择诊室";
                    }
                    #endregion
                }
                return lstpat;
            }
            return new List<uspOuHosInfoEx>();
        }

        /// <summary>
        /// 窗口卸载事件方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void UnLoaded(object obj)
        {
            //clean up view model
            Cleanup();

            // The flag is set only after Cleanup has run.
            IsCleanupSubscribeInit = true;

        }

        #endregion


        #region 分诊叫号订阅
        /// <summary>
        /// 刷新叫号
        /// </summary>
        private void RefreshScore()
        {
            // A fresh collection is started so groups from the previous refresh are not kept.
            LstQueueSystemScoure = new ObservableCollection<uspQueueSystem>();

            // Start and end date are both today, so only the current day's registrations are
            // loaded. Ordering by RegTime happens before rooms are assigned.
            LstOuHosInfoEx = AlneDor.Config.Business.OuPatientBusiness.GetLstQueueSystem(UserProfiles.LocationID, DateTime.Today, DateTime.Today).ToList().OrderBy(t => t.RegTime).ToList();
            if (LstOuHosInfoEx != null)
                LstOuHosInfoEx = GetBsDiogRoom(LstOuHosInfoEx);

            // Only active rooms from the local cache become queue groups. Patients whose room is
            // inactive or not cached match no group and do not appear on screen.
            var lstDiagRoom = UtilsLocCache.GetCache<BsDiagRoom>(x => x.IsActive == true).ToList();

            // This placeholder with ID 0 collects every patient whose DiagRoomId is 0, such as
            // those with no doctor or no scheduled room.
            lstDiagRoom.Add(new BsDiagRoom() { ID = 0, Name = "未选择诊室" });
            // The room list is assigned on the UI thread, while the loop runs on this thread over
            // the same local list.
            DispatcherHelper.CheckBeginInvokeOnUI(() => { LstDiagRoom1 = lstDiagRoom; });

            // One uspQueueSystem is built per room, in cache order, with the placeholder group
            // last.
            foreach (var lst in lstDiagRoom)
            {
                var uspquque = new uspQueueSystem();
                uspquque.DiagRoomInfo = lst;
                // Within a room, patients are ordered by TimeBegin; this order decides the queue
                // numbers that GetPatNo assigns next.
                uspquque.LstOuHosInfo = LstOuHosInfoEx.Where(t => t.DiagRoomId == lst.ID).OrderBy(t => t.TimeBegin).ToList();
                LstQueueSystemScoure.Add(uspquque);
            }
            // GetPatNo numbers the lists in place and returns the same collection here.
            LstQueueSystemScoure = GetPatNo(LstQueueSystemScoure);

            foreach (var item in LstQueueSystemScoure)
            {
                // Only the first patient with IsVoice set is used. If none is flagged,
                // ContentRoomInfo keeps its default.
                var lstOuInfo = item.LstOuHosInfo.Find(t => t.IsVoice == true);
                if (lstOuInfo != null)
                {
                    if (item.DiagRoomInfo.ID != 0)
                        item.ContentRoomInfo = $"请{lstOuInfo.PatientName}到{item.DiagRoomInfo.Name}就诊";
                    else
                        item.ContentRoomInfo = $"请{lstOuInfo.PatientName}到{lstOuInfo.DoctorName}医生处就诊";
                }
            }
            // Assigning a new collection instance through the setter gives SetProperty a different
            // reference, so bindings see a replaced list after the in-place edits above.
            LstQueueSystemScoure = new ObservableCollection<uspQueueSystem>(LstQueueSystemScoure);

        }

        /// <summary>
        /// 叫号按钮事件
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceClickExecute(object parameter)
        {
            // Any other parameter type does nothing, and the command is then not rebuilt because
            // the finally block is inside this check.
            if (parameter != null && parameter is uspOuHosInfoEx)
            {
                try
                {
                    // The speech script is deleted before every call. If another process still
                    // holds it, the exception is caught below and that case gets its own message.
                    File.Delete(AppDomain.CurrentDomain.BaseDirectory + "系统语音.vbs");
                    uspOuHosInfoEx temp = parameter as uspOuHosInfoEx;
                    var strSpeek = "";
                    // Doctors are matched on ResourceName against the patient's DoctorName text.
                    // With no match, or a match without a room name, the text omits the room.
                    var doctors = LstDoctor.Find(t => t.ResourceName == temp.DoctorName.ToString());
                    if (doctors != null)
                    {
                        if (!string.IsNullOrWhiteSpace(doctors.DiagRoomName))
                            strSpeek = $"请{temp.PatientName}到{doctors.DiagRoomName}诊室就诊";
                        else
                            strSpeek = $"请{temp.PatientName}就诊";
                    }
                    else
                    {
                        strSpeek = $"请{temp.PatientName}就诊";
                    }
                    if (!string.IsNullOrWhiteSpace(strSpeek))
                    {
                        // The registration is reloaded from the database so the stored record, not
                        // the cached list item, gets IsVoice.
                        var huatmp = DBClientService.GetModelByID<OuHosInfo>(temp.MzRegID);

                        if (huatmp != null)
                        {
                            VoiceMzregID = temp.MzRegID;

                            huatmp.IsVoice = true;
                            // The called patient's flag is saved before the others are cleared. A
                            // failure while clearing can therefore leave more than one flagged
                            // record stored.
                            DBClientService.Update(huatmp);
                            if (LstQueueSystemScoure != null)
                            {
                                foreach (var item in LstQueueSystemScoure)
                                {
                                    var voice = item.LstOuHosInfo.Find(t => t.MzRegID == temp.MzRegID);
                                    if (voice != null)
                                    {
                                        // "Same room" compares DiagRoomName text, not room ID. All
                                        // patients with the placeholder room name count as one
                                        // room.
                                        var voices = item.LstOuHosInfo.FindAll(t => t.DiagRoomName == voice.DiagRoomName && t.IsVoice == true && t.MzRegID != temp.MzRegID);
                                        if (voices != null && voices.Count > 0)
                                        {
                                            var ListHuatmp = new List<OuHosInfo>();
                                            foreach (var tempVoice in voices)
                                            {
                                                tempVoice.IsVoice = false;
                                                var huatmpModel = DBClientService.GetModelByID<OuHosInfo>(tempVoice.MzRegID);
                                                if (huatmpModel != null)
                                                {
                                                    huatmpModel.IsVoice = false;
                                                    ListHuatmp.Add(huatmpModel);
                                                }
                                            }
                                            // The cleared flags are saved together in one Update
                                            // call with the records reloaded from the database.
                                            // Items whose record no longer exists are cleared only
                                            // in memory.
                                            DBClientService.Update(ListHuatmp, false);
                                        }
                                        // The in-memory item is flagged too, so the screen shows
                                        // the call without a full reload.
                                        voice.IsVoice = true;
                                        // Room groups name the room. The placeholder group (ID 0)
                                        // names the patient's doctor instead.
                                        if (item.DiagRoomInfo.ID != 0)
                                            item.ContentRoomInfo = $"请{voice.PatientName}到{item.DiagRoomInfo.Name}就诊";
                                        else
                                            item.ContentRoomInfo = $"请{voice.PatientName}到{voice.DoctorName}医生处就诊";
                                    }
                                }
                                // Replacing the collection makes bindings refresh. The publish
                                // then tells other clients to refresh their call state.
                                LstQueueSystemScoure = new ObservableCollection<uspQueueSystem>(LstQueueSystemScoure);
                                base.EventAggregatorInstance.Publish<bool>(true, "P2P通知刷新--叫号");
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The "file in use" failure gets its own message; any other exception shows
                    // its message to staff.
                    if (ex.Message.Contains("因此该进程无法访问此文件"))
                    {
                        // The reply asks staff to slow down instead of showing the raw exception.
                        FrmMessageRemind.Show("系统反应不了，请慢点");
                    }
                    else
                    {
                        FrmMessageRemind.Show(ex.Message);
                    }

                }
                finally { VoiceClickCommand = new ViewModelCommand(new Action<object>((object obj) => VoiceClickExecute(obj))); }
            }
        }
        #endregion

        /// <summary>
        /// 生成排队序号
        /// </summary>
        /// <param name="listQueue"></param>
        /// <returns></returns>
        private ObservableCollection<uspQueueSystem> GetPatNo(ObservableCollection<uspQueueSystem> listQueue)
        {
            // A null input returns a new empty collection; otherwise the input itself is returned
            // after numbering.
            ObservableCollection<uspQueueSystem> lstQues = new ObservableCollection<uspQueueSystem>();

            if (listQueue != null)
            {
                foreach (var item in listQueue)
                {
                    for (int i = 0; i < item.LstOuHosInfo.Count; i++)
                    {
                        // Numbers restart at 1 in each room group and follow list order. For
                        // example, three patients in one room get PatNo 1, 2 and 3.
                        item.LstOuHosInfo[i].PatNo = i + 1;
                    }
                }
                lstQues = listQueue;
            }
            return lstQues;
        }



        /// <summary>
        /// 查询叫号病人
        /// </summary>
        /// <param name="mzregID"></param>
        private void DtlVoicePatient(int mzregID)
        {
            // IDs of zero or less skip the list updates, but the collection is still replaced and
            // the notification still published below.
            if (mzregID > 0)
            {
                if (LstQueueSystemScoure != null)
                {
                    foreach (var item in LstQueueSystemScoure)
                    {
                        var voice = item.LstOuHosInfo.Find(t => t.MzRegID == mzregID);
                        if (voice != null)
                        {
                            // Same room-name comparison as in VoiceClickExecute. Unlike that
                            // method, the called patient's own database record is not updated
                            // here, only the others' cleared flags.
                            var voices = item.LstOuHosInfo.FindAll(t => t.DiagRoomName == voice.DiagRoomName && t.IsVoice == true && t.MzRegID != mzregID);
                            if (voices != null && voices.Count > 0)
                            {
                                var ListHuatmp = new List<OuHosInfo>();
                                foreach (var tempVoice in voices)
                                {
                                    tempVoice.IsVoice = false;
                                    var huatmpModel = DBClientService.GetModelByID<OuHosInfo>(tempVoice.MzRegID);
                                    if (huatmpModel != null)
                                    {
                                        huatmpModel.IsVoice = false;
                                        ListHuatmp.Add(huatmpModel);
                                    }
                                }
                                // The other patients' cleared flags are saved together.
                                // Registrations missing from the database are cleared in memory
                                // only.
                                DBClientService.Update(ListHuatmp, false);
                            }
                            // The called patient is flagged only in memory here, which keeps the
                            // screen text correct until the next full refresh reloads IsVoice from
                            // the database.
                            voice.IsVoice = true;
                            if (item.DiagRoomInfo.ID != 0)
                                item.ContentRoomInfo = $"请{voice.PatientName}到{item.DiagRoomInfo.Name}就诊";
                            else
                                item.ContentRoomInfo = $"请{voice.PatientName}到{voice.DoctorName}医生处就诊";
                        }
                    }
                }
            }
            // This runs for every event, including invalid IDs, so each one rebinds the queue and
            // publishes the peer notification.
            LstQueueSystemScoure = new ObservableCollection<uspQueueSystem>(LstQueueSystemScoure);
            base.EventAggregatorInstance.Publish<bool>(true, "P2P通知刷新--叫号");

        }
    }
}
