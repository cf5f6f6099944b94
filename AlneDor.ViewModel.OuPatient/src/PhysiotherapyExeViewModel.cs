/*
 * Drives an outpatient physiotherapy execution screen: it follows the current patient announced
 * through the event aggregator, loads that patient's physiotherapy recipe rows on a background
 * task into PhysiotherapyDtl, and lets the user start, stop, complete or un-complete each row.
 * Each running row gets a one-second DispatcherTimer, kept in DicTimer by RecipeDtlId, whose ticks
 * write the remaining time into the matching row and then replace the collection with its
 * DeepClone result. Loading the control runs the BackgroundWorker that fills LstMzFeety, and its
 * completion calls Init, so the start, stop, complete and unload commands are created only after
 * that first load finishes. Patient changes and IsOpened take and release KeyLockSetting locks
 * keyed by PatId, with the current UserID as the lock value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using System.ComponentModel;

using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;

using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Controls;
using BaseForm = AlneDor.Client.Base.BaseForm;


namespace AlneDor.ViewModel.OuPatient
{
    public class PhysiotherapyExeViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for CurrentPatient; the setter does the lock bookkeeping before it assigns
        /// this field.
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// 费别列表
        /// </summary>
        private List<BsMzFeety> _lstMzFeety;

        /// <summary>
        /// Loads the fee-type cache off the UI thread; its completion handler calls Init, which
        /// creates the remaining commands.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// Only the load command is created here; the others wait for the worker. SubscribeInit
        /// runs at construction, so patient messages can arrive before the view has loaded.
        /// </summary>
        public PhysiotherapyExeViewModel()
        {
            IsInModify = false;
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            SubscribeInit();
        }


        /// <summary>
        /// Runs on a worker thread and assigns LstMzFeety from there.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            LstMzFeety = UtilsLocCache.GetCacheAll<BsMzFeety>(true);
        }
        /// <summary>
        /// RunWorkerAsync is called from the load command, so this handler runs on that calling
        /// thread's context. e.Error is not inspected, so Init runs whether or not DoWork threw.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Init();
        }

        #region 界面命令

        #region 载入、卸载命令
        /// <summary>
        /// 载入命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 卸载命令
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }

        public ICommand StartCommand { get; private set; }

        public ICommand StopCommand { get; private set; }

        public ICommand CompleteClickCommand { get; private set; }

        public ICommand CancelCompleteClickCommand { get; private set; }


        #endregion

        #endregion

        /// <summary>
        /// Each call builds new command instances, so every completed load replaces the earlier
        /// ones.
        /// </summary>
        private void Init()
        {
            UserControlUnLoadedCommand = new ViewModelCommand(parameter => UserControlUnLoadedExecute());
            StartCommand = new ViewModelCommand(parameter => Start(parameter));
            StopCommand = new ViewModelCommand(parameter => Stop(parameter));
            CompleteClickCommand = new ViewModelCommand(parameter => CompleteClickExecute(parameter));
            CancelCompleteClickCommand = new ViewModelCommand(parameter => CancelCompleteClickExecute(parameter));
        }
        /// <summary>
        /// IsStart holds bool.TrueString or bool.FalseString ("True"/"False") rather than a bool. A
        /// second call on a started row only flips it to "False", which ends the polling loop below
        /// on its next pass.
        /// </summary>
        private void StartOrStopExecute(object parameter)
        {
            if(parameter!=null)
            if (parameter is AlneDor.Model.Custom.UspOuRecipeDtl)
            {
                AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = parameter as AlneDor.Model.Custom.UspOuRecipeDtl;
                if (uspOuRecipeDtl.IsStart == bool.TrueString)
                {
                    uspOuRecipeDtl.IsStart = bool.FalseString;
                }
                else
                {
                    uspOuRecipeDtl.IsStart = bool.TrueString;
                    DispatcherHelper.Initialize();
                    Task factory = Task.Factory.StartNew(() =>
                    {
                        // 按服务器时间计算项目结束时刻
                        DateTime startTime = DBClientService.GetServerTime();
                        // Total minutes are Duration times Amount. For example, Duration 20 and
                        // Amount 2 give 40 minutes: hours = floor(40/60) = 0, and 40 % 60 = 40
                        // minutes are added. For 90 minutes the split is 1 hour plus 30 minutes.
                        double totalMinutes = Convert.ToDouble(uspOuRecipeDtl.Duration) * uspOuRecipeDtl.Amount;
                        double hours = Math.Floor(totalMinutes / 60d);
                        DateTime endTime = startTime.AddHours(hours).AddMinutes(totalMinutes % 60d);
                        // The loop keeps polling while the row stays started. It exits when
                        // IsStart turns "False" or when the server clock passes endTime.
                        while (uspOuRecipeDtl.IsStart == bool.TrueString)
                        {
                            try
                            {
                                DateTime now = DBClientService.GetServerTime();
                                // At the end time the row is marked not modifiable and the task
                                // returns without a final UI update.
                                if (now >= endTime)
                                {
                                    uspOuRecipeDtl.CanModify = false;
                                    return;
                                }
                                TimeSpan restTime = endTime - now;
                                // The bound collection is touched only on the UI thread, so the
                                // remaining time is handed to the dispatcher as an argument.
                                DispatcherHelper.CheckBeginInvokeOnUI<TimeSpan>((TimeSpan ts) =>
                                {
                                    if (PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().FindAll(t => t.ItemID == uspOuRecipeDtl.ItemID).Count > 0)
                                    {
                                        // The first eight characters of a TimeSpan string under
                                        // one day are hh:mm:ss. For example, 00:39:59.4321000
                                        // becomes "00:39:59". Only a row with the same ItemID and
                                        // CanModify true is updated.
                                        PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().Find(t => t.ItemID == uspOuRecipeDtl.ItemID && t.CanModify).RestTime = ts.ToString().Substring(0, 8);
                                        // The collection is replaced with the DeepClone result so
                                        // the PhysiotherapyDtl setter runs. Rows are then located
                                        // by ID, not by reference.
                                        PhysiotherapyDtl = PhysiotherapyDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>;
                                    }
                                }, restTime);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            // Server time is read once per second, so the countdown advances in
                            // one-second steps.
                            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                        }
                    });
                }

            }
        }

        /// <summary>
        /// A Duration that converts to 0 makes Start return before anything changes, so the row
        /// never counts down.
        /// </summary>
        private void Start(object parameter)
        {
            AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = parameter as AlneDor.Model.Custom.UspOuRecipeDtl;
            if (Convert.ToInt32(uspOuRecipeDtl.Duration) == 0)
                return;
            uspOuRecipeDtl.IsStart = bool.TrueString;
            // The countdown is measured on the local clock from this moment. Starting again resets
            // it, so a stopped row restarts from its full duration.
            uspOuRecipeDtl.StartTime = DateTime.Now;
            if (DicTimer == null)
                DicTimer = new Dictionary<int, DispatcherTimer>();
            // Each RecipeDtlId keeps one timer. On reuse the Tag is refreshed because the row
            // object passed in may be a different instance from the one stored earlier.
            if (DicTimer.ContainsKey(uspOuRecipeDtl.RecipeDtlId))
            {
                DispatcherTimer timer = DicTimer[uspOuRecipeDtl.RecipeDtlId];
                timer.Tag = uspOuRecipeDtl;
                timer.Start();
            }
            else
            {
                // A DispatcherTimer ticks on the dispatcher of the thread that creates it, which
                // here is the thread running the Start command.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Tick += new EventHandler(timer_Tick);
                timer.Tag = uspOuRecipeDtl;
                DicTimer.Add(uspOuRecipeDtl.RecipeDtlId, timer);
                timer.Start();
            }
        }

        /// <summary>
        /// Marks the row stopped and stamps CompleteTime locally. The timer is stopped but kept in
        /// DicTimer, so a later Start reuses it.
        /// </summary>
        private void Stop(object parameter)
        {
            AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = parameter as AlneDor.Model.Custom.UspOuRecipeDtl;
            uspOuRecipeDtl.IsStart = bool.FalseString;
            uspOuRecipeDtl.CompleteTime = DateTime.Now;
            // With no timers created yet, only the passed object is changed; the collection row is
            // not updated.
            if (DicTimer == null)
                return;
            if (DicTimer.ContainsKey(uspOuRecipeDtl.RecipeDtlId))
            {
                DispatcherTimer timer = DicTimer[uspOuRecipeDtl.RecipeDtlId];
                if (timer != null)
                {
                    if (timer.IsEnabled)
                        timer.Stop();
                }

                // The change is copied onto the collection's row with the same RecipeDtlId,
                // because the passed object may not be that row. If no row matches, only the
                // passed object changes.
                if (PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().FindAll(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).Count > 0)
                {
                    PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().Find(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).IsStart = uspOuRecipeDtl.IsStart;
                    PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().Find(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).CompleteTime = uspOuRecipeDtl.CompleteTime;
                    PhysiotherapyDtl = PhysiotherapyDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>;
                }
            }
        }
        /// <summary>
        /// 播放背景声音
        /// </summary>
        public  void MediaRemindPlay()
        {
            try
            {
                // Points at timeout.wav in the process's current working directory, not
                // necessarily the executable's folder.
                string path = new Uri(Environment.CurrentDirectory + @"\" + "timeout.wav", UriKind.Relative).ToString();
                System.Media.SoundPlayer player = new System.Media.SoundPlayer(path);
                // SoundPlayer.Play returns immediately, so each three-second sleep gives one
                // playback time to run. The three plays block the calling thread for about nine
                // seconds.
                for (int i = 0; i < 3; i++)
                {
                    player.Play();
                    System.Threading.Thread.Sleep(3000);
                }
                player.Dispose();

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Called by each row's timer every second. Remaining time is Duration minutes minus the
        /// time since StartTime. For example, Duration 20 with a start at 12:00:00 and a tick at
        /// 12:05:30 gives 00:14:30. Amount does not enter this calculation.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = (sender as DispatcherTimer).Tag as AlneDor.Model.Custom.UspOuRecipeDtl;
            DateTime start = DateTime.Now;
            TimeSpan elapsed = start - uspOuRecipeDtl.StartTime;
            TimeSpan duration = new TimeSpan(0, Convert.ToInt32(uspOuRecipeDtl.Duration), 0);
            TimeSpan remaining = duration.Add(-elapsed);

            if (PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().FindAll(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).Count > 0)
            {
                PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().Find(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).IsStart = uspOuRecipeDtl.IsStart;
                // The first eight characters give hh:mm:ss for display, as in the server-time loop
                // above.
                PhysiotherapyDtl.ToList<AlneDor.Model.Custom.UspOuRecipeDtl>().Find(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).RestTime = remaining.ToString().Substring(0, 8);
                PhysiotherapyDtl = PhysiotherapyDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>;
            }
            // The timer is stopped once less than one second remains.
            if (remaining < TimeSpan.FromSeconds(1))
            {
                (sender as DispatcherTimer).Stop();
                 // The item's name and a time-up line are shown in a reminder for 20 seconds
                 // before the sound plays.
                 FrmMessageRemind.Show(string.Format("{0}" + Environment.NewLine + "时间到!", uspOuRecipeDtl.Name), TimeSpan.FromSeconds(20));
                 MediaRemindPlay();
            }
        }
        /// <summary>
        /// Completion is confirmed first; a closed or declined dialog (null or false) does nothing.
        /// Stop runs before the database update, so the countdown ends even if the update fails.
        /// </summary>
        private void CompleteClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is AlneDor.Model.Custom.UspOuRecipeDtl)
                {
                    AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = parameter as AlneDor.Model.Custom.UspOuRecipeDtl;
                    bool? result = FrmMessageBox.ShowDialog(string.Format("确定完成项目:{0}？", uspOuRecipeDtl.Name), "系统提示");
                    if (result.HasValue && result.Value)
                    {
                        Stop(parameter);
                        // The stored row is reloaded by RecipeDtlId, and only the completion time,
                        // operator and attach flag are changed before it is written back.
                        AlneDor.Model.OuRecipeDtl recipeDtl = DBClientService.GetModelByID<AlneDor.Model.OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                        recipeDtl.CompleteTime = DateTime.Now;
                        recipeDtl.ExecOperID = UserProfiles.UserID;
                        recipeDtl.IsAttach = true;

                        // The collection is updated only after a successful write. First throws
                        // InvalidOperationException if the row has left the collection.
                        if (DBClientService.Update(recipeDtl))
                        {
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).CompleteTime = recipeDtl.CompleteTime;
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).IsAttach = recipeDtl.IsAttach;
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).ExecOperID = recipeDtl.ExecOperID;
                            PhysiotherapyDtl = PhysiotherapyDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>;
                        }
                    }
                }

            }
        }
        /// <summary>
        /// This undoes completion. It is allowed only when the stored ExecOperID equals the current
        /// user's UserID, the ID that 完成 stores.
        /// </summary>
        private void CancelCompleteClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is AlneDor.Model.Custom.UspOuRecipeDtl)
                {
                    AlneDor.Model.Custom.UspOuRecipeDtl uspOuRecipeDtl = parameter as AlneDor.Model.Custom.UspOuRecipeDtl;
                    // The stored row is read before the dialog opens so the operator check below
                    // uses the saved ExecOperID, not the in-memory one.
                    AlneDor.Model.OuRecipeDtl recipeDtl = DBClientService.GetModelByID<AlneDor.Model.OuRecipeDtl>(uspOuRecipeDtl.RecipeDtlId);
                    if (recipeDtl.ExecOperID != UserProfiles.UserID)
                    {
                        FrmMessageRemind.Show("您不是执行此次项目理疗师，不能取消！");
                        return;
                    }
                    bool? result = FrmMessageBox.ShowDialog(string.Format("确定取消完成项目:{0}？", uspOuRecipeDtl.Name), "系统提示");
                    if (result.HasValue && result.Value)
                    {
                        // These values clear the completion: the DateTime.MinValue completion
                        // time, operator 0 and IsAttach false. No timer is restarted.
                        recipeDtl.CompleteTime = DateTime.MinValue;
                        recipeDtl.ExecOperID = 0;
                        recipeDtl.IsAttach = false;
                        if (DBClientService.Update(recipeDtl))
                        {
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).CompleteTime = recipeDtl.CompleteTime;
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).ExecOperID = recipeDtl.ExecOperID;
                            PhysiotherapyDtl.First(t => t.RecipeDtlId == uspOuRecipeDtl.RecipeDtlId).IsAttach = recipeDtl.IsAttach;
                            PhysiotherapyDtl = PhysiotherapyDtl.DeepClone() as ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>;
                        }
                    }
                }

            }
        }
        #region 事件订阅

        /// <summary>
        /// 订阅事件
        /// </summary>
        private void SubscribeInit()
        {
            //订阅"删除病人"成功。收到删除病人的消息后，如果删除的病人是当前病人，则当前病人置空
            this.EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", (PatId) =>
            {
                // Clearing goes through the CurrentPatient setter, so the deleted patient's lock
                // is released if this user holds it.
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.PatId == PatId)
                    {
                        CurrentPatient = null;
                    }
                }
            }
            );

            //订阅"最新当前病人"成功

            Action<uspHisOuPatientQry> actUsp = (usp) =>
               {
                   // A null patient or one with the same ID is ignored, so repeated announcements
                   // do not reload the rows. Otherwise the patient is set and its rows are
                   // fetched.
                   if (usp == null || (CurrentPatient != null && CurrentPatient.ID == usp.ID))
                       return;
                   CurrentPatient = usp;
                   GetPatientChargeInfo();
               };

            // 已排队病人点击发送最新消息，然而初次载入此界面，依然监听。
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>(
                "CurrentPatient",
                 "DicindexViewModel-最新当前病人",
                 actUsp);
            // 门诊工作首页没有选中病人时，取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) actUsp(usp); });

            // 选择患者界面可能用到
            this.EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(
                this,
                "FrmChargeinfoViewModel-当前病人",
                actUsp);
        }





        #endregion

        #region 加载、卸载


        /// <summary>
        /// 加载界面
        /// </summary>
        /// <param name="parameter">加载的界面</param>
        private void UserControlLoadedExecute(object parameter)
        {
            // With no patient, the control removes itself from a parent Panel and shows a prompt.
            // It returns without loading in either case, including when the parent is not a Panel.
            if (CurrentPatient == null && parameter is FrameworkElement)
            {
                FrameworkElement fe = parameter as FrameworkElement;
                if (fe.Parent is Panel)
                {
                    (fe.Parent as Panel).Children.Remove(fe);
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
               
                }
                return;
            }
            // If the worker is still busy from an earlier load, RunWorkerAsync throws
            // InvalidOperationException.
            bw.RunWorkerAsync();
            GetPatientChargeInfo();
        }

        private bool _isOpened = false;
        /// <summary>
        /// Created on first Start and keyed by RecipeDtlId. Stop keeps its entries in place.
        /// </summary>
        public Dictionary<int, DispatcherTimer> DicTimer
        {
            get;
            set;
        }

        /// <summary>
        /// 卸载界面
        /// </summary>
        private void UserControlUnLoadedExecute()
        {
            // The rows are cleared before the base Cleanup runs.
            PhysiotherapyDtl.Clear();
            Cleanup();
        }


        #endregion


        /// <summary>
        /// 获取执行病人处置信息
        /// </summary>
        public void GetPatientChargeInfo()
        {
            // With no patient there is nothing to fetch. CurrentPatient is read on the pool thread
            // when the task runs, so a patient change in between fetches the newer patient.
            if (CurrentPatient == null)
                return;
            DispatcherHelper.Initialize();
            Task factory = Task.Factory.StartNew(() =>
            {
                try
                {
                    List<AlneDor.Model.Custom.UspOuRecipeDtl> recipeDtls = OuClinicDiagnosis.GetLLOuRecipeDtl(CurrentPatient.ID, UserProfiles.UserID);
                    DispatcherHelper.CheckBeginInvokeOnUI<List<AlneDor.Model.Custom.UspOuRecipeDtl>>((List<AlneDor.Model.Custom.UspOuRecipeDtl> PhyRecipeDtl) =>
                    {
                        // A new collection is assigned, so any earlier rows and their references
                        // are replaced.
                        PhysiotherapyDtl = PhyRecipeDtl.ToObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>();

                    }, recipeDtls);
                }
                catch (Exception ex)
                {
                    // Errors are reported to the user; PhysiotherapyDtl keeps its previous
                    // contents.
                    BaseForm.FrmShowError.Show(ex);
                }
            });
        }
        /// <summary>
        /// 病人锁定
        /// </summary>
        public void LockPatient(bool loc)
        {
            // PatId 0 is never locked or unlocked. Locking overwrites the entry with this user,
            // while unlocking happens only when this user holds the lock, so another user's lock
            // survives.
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                if (!loc)
                {
                    if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                    {
                        KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                    }
                }
                else
                    KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }
        /// <summary>
        /// 是否打开了收费界面，用于判断病人打开新的窗口时是否要关闭
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                // Closing releases this user's lock only while IsInModify is true, meaning this
                // view took or confirmed the lock.
                if (!value && CurrentPatient != null && CurrentPatient.PatId != 0 && IsInModify)
                {
                    LockPatient(false);
                }
                else if (value && CurrentPatient != null && CurrentPatient.PatId != 0)
                {
                    // If another user holds the lock, their name is shown and IsInModify becomes
                    // false whatever the dialog answer. If this user holds it, editing is allowed.
                    // If nobody does, the patient is locked for this user.
                    if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
                    {
                        string operId = KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString());
                        if (operId != UserProfiles.UserID.ToString())
                        {
                            BsUser user = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(int.Parse(operId));
                            FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", user.Name), "系统提示");
                            IsInModify = false;
                        }
                        else
                        {
                            IsInModify = true;
                        }
                    }
                    else
                    {
                        LockPatient(true);
                        IsInModify = true;
                    }
                }
                // The flag is stored only after the lock handling, which reads the old state.
                SetProperty(ref _isOpened, value);
            }
        }


        /// <summary>
        /// 当前患者信息
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                // LockPatient reads CurrentPatient, and _currentPatient is assigned only
                // afterwards. So each LockPatient(false) in this setter releases the outgoing
                // patient's lock, not the incoming one's.
                if (value != null)
                {
                    #region
                    if (value.PatId != 0)
                    {
                        if (KeyLockSetting.CheckIsInLockDict(value.PatId.ToString()))
                        {
                            string operId = KeyLockSetting.GetLockDictValue(value.PatId.ToString());
                            if (operId != UserProfiles.UserID.ToString())
                            {
                                // operId is parsed with int.Parse, so a lock value that is not a
                                // number throws here.
                                BsUser user = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(int.Parse(operId));
                                FrmMessageBox.ShowDialog(string.Format("【{0}】用户在操作此病人的收费信息，是否继续？", user.Name), "系统提示");
                                // When another user holds the incoming patient, this user's lock
                                // on the outgoing patient is still released.
                                LockPatient(false);
                                IsInModify = false;
                            }
                            else
                            {
                                // The outgoing patient's lock is released unless the same patient is reselected.
                                if (_currentPatient != null && value.PatId != _currentPatient.PatId)
                                    LockPatient(false);
                                IsInModify = true;

                            }

                        }
                        else
                        {

                            // The outgoing lock is released and the incoming patient is locked
                            // directly, without going through LockPatient.
                            LockPatient(false);
                            KeyLockSetting.Lock(value.PatId.ToString(), UserProfiles.UserID.ToString());
                            IsInModify = true;
                        }
                    }
                    else
                        LockPatient(false);
                    #endregion
                }
                else
                    LockPatient(false);
                // Assigned after all lock changes, so the next LockPatient call acts on this
                // patient.
                _currentPatient = value;

                #region 护理级别的信息
                // A nurse ID with a blank or null name triggers a user lookup. For example,
                // NurseId 12 with NurseName "  " takes its name from the BsUser record with ID 12.
                if (_currentPatient != null && _currentPatient.NurseId != 0
                    && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                {
                    BsUser user = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (user != null) _currentPatient.NurseName = user.Name;
                }
                #endregion
            }
        }


        /// <summary>
        /// 费别列表
        /// </summary>
        public List<AlneDor.Model.BsMzFeety> LstMzFeety
        {
            // Filled by the background worker during load and read after it completes.
            get
            {
                return _lstMzFeety;
            }
            set
            {
                SetProperty<List<AlneDor.Model.BsMzFeety>>(ref _lstMzFeety, value);
            }
        }

        /// <summary>
        /// Starts empty so that Clear and the ToList lookups work before the first fetch.
        /// </summary>
        private ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl> _physiotherapyDtl = new ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>();
        /// <summary>
        /// 理疗项目
        /// </summary>
        public ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl> PhysiotherapyDtl
        {
            get
            {
                return _physiotherapyDtl;
            }
            set
            {
                SetProperty<ObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>>(ref _physiotherapyDtl, value);
            }
        }


        /// <summary>
        /// Does the same fetch-and-assign as GetPatientChargeInfo, but on the calling thread and
        /// without its null check, so CurrentPatient must be set first.
        /// </summary>
        private void ProcessBeforePayLoadData()
        {
            try
            {
                List<AlneDor.Model.Custom.UspOuRecipeDtl> recipeDtls = OuClinicDiagnosis.GetLLOuRecipeDtl(CurrentPatient.ID, UserProfiles.UserID);

                DispatcherHelper.CheckBeginInvokeOnUI<List<AlneDor.Model.Custom.UspOuRecipeDtl>>((List<AlneDor.Model.Custom.UspOuRecipeDtl> PhyRecipeDtl) =>
                {
                    PhysiotherapyDtl = PhyRecipeDtl.ToObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>();

                }, recipeDtls);

            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex); ;
            }

        }

        /// <summary>
        /// Replaces PhysiotherapyDtl with a new collection built from the given list.
        /// </summary>
        private void ProcessOnPropertyChange(List<AlneDor.Model.Custom.UspOuRecipeDtl> PhyRecipeDtl)
        {
            PhysiotherapyDtl = PhyRecipeDtl.ToObservableCollection<AlneDor.Model.Custom.UspOuRecipeDtl>();
        }

    }
}
