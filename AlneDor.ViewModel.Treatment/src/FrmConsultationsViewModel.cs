/*
 * Holds one visit's consultation notes: five treatment-record slots, selected by DocLevType 1 to
 * 5, plus an embedded medical record, all bound to a tabbed view. The patient arrives through
 * event-aggregator messages. Setting CurrentPatient runs the key-lock checks, and the callback
 * then loads the visit's data on a background task. The logged-in user's role, the visit doctor
 * and the participant list decide the selected tab, the editor index and whether the panel is
 * closed. Edits stamp the changed slot with the user, and saving writes or deletes each slot,
 * saves the medical record and reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using System.Threading.Tasks;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Model.Parameter;
using System.ComponentModel;
using AlneDor.AnyHelper;

namespace AlneDor.ViewModel.Treatment
{
    public class FrmConsultationsViewModel : ViewModelBase
    {

        /// <summary>
        /// Started each time the control loads; it is created with cancellation support and without
        /// progress reporting.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

        private bool _isOpened = false;
        private uspHisOuPatientQry _currentPatient;
        private AdEmr _currentAdEmr = new AdEmr();
        private List<OuTreatmentRecord> _treatmentRecordList = new List<OuTreatmentRecord>();
        private OuTreatmentRecord _treatmentRecord = new OuTreatmentRecord();
        private OuTreatmentRecord _dietitianRecord = new OuTreatmentRecord();
        private OuTreatmentRecord _sportRecord = new OuTreatmentRecord();
        private OuTreatmentRecord _tCMRecord = new OuTreatmentRecord();
        private OuTreatmentRecord _psyRecord = new OuTreatmentRecord();
        private object _layoutDisplayContent = null;
        private int _tabItemIndex = 0;
        private int _index = 0;
        /// <summary>
        /// Public backing fields of the bindable properties below; writing them directly skips
        /// SetProperty, so no change notification is raised.
        /// </summary>
        public bool _isMzregDoctor = false;
        public bool _isParticipants = false;
        public bool _isClose = false;
        public bool _isOtherDoc = false;
        public string _otherDocDiagnosis = string.Empty;
        public string _otherDocAdvise = string.Empty;

        private PMTreatmentPlan TreatmentPlanInfo = new PMTreatmentPlan();

        /// <summary>
        /// These double as tab indices and as the DocLevType codes of the slots: 1 DietitianRecord,
        /// 2 SportRecord, 3 TCMRecord, 4 PsyRecord, 5 TreatmentRecord. 0 is the default tab, and 6
        /// is assigned only to Index.
        /// </summary>
        public readonly int INT_0 = 0;
        public readonly int INT_ONE = 1;
        public readonly int INT_TWO = 2;
        public readonly int INT_THREE = 3;
        public readonly int INT_FOUR = 4;
        public readonly int INT_FIVE = 5;
        public readonly int INT_SIX = 6;

        public FrmConsultationsViewModel()
        {
            // Subscriptions are set up before the commands exist, so the patient request published
            // inside SubscribeInit goes out while the command properties are still unset.
            SubscribeInit();
            UserControlLoadedCommand = new ViewModelCommand((parameter) => UserControlLoadedExecute(parameter));
            Init();
            InitCommand();
        }

        /// <summary>
        /// Roles are checked in a fixed order and the first match wins, so a user flagged as both
        /// dietitian and sport doctor gets tab 1. Index starts equal to the tab and may later be
        /// raised by GetOuHosInfoDoctor.
        /// </summary>
        private void Init()
        {
            if (UserProfiles.IsDietitianDoc)
            {
                TabItemIndex = INT_ONE;
            }
            else if (UserProfiles.IsSportDoctor)
            {
                TabItemIndex = INT_TWO;
            }
            else if (UserProfiles.IsTCMDoctor)
            {
                TabItemIndex = INT_THREE;
            }
            else if (UserProfiles.IsPsyDocDoctor)
            {
                TabItemIndex = INT_FOUR;
            }
            else
            {
                TabItemIndex = INT_0;
            }
            Index = TabItemIndex;
        }

        private void InitCommand()
        {
            ButtonSaveModifyCommand = new ViewModelCommand((parameter) => ButtonSaveModifyExecute(parameter));
            TextChangedCommand = new ViewModelCommand((parameter) => TextChangedExecute(parameter));
        }

        private void SubscribeInit()
        {
            // A deletion message clears the patient only when its PatId matches; deletes of other
            // patients are ignored. Setting null skips the lock block in the setter, so no lock is
            // released here.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除客人", (PatId) =>
            {
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.PatId == PatId)
                    {
                        CurrentPatient = null;
                    }
                }
            });

            // The callback ignores null and a visit whose ID matches the current one, so
            // re-sending the same visit does not reload. A different visit of the same patient
            // does reload.
            Action<uspHisOuPatientQry> FrmPatientHistoryCallback = (usp) =>
            {
                if (usp == null || ((CurrentPatient != null) && (CurrentPatient.ID == usp.ID)))
                {
                    return;
                }
                else
                {
                    CurrentPatient = usp;
                    GetCurrentAdEmr();
                }
            };
            // Asks the publisher of the selected patient to hand it over through the callback, so
            // a screen opened after a selection still gets a patient.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", FrmPatientHistoryCallback);

            // The same callback handles later patient changes from the charge screen.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前客人", FrmPatientHistoryCallback);
        }

        /// <summary>
        /// Does nothing without a patient or with PatId 0. The lock key is the PatId as a string,
        /// and the owner is the user ID as a string.
        /// </summary>
        public void LockPatient(bool loc)
        {
            if (CurrentPatient == null || CurrentPatient.PatId == INT_0)
            {
                return;
            }
            if (!loc)
            {
                Service.KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
            }
            else
            {
                Service.KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }
        #region 公共方法
        //获取嵌入的电子病历
        private void GetCurrentAdEmr()
        {
            if (CurrentPatient == null)
            {
                return;
            }
            #region 获取嵌入的电子病历

            //异步获取界面数据，避免界面加载时卡顿
            DispatcherHelper.Initialize();
            // Captured so the task queries one fixed visit even if CurrentPatient changes while it
            // runs.
            var patient = CurrentPatient;
            // The task is not awaited; any exception is caught inside it and shown, so a failed
            // load leaves the previous data in place.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Its result becomes CurrentAdEmr, the embedded medical record for this visit.
                    var objList = Service.OuClinicDiagnosis.LoadAllDocPatient(patient.ID, patient.PatId, false);
                    // Only records of this visit at the logged-in user's location are loaded.
                    var lstTreatment = Service.DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0 && LocationId=@1", patient.ID, UserProfiles.LocationID);
                    // Stale-result guard: if another patient was selected while the queries ran,
                    // these results are dropped so they cannot overwrite the newer patient's
                    // slots.
                    if (!ReferenceEquals(patient, CurrentPatient))
                    {
                        return;
                    }
                    // GetSource must run before GetUserRole. For example, if the dietitian record
                    // was written by user 7 and user 9 is logged in as dietitian, GetSource shows
                    // user 7's record, then GetUserRole replaces it with an empty record for user
                    // 9 to write separately.
                    GetSource(lstTreatment);
                    CurrentAdEmr = objList;
                    // Set before GetUserRole because that method reads TreatmentRecordList.
                    TreatmentRecordList = lstTreatment;
                    GetUserRole();
                }
                catch (Exception ex)
                {
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }
            });

            #endregion
        }

        /// <summary>
        /// Fills each role slot with the first record of its type, whoever wrote it, so other
        /// specialists' entries can be read. A missing type gets an empty record so the bindings
        /// never see null. An empty list gives every slot an empty record.
        /// </summary>
        private void GetSource(List<OuTreatmentRecord> lstTreatment)
        {
            if (lstTreatment == null)
            {
                lstTreatment = new List<OuTreatmentRecord>();
            }

            // When a type has several records, one per author, the first in the order the query
            // returned is shown.
            DietitianRecord = lstTreatment.Where(t => t.DocLevType == INT_ONE).FirstOrDefault();
            if (DietitianRecord == null) DietitianRecord = new OuTreatmentRecord();
            SportRecord = lstTreatment.Where(t => t.DocLevType == INT_TWO).FirstOrDefault();
            if (SportRecord == null) SportRecord = new OuTreatmentRecord();
            TCMRecord = lstTreatment.Where(t => t.DocLevType == INT_THREE).FirstOrDefault();
            if (TCMRecord == null) TCMRecord = new OuTreatmentRecord();
            PsyRecord = lstTreatment.Where(t => t.DocLevType == INT_FOUR).FirstOrDefault();
            if (PsyRecord == null) PsyRecord = new OuTreatmentRecord();
            TreatmentRecord = lstTreatment.Where(t => t.DocLevType == INT_FIVE).FirstOrDefault();
            if (TreatmentRecord == null)
            {
                TreatmentRecord = new OuTreatmentRecord();
            }
        }

        //判断登录人是否属于营养师、康复师、针灸师、心理师
        private void GetUserRole()
        {
            // Also runs on load, before the reload, using whatever list is already held; it runs
            // again after the reload finishes.
            if (CurrentPatient == null || TreatmentRecordList == null)
            {
                return;
            }
            // Same role order as Init. Only the slot of the user's own role is switched to the
            // user's own record; the other slots keep what GetSource put there.
            if (UserProfiles.IsDietitianDoc)
            {
                TabItemIndex = INT_ONE;
                if (TreatmentRecordList.Count > INT_0)
                {
                    DietitianRecord = TreatmentRecordList.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == INT_ONE);
                    if (DietitianRecord == null)
                    {
                        DietitianRecord = new OuTreatmentRecord();
                    }
                }
                else
                {
                    DietitianRecord = new OuTreatmentRecord();
                }

            }
            else if (UserProfiles.IsSportDoctor)
            {
                TabItemIndex = INT_TWO;
                if (TreatmentRecordList.Count > INT_0)
                {
                    SportRecord = TreatmentRecordList.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == INT_TWO);
                    if (SportRecord == null)
                    {
                        SportRecord = new OuTreatmentRecord();
                    }
                }
                else
                {
                    SportRecord = new OuTreatmentRecord();
                }
            }
            else if (UserProfiles.IsTCMDoctor)
            {
                TabItemIndex = INT_THREE;
                // Find on an empty list returns null, so this reaches the same empty record as the
                // Count check in the other branches.
                TCMRecord = TreatmentRecordList.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == INT_THREE);
                if (TCMRecord == null)
                {
                    TCMRecord = new OuTreatmentRecord();
                }
            }
            else if (UserProfiles.IsPsyDocDoctor)
            {
                TabItemIndex = INT_FOUR;
                if (TreatmentRecordList.Count > INT_0)
                {
                    PsyRecord = TreatmentRecordList.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == INT_FOUR);
                    if (PsyRecord == null)
                    {
                        PsyRecord = new OuTreatmentRecord();
                    }
                }
                else
                {
                    PsyRecord = new OuTreatmentRecord();
                }
            }
            else
            {
                TabItemIndex = INT_0;
            }

            Index = TabItemIndex;

            // Runs on the same thread as its caller and queries the database, and it can change
            // Index, TabItemIndex and TreatmentRecord.
            GetOuHosInfoDoctor();

            // The panel closes only for a user who is not the visit doctor, not a participant and
            // has no specialist role. For example, a plain doctor named in Participants gets Index
            // 5, so IsClose is false; the same doctor, not named and not the visit doctor, keeps
            // Index 0, so IsClose is true.
            if (!IsMzregDoctor && !IsParticipants && Index == INT_0)
            {
                IsClose = true;
            }
            else
            {
                IsClose = false;
            }
        }

        //获取门诊挂号表中接诊医生及参与医生（逗号分割）
        public void GetOuHosInfoDoctor()
        {
            // This method does not check CurrentPatient itself; its callers check it first.
            OuHosInfo mzreg = Service.DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
            if (mzreg == null)
            {
                return;
            }
            // A DoctorId of 0 is treated as unassigned, so the logged-in user counts as the visit
            // doctor. Only the loaded copy is changed; it is never saved here.
            if (mzreg.DoctorId == 0)
            {
                mzreg.DoctorId = UserProfiles.UserID;
            }
            // A negative DoctorId skips this block, leaving IsMzregDoctor as it was.
            if (mzreg.DoctorId > INT_0)
            {
                if (mzreg.DoctorId == UserProfiles.UserID)
                {
                    //接诊医生默认为当前登录医生
                    IsMzregDoctor = true;
                }
                else
                {
                    IsMzregDoctor = false;
                }
            }

            // Without a participant list, Index keeps its role-based value.
            if (mzreg.Participants == null)
            {
                return;
            }
            //在参与医生中
            if (mzreg.Participants.Split(',').Any(p => p.Trim() == UserProfiles.UserName) && Index == INT_0)
            {
                Index = INT_FIVE;
                IsOtherDoc = false;
                BsUser bsUser = Service.DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
                // If the user row is missing, the participant stays at Index 5 with IsOtherDoc
                // false.
                if (bsUser == null)
                {
                    return;
                }

                // Users with IsRecipe get editor index 6 and tab 5, and the general slot is
                // switched to their own DocLevType 5 record, or to an empty one.
                if (bsUser.IsRecipe)
                {
                    IsOtherDoc = true;
                    Index = INT_SIX;
                    TabItemIndex = INT_FIVE;
                    if (TreatmentRecordList.Count > INT_0)
                    {
                        TreatmentRecord = TreatmentRecordList.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == INT_FIVE);
                        if (TreatmentRecord == null)
                        {
                            TreatmentRecord = new OuTreatmentRecord();
                        }
                    }
                    else
                    {
                        TreatmentRecord = new OuTreatmentRecord();
                    }
                }
            }
        }
        #endregion

        #region 加载请求
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// UserControlLoaded
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Loading without a patient only shows a reminder; no data is fetched.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择客人！");
                return;
            }
            GetUserRole();
            bw.RunWorkerAsync();
            GetCurrentAdEmr();
        }

        public ICommand UserControlUnLoadedCommand { get; private set; }
        #endregion

        #region 添加请求

        #region ButtonSaveModifyCommand
        public ICommand ButtonSaveModifyCommand { get; private set; }
        /// <summary>
        /// 保存修改
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveModifyExecute(object parameter)
        {
            try
            {
                #region 检查
                // Returns without a message when access is denied, or when no patient or medical
                // record is held.
                if (!IsCanAccessThisModule("门诊就诊", "会诊建议", "编辑") || CurrentPatient == null || CurrentAdEmr == null)
                {
                    return;
                }
                #endregion
                //门诊诊疗记录
                List<OuTreatmentRecord> treatmentRecordList = AddTreatmentRecordList();
                if (treatmentRecordList.Count > INT_0)
                {
                    // A slot is written if its diagnosis or treatment has text, and deleted if
                    // both are blank and it is already stored (ID > 0). A new blank slot (ID 0) is
                    // neither written nor deleted; a cleared slot with ID 12 is deleted.
                    var updateList = treatmentRecordList.FindAll(t => !string.IsNullOrWhiteSpace(t.Diagnosis) || !string.IsNullOrWhiteSpace(t.Treatment));
                    var deleteList = treatmentRecordList.FindAll(t => string.IsNullOrWhiteSpace(t.Diagnosis) && string.IsNullOrWhiteSpace(t.Treatment) && t.ID > INT_0);

                    if (updateList.Count > INT_0)
                    {
                        updateList.ForEach(t =>
                        {
                            // Every written record is tied to the current visit and patient,
                            // including a new record that never had these set.
                            t.IsModify = true;
                            t.MzRegId = CurrentPatient.ID;
                            t.PatID = CurrentPatient.PatId;
                        });
                        Service.DBClientService.Save(updateList, false);
                    }
                    if (deleteList.Count > INT_0)
                    {
                        Service.DBClientService.Delete<OuTreatmentRecord>(deleteList, false);
                    }
                }
                // An ID above zero means the medical record is already stored, so it is updated;
                // otherwise it is inserted with the patient and visit IDs.
                if (CurrentAdEmr.ID > INT_0)
                {
                    Service.DBClientService.Update(CurrentAdEmr);
                }
                else
                {
                    CurrentAdEmr.PatID = CurrentPatient.PatId;
                    CurrentAdEmr.MzRegId = CurrentPatient.ID;
                    Service.DBClientService.Add<AdEmr>(CurrentAdEmr);
                }
                // Reloads so that inserted rows come back with their IDs and the slots are derived
                // again. The reload runs in the background, so the success message can appear
                // before it finishes.
                GetCurrentAdEmr();
                FrmMessageRemind.Show("保存成功！");
            }
            catch (Exception ex)
            {

                // Calls that completed before the exception are not undone by this method, so a
                // failure can leave the records saved and the medical record unsaved.
                FrmMessageRemind.Show("保存失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 添加门诊诊疗记录列表
        /// </summary>
        /// <returns></returns>
        private List<OuTreatmentRecord> AddTreatmentRecordList()
        {
            // Slots are collected in the order dietitian, sport, acupuncture, psychology,
            // treatment, and null slots are skipped. Every non-null slot is returned, including
            // records by other users that GetSource placed there, so those are saved again along
            // with the user's own.
            List<OuTreatmentRecord> treatmentRecords = new List<OuTreatmentRecord>();
            if (DietitianRecord != null)
            {
                treatmentRecords.Add(DietitianRecord);
            }
            if (SportRecord != null)
            {
                treatmentRecords.Add(SportRecord);
            }
            if (TCMRecord != null)
            {
                treatmentRecords.Add(TCMRecord);
            }
            if (PsyRecord != null)
            {
                treatmentRecords.Add(PsyRecord);
            }
            if (TreatmentRecord != null)
            {
                treatmentRecords.Add(TreatmentRecord);
            }
            return treatmentRecords;
        }
        #endregion

        #region 赋值操作
        public ICommand TextChangedCommand { get; private set; }
        /// <summary>
        /// The parameter is the slot code "1" to "5" sent by the view; any other value or type is
        /// ignored.
        /// </summary>
        private void TextChangedExecute(object parameter)
        {
            if (parameter == null || !(parameter is string))
            {
                return;
            }
            switch ((parameter as string))
            {
                // Stamps the edited slot with the current user, time, location and type. This
                // turns a new empty record into a typed record of this user before saving; a slot
                // holding another user's record is reassigned to the current user.
                case "1":
                    DietitianRecord.OperId = UserProfiles.UserID;
                    DietitianRecord.OperTime = DateTime.Now;
                    DietitianRecord.LocationId = UserProfiles.LocationID;
                    DietitianRecord.DocLevType = INT_ONE;
                    break;
                case "2":
                    SportRecord.OperId = UserProfiles.UserID;
                    SportRecord.OperTime = DateTime.Now;
                    SportRecord.LocationId = UserProfiles.LocationID;
                    SportRecord.DocLevType = INT_TWO;
                    break;
                case "3":
                    TCMRecord.OperId = UserProfiles.UserID;
                    TCMRecord.OperTime = DateTime.Now;
                    TCMRecord.LocationId = UserProfiles.LocationID;
                    TCMRecord.DocLevType = INT_THREE;
                    break;
                case "4":
                    PsyRecord.OperId = UserProfiles.UserID;
                    PsyRecord.OperTime = DateTime.Now;
                    PsyRecord.LocationId = UserProfiles.LocationID;
                    PsyRecord.DocLevType = INT_FOUR;
                    break;
                case "5":
                    TreatmentRecord.OperId = UserProfiles.UserID;
                    TreatmentRecord.OperTime = DateTime.Now;
                    TreatmentRecord.LocationId = UserProfiles.LocationID;
                    TreatmentRecord.DocLevType = INT_FIVE;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion
        #region 实体属性

        /// <summary>
        /// Opening takes or checks the patient lock and decides IsInModify; closing releases the
        /// lock only while in edit mode. The new value is stored only after this lock handling.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                if (value == false)
                {
                    if (CurrentPatient != null && CurrentPatient.PatId != INT_0 && this.IsInModify == true)
                    {
                        LockPatient(false);
                    }
                }
                else
                {
                    if (CurrentPatient != null && CurrentPatient.PatId != INT_0)
                    {
                        if (Service.KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                        {
                            // The lock belongs to another user, so the view opens read-only
                            // whatever answer is given to the dialog.
                            if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                            {
                                bool? result = FrmMessageBox.ShowDialog("有其他用户在操作此客人的收费信息，是否继续？", "系统提示");
                                if (result == false)
                                {
                                    base.IsInModify = false;
                                }
                                else
                                {
                                    base.IsInModify = false;
                                }
                            }
                            else
                            {
                                // The lock is already this user's own, so editing is allowed
                                // without locking again.
                                base.IsInModify = true;
                            }
                        }
                        else
                        {
                            // No lock exists yet, so this user takes it and editing is allowed.
                            LockPatient(true);
                            base.IsInModify = true;
                        }
                    }
                }
                this.SetProperty(ref _isOpened, value);
            }
        }

        /// <summary>
        /// 当前人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                // A null patient or one with PatId 0 skips all lock handling and is simply stored.
                if (value != null && value.PatId != INT_0)
                {
                    if (Service.KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                    {
                        if (IsOpened)
                        {
                            if (Service.KeyLockSetting.GetLockDictValue(value.PatId.ToString()) != UserProfiles.UserID.ToString())
                            {
                                // LockPatient reads CurrentPatient, which is still the previous
                                // patient because the field is assigned only after this block, so
                                // this releases the old patient's lock.
                                if (this.IsInModify == true) LockPatient(false);
                                bool? result = FrmMessageBox.ShowDialog("有其他用户在操作此客人的收费信息，是否继续？", "系统提示");
                                if (result == false)
                                {
                                    base.IsInModify = false;
                                }
                                else
                                {
                                    base.IsInModify = false;
                                }
                            }
                            else
                            {
                                if (this.IsInModify == true) LockPatient(false);
                                base.IsInModify = true;
                            }
                        }
                        else
                        {
                            // With the view closed, an existing lock only makes the screen
                            // read-only; the lock is checked again when the view opens.
                            base.IsInModify = false;
                        }
                    }
                    else
                    {
                        if (IsOpened)
                        {
                            if (this.IsInModify == true) LockPatient(false);
                            // The view is open and no lock exists, so the previous patient's lock
                            // is released and the new patient is locked for this user.
                            Service.KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                            base.IsInModify = true;
                        }
                        else
                        {
                            // The view is closed, so editing is allowed without taking a lock;
                            // setting IsOpened to true takes it later.
                            base.IsInModify = true;
                        }
                    }
                }
                // The field is assigned only after the lock handling, which relies on
                // CurrentPatient still returning the old patient.
                _currentPatient = value;

                if (_currentPatient != null && _currentPatient.NurseId != INT_0 &&
                    (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                {
                    // Fills in a missing nurse name from the user table; a NurseId with no
                    // matching user leaves the name as it was.
                    BsUser bsUser = Service.DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (bsUser != null) _currentPatient.NurseName = bsUser.Name;
                }
            }
        }


        /// <summary>
        /// Replaced by each background load; saving returns early when this is null.
        /// </summary>
        public AdEmr CurrentAdEmr
        {
            get
            {
                return _currentAdEmr;
            }
            set
            {
                SetProperty(ref _currentAdEmr, value);
            }
        }

        /// <summary>
        /// 门诊诊疗记录集合
        /// </summary>
        public List<OuTreatmentRecord> TreatmentRecordList
        {
            get
            {
                return _treatmentRecordList;
            }
            set
            {
                SetProperty(ref _treatmentRecordList, value);
            }
        }

        /// <summary>
        /// 诊疗记录
        /// </summary>
        public OuTreatmentRecord TreatmentRecord
        {
            get
            {
                return _treatmentRecord;
            }
            set
            {
                SetProperty(ref _treatmentRecord, value);
            }
        }

        /// <summary>
        /// 营养师
        /// </summary>
        public OuTreatmentRecord DietitianRecord
        {
            get
            {
                return _dietitianRecord;
            }
            set
            {
                SetProperty(ref _dietitianRecord, value);
            }
        }

        /// <summary>
        /// 康复师
        /// </summary>
        public OuTreatmentRecord SportRecord
        {
            get
            {
                return _sportRecord;
            }
            set
            {
                SetProperty(ref _sportRecord, value);
            }
        }

        /// <summary>
        /// 针灸师
        /// </summary>
        public OuTreatmentRecord TCMRecord
        {
            get
            {
                return _tCMRecord;
            }
            set
            {
                SetProperty(ref _tCMRecord, value);
            }
        }

        /// <summary>
        /// 心理师
        /// </summary>
        public OuTreatmentRecord PsyRecord
        {
            get
            {
                return _psyRecord;
            }
            set
            {
                SetProperty(ref _psyRecord, value);
            }
        }

        public object LayoutDisplayContent
        {
            get
            {
                return _layoutDisplayContent;
            }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }

        /// <summary>
        /// The selected tab, chosen from the user's role or set to 5 for a participant with
        /// IsRecipe.
        /// </summary>
        public int TabItemIndex
        {
            get
            {
                return _tabItemIndex;
            }
            set
            {
                SetProperty(ref _tabItemIndex, value);
            }
        }

        /// <summary>
        /// The editor index used by the bindings: 0 to 4 follow the role, 5 marks a participant,
        /// and 6 marks a participant with IsRecipe.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                SetProperty(ref _index, value);
            }
        }

        /// <summary>
        /// 是否是接诊医生
        /// </summary>
        public bool IsMzregDoctor
        {
            get
            {
                return _isMzregDoctor;
            }
            set
            {
                SetProperty(ref _isMzregDoctor, value);
            }
        }

        /// <summary>
        /// 是否是参与者
        /// </summary>
        public bool IsParticipants
        {
            get
            {
                return _isParticipants;
            }
            set
            {
                SetProperty(ref _isParticipants, value);
            }

        }
        /// <summary>
        /// 是否不予显示(无权限)
        /// </summary>
        public bool IsClose
        {
            get
            {
                return _isClose;
            }
            set
            {
                SetProperty(ref _isClose, value);
            }
        }

        /// <summary>
        /// Set to true only by GetOuHosInfoDoctor for a participant whose user row has IsRecipe.
        /// </summary>
        public bool IsOtherDoc
        {
            get { return _isOtherDoc; }
            set { SetProperty(ref _isOtherDoc, value); }
        }

        public string OtherDocDiagnosis
        {
            get
            {
                return _otherDocDiagnosis;
            }
            set
            {
                SetProperty(ref _otherDocDiagnosis, value);
            }
        }
        public string OtherDocAdvise
        {
            get
            {
                return _otherDocAdvise;
            }
            set
            {
                SetProperty(ref _otherDocAdvise, value);
            }
        }
        #endregion
    }
}
