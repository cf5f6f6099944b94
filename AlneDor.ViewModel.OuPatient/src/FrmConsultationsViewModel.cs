/*
 * Drives an outpatient consultation panel in which up to five kinds of doctor write an opinion for
 * the current visit. A patient arrives through event aggregator messages. The CurrentPatient
 * setter checks or takes a lock keyed by PatId, and GetCurrentAdEmr then loads the visit's record
 * and opinion rows on a background task and hands them to the UI thread. There GetUserRole picks
 * the tab, the editable slot and whether the panel must close. Text edits stamp a slot with the
 * operator, time, location and type. ButtonSaveModifyExecute saves filled slots, deletes stored
 * slots that were emptied, writes the record and reloads. The save and text commands exist only
 * after the BackgroundWorker started on load has completed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Toolkit;


namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Properties store their values through SetProperty from ViewModelBase; CurrentPatient writes
    /// its field directly because its setter also does the locking.
    /// </summary>
    public class FrmConsultationsViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned only in the CurrentPatient setter, after lock handling; GetCurrentAdEmr
        /// compares a snapshot of it by reference to spot a patient switch during loading.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        #region 私有变量声明
        /// <summary>
        /// Started on each load that does not close the panel; only its completion handler does
        /// visible work, creating the save and text-change commands.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// 窗体是否打开
        /// </summary>
        private bool _isOpened = false;

        /// <summary>
        /// Starts as an empty record so bindings have a target before the first load; each load
        /// replaces it, and saving adds it when its ID is 0 or less and updates it otherwise.
        /// </summary>
        private AdEmr _currentAdEmr = new AdEmr();
        /// <summary>
        /// Holds every opinion row of the visit at the user's location; GetUserRole searches it for
        /// the rows the current user wrote.
        /// </summary>
        private List<OuTreatmentRecord> _lstTreatmentRecord = new List<OuTreatmentRecord>();

        /// <summary>
        /// 医生意见
        /// </summary>
        private OuTreatmentRecord _treatmentRecord = new OuTreatmentRecord();
        /// <summary>
        /// 营养科医生意见
        /// </summary>
        private OuTreatmentRecord _dietitianRecord = new OuTreatmentRecord();
        /// <summary>
        /// 公卫医生
        /// </summary>
        private OuTreatmentRecord _sportRecord = new OuTreatmentRecord();

        /// <summary>
        /// 中医医生
        /// </summary>
        private OuTreatmentRecord _tCMRecord = new OuTreatmentRecord();

        /// <summary>
        /// 心理医生
        /// </summary>
        private OuTreatmentRecord _psyRecord = new OuTreatmentRecord();

        /// <summary>
        /// ACD显示内容样式
        /// </summary>
        private object _layoutDisplayContent = null;

        
        /// <summary>
        /// 当前的TabItem
        /// </summary>
        private int _tabItemIndex = 0;

        /// <summary>
        /// 当前的Index
        /// </summary>
        private int _index = 0;
        #endregion

        /// <summary>
        /// 是否主治医生
        /// </summary>
        public bool _isMzregDoctor = false;

        /// <summary>
        /// 是否参与会诊医生
        /// </summary>
        public bool _isParticipants = false;

        /// <summary>
        /// 是否需要关闭
        /// </summary>
        public bool _isClose = false;

        /// <summary>
        /// 是否其它医生
        /// </summary>
        public bool _isOtherDoc = false;
        /// <summary>
        ///AD
        /// </summary>
        public string _otherDocDiagnosis = "";
        /// <summary>
        /// AD
        /// </summary>
        public string _otherDocAdvise = "";
        /// <summary>
        /// 治疗方案
        /// </summary>
        AlneDor.Model.Parameter.PMTreatmentPlan TreatmentPlanInfo = new AlneDor.Model.Parameter.PMTreatmentPlan();

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmConsultationsViewModel()
        { 
            // Created in the constructor so it works at once, unlike the save and text commands,
            // which wait for the worker.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));

            // The worker's completion, not its work, matters here: RunWorkerCompleted calls
            // InitCommand.
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            // Picks a starting tab from the user's role before any patient is known; GetUserRole
            // repeats the same mapping once data has loaded.
            Init();

            // Registers the patient messages last, so a handler that fires at once finds the
            // commands and tab already set up.
            SubscribeInit();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {

        }

        /// <summary>
        /// Until this runs, ButtonSaveModifyCommand and TextChangedCommand stay null, so saving and
        /// edit stamping do nothing for bindings made before.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //界面元素初始化
            InitCommand();
        }



        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void Init()
        {
            //判断当前科室医生角色  初始化TabItemIndex
            if (UserProfiles.IsDietitianDoc)
                TabItemIndex = 1;
            else if (UserProfiles.IsSportDoctor)
                TabItemIndex = 2;
            else if (UserProfiles.IsTCMDoctor)
                TabItemIndex = 3;
            else if (UserProfiles.IsPsyDocDoctor)
                TabItemIndex = 4;
            else
            {
                // Users with none of the four specialist roles start on tab 0; GetUserRole may
                // later raise Index to 5 or 6 for them.
                TabItemIndex = 0;
            }
            // Index starts equal to the tab but can move past it: a participant gets Index 5, or
            // Index 6 with TabItemIndex 5 if the user may prescribe.
            Index = TabItemIndex;
        }
 
        /// <summary>
        /// 界面元素实例化
        /// </summary>
        private void InitCommand()
        {
            // Both commands are built only here, so they are replaced on every load that starts
            // the worker.
            ButtonSaveModifyCommand = new ViewModelCommand(parameter => ButtonSaveModifyExecute(parameter));
            TextChangedCommand = new ViewModelCommand(parameter => TextChangedExecute(parameter)); 
        }

        /// <summary>
        /// 订阅消息相关初始化
        /// </summary>
        private void SubscribeInit()
        {
            #region 删除病人时
            // Only a deletion of the shown patient clears the panel; setting null skips all lock
            // handling in the setter and leaves the slots as loaded.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人",
                    PatId =>
                    {
                        // A message arriving before any patient is set is ignored.
                        if (CurrentPatient != null)
                        {
                            if (CurrentPatient.PatId == PatId)
                            {
                                CurrentPatient = null;
                            }
                        }
                    });
            #endregion

            #region 由其它模块 驱动 来改变病人时
            // Shared handler for the two Publish registrations and the charge subscription below;
            // the TreatmentIndex path calls it only while no patient is set.
            Action<uspHisOuPatientQry> PublishCurrentPatient =
                delegate(uspHisOuPatientQry usp)
                {
                    // Comparing visit IDs, not PatId, means the same visit sent again causes no
                    // reload, while another visit of the same patient does.
                    if (usp == null || (CurrentPatient != null && CurrentPatient.ID == usp.ID))
                        return;

                    // The setter runs its lock checks before the new value is stored, and the data
                    // load follows.
                    CurrentPatient = usp;
                    // Returns at once; the slots and role change later, when the background load
                    // reaches the UI thread.
                    GetCurrentAdEmr();
                };

            //将事件发布出去 为了 变更当前病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", PublishCurrentPatient);
            // 门诊工作首页没有选中病人时，取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) PublishCurrentPatient(usp); });

            //订阅来自 收费的消息 （此订阅 是为了 EmrDataForm2 的 uc）
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-当前病人",
                PublishCurrentPatient);
            #endregion

        }
        #endregion
        #region 控件命令
        /// <summary>
        /// 窗体载入时的命令
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 保存、修改按钮方法
        /// </summary>
        public ICommand ButtonSaveModifyCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 窗体关闭时触发事件
        /// </summary>
        public ICommand UserControlUnLoadedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// 文本变化时触发(会诊建议)
        /// </summary>
        public ICommand TextChangedCommand
        {
            get;
            private set;
        }
        #endregion
        #region 控件方法

        /// <summary>
        /// 窗体载入时的命令
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            //以下是窗体已被打开，又点击会诊按钮的事件
            if (CurrentPatient == null && parameter is FrameworkElement)
            {
                // With no patient the panel removes itself from a Panel parent and asks for a
                // patient; a non-FrameworkElement parameter falls to the else branch, where
                // GetUserRole and the load both return early.
                FrameworkElement fe = parameter as FrameworkElement;
                // A parent that is not a Panel leaves the element where it is, with no message.
                if (fe.Parent is Panel)
                {
                    (fe.Parent as Panel).Children.Remove(fe);
                    FrmMessageRemind.Show("请先选择病人！");

                }
            }
            else
            {
                //注意--这里是为了保证先载入完了 会诊意见 再赋值!!!           
                GetUserRole();

                // IsClose here comes from GetUserRole run on the data already loaded, so it
                // reflects the last loaded visit; the reload below can set it again.
                if (IsClose && parameter is FrameworkElement)
                {
                    // Removing itself from the parent closes the panel for a user who is neither
                    // the treating doctor, a participant nor a specialist.
                    FrameworkElement fe = parameter as FrameworkElement;
                    (fe.Parent as Panel).Children.Remove(fe);
                }
                else
                {
                    // Starts the worker only to have its completion create the commands on the UI
                    // thread.
                    bw.RunWorkerAsync();
                    // Reloads the opinions; GetUserRole runs again when the data arrives.
                    GetCurrentAdEmr();
                }
            }
        }

        /// <summary>
        /// 保存&修改
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveModifyExecute(object parameter)
        {
            // Any exception from the permission check, the saves or the deletes ends in a failure
            // notice carrying the exception message, and the reload is skipped.
            try
            {
                //检查是否有编辑权限
                if (!IsCanAccessThisModule("门诊就诊", "会诊建议", "编辑"))
                {
                    // Without the edit right nothing is written and the slots keep their unsaved
                    // text.
                    AlneDor.Toolkit.MessageBox.Show("你没有编辑权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                // 换到别的医生的病人（打开时即关闭本界面的情形）不保存
                if (IsClose)
                {
                    // IsClose is true when GetUserRole found the user unrelated to the visit, so
                    // that user's edits are never written.
                    AlneDor.Toolkit.MessageBox.Show("只有主诊医生或会诊医生可以填写会诊建议！", "系统提示");
                    return;
                }
                // Without a patient or a loaded record the method does nothing and shows no
                // message.
                if (CurrentPatient != null && CurrentAdEmr != null)
                {
                    // Collects the five slots in the order dietitian, sport, TCM, psychology,
                    // treatment, skipping null ones.
                    List<OuTreatmentRecord> lstTre = GetLstTreatmentRecord();
                    if (lstTre.Count > 0)
                    {
                        // A slot counts as filled when either text has content, whether it is new
                        // (ID 0) or already stored.
                        List<OuTreatmentRecord> lstTreS = lstTre.FindAll(t => !string.IsNullOrWhiteSpace(t.Diagnosis) || !string.IsNullOrWhiteSpace(t.Treatment));
                        // Only stored slots (ID above 0) with both texts blank are deleted; blank
                        // new slots are dropped. Example: a dietitian row with ID 12 cleared of
                        // text is deleted, while an empty new TCM slot is ignored.
                        List<OuTreatmentRecord> lstTreD = lstTre.FindAll(t => string.IsNullOrWhiteSpace(t.Diagnosis) && string.IsNullOrWhiteSpace(t.Treatment) && t.ID > 0);
                        // With every slot blank nothing is saved, but the record below is still
                        // written.
                        if (lstTreS.Count > 0)
                        {
                            lstTreS.ForEach(t =>
                            {
                                // Each saved row is tied to the current visit (ID) and patient
                                // (PatId), overwriting whatever values a loaded row had.
                                t.IsModify = true;
                                t.MzRegId = CurrentPatient.ID;
                                t.PatID = CurrentPatient.PatId;
                            });
                            // All filled slots go in one Save call, so a failure there also skips
                            // the deletes and the record write.
                            DBClientService.Save(lstTreS);
                        }
                        if (lstTreD.Count > 0)
                        {
                            DBClientService.Delete<OuTreatmentRecord>(lstTreD);
                        }
                    }

                    // An ID above 0 means the record is already stored; otherwise it is first tied
                    // to this patient and visit, then added.
                    if (CurrentAdEmr.ID > 0)
                    {
                        DBClientService.Update(CurrentAdEmr);
                    }
                    else
                    {
                        CurrentAdEmr.PatID = CurrentPatient.PatId;
                        CurrentAdEmr.MzRegId = CurrentPatient.ID;
                        DBClientService.Add<AdEmr>(CurrentAdEmr);
                    }
                    // Reloads the records, so a slot whose row was just deleted starts anew and is
                    // added again when it is next filled.
                    GetCurrentAdEmr();

                    // Shown only after the reload has been started, not after it finishes.
                    FrmMessageRemind.Show("保存成功！");
                }
            }
            catch (Exception ee)
            {
                FrmMessageRemind.Show("保存失败:" + ee.Message);
            }
        }


        /// <summary>
        /// 获取医生会诊记录（营养医生，公卫医生，中医医生，心理医生，主诊医生）
        /// </summary>
        /// <returns></returns>
        private List<OuTreatmentRecord> GetLstTreatmentRecord()
        {
            // A fresh list each time, so FindAll on it never changes the slots themselves, only
            // the rows they point to.
            List<OuTreatmentRecord> lst = new List<OuTreatmentRecord>();
            if (DietitianRecord != null) lst.Add(DietitianRecord);
            if (SportRecord != null) lst.Add(SportRecord);
            if (TCMRecord != null) lst.Add(TCMRecord);
            if (PsyRecord != null) lst.Add(PsyRecord);
            // The treatment slot comes last; its row has DocLevType 5 once edited.
            if (TreatmentRecord != null) lst.Add(TreatmentRecord);

            return lst;

        }



        /// <summary>
        /// 文本变化诊断（会诊建议）
        /// </summary>
        /// <param name="parameter"></param>
        private void TextChangedExecute(object parameter)
        {
            // The parameter "1" to "5" names a slot and sets the same DocLevType; any other value,
            // or a non-string, changes nothing.
            if (parameter != null && parameter is string)
            {
                string param = parameter as string;
                switch (param)
                {
                    case "1":
                        {
                            // Every edit stamps the current user, time and location, so a slot
                            // carries its last editor as OperId; GetUserRole later finds a
                            // specialist's row by that OperId.
                            DietitianRecord.OperId = UserProfiles.UserID;
                            DietitianRecord.OperTime = DateTime.Now;
                            DietitianRecord.LocationId = UserProfiles.LocationID;
                            // The type number is what GetSource later selects by, e.g. a
                            // dietitian's text saved with type 1 returns in DietitianRecord.
                            DietitianRecord.DocLevType = 1;
                        }
                        break;
                    case "2":
                        {
                            SportRecord.OperId = UserProfiles.UserID;
                            SportRecord.OperTime = DateTime.Now;
                            SportRecord.LocationId = UserProfiles.LocationID;
                            SportRecord.DocLevType = 2;
                        }
                        break;
                    case "3":
                        {
                            TCMRecord.OperId = UserProfiles.UserID;
                            TCMRecord.OperTime = DateTime.Now;
                            TCMRecord.LocationId = UserProfiles.LocationID;
                            TCMRecord.DocLevType = 3;
                        }
                        break;
                    case "4":
                        {
                            PsyRecord.OperId = UserProfiles.UserID;
                            PsyRecord.OperTime = DateTime.Now;
                            PsyRecord.LocationId = UserProfiles.LocationID;
                            PsyRecord.DocLevType = 4;
                        }
                        break;
                    case "5":
                        {
                            //主诊医生上面取值取为主诊医生角色在先（正常项目中 不应存在该情况）
                            TreatmentRecord.OperId = UserProfiles.UserID;
                            TreatmentRecord.OperTime = DateTime.Now;
                            TreatmentRecord.LocationId = UserProfiles.LocationID;
                            // Type 5 rows are the ones GetUserRole hands to a prescribing
                            // participant.
                            TreatmentRecord.DocLevType = 5;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 锁定病人信息(true加锁；false 解锁)
        /// </summary>
        public void LockPatient(bool loc)
        {
            // Does nothing without a patient or with PatId 0; the lock key is PatId as text and
            // the owner is the user ID as text.
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                if (!loc)
                {
                    //解锁
                    KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                }
                //加锁
                else
                    KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }


        #region 数据加载方法
        /// <summary>
        /// 相应病人的病历信息
        /// </summary>
        private void GetCurrentAdEmr()
        {
            // Without a patient nothing is loaded, so the slots keep their previous contents.
            if (CurrentPatient == null) return;
            // Prepares the dispatcher helper before CheckBeginInvokeOnUI is used below.
            DispatcherHelper.Initialize();

            // A snapshot taken before the task starts, so the check after loading can tell whether
            // the patient changed meanwhile.
            var patient = CurrentPatient;
            // Both database reads run off the UI thread so the panel stays responsive.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Loads the visit's record by visit ID and PatId; it becomes CurrentAdEmr even
                    // when the opinion list is empty.
                    var ademrInfo = OuClinicDiagnosis.LoadAllDocPatient(patient.ID, patient.PatId);
                    // Rows are filtered by visit and by the user's location, so opinions written
                    // at another location are not loaded or shown.
                    List<OuTreatmentRecord> lstTreatment = DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0 && LocationId=@1", patient.ID, UserProfiles.LocationID);
                    // A stale load is dropped before it touches the slots, so a quick switch from
                    // patient A to B never shows A's opinions with B.
                    if (!ReferenceEquals(patient, CurrentPatient))
                        return;
                    // Runs on the background task and fills all five slots from the rows before
                    // the UI update below.
                    GetSource(lstTreatment);
                    // The list must be set before GetUserRole runs, since that method requires it
                    // and searches it for the user's own rows.
                    DispatcherHelper.CheckBeginInvokeOnUI(ademr =>
                    {
                        // The record comes from the value passed to the UI callback, which is the
                        // same ademrInfo.
                        CurrentAdEmr = ademrInfo;
                        LstTreatmentRecord = lstTreatment;
                        GetUserRole();
                    }, ademrInfo);
                }
                catch (Exception ex)
                {
                    // Errors from either read are shown here; the slots, record and list stay as
                    // they were.
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }

            });

        }
        /// <summary>
        /// 获取会诊建议数据源
        /// </summary>
        /// <param name="lstTreatment"></param>
        private void GetSource(List<OuTreatmentRecord> lstTreatment)
        {
            // A null list leaves all five slots unchanged.
            if (lstTreatment != null)
            {
                // The five slots are always reset, so a visit without opinions gets empty ones
                // rather than the previous patient's.
                {
                    // The first row of each type wins; with two dietitian rows the later one is
                    // never shown. A missing type becomes an empty new record.
                    DietitianRecord = lstTreatment.Where(t => t.DocLevType == 1).FirstOrDefault();
                    if (DietitianRecord == null)
                        DietitianRecord = new OuTreatmentRecord();
                    SportRecord = lstTreatment.Where(t => t.DocLevType == 2).FirstOrDefault();
                    if (SportRecord == null)
                        SportRecord = new OuTreatmentRecord();
                    TCMRecord = lstTreatment.Where(t => t.DocLevType == 3).FirstOrDefault();
                    if (TCMRecord == null)
                        TCMRecord = new OuTreatmentRecord();
                    PsyRecord = lstTreatment.Where(t => t.DocLevType == 4).FirstOrDefault();
                    if (PsyRecord == null)
                        PsyRecord = new OuTreatmentRecord();
                    TreatmentRecord = lstTreatment.Where(t => t.DocLevType == 5).FirstOrDefault();
                    if (TreatmentRecord == null)
                        TreatmentRecord = new OuTreatmentRecord();
                }
            }
        }
        /// <summary>
        /// 获取当前用户的权限 非管理员级别
        /// </summary>
        private void GetUserRole()
        {
            // Does nothing until a patient and its row list are both present.
            if (CurrentPatient != null && LstTreatmentRecord != null)
            {
                if (UserProfiles.IsDietitianDoc)
                {
                    TabItemIndex = 1;
                    if (LstTreatmentRecord.Count > 0)
                    {
                        // A specialist sees only a row they wrote themselves, replacing the row
                        // GetSource chose by type; another dietitian's opinion yields an empty
                        // slot instead.
                        DietitianRecord = LstTreatmentRecord.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == 1);
                        if (DietitianRecord == null)
                            DietitianRecord = new OuTreatmentRecord();
                    }
                    else
                        DietitianRecord = new OuTreatmentRecord();
                }
                else if (UserProfiles.IsSportDoctor)
                {
                    TabItemIndex = 2;
                    if (LstTreatmentRecord.Count > 0)
                    {
                        SportRecord = LstTreatmentRecord.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == 2);
                        if (SportRecord == null)
                            SportRecord = new OuTreatmentRecord();
                    }
                    else
                        SportRecord = new OuTreatmentRecord();
                }
                else if (UserProfiles.IsTCMDoctor)
                {
                    TabItemIndex = 3;
                    // No Count check here, but Find on an empty list returns null, so the slot
                    // ends empty as in the other branches.
                    TCMRecord = LstTreatmentRecord.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == 3);
                    if (TCMRecord == null)
                        TCMRecord = new OuTreatmentRecord();
                }
                else if (UserProfiles.IsPsyDocDoctor)
                {
                    TabItemIndex = 4;
                    if (LstTreatmentRecord.Count > 0)
                    {
                        PsyRecord = LstTreatmentRecord.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == 4);
                        if (PsyRecord == null)
                            PsyRecord = new OuTreatmentRecord();
                    }
                    else
                        PsyRecord = new OuTreatmentRecord();
                }
                else
                {
                    // A non-specialist keeps the slots GetSource filled and starts on tab 0.
                    TabItemIndex = 0;
                }

                // Reset from the tab each time, so an earlier participant value of 5 or 6 is
                // recomputed.
                Index = TabItemIndex;



                #region
                // Visit information is read by visit ID on the UI thread; it decides the treating
                // doctor, participants and closing.
                OuHosInfo hosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                // A missing visit row leaves IsClose false, so the panel stays open.
                IsClose = false;
                if (hosInfo != null)
                {
                    //判断是否主治医生
                    if (hosInfo.DoctorId > 0)
                    {
                        // A DoctorId of 0 or less leaves IsMzregDoctor as it was from a previous
                        // patient.
                        if (hosInfo.DoctorId == UserProfiles.UserID)
                            IsMzregDoctor = true;
                        else
                            IsMzregDoctor = false;
                    }
                    //参与会诊人员
                    if (hosInfo.Participants != null)
                    {
                        // Participants is a comma-separated list of user names, matched by whole name.
                        if (hosInfo.Participants.Split(',').Any(p => p.Trim() == UserProfiles.UserName))
                        {
                            //判断当前参与医生为何种角色（具体判断为何种科室），交由主诊医生自动判断，以及取值
                            if (Index == 0)
                            {
                                // Only a non-specialist (Index still 0) can become a participant;
                                // specialists keep their own tab.
                                Index = 5;
                                IsOtherDoc = false;      //此处暂时为了判断 是否显示 处方开方界面 只有其他医生才显示到其他医生界面 参与会诊医生显示到主治医生界面
                                // The user's own BsUser row decides prescribing; a missing row
                                // leaves Index 5 and IsOtherDoc false.
                                BsUser mucCurrUserModel = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
                                if (mucCurrUserModel != null)
                                {
                                    if (mucCurrUserModel.IsRecipe )
                                    {
                                        //其他科室的医生
                                        IsOtherDoc = true;
                                        // A prescribing participant gets Index 6, tab 5 and their
                                        // own type 5 row, found by OperId, or an empty one.
                                        Index = 6;
                                        TabItemIndex = 5;

                                        if (LstTreatmentRecord.Count > 0)
                                        {
                                            TreatmentRecord = LstTreatmentRecord.Find(t => t.OperId == UserProfiles.UserID && t.DocLevType == 5);
                                            if (TreatmentRecord == null)
                                                TreatmentRecord = new OuTreatmentRecord();
                                        }
                                        else
                                            TreatmentRecord = new OuTreatmentRecord();
                                    }
                                }
                            }
                        }

                    }
                    // Only users still at Index 0 can be closed out, so specialists (1 to 4) and
                    // participants (5 or 6) always stay.
                    if (!IsMzregDoctor && !IsParticipants && Index == 0)
                    {
                        IsClose = true;
                        // Returning leaves IsClose true, which UserControlLoadedExecute and the
                        // save check both read.
                        return;
                    }
                    IsClose = false;
                }
                #endregion
            }
        }
        #endregion

        #endregion

        #region ViewModel属性

        /// <summary>
        /// 窗体是否打开
        /// </summary>
        public bool IsOpened
        {
            // Setting false releases the patient lock only when this screen holds it (IsInModify);
            // setting true checks the lock.
            get { return _isOpened; }
            set
            {
                //判断现在窗体打开了，当前病人开着，而且窗口处于修改状态，就释放病人，并取消修改状态
                if (value == false && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify)
                {
                    //解锁当前病人
                    LockPatient(false);
                }
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // A lock already present is inspected rather than taken again.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                        {
                            // When another user holds the lock, either answer leaves IsInModify
                            // false, so this screen never releases that user's lock.
                            bool? boo = FrmMessageBox.ShowDialog("有其他用户在操作此病人的收费信息，是否继续？", "系统提示");
                            if (!boo.GetValueOrDefault() && boo.HasValue)
                            {
                                IsInModify = false;
                            }
                            else
                            {
                                IsInModify = false;
                            }
                        }
                        else
                        {
                            // The lock already belongs to this user, so it is only marked as held.
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        // An unlocked patient is locked for this user and marked as held.
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                // Stored last, so IsOpened still reads the old value while the lock logic above
                // runs.
                SetProperty(ref _isOpened, value);
            }
        }



        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                // A null patient or PatId 0 skips every lock step and is stored directly.
                if (value != null && value.PatId != 0)
                {
                    if (KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                    {
                        // When the screen is closed no lock is taken; IsInModify only records
                        // whether one could be, and opening later takes it.
                        if (IsOpened) 
                        {
                            if (KeyLockSetting.GetLockDictValue(value.PatId.ToString()) != UserProfiles.UserID.ToString())
                            {
                                // The old patient's lock is released, when this screen holds it,
                                // before the new patient is checked. CurrentPatient still points to
                                // the old patient here, because the field is set only below.
                                if (IsInModify) LockPatient(false);
                                // Another user holds the lock; whichever answer is given, this
                                // screen does not take it.
                                bool? boo = FrmMessageBox.ShowDialog("有其他用户在操作此病人的收费信息，是否继续？", "系统提示");
                                if (!boo.GetValueOrDefault() && boo.HasValue)
                                {
                                    IsInModify = false;
                                }
                                else
                                {
                                    IsInModify = false;
                                }
                            }
                            else
                            {
                                // The lock is already this user's: the old patient's lock is
                                // released if held, and the new one is marked as held.
                                if (IsInModify) LockPatient(false);
                                IsInModify = true;
                            }
                        }
                        else
                        {
                            // A locked patient chosen while closed is marked as not held, so
                            // closing later releases nothing.
                            IsInModify = false;
                        }
                    }
                    else
                    {
                        if (IsOpened) 
                        {
                            // Releases the old patient's lock, if held, before locking the new
                            // patient for this user.
                            if (IsInModify) LockPatient(false);
                            KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                            IsInModify = true;
                        }
                        else
                        {
                            // An unlocked patient chosen while closed is marked held without
                            // locking; opening the screen then locks it.
                            IsInModify = true;
                        }
                    }
                }
                // Stored only after the lock handling, which is why the code above can still
                // release the old patient.
                _currentPatient = value;

                // A missing nurse name is filled from BsUser when NurseId is set; a NurseId with
                // no matching user leaves the name as it was.
                if (_currentPatient != null && _currentPatient.NurseId !=0 && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == "" ))
                {
                    // Reads the user row by NurseId on the calling thread each time a patient
                    // without a nurse name is set.
                    var BsUser = DBClientService.GetModelByID<AlneDor.Model.BsUser>(CurrentPatient.NurseId);
                    if (BsUser != null) _currentPatient.NurseName = BsUser.Name;
                }
            }
        }

        /// <summary>
        /// Replaced by each load; saving adds it if its ID is 0 or less and updates it otherwise.
        /// </summary>
        public AdEmr CurrentAdEmr
        {
            get { return _currentAdEmr; }
            set { SetProperty(ref _currentAdEmr, value); }
        }

        /// <summary>
        /// Every opinion row of the visit at the user's location; GetUserRole returns early while
        /// it is null.
        /// </summary>
        public List<OuTreatmentRecord> LstTreatmentRecord
        {
            get { return _lstTreatmentRecord; }
            set { SetProperty(ref _lstTreatmentRecord, value); }
        }

        /// <summary>
        /// Slot for DocLevType 5, edited under tab 5 by a prescribing participant.
        /// </summary>
        public OuTreatmentRecord TreatmentRecord
        {
            get { return _treatmentRecord; }
            set { SetProperty(ref _treatmentRecord, value); }
        }

        /// <summary>
        /// Slot for DocLevType 1, stamped when text parameter "1" arrives.
        /// </summary>
        public OuTreatmentRecord DietitianRecord
        {
            get { return _dietitianRecord; }
            set { SetProperty(ref _dietitianRecord, value); }
        }

        /// <summary>
        /// Slot for DocLevType 2, stamped for parameter "2".
        /// </summary>
        public OuTreatmentRecord SportRecord
        {
            get { return _sportRecord; }
            set { SetProperty(ref _sportRecord, value); }
        }
        /// <summary>
        /// Slot for DocLevType 3, stamped for parameter "3".
        /// </summary>
        public OuTreatmentRecord TCMRecord
        {
            get { return _tCMRecord; }
            set { SetProperty(ref _tCMRecord, value); }
        }

        /// <summary>
        /// Slot for DocLevType 4, stamped for parameter "4".
        /// </summary>
        public OuTreatmentRecord PsyRecord
        {
            get { return _psyRecord; }
            set { SetProperty(ref _psyRecord, value); }
        }


        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// Ranges 0 to 5: 0 for general users, 1 to 4 for the specialist roles, 5 for a prescribing
        /// participant.
        /// </summary>
        public int TabItemIndex
        {
            get { return _tabItemIndex; }
            set { SetProperty(ref _tabItemIndex, value); }
        }

        /// <summary>
        /// Ranges 0 to 6; it differs from TabItemIndex only for participants, where 5 or 6 records
        /// the kind of participant.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        /// <summary>
        /// 是否主治医生
        /// </summary>
        public bool IsMzregDoctor
        {
            // Kept from the last patient when the visit has no DoctorId above 0.
            get { return _isMzregDoctor; }
            set { SetProperty(ref _isMzregDoctor, value); }
        }

        /// <summary>
        /// 是否参与会诊医生
        /// </summary>
        public bool IsParticipants
        {
            get { return _isParticipants; }
            set { SetProperty(ref _isParticipants, value); }
        }

        /// <summary>
        /// 是否需要关闭
        /// </summary>
        public bool IsClose
        {
            // Recomputed by GetUserRole on each load; true closes the panel on load and blocks
            // saving.
            get { return _isClose; }
            set { SetProperty(ref _isClose, value); }
        }

        /// <summary>
        /// 是否能够开药
        /// </summary>
        public bool IsOtherDoc
        {
            // True only for a participant who may prescribe; reset to false on each participant
            // check.
            get { return _isOtherDoc; }
            set { SetProperty(ref _isOtherDoc, value); }
        }

        public string OtherDocDiagnosis
        {
            get { return _otherDocDiagnosis; }
            set { SetProperty(ref _otherDocDiagnosis, value); }
        }

        public string OtherDocAdvise
        {
            get { return _otherDocAdvise; }
            set { SetProperty(ref _otherDocAdvise, value); }
        }

        #endregion
    }

}
