/*
 * Backs the lifestyle registration form for one outpatient, including exercise and sleep times
 * edited as separate hour and minute strings. A patient arrives through the aggregator message or
 * through QuickSearchPatientCommand. Both paths reload the patient by ID on a background task,
 * stop on inactive or hidden ones, set CurrentPat and call LoadData. LoadData keeps the stored
 * HmDeng in g_oldDeng, binds a deep clone to Deng, and splits MotionTime and SleepTime into the
 * four hour and minute properties. Save rebuilds those strings into DateTimes, stamps user and
 * server time, and passes the record to OuPatientBusiness; CanCloes compares the bound record with
 * the loaded one.
 */
namespace AlneDor.ViewModel.OuPatient.HealthCounselor
{
    using Model;
    using Model.Custom;
    using MvvmFrame.Auxiliary;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using Utilities;
    using AlneDor.Client.Base;
    using AlneDor.Config;
    using AlneDor.Config.Business;
    using AlneDor.Config.Common;
    using AlneDor.Config.Service;
    using AlneDor.Framework.Services;
    using AlneDor.Model.Parameter;

    /// <summary>
    /// 健康教育的登记
    /// </summary>
    public class FrmHmDengViewModel : ViewModelBase
    {
        #region 字段

        private BsPatient _currentPat;
        /// <summary>
        /// Starts as an empty record so the bindings have an object before any patient is chosen.
        /// </summary>
        private HmDeng _deng = new HmDeng();
        /// <summary>
        /// The hour and minute fields are kept as strings because they bind to the string lists
        /// TimeHList and TimeMmList; LoadData fills them from Deng and Save turns them back into DateTimes.
        /// </summary>
        private string _motionTimeH;

        /// <summary>
        /// The sleep hour and minute and the exercise minute use the same string form as
        /// _motionTimeH.
        /// </summary>
        private string _sleepTimeH;
        private string _sleepTimeMm;
        private string _motionTimeMm;
        /// <summary>
        /// Set only on the aggregator path; QuickSearchPatient leaves it unchanged.
        /// </summary>
        private string _patName;

        #endregion 字段

        #region 构造函数

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmHmDengViewModel"/> class.
        /// </summary>
        public FrmHmDengViewModel()
        {
            // Subscribing during construction lets this instance react to patient changes
            // broadcast after it exists.
            InitSubscribe();
        }

        private void InitSubscribe()
        {
            //选择病人更改时的事件
            this.EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this,
                                                        "MyaboutViewModel-选择病人变更",
                                                        currentPat =>
                                                        {
                                                            DispatcherHelper.Initialize();
                                                            // A null message is ignored, leaving the current
                                                            // patient and record bound.
                                                            if (currentPat != null)
                                                            {
                                                                // The lookups run on a background task; the
                                                                // ContinueWith clears IsProcessBusy whenever the
                                                                // task ends, including after the early return or an
                                                                // exception.
                                                                System.Threading.Tasks.Task.Factory.StartNew(() =>
                                                                {
                                                                    IsProcessBusy = true;
                                                                    //防止存在注销病人做触发
                                                                    var currentPatt = DBClientService.GetModelByID<BsPatient>(currentPat.PatId);
                                                                    // The patient is reloaded by PatId to read its
                                                                    // current IsActive and IsHide flags. An inactive or
                                                                    // hidden patient stops here with the previous
                                                                    // patient and record still bound.
                                                                    if (currentPatt.IsActive == false || currentPatt.IsHide == true)
                                                                    {
                                                                        // The reminder is posted through the dispatcher
                                                                        // because this code runs off the UI thread.
                                                                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                                        {
                                                                            FrmMessageRemind.Show("该病人已被删除，无法调阅");
                                                                        });
                                                                        return;
                                                                    }
                                                                    // CurrentPat has to be set before LoadData, which
                                                                    // queries by CurrentPat.ID.
                                                                    CurrentPat = currentPatt;
                                                                    PatName = currentPatt.Name;
                                                                    LoadData();
                                                                }).ContinueWith(task1 => { IsProcessBusy = false; });
                                                            }
                                                        });
        }

        #endregion 构造函数

        #region  Methods
        /// <summary>
        /// 初始化按钮命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // A payload that is not an EventInformation<EventArgs> becomes null through the 'as'
            // cast.
            QuickSearchPatientCommand = new ViewModelCommand(obj =>
            {
                QuickSearchPatient(obj as EventInformation<EventArgs>);
            });
        }
        /// <summary>
        /// 添加修改前的登记信息
        /// </summary>
        private HmDeng g_oldDeng = new HmDeng();

        /// <summary>
        /// 加载方法
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            // Looks the lifestyle record up by the patient's ID (PatId, one record per patient, as
            // the save keys it); a null result means the patient has no record yet. The form
            // edits a copy, so g_oldDeng keeps the loaded values for CanCloes.
            g_oldDeng = DBClientService.Get<HmDeng>("PatId=@0", CurrentPat.ID);
            // Without a stored record, the form gets a blank HmDeng while g_oldDeng stays null.
            if (g_oldDeng != null)
            {
                Deng = g_oldDeng.DeepClone() as HmDeng;
            }
            else
            {
                Deng = new HmDeng();
            }
            // The hour and minute strings are taken from the bound clone without padding. A stored
            // 21:05 becomes MotionTimeH "21" and MotionTimeMm "5", which match entries in
            // TimeHList and TimeMmList, since those are unpadded too.
            MotionTimeH = Deng.MotionTime.Hour.ToString();
            MotionTimeMm = Deng.MotionTime.Minute.ToString();
            SleepTimeH = Deng.SleepTime.Hour.ToString();
            SleepTimeMm = Deng.SleepTime.Minute.ToString();
        }
        /// <summary>
        /// 检查是否已选择病人
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // Only the presence of a patient is checked; the time strings and other fields are not
            // validated here.
            if (CurrentPat == null)
            {
                FrmMessageRemind.Show("请填写内容");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存的方法
        /// </summary>
        protected override bool Save()
        {
            if (!CheckValidate())
            {
                return false;
            }
            #region 保存
            // Adviser and operator are overwritten with the logged-in user on every save, whatever
            // the loaded record held.
            Deng.AdviserId = UserProfiles.UserID;
            Deng.PatId = CurrentPat.ID;
            // Only the time of day is kept: DateTime.MinValue supplies year 1, month 1, day 1 and
            // second 0. Hour "7" and minute "30" therefore become 07:30:00 on that day.
            DateTime now = DateTime.MinValue;
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
            // text. An hour outside 0–23 or a minute outside 0–59 makes the DateTime constructor
            // throw ArgumentOutOfRangeException.
            Deng.MotionTime = new DateTime(now.Year, now.Month, now.Day, Convert.ToInt32(MotionTimeH), Convert.ToInt32(MotionTimeMm), now.Second);
            Deng.SleepTime = new DateTime(now.Year, now.Month, now.Day, Convert.ToInt32(SleepTimeH), Convert.ToInt32(SleepTimeMm), now.Second);
            Deng.OperId = UserProfiles.UserID;
            Deng.OperName = UserProfiles.UserName;
            Deng.LastOperDate = DBClientService.GetServerTime();
            ReturnValue result = OuPatientBusiness.SaveFirstHmdDeng(Deng);
            // The message for the returned code is shown whether or not the save worked; only
            // ErrorCode 1 counts as saved.
            FrmMessageRemind.Show(Errors.GetErrorMessage(result.ErrorCode));
            return result.ErrorCode == 1;
            #endregion 保存
        }

        /// <summary>
        /// 快速选择病人的方法
        /// </summary>
        /// <param name="eventInformation"></param>
        private void QuickSearchPatient(EventInformation<EventArgs> eventInformation)
        {

            // The type check runs before the task starts, so a wrong payload neither starts a task
            // nor toggles IsProcessBusy.
            if (!(eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>))
            {
                return;
            }
            DispatcherHelper.Initialize();
            System.Threading.Tasks.Task tsak = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                IsProcessBusy = true;
                // NewValue is the newly selected patient ID; a selector moving from 12 to 37 loads
                // patient 37.
                RoutedPropertyChangedEventArgs<int> changedArgs = (RoutedPropertyChangedEventArgs<int>)eventInformation.EventArgs;
                //当前病人id
                int patid = changedArgs.NewValue;
                //防止存在注销病人做触发
                var currentPatt = DBClientService.GetModelByID<BsPatient>(patid);
                // Reloading by ID gives the patient's current IsActive and IsHide flags; an
                // inactive or hidden patient leaves the previous selection bound.
                if (currentPatt.IsActive == false || currentPatt.IsHide == true)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        FrmMessageRemind.Show("该病人已被删除，无法调阅");
                    });
                    return;
                }
                // CurrentPat is set before LoadData, which reads its ID.
                CurrentPat = currentPatt;
                LoadData();
            }).ContinueWith(task1 => { IsProcessBusy = false; });

        }
        /// <summary>
        /// 判断用户是否填写信息
        /// 给关闭使用
        /// </summary>
        /// <returns></returns>
        public bool CanCloes()
        {
            //以前信息是空的，而现在有信息了，代表用户填写了信息
            // Compares the bound record with the record loaded for the current patient to decide
            // whether the user entered anything before closing.
            return Utils.InfoIsChange<HmDeng>(_deng, g_oldDeng);
        }

        #endregion Methods

        #region  property

        /// <summary>
        /// Quicks the search patient command.
        /// </summary>
        public ICommand QuickSearchPatientCommand { get; private set; }
        /// <summary>
        /// Gets or sets the current pat.
        /// </summary>
        /// <value>The current pat.</value>
        public BsPatient CurrentPat
        {
            get { return _currentPat; }
            set { SetProperty(ref _currentPat, value); }
        }

        /// <summary>
        /// Gets or sets the deng.
        /// </summary>
        /// <value>The deng.</value>
        public HmDeng Deng
        {
            get { return _deng; }
            set { SetProperty(ref _deng, value); }
        }

        /// <summary>
        /// Backing store for TimeMmList, filled on first read.
        /// </summary>
        private readonly List<string> _timeMmList = new List<string>();
        /// <summary>
        /// 分钟列表
        /// </summary>
        public List<string> TimeMmList
        {
            // Filled on first read with "0" to "59". The Count check stops later reads from adding
            // the values again.
            get { if (_timeMmList.Count == 0) { for (int x = 0; x < 60; x++) { _timeMmList.Add(x.ToString()); } } return _timeMmList; }
        }
        /// <summary>
        /// Backing store for TimeHList, filled on first read.
        /// </summary>
        private readonly List<string> _timeHList = new List<string>();
        /// <summary>
        /// 小时列表
        /// </summary>
        public List<string> TimeHList
        {
            // Filled on first read with "0" to "23"; Save passes the chosen value through
            // Convert.ToInt32 as the hour.
            get { if (_timeHList.Count == 0) { for (int x = 0; x < 24; x++) { _timeHList.Add(x.ToString()); } } return _timeHList; }
        }

        /// <summary>
        /// 运动时间 时
        /// </summary>
        public string MotionTimeH
        {
            get { return _motionTimeH; }
            set
            {
                // SetProperty raises change notification, so values that LoadData writes from the
                // background task reach the bound selector.
                SetProperty(ref _motionTimeH, value);
            }
        }
        /// <summary>
        /// 睡眠时间 时
        /// </summary>
        public string SleepTimeH
        {
            get { return _sleepTimeH; }
            set
            {
                SetProperty(ref _sleepTimeH, value);
            }
        }
        /// <summary>
        /// 睡眠时间 分
        /// </summary>
        public string SleepTimeMm
        {
            get { return _sleepTimeMm; }
            set
            {
                SetProperty(ref _sleepTimeMm, value);
            }
        }
        /// <summary>
        /// 运动时间 分
        /// </summary>
        public string MotionTimeMm
        {
            get { return _motionTimeMm; }
            set
            {
                SetProperty(ref _motionTimeMm, value);
            }
        }
        /// <summary>
        /// Raises change notification, so the view updates when the aggregator path sets the name.
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set
            {
                SetProperty(ref _patName, value);
            }
        }

        /// <summary>
        /// 获取或设置一个值，表示当前工作是否完成
        /// </summary>
        private bool _isProcessBusy = false;
        /// <summary>
        /// Read by the view as a busy state; true from the start of a lookup until the task's
        /// continuation runs.
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }
        #endregion  property
    }
}
