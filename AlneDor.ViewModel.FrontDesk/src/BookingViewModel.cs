/*
 * Sets up the state of the front-desk booking view. The constructor reads the IsEnableNewBooking
 * system setting and runs the Init loading step only for the older booking layout. It then wires
 * the commands and builds the module list from the current user's role. The IsEnableNewBooking
 * setter keeps BookedContentVisibility in step, so the booked content is hidden when the new
 * booking is on. _isLoading starts true and is cleared by Init's continuation once Init's
 * background task has ended.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.Framework.Services;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Client.Base.BaseForm;
using AlneDor.WebInterface;
using AlneDor.Client.Base;


namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 预约
    /// </summary>
    public class BookingViewModel : ViewModelBase
    {   /// <summary>
        /// 关注异步过程
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(BookingViewModel));
        private BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        private BackgroundWorker bwTodayPatient = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        private BackgroundWorker bwGetOldPatientList = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool IsActive { set; get; }
        /// <summary>
        /// 在加载过程中是否需要同时调用接口获取相关加载信息（患者、病人=带过中已经加载过，会重复导致出问题）
        /// </summary>
        private bool _isEnableLoadInterface = false;

        /// <summary>
        /// 是否正在加载
        /// </summary>
        private bool _isLoading = true;  
        /// <summary>
        /// 时段ID，用于判断是否已选择
        /// </summary>
        private int _timeSpanID = 0;
        /// <summary>
        /// 关闭预约界面
        /// </summary>
        public Action CloseFrmEditBooking;

        private bool _isEnableNewBooking;
        private Visibility _bookedContentVisibility;
        private List<DisplayModule> _lstDisplayModule;
        /// <summary>
        /// 构造函数，初始化
        /// </summary>
        public BookingViewModel()
        {
            try
            {
                // The comparison is exact and case-sensitive, so only the string "true" turns the
                // new booking on; "True", an empty value or null leave it off. Assigning through
                // the property also sets BookedContentVisibility.
                this.IsEnableNewBooking = Utils.GetSystemSettingEx("IsEnableNewBooking") == "true";
                _isLoading = true;
                // Init runs only for the older layout, and Init is the step that later sets
                // _isLoading back to false.
                if (!IsEnableNewBooking)
                {
                    Init();
                }
                InitCommand();

                //获取登录框模块权限信息
                if (UserProfiles.CurrentAuthority!=null)
                {
                    // Takes the first authority entry whose key ID is A3 or whose title is one of
                    // the two front-desk titles. If no entry matches, roleInfo is null and null is
                    // passed on as the module list source.
                    var roleInfo = UserProfiles.CurrentAuthority.FirstOrDefault(u => u.Key.ID == "A3" || u.Key.Title=="前台咨询" || u.Key.Title=="前台业务");
                    LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(roleInfo?.Value.ToList());
                }

                // This is set last, so IsActive keeps its default of false when an earlier step
                // throws and the error dialog is shown instead.
                IsActive = true;
            }
            catch (Exception ex)
            {
                BaseForm.FrmShowError.Show(ex);
            }
        }

        /// <summary>
        /// 生日计算
        /// </summary>
        public Action SetBabyClick { get; set; }
        public bool IsEnableNewBooking
        {
            get { return _isEnableNewBooking; }
            set
            {
                SetProperty<bool>(ref this._isEnableNewBooking, value);

                // Setting true gives Collapsed and setting false gives Visible. The visibility is
                // reassigned on every set, even when the value has not changed.
                if (IsEnableNewBooking)
                {
                    this.BookedContentVisibility = Visibility.Collapsed;
                }
                else
                {
                    this.BookedContentVisibility = Visibility.Visible;
                }
            }
        }

        public Visibility BookedContentVisibility
        {
            get { return _bookedContentVisibility; }
            set { SetProperty<Visibility>(ref this._bookedContentVisibility, value); }
        }
        /// <summary>
        /// 模块权限信息集合
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get
            {
                return _lstDisplayModule;
            }
            set
            {
                this.SetProperty<List<DisplayModule>>(ref this._lstDisplayModule, value);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            Task tskSetSpace = Task.Factory.StartNew(
                () =>
                {
                    try
                    {


                    }
                    catch (Exception ex)
                    {
                        BaseForm.FrmShowError.Show(ex);
                    }
                }).ContinueWith(
                    task1 =>
                    {
                        try
                        {

                            // ContinueWith is given no options, so this runs after the first task
                            // ends however it ended, and _isLoading becomes false even after an
                            // error there.
                            _isLoading = false;
                        }
                        catch (Exception ex)
                        {
                            BaseForm.FrmShowError.Show(ex);
                        }
                    }

                    );
        }
    }
}
