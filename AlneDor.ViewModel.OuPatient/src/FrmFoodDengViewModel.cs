/*
 * Backs the diet registration form for one outpatient. It loads that patient's diet record, lets
 * the view edit a copy, and saves it stamped with the logged-in user and server time. A patient
 * arrives either through the aggregator message "MyaboutViewModel-选择病人变更" or through
 * QuickSearchPatientCommand. Both paths reload the patient by ID on a background task, stop on
 * inactive or hidden patients, set CurrentPat and then call LoadData. LoadData keeps the stored
 * record in g_oldFoodDeng and binds a deep clone to FoodDeng, so CanCloes can compare the two;
 * Save needs CurrentPat, which CheckValidate enforces.
 */
namespace AlneDor.ViewModel.OuPatient
{
    using Model;
    using Model.Custom;
    using MvvmFrame.Auxiliary;
    using System;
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
    /// 饮食登记模板
    /// </summary>
    public class FrmFoodDengViewModel : ViewModelBase
    {
        #region  Filed

        private BsPatient _currentPat;
        /// <summary>
        /// Starts as an empty record so the bindings have an object before any patient is chosen;
        /// LoadData replaces it on every accepted patient change.
        /// </summary>
        private HmFoodDeng _foodDeng = new HmFoodDeng();
        private string _patName;
        #endregion  Filed

        /// <summary>
        /// 添加修改前的饮食信息
        /// </summary>
        private HmFoodDeng g_oldFoodDeng = new HmFoodDeng();

        #region  Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmFoodDengViewModel"/> class.
        /// </summary>
        public FrmFoodDengViewModel()
        {
            // Subscribing during construction means a patient change broadcast after this instance
            // exists is picked up without further setup.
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
                                                            // patient and record bound as they were.
                                                            if (currentPat != null)
                                                            {
                                                                // The database work runs on a background task;
                                                                // IsProcessBusy is set inside it, and the
                                                                // ContinueWith clears it whenever the task finishes,
                                                                // including after the early return or an exception.
                                                                System.Threading.Tasks.Task.Factory.StartNew(() =>
                                                                {
                                                                    IsProcessBusy = true;
                                                                    //防止存在注销病人做触发
                                                                    var currentPatt = DBClientService.GetModelByID<BsPatient>(currentPat.PatId);
                                                                    // The message carries only a query row, so the
                                                                    // patient is reloaded by PatId to read its current
                                                                    // IsActive and IsHide flags. An inactive or hidden
                                                                    // patient stops here, and the previous patient and
                                                                    // record stay bound.
                                                                    if (currentPatt.IsActive == false || currentPatt.IsHide == true)
                                                                    {
                                                                        // The reminder is a UI element, so it is posted
                                                                        // through the dispatcher instead of being shown from
                                                                        // the background thread.
                                                                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                                        {
                                                                            FrmMessageRemind.Show("该病人已被删除，无法调阅");
                                                                        });
                                                                        return;
                                                                    }
                                                                    // CurrentPat has to be set before LoadData, because
                                                                    // LoadData queries by CurrentPat.ID.
                                                                    CurrentPat = currentPatt;
                                                                    PatName = currentPatt.Name;
                                                                    LoadData();
                                                                }).ContinueWith(task1 => { IsProcessBusy = false; });
                                                            }
                                                        });
        }

        #endregion  Constructor

        #region  Methods
        /// <summary>
        /// 初始化按钮命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // The view's event payload arrives as an object; anything that is not an
            // EventInformation<EventArgs> becomes null through the 'as' cast.
            QuickSearchPatientCommand = new ViewModelCommand(obj =>
            {
                QuickSearchPatient(obj as EventInformation<EventArgs>);
            });
        }

        /// <summary>
        /// 加载方法
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            // Looks the diet record up by the patient's ID (PatId, one record per patient, as the
            // save keys it); a null result means the patient has no diet record yet, and
            // CanCloes then compares against null. The form edits a copy, so g_oldFoodDeng keeps
            // the loaded values for CanCloes.
            g_oldFoodDeng = DBClientService.Get<HmFoodDeng>("PatId=@0", CurrentPat.ID);
            // Without a stored record, the form gets a blank HmFoodDeng while g_oldFoodDeng stays
            // null.
            if (g_oldFoodDeng != null)
            {
                FoodDeng = g_oldFoodDeng.DeepClone() as HmFoodDeng;
            }
            else
            {
                FoodDeng = new HmFoodDeng();
            }
        }

        /// <summary>
        /// 快速选择病人的方法
        /// </summary>
        /// <param name="eventInformation"></param>
        private void QuickSearchPatient(EventInformation<EventArgs> eventInformation)
        {
            DispatcherHelper.Initialize();
            System.Threading.Tasks.Task tsak = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                IsProcessBusy = true;
                // Only a RoutedPropertyChangedEventArgs<int> carries a patient ID. Any other
                // payload returns early, and the continuation still resets IsProcessBusy.
                if (!(eventInformation.EventArgs is RoutedPropertyChangedEventArgs<int>))
                {
                    return;
                }
                // NewValue is the newly selected patient ID; a selector moving from 12 to 37 loads
                // patient 37.
                RoutedPropertyChangedEventArgs<int> changedArgs = (RoutedPropertyChangedEventArgs<int>)eventInformation.EventArgs;
                //当前病人id
                int patid = changedArgs.NewValue;
                //防止存在注销病人做触发
                var currentPatt = DBClientService.GetModelByID<BsPatient>(patid);
                if (currentPatt.IsActive == false || currentPatt.IsHide == true)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        FrmMessageRemind.Show("该病人已被删除，无法调阅");
                    });
                    return;
                }
                // PatName is not set on this path; the layout shows CurrentPat.Name.
                CurrentPat = currentPatt;
                LoadData();
            }).ContinueWith(task1 => { IsProcessBusy = false; });

        }

        /// <summary>
        /// 检查是否已选择病人
        /// </summary>
        /// <returns></returns>
        protected override bool CheckValidate()
        {
            // Save calls this first, so nothing is saved without a patient. The check does not
            // look at anything the user typed into FoodDeng.
            if (CurrentPat == null)
            {
                FrmMessageRemind.Show("请选择病人");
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
            // These stamps overwrite whatever the loaded record held. Adviser and operator both
            // become the logged-in user, and the time comes from the server rather than the local
            // clock.
            FoodDeng.AdviserId = UserProfiles.UserID;
            // Taking PatId from CurrentPat links a blank record created by LoadData to the patient
            // at save time.
            FoodDeng.PatId = CurrentPat.ID;
            FoodDeng.OperId = UserProfiles.UserID;
            FoodDeng.OperName = UserProfiles.UserName;
            FoodDeng.LastOperDate = DBClientService.GetServerTime();
            ReturnValue result = OuPatientBusiness.SaveFirstHmFoodDeng(FoodDeng);
            // The message for the returned code is shown on success and on failure alike; only
            // ErrorCode 1 makes Save return true.
            FrmMessageRemind.Show(Errors.GetErrorMessage(result.ErrorCode));
            return result.ErrorCode == 1;
            #endregion 保存
        }
        /// <summary>
        /// 判断用户是否填写信息
        /// 给关闭使用 
        /// </summary>
        /// <returns></returns>
        public bool CanCloes()
        {
            //以前信息是空的，而现在有信息了，代表用户填写了信息
            // True when the form record differs from the record loaded for this patient, so
            // closing can warn about unsaved input.
            return Utils.InfoIsChange<HmFoodDeng>(FoodDeng, g_oldFoodDeng);
        }
        #endregion  Methods

        #region  property

        /// <summary>
        /// Quicks the search patient command.
        /// </summary>
        public ICommand QuickSearchPatientCommand { get; private set; }
        /// <summary>
        /// Gets or sets the deng.
        /// </summary>
        /// <value>The deng.</value>
        public HmFoodDeng FoodDeng
        {
            get { return _foodDeng; }
            // SetProperty raises change notification, so the form rebinds when LoadData swaps in a
            // new record.
            set { SetProperty(ref _foodDeng, value); }
        }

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
        /// The setter stores the value without raising change notification, unlike the other bound
        /// properties here.
        /// </summary>
        public string PatName { 
            get { return _patName; }
            set { _patName = value; }
        }

        /// <summary>
        /// 获取或设置一个值，表示当前工作是否完成
        /// </summary>
        private bool _isProcessBusy = false;
        /// <summary>
        /// Set from the background tasks and read by the view as a busy state. It is true from the
        /// start of a lookup until the task's continuation runs.
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }
        #endregion  property
    }
}
