/*
 * Drives a clinic call-queue screen that runs either on a doctor's workstation or on a
 * patient-facing display, chosen by IsDocClient. The doctor side keeps two patient lists, waiting
 * and called. Calling a patient writes a QuerySystem record and publishes "id!floor" on the
 * "P2P刷新患者叫号端" channel. A display instance receives that message, loads the record, shows the text
 * and speaks it through a generated VBScript, then marks the record inactive. Lists are reloaded
 * on background tasks from OuPatientBusiness and DBClientService. Construction order matters:
 * IsDocClient must be set before Init runs, because Init loads data at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Configuration;

using System.IO;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.AnyHelper;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;
using AlneDor.Config;
using AlneDor.Model.Parameter;
using Newtonsoft.Json;

using AlneDor.Model.Custom;
using AlneDor.Config.Business;
using AlneDor.Framework.Services;

using AlneDor.Model.EnumDefine;
using AlneDor.Config.Service;

using System.Xml.Linq;
using AlneDor.Config.Common;
using Doctor = AlneDor.ViewModel.OuPatient.Doctor;

namespace AlneDor.ViewModel.Treatment
{
    public class FrmQueueSystemViewModel2 : ViewModelBase
    {
        #region Ctor

        #region 构造
        public FrmQueueSystemViewModel2()
        {
            // The parameterless form keeps IsDocClient at its default of true, so it always
            // behaves as the doctor client.
            Init();
            SubscribeInit();
        }
        DispatcherTimer dispatcherTimer;
        public FrmQueueSystemViewModel2(bool isdoc)
        {
            // Set before Init so that the first RefreshScore and LoadPatsByVoiceFloor already see
            // the right client mode.
            IsDocClient = isdoc;
            // Init calls Cleanup through UnLoaded, so the subscriptions made in SubscribeInit on
            // the next line are registered after that cleanup.
            Init();
            SubscribeInit();
        }

        #endregion

        #endregion

        #region Private Field
        StringHelper StringHelper = new StringHelper();
        private bool _isDocClient = true;
        private  List<BsUser> _selectComList = new List<BsUser>();
        /// <summary>
        /// Waiting patients: today's registrations that have not been called yet; the source for
        /// OuHosInfoExObservableCollection.
        /// </summary>
        private List<uspOuHosInfoEx> _ouHosInfoExList = new List<uspOuHosInfoEx>();
        private uspOuHosInfoEx _selectedHosInfo = new uspOuHosInfoEx();
        /// <summary>
        /// Patients called during this session; ButtonDeleteExcute uses it to move a cancelled call
        /// back to the waiting list.
        /// </summary>
        private List<uspOuHosInfoEx> _ouHosInfoExQueryList = new List<uspOuHosInfoEx>();//被叫号的集合
        public Action<Action> OpenFrmWaitingChargeAction;
        List<OuHosInfo> ouHosInfoList = new List<OuHosInfo>();
        private bool _isReturn = false;
        private int _voiceMzregID = 0;
        /// <summary>
        /// Per-location doctor list read only by the display client in RefreshScore, e.g.
        /// "&lt;base&gt;ConfigFiles\\12DoctorsJson.txt" for location 12; built once when the object
        /// is created.
        /// </summary>
        private readonly string _doctorsJsonPath = string.Format("{0}ConfigFiles\\{1}DoctorsJson.txt", AppDomain.CurrentDomain.BaseDirectory, UserProfiles.LocationID);
        public readonly int INT_0 = 0;
        public readonly int INT_ONE = 1;
        public readonly int INT_TWO = 2;
        public readonly int INT_THREE = 3;
        public readonly int INT_FOUR = 4;
        public readonly int INT_FIVE = 5;
        #endregion
        #region private Field

        private string _locationName = UserProfiles.LocationName;
        private string _showName = string.Format("------{0}------", UserProfiles.SpecName);

        #endregion
        #region Public Property

        public ICommand BtnDeleteCommand { get; private set; }
        public ICommand VoiceClickCommand { get; private set; }

        public ICommand LocationSelectionChangedCommand
        {
            get;
            private set;
        }

        public ICommand DrgMouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand BtnRefreshCommand { get; private set; }

        public ICommand RefreshCommand { get; private set; }

        private BsUser _selectCom = new BsUser();
        public BsUser SelectCom
        {
            get { return _selectCom; }
            set
            {
                SetProperty(ref _selectCom, value);
            }
        }


        /// <summary>
        /// Overwritten every second by the background loop started in GetTime.
        /// </summary>
        private string _locationTime = DateTime.Now.ToString();

        /// <summary>
        /// 显示时间
        /// </summary>
        public string LocationTime
        {
            get { return _locationTime; }
            set { SetProperty(ref _locationTime, value); }
        }

        private bool _tag = true;

        public bool Tag
        {
            get { return _tag; }
            set { SetProperty(ref _tag, value); }
        }

        public  List<BsUser> SelectComList
        {
            get { return _selectComList; }
            set { SetProperty(ref _selectComList, value); }
        }

        public  List<uspOuHosInfoEx> _OuHosInfoExList
        {
            get { return _ouHosInfoExList; }
            set { SetProperty(ref _ouHosInfoExList, value); }
        }

        public List<uspOuHosInfoEx> OuHosInfoExQueryList
        {
            get { return _ouHosInfoExQueryList; }
            set { SetProperty(ref _ouHosInfoExQueryList, value); }
        }


        /// <summary>
        /// 被选择项
        /// </summary>
        public uspOuHosInfoEx SelectedHosInfo
        {
            get { return _selectedHosInfo; }
            set { SetProperty(ref _selectedHosInfo, value); }
        }
        private ObservableCollection<uspOuHosInfoEx> _ouHosInfoExObservableCollection = new ObservableCollection<uspOuHosInfoEx>();
        public ObservableCollection<uspOuHosInfoEx> OuHosInfoExObservableCollection
        {
            get
            {
                return _ouHosInfoExObservableCollection;
            }
            set
            {
                SetProperty(ref _ouHosInfoExObservableCollection, value);
            }
        }

        ///<summary>
        /// 叫号系统 
        /// </summary>
        public ObservableCollection<QuerySystem> _ouerySystemObservableCollection = new ObservableCollection<QuerySystem>();
        public ObservableCollection<QuerySystem> QuerySystemObservableCollection
        {
            get
            {
                return _ouerySystemObservableCollection;
            }
            set
            {
                SetProperty(ref _ouerySystemObservableCollection, value);
            }
        }

        public SchedulerCongfig CurrentSchedulerCongfig
        {
            get;
            set;
        }


        /// <summary>
        /// 是否正忙 
        /// </summary>
        private string _isProcessBusy = "Collapsed";

        public string IsProcessBusy
        {
            get { return _isProcessBusy; }
            set
            {
                SetProperty(ref _isProcessBusy, value);
            }
        }

        /// <summary>
        /// 星期
        /// </summary>        
        public string Week { get; set; }

        /// <summary>
        /// 是否是医生端叫号
        /// </summary>        
        public bool IsDocClient
        {
            get { return _isDocClient; }
            set
            {
                SetProperty(ref _isDocClient, value);
            }
        }

        public bool IsReturn
        {
            get { return _isReturn; }
            set
            {
                SetProperty(ref _isReturn, value);
            }
        }


        public string LocationName
        {
            get { return _locationName; }
            set { SetProperty(ref _locationName, value); }
        }
        public string ShowName
        {
            get { return _showName; }
            set { SetProperty(ref _showName, value); }
        }
        public bool IsCleanupSubscribeInit { get; set; }


        #endregion

        #region Comand

        #region BtnDeleteCommand

        void Init()
        {

            // All commands are wrapped here and then initial loading runs; VoiceClickCommand is
            // rebuilt after every call in VoiceClickExecute's finally block.
            BtnDeleteCommand = new ViewModelCommand(obj =>
            {
           
                ButtonDeleteExcute(obj);
            });

            RefreshCommand = new ViewModelCommand(obj =>
            {
                RefreshScore("Visible");
            });
            VoiceClickCommand = new ViewModelCommand(obj =>
            {

                VoiceClickExecute(obj);
            });

            LocationSelectionChangedCommand = new ViewModelCommand(obj =>
            {

                LocationSelectionChangedExecute(obj);
            });

            DrgMouseDoubleClickCommand = new ViewModelCommand(obj =>
            {

                DataGridMouseDoubleClickExecute(obj);
            });

            BtnRefreshCommand = new ViewModelCommand(obj =>
            {

                ButtonRefreshExecute(obj);
            });
    
            // OnLoaded, UnLoaded and GetTime run during construction rather than on view events,
            // so data loading and the clock start as soon as the view model exists.
            OnLoaded();
            UnLoaded();
            GetTime();

        }
        #endregion
        #region ButtonVoiceCommand
        /// <summary>
        /// 默认叫号
        /// </summary>

        private void DataGridMouseDoubleClickExecute(object obj)
        {
            // Ignores a double-click with no selected row or a negative registration id; otherwise
            // it takes the same path as the voice button.
            if (SelectedHosInfo == null ||
            SelectedHosInfo.MzRegID < 0)
            {
                return;
            }
            VoiceClickExecute(SelectedHosInfo);
       
        }
        
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="obj"></param>
        private void ButtonRefreshExecute(object obj)
        {

            // The permission check runs before the argument is validated, so its "doctor busy"
            // message can appear even when the argument is not a QuerySystem.
            bool b = IsCanAddQuerySystem();
            QuerySystem item = obj as QuerySystem;
            // Re-calls an existing queue entry: only a QuerySystem with a non-negative ID passes.
            if (!(obj != null && obj is QuerySystem && item.ID >= INT_0))
            {
                return;
            }
            if (!b)
            {
                return;

            }
            // Server time stamps the record, so OperTime and Unix agree across clients whatever
            // their local clocks say.
            DateTime currTime = DBClientService.GetServerTime();
            item.IsActive = true;

            item.OperTime = currTime;
            item.Unix = ConvertDateTimeToUnix(currTime);
            bool succeedValue = DBClientService.Update(item);
            if (succeedValue)
            {
                FrmMessageRemind.Show("已发送叫号！");
     
                // Payload "queueId!floorId", e.g. "57!0", which the display instance in
                // SubscribeInit uses to load record 57 and speak it.
                EventAggregatorInstance.Publish(string.Format("{0}!{1}", item.ID.ToString(), SelectCom.ID.ToString()), "P2P刷新患者叫号端");
            }
            else
            {
                FrmMessageRemind.Show("叫号失败！");
            
            }




        }

        private void ButtonDeleteExcute(object obj)
        {
            if (obj == null || !(obj is QuerySystem))
            {
                return;
            }
            QuerySystem item = obj as QuerySystem;
           // Deleting the queue record cancels the call; ErrorCode 0 means success.
           ReturnValue support=OuPatientBusiness.DeleteQueueSystem(item);
           if (support.ErrorCode == INT_0)
           {
               // On success the patient goes back from the called list to the waiting list, and
               // the waiting view is re-sorted by RegTime so the patient regains their place.
               uspOuHosInfoEx ouhosInfo = OuHosInfoExQueryList.Find(t => t.MzRegID == item.MzregId);
               if (ouhosInfo != null)
               {
                   OuHosInfoExObservableCollection.Add(ouhosInfo);
                   _OuHosInfoExList.Add(ouhosInfo);
                   OuHosInfoExObservableCollection = OuHosInfoExObservableCollection.OrderBy(t => t.RegTime).ToObservableCollection();
                   OuHosInfoExQueryList.Remove(ouhosInfo);
               }
                

                // Reloads the queue entries for the current floor and doctor from the business
                // layer instead of editing the local collection.
                QuerySystemObservableCollection = OuPatientBusiness.GetLstQueueSystemx(SelectCom.ID, UserProfiles.UserID).ToObservableCollection( );
                // "0!0" makes display instances only refresh, without speaking anyone.
                EventAggregatorInstance.Publish("0!0", "P2P刷新患者叫号端");
                FrmMessageRemind.Show("取消叫号成功！");
           }
           else
           {
               FrmMessageRemind.Show("取消叫号失败！");
           }

        }

        private void LocationSelectionChangedExecute(object obj)
        {
          
            LocationSelectionLstOuHosInfo();
            
         }
        private void LocationSelectionLstOuHosInfo()
        {
            // Floor 0 is passed here; the result is further limited to floor 0 entries of the
            // current user, matching the single "一楼" entry that OnLoaded puts in SelectComList.
            List<QuerySystem> list = OuPatientBusiness.GetLstQueueSystemx(0, UserProfiles.UserID);
            // The waiting view is rebuilt from _OuHosInfoExList, so it reflects whatever
            // RefreshScore or the call and cancel handlers last put there.
            OuHosInfoExObservableCollection = _OuHosInfoExList.ToObservableCollection();
            QuerySystemObservableCollection = list.FindAll(t => t.Floor == 0 && t.DoctorId == UserProfiles.UserID).ToObservableCollection();
        }
        /// <summary>
        /// Speaks text through the Windows SAPI voice by writing a VBScript file beside the
        /// executable, running it and deleting it; the calling thread blocks for about 2.5 seconds.
        /// </summary>
        private  void VoicePlay(string strName)
        {
            StringBuilder strScript = new StringBuilder();
            strScript.AppendLine("dim objSV ");
            strScript.AppendLine("Set objSV =CreateObject(\"SAPI.SpVoice\")");
            // A rate of -2 speaks slower than the default rate of 0.
            strScript.AppendLine("objSV.Rate = -2 ");
            strScript.Append("objSV.Speak \" ");
            // Doubles embedded quotes, which is VBScript's escape inside a string literal, and
            // turns CR/LF into spaces because the literal must stay on one line; null becomes an
            // empty text.
            strScript.Append((strName ?? string.Empty).Replace("\"", "\"\"").Replace("\r", " ").Replace("\n", " "));
            strScript.Append("\"");
            // Encoding.Unicode writes UTF-16 with a byte-order mark, which lets the script host
            // read the Chinese text.
            File.WriteAllText(
                string.Format("{0}系统语音.vbs", AppDomain.CurrentDomain.BaseDirectory), strScript.ToString(),
                Encoding.Unicode);
            Thread.Sleep(500);
            // Starting a .vbs path hands it to the script host registered for that extension.
            System.Diagnostics.Process.Start(string.Format("{0}系统语音.vbs", AppDomain.CurrentDomain.BaseDirectory));
            // The pause gives the script host time to open the file before it is deleted.
            Thread.Sleep(2000);
            File.Delete(string.Format("{0}系统语音.vbs", AppDomain.CurrentDomain.BaseDirectory));
        }
        private void SubscribeInit()
        {
            // Display-side handler: doctor clients and empty messages are ignored. The message is
            // expected as "queueId!floorId", and a "0" in either part means refresh only.
            EventAggregatorInstance.Subscribe<string>(this, "P2P刷新患者叫号端", qsid =>
            {
                if (IsDocClient || qsid == string.Empty)
                {
                    return;
                }
                string[] param = qsid.Split('!');
                 if (param[0] == "0" || param[1] == "0")
                 {
                     RefreshScore();
                 }
                 else
                 {
                     QuerySystem model = DBClientService.GetModelByID<QuerySystem>(Convert.ToInt32(param[0]));
                 if (model == null)
                 {
                     return;
                 }
                 // Builds the announcement from the stored record, e.g. "请张三到内科    李医生处就诊".
                 string content = string.Format("请{0}到{1}    {2}医生处就诊", model.Name, model.DepartmentName,
                     model.DoctorName);
                 string newMsg = StringHelper.StringToTrimMiddle(content);
                 ShowName = newMsg;
                 // The sentence is concatenated with itself so the announcement is spoken twice in
                 // a single VoicePlay call.
                 content = string.Format("{0}       {1}", content, content);
                 VoicePlay(content);
                // Clearing IsActive after playback marks the call as handled, so the same record
                // is not announced again.
                model.IsActive = false;
                DBClientService.Update(model);
                 RefreshScore();
             }
            });


            EventAggregatorInstance.Subscribe<string>(this, "P2P通知前台医生空闲", doc =>
            {
                System.Windows.Forms.MessageBox.Show("");

             
             
            });

            // Payload is a registration id; it is stored in VoiceMzregID and then used to mark
            // that patient as the one being announced in the queue display data.
            EventAggregatorInstance.Subscribe<int>(this, "删除被叫号病人", mzregID =>
            {
                VoiceMzregID = mzregID;
                DtlVoicePatient(mzregID);
            });

            EventAggregatorInstance.Subscribe<bool>(this, "P2P通知刷新--刷新叫号", istrue =>
            {
                RefreshScore();
            });

        }



        /// <summary>
        /// 当前时间 
        /// </summary>
        public void GetTime()
        {
            // Runs for the life of the process on a background task; the time is read before the
            // one-second sleep, so the text shown is about one second old.
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    DateTime currentTime = DateTime.Now;
                    try
                    {
                        Thread.Sleep(1000);
                        LocationTime = string.Format("{0} {1} {2}", currentTime.ToString("yyyy-MM-dd"), Week, currentTime.ToString("HH:mm:ss"));
                    }
                    catch (Exception)
                    {

                        LocationTime = string.Format("{0} {1} {2}", currentTime.ToString("yyyy-MM-dd"), Week, currentTime.ToString("HH:mm:ss"));
                    }
                }
            });
        }
        private void OnLoaded()
        {
            // Starts the background load with the busy indicator set to "Visible".
            RefreshScore("Visible");
            SelectComList.Clear();
            // The floor list holds one entry, ID 0, so only a VoiceFloor setting of "0" can match
            // in LoadPatsByVoiceFloor.
            SelectComList.Add(new BsUser()
            {
                ID = INT_0,
                Name = "一楼"
            });
            LocationName = UserProfiles.LocationName;
            LoadPatsByVoiceFloor();
            // Week is computed once from server time when loading and then reused by the clock
            // loop.
            Week = GetWeekByDate(DBClientService.GetServerTime());
        }

        private void LoadPatsByVoiceFloor()
        {
            // The display client picks its floor from the "VoiceFloor" app setting; when the key
            // is missing nothing is selected and no message is shown.
            string config = ConfigurationManager.AppSettings["VoiceFloor"];
            if (IsDocClient || config == null)
            {
                return;
            }
            // Compared as text against the ID, e.g. setting "0" matches ID 0 ("一楼"); any other
            // value shows the configuration prompt.
            BsUser floor = SelectComList.Find(t => t.ID.ToString() == config);
            if (floor == null)
            {
                FrmMessageRemind.Show("请配置好对应楼层！");
                return;
            }
            SelectCom = floor;
        }

        private void UnLoaded()
        {
            Cleanup();
            IsCleanupSubscribeInit = true;
        }
        private string GetWeekByDate(DateTime dateTime)
        {
            string week = string.Empty;
            // The Enum.Parse round trip returns the same DayOfWeek value, whose integer runs from
            // Sunday = 0 to Saturday = 6.
            object weekObject = Enum.Parse(typeof(DayOfWeek), dateTime.DayOfWeek.ToString());
            int weekFlag = (int)weekObject;
            // Shifts to a Monday-first index: Monday 1 gives (1+6)%7 = 0, Sunday 0 gives 6, and
            // the index picks that entry's Desc from the converted EnumWeekDay list.
            week = EumConvertor.Convert(typeof(EnumWeekDay).FullName)[(weekFlag + 6) % 7].Desc;
            return week;
        }


        private void RefreshScore(string IsProcessBusy = "Collapsed")
        {
            this.IsProcessBusy = IsProcessBusy;
            // The loading work runs on a background task, while the busy flag below is set right
            // after the task is started, not after it finishes.
            Task.Factory.StartNew(() =>
            {
                List<BsDiagRoom> bsDiagRoomList = DBClientService.GetAllList<BsDiagRoom>();
                // Resets the called list and the display source before reloading.
                OuHosInfoExQueryList = new List<uspOuHosInfoEx>();
                QueueSystemScoureObservableCollection = new ObservableCollection<uspQueueSystem>();
                   
                if (IsDocClient)
                {
                    // The doctor client loads only today's registrations for the current user and
                    // drops those already called (IsVoice).
                    _OuHosInfoExList = OuPatientBusiness.GetLstQueueSystem(UserProfiles.LocationID, DateTime.Today,
                      DateTime.Today, UserProfiles.UserID);
                    _OuHosInfoExList = _OuHosInfoExList.FindAll(t => !t.IsVoice);
                }
                else
                {
                    // The display client loads today's registrations for all doctors (id 0) and
                    // then adds diagnosis-room details for each doctor listed in the JSON file.
                    _OuHosInfoExList = OuPatientBusiness.GetLstQueueSystem(UserProfiles.LocationID, DateTime.Today,
                    DateTime.Today, INT_0);
                    List<Doctor> doctorList = new List<Doctor>();
                    using (StreamReader read = new StreamReader(_doctorsJsonPath, Encoding.UTF8))
                    {
                        string doctorData = read.ReadToEnd();
                        doctorList = Utils.DeserializeJsonToList<Doctor>(doctorData);
                        read.Close();
                        
                    }
                    foreach(var doctor in doctorList)
                    {
                        // ResourceName holds the doctor id as text; int.Parse throws if the text
                        // is not numeric.
                        var docId=int.Parse(doctor.ResourceName);
                        GetOuDaySchedule(bsDiagRoomList, docId);
                    }
                 
                  
                    // Puts the most recent QueryTime first and breaks ties by earlier registration
                    // time.
                    _OuHosInfoExList = (_OuHosInfoExList.OrderByDescending(t => t.QueryTime).ThenBy(t => t.RegTime)).ToList();
                }


                // After reloading, the waiting and queue views are rebuilt through
                // LocationSelectionLstOuHosInfo.
                Tag = true;
                LocationSelectionLstOuHosInfo();
                // Assigning a copy makes SetProperty see a new instance and notify the view.
                QueueSystemScoureObservableCollection = new ObservableCollection<uspQueueSystem>(QueueSystemScoureObservableCollection);
            });
            this.IsProcessBusy = "False";
        }
        
        private void GetOuDaySchedule(List<BsDiagRoom> bsDiagRoomList, int docId)
        {
            // Finds the doctor's schedule slot for now; a DiagRoomID of 0 means no room is
            // scheduled, and those patients are left unchanged.
            var schedule = SystemMaintenance.GetTimeSpanIdByOuDaySchedule(docId, DateTime.Now);
              if (schedule.DiagRoomID == INT_0)
              {
                  return;
              }
              // The room is looked up in the list loaded once per refresh, which saves a query per
              // doctor.
              var bsDiagRoom = bsDiagRoomList.Find(t => t.ID == schedule.DiagRoomID);
              var ouList = _OuHosInfoExList.FindAll(t => t.DoctorID == docId);
              // The rows are changed in place, so the new values appear in _OuHosInfoExList, which
              // holds the same objects.
              ouList.ForEach(t =>
              {
                  t.DiagRoomName = bsDiagRoom.Name;
                  t.DiagRoomId = schedule.DiagRoomID;
                 
                  // Shows the slot range, e.g. TimeBegin 08:00 and TimeEnd 12:00 give
                  // "08:00~12:00".
                  t.LongTime = string.Format("{0}~{1}", t.TimeBegin, t.TimeEnd);
              });
        }
        /// <summary>
        /// 获取叫号对象 
        /// </summary>
        /// <param name="ouHosInfo"></param>
        /// <returns></returns>
        QuerySystem GetQuerySystem(uspOuHosInfoEx ouHosInfo)
        {
            // Builds a new, active call record for the current doctor; Floor comes from SelectCom
            // and DepartmentName from the patient's diagnosis room.
            QuerySystem queryInfo = new QuerySystem();
            DateTime currTime = DBClientService.GetServerTime();
            queryInfo.DoctorName = UserProfiles.UserName;
            queryInfo.DoctorId = UserProfiles.UserID;
            queryInfo.Floor = SelectCom.ID;
            queryInfo.IsActive = true;
            queryInfo.DepartmentName = ouHosInfo.DiagRoomName;
            queryInfo.MzregId = ouHosInfo.MzRegID;
            queryInfo.Name = ouHosInfo.PatientName;
            queryInfo.OperTime = currTime;
            queryInfo.Unix = ConvertDateTimeToUnix(currTime);
            return queryInfo;
        }
        /// <summary>
        /// 是否可以再添加叫号系统
        /// </summary>
        bool IsCanAddQuerySystem()
        {
            bool b = true;
            // The business layer decides whether another call may start; when it may not, the user
            // is told a doctor is already calling.
            bool isCanAddQuerySystem = OuPatientBusiness.GetIsCanAddQuerySystem();
            if (!isCanAddQuerySystem)
            {
                FrmMessageRemind.Show("有医生在叫号, 稍等..");
                b = false;
            }
            return b;
        }

        #endregion
        #region ButtonVoiceCommand
        #region LockerForVoice

        /// <summary>
        /// 默认叫号
        /// </summary>
        private void VoiceClickExecute(object parameter)
        {

            // Sequence: validate and check permission, flag the registration as called, save it
            // together with a new queue record, then publish that record's id so displays announce
            // it.
            DateTime currTime = DBClientService.GetServerTime();
            uspOuHosInfoEx info = parameter as uspOuHosInfoEx;
            bool b = IsCanAddQuerySystem();
            if (!(parameter != null && parameter is uspOuHosInfoEx && b))
            {
           
                return;
            }
            try
            {
                // Reloads the registration from the database, so the update is made on the stored
                // row rather than on the grid row.
                OuHosInfo ouModel = DBClientService.GetModelByID<OuHosInfo>(info.MzRegID);
                ouModel.ZjOperTime = currTime;
                ouModel.ZjOperTime = currTime.AddSeconds(60);
                ouModel.IsVoice = true;
                QuerySystem queryInfo = GetQuerySystem(info);
                ReturnValue success = OuPatientBusiness.VoiceQueueSystem(ouModel, queryInfo);
                if (success.ErrorCode == INT_0)
                {
                    // Reads back the saved queue record by registration id to get its generated
                    // ID; if none is found the miss is logged and the method returns before the
                    // lists are changed.
                    List<QuerySystem> sList = DBClientService.GetList<QuerySystem>("MzRegId = @0",info.MzRegID); 
                    if (sList.Count == INT_0)
                    {
                        GetLogFieldChanged("叫号系统", "发送失败", "no mzregid");
                        return;
                    }
                    int one=sList.FirstOrDefault().ID;
                    EventAggregatorInstance.Publish(string.Format("{0}!{1}", one.ToString(), SelectCom.ID.ToString()), "P2P刷新患者叫号端");
                    FrmMessageRemind.Show("已发送叫号！");
                   
                }
                else
                {
                    FrmMessageRemind.Show("叫号失败！");
                }
                // This runs whether or not the business call reported success: the patient moves
                // from the waiting lists to the called list and the queue view is reloaded.
                OuHosInfoExObservableCollection.Remove(info);
                _OuHosInfoExList.Remove(info);
                OuHosInfoExQueryList.Add(info);
                QuerySystemObservableCollection = OuPatientBusiness.GetLstQueueSystemx(SelectCom.ID, UserProfiles.UserID).ToObservableCollection();
                EventAggregatorInstance.Publish(true, "P2P通知刷新--叫号");
            }
            catch (Exception ex)
            {
                // A file-in-use message, typically from the speech script file, is replaced by a
                // "slow down" hint; any other error text is shown as it is.
                if (ex.Message.Contains("因此该进程无法访问此文件"))
                {
                    FrmMessageRemind.Show("系统反应不了，请慢点");
                }
                else
                {
                    FrmMessageRemind.Show(ex.Message);
                }
            }
            finally
            {
                // A new command instance replaces VoiceClickCommand after each attempt, even when
                // the call failed.
                VoiceClickCommand = new ViewModelCommand(obj =>
                {
                    VoiceClickExecute(obj);
                });
            }

            #endregion

        }

        #region 辅助功能
       
        /// <summary>
        /// 转换默认时间格式
        /// </summary>
        private int ConvertDateTimeToUnix(DateTime time)
        {
            // TimeZone.ToLocalTime treats the unspecified epoch as UTC, so start is the epoch in
            // local time and subtracting it from a local time gives Unix seconds. Example: at
            // UTC+8, 1970-01-01 08:00:10 local gives 10; fractions are truncated by the int cast.
            var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(time - start).TotalSeconds;
        }
        #endregion

        public ObservableCollection<uspQueueSystem> QueueSystemScoureObservableCollection
        {
            get
            {
                return _queueSystemScoureObservableCollection;
            }
            set
            {
                SetProperty(ref _queueSystemScoureObservableCollection, value);
            }
        }
        private ObservableCollection<uspQueueSystem> _queueSystemScoureObservableCollection = new ObservableCollection<uspQueueSystem>();

        #region 修改

        /// <summary>
        /// /取消叫号
        /// </summary>
        public int VoiceMzregID
        {
            get { return _voiceMzregID; }
            set { SetProperty(ref _voiceMzregID, value); }
        }

        #endregion

        #endregion

        /// <summary>
        /// Writes an operation log row for the current user with server time; CallVoiceExecute uses
        /// it when the saved queue record cannot be found.
        /// </summary>
        public void GetLogFieldChanged(string pageName,string button,string idOrElse)
        {
            LogFieldChanged2 logfieldchanged = new LogFieldChanged2();
            logfieldchanged.OperId = UserProfiles.UserID;
            logfieldchanged.OperName = UserProfiles.UserName;
            logfieldchanged.TableDesc = pageName;
            logfieldchanged.OperContent = button;
            logfieldchanged.OldValue = idOrElse;
            logfieldchanged.OperDate = DBClientService.GetServerTime();
            DBClientService.Add(logfieldchanged);
        }
        /// <summary>
        /// 前端播报，已经叫号的患者
        /// </summary>
        private void DtlVoicePatient(int mzregID)
        {
            
            // A negative id or a null source list only republishes the refresh notice and stops.
            if (mzregID < INT_0 || QueueSystemScoureObservableCollection == null)
            {

                QueueSystemScoureObservableCollection = new ObservableCollection<uspQueueSystem>(QueueSystemScoureObservableCollection);
                    EventAggregatorInstance.Publish(true, "P2P通知刷新--叫号");
                return;
            }

            foreach (var queueSystem in QueueSystemScoureObservableCollection)
            {
                // If the patient is missing from a room group, the whole loop ends and later
                // groups are not checked.
                var voice = queueSystem.LstOuHosInfo.Find(t => t.MzRegID == mzregID);
                if (voice == null)
                {
                    return;
                }
                // Other patients in the same diagnosis room who are still flagged as called lose
                // that flag, so at most this patient stays flagged within the room.
                var tempList = queueSystem.LstOuHosInfo.FindAll(t => t.DiagRoomName == voice.DiagRoomName && t.IsVoice && t.MzRegID != mzregID);
                if (tempList == null || tempList.Count <= INT_0)
                {
                    continue;
                }

                List<OuHosInfo> ouHosInfoList = new List<OuHosInfo>();
                foreach (var item in tempList)
                {
                    item.IsVoice = false;

                    // The change is applied to freshly loaded database rows and saved in one
                    // batch; rows that no longer exist are skipped.
                    var hosInfo = DBClientService.GetModelByID<OuHosInfo>(item.MzRegID);
                    if (hosInfo == null)
                    {
                        continue;
                    }
                    hosInfo.IsVoice = false;
                    ouHosInfoList.Add(hosInfo);
                }
                //批量更新
                DBClientService.Update(ouHosInfoList, false);

                voice.IsVoice = true;

                // A room ID of 0 means no room is assigned, so the text names the doctor;
                // otherwise it names the room.
                if (queueSystem.DiagRoomInfo.ID == INT_0)
                {
                    queueSystem.ContentRoomInfo = string.Format("请{0}到{1}医生处就诊", voice.PatientName,
                        voice.DoctorName);
                }
                else
                {
                    queueSystem.ContentRoomInfo = string.Format("请{0}到{1}就诊", voice.PatientName,
                    queueSystem.DiagRoomInfo.Name);
                }
            }
        }
    }
    #endregion
}
