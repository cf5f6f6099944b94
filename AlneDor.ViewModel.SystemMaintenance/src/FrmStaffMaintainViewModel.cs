/*
 * Drives a staff account maintenance screen. It loads user accounts and lookup lists (departments,
 * job titles, roles, title categories, locations) and filters the accounts for a grid. The
 * operator can create, edit, validate and save a user, change the photo, pick locations, reset the
 * password and open the role permission settings. The constructor wires commands and event
 * subscriptions, then starts a BackgroundWorker that loads the user list; the view's Loaded
 * command later supplies the DataGrid and starts four delegate loaders whose callbacks fill the
 * lookup lists. Selecting a row puts that user in SelectedUser and, through a second worker,
 * fetches its photo, caching photo-bearing clones by user ID. _bsUserList holds the loaded
 * accounts, while BsUserList is the filtered view bound to the grid, which search, reset, save and
 * refresh rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Client.Base;
using BaseForm = AlneDor.Client.Base.BaseForm;
using System.Text.RegularExpressions;
using AlneDor.Framework.Services;
using AlneDor.Model.EnumDefine;
using AlneDor.Config.Service;
using AlneDor.Config.Common;

using SystemCommon = AlneDor.Config.Common.SystemCommon;
using System.Windows.Controls;
using AlneDor.Config.Business;
using AlneDor.Reports;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 界面-账号管理模块
    /// </summary>
    public class FrmStaffMaintainViewModel : ViewModelBase
    {
        #region variable
        /// <summary>
        /// Text argument passed to the location selection window in BtnSelectBelongClickExecute;
        /// the same window type serves both location pickers, and the two calls differ in this
        /// argument and in the current selection they pass.
        /// </summary>
        private const string _belong = "选择人员所属";
        private const string _selectLogin = "选择可登录";

        /// <summary>
        /// Holds the same value as the literal that LoadRoleList, UcFrmStaffMaintainLoadedExecute
        /// and DrgUserInfoMouseClickExecute compare with UserProfiles.UserID to grant full editing.
        /// </summary>
        private const int _userId = 9;//账号管理userid
        /// <summary>
        /// Function ID that BtnResetPassWordClickExecute looks for in _lstUspWindowOperFunction; at
        /// least one match allows a password reset.
        /// </summary>
        private const int _functionId = 13;//重置密码权限
        /// <summary>
        /// Raw bytes of the photo being edited; GetSelectedUser copies them into PictureSource at
        /// save time, so a null here saves the user without a picture.
        /// </summary>
        private byte[] _doctorPhoto = null;
       
        /// <summary>
        /// Bitmap shown in the view; GetPhoto, upload, delete, new-user and row-click each set it
        /// together with _doctorPhoto so the displayed and saved photo stay matched.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _photo = null;
        private bool _isEnable = false;
        private bool _isCanChange = false;
        /// <summary>
        /// Public backing field of SelectedUser, so code that writes it directly bypasses the
        /// property setter and its change notification.
        /// </summary>
        public BsUser _selectedUser = null;
        /// <summary>
        /// Radio-style sex flags: SetSex clears all three and sets one, and GetSex reads them in
        /// Male, Female, Other order.
        /// </summary>
        private bool _male = false;
        private bool _female = false;
        private bool _other = false;
        /// <summary>
        /// Bound busy indicator, set true as soon as the user-list worker begins.
        /// </summary>
        private bool _progressIsBusy = false;
        /// <summary>
        /// Loader delegates assigned in InitCommand and started with BeginInvoke, so each list
        /// loads on a thread-pool thread and arrives through its matching callback.
        /// </summary>
        private Func<List<BsDocLevel>> _funcBsDocLevel = null;
        private Func<List<GblRole>> _funcGblRole = null;
        private Func<List<BsRegType>> _funcBsRegType = null;
        private Func<List<BsLocation>> _funcBsLocation = null;
        /// <summary>
        /// Grid captured by the Loaded command; while it is null, the list worker's completion
        /// handler stops before binding rows.
        /// </summary>
        public DataGrid _dataGrid = null;

        /// <summary>
        /// 与后台线程进行交互的类
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundThread = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

        /// <summary>
        /// 与病人DO后台线程进行交互的类
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundThreadPtDo = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

        /// <summary>
        /// 编辑权限
        /// </summary>
        private bool _isEnabledEdit = false;
        /// <summary>
        /// 内容展示的位置
        /// </summary>
        private object _layoutDisplayContent = null;
        /// <summary>
        /// 是否管理员
        /// </summary>
        private bool _isAdminEditable = true;
        /// <summary>
        /// 搜索条件
        /// </summary>
        private string _searchCondion = string.Empty;
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _isActive = true;
        /// <summary>
        /// 用户列表
        /// </summary>
        private List<BsUser> _bsUserBdList = new List<BsUser>();
        /// <summary>
        /// 职称列表
        /// </summary>
        private List<BsDocLevel> _bsDocLevelList = new List<BsDocLevel>();
        /// <summary>
        /// 角色列表
        /// </summary>
        private List<GblRole> _gblRoleList = new List<GblRole>();
        /// <summary>
        /// 职称类别列表
        /// </summary>
        private List<BsRegType> _bsRegTypeList = new List<BsRegType>();
        /// <summary>
        /// list地点
        /// </summary>
        private List<BsLocation> _bsLocationList = new List<BsLocation>();
        /// <summary>
        /// 编辑(true),保存(false)
        /// </summary>
        private bool _isEditStatus = true;
        /// <summary>
        /// 查看状态
        /// </summary>
        private bool _isViewStatus = true;
        /// <summary>
        /// 登录地点Id拼接
        /// </summary>
        private string _locationIDs = string.Empty;

        /// <summary>
        /// 科室列表
        /// </summary>
        private List<BsDepartment> _bsDepartmentList = new List<BsDepartment>();

        /// <summary>
        /// 安排科室列表
        /// </summary>
        private List<BsDepartment> _departmentList = new List<BsDepartment>();

        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime _beginDate = DBClientService.GetServerTime().AddMonths(-1);

        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime _enterlDate = DBClientService.GetServerTime();

        /// <summary>
        /// 发红包显示状态
        /// </summary>

        private string _showGiveRedEnvelopes = EnumCheckShow.Collapsed.ToString();
        #endregion variable

        /// <summary>
        /// Aggregator keyed by this view model's type; BtnSetClickExecute publishes the selected
        /// role through it, addressed to FrmJurisdictionSetViewModel.
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmStaffMaintainViewModel));
 
        /// <summary> 
        /// 默认密码
        /// </summary>
        private string DefaultPassword = "1";
        /// <summary>
        /// 双击编辑
        /// </summary >
        public int ClickCount = 0;

        /// <summary>
        /// 医生照片实体
        /// </summary>
        BsUserPhoto _bsUserPhoto = new BsUserPhoto();

        /// <summary>
        /// list子列表
        /// </summary>
        public List<BsUser> _bsUserList = new List<BsUser>();

        /// <summary>
        /// Per-user cache of SelectedUser clones that already carry a photo, keyed by user ID;
        /// GetUserCache reads it so revisiting a row skips the photo fetch, and the photo worker
        /// and RenewCacheEntity replace entries.
        /// </summary>
        private Dictionary<int, BsUser> _dictionaryBsUser = new Dictionary<int, BsUser>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmStaffMaintainViewModel() : base()
        {
            // Commands and loader delegates must exist before the view binds, and the subscription
            // set up next invokes _funcBsLocation, which InitCommand assigns.
            this.InitCommand();

            this.SubscribeInit();

            this._backgroundThread.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundThread_DoWork);
            this._backgroundThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundThread_RunWorkerCompleted);
            // The user list starts loading here, before the view has handed over its DataGrid.
            this._backgroundThread.RunWorkerAsync();

            // The photo worker is only wired here; GetUserCache starts it when the selected user
            // has no photo in memory.
            this._backgroundThreadPtDo.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundThreadPtDo_DoWork);
            this._backgroundThreadPtDo.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundThreadPtDo_RunWorkerCompleted);
        }

        /// <summary>
        /// 后台线程作业处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread and sets bound properties directly from it.
            ProgressIsBusy = true;
            // Departments come from the local cache sorted by their OrderBy value; each row click
            // copies this list into DepartmentList.
            BsDepartmentList = UtilsLocCache.GetCacheAll<BsDepartment>(true).OrderBy(t => t.OrderBy).ToList();
            // Full account list ordered by ID, kept as the unfiltered source for every later
            // filter and duplicate check.
            _bsUserList = AlneDor.Config.Service.SystemMaintenance.GetLstBsUser().OrderBy(t => t.ID).ToList();
            // The red envelope option is shown by default and hidden again below unless the role
            // string is the Admin role.
            ShowGiveRedEnvelopes = EnumCheckShow.Show.ToString();

            // UserRoleIDs is a string, so the Admin enum value is converted to text for an exact
            // comparison.
            if (UserProfiles.UserRoleIDs != ((int)EnumRole.Admin).ToString())
            {
                ShowGiveRedEnvelopes = EnumCheckShow.Collapsed.ToString();
                // Non-admins see only accounts at their own location, excluding admin and
                // clinic-admin roles; because _bsUserList itself is narrowed, later searches and
                // in-memory duplicate checks see only this subset.
                _bsUserList = _bsUserList.FindAll(t => t.LocationId == UserProfiles.LocationID && (t.RoleId!= (int)EnumRole.Admin && t.RoleId!= (int)EnumRole.ClinicAdmin));
            }
            else if(UserProfiles.UserRoleIDs == ((int)EnumRole.ClinicAdmin).ToString() && UserProfiles.UserRoleIDs != ((int)EnumRole.Admin).ToString())
            {
                _bsUserList = _bsUserList.FindAll(t => t.LocationId == UserProfiles.LocationID && (t.RoleId != (int)EnumRole.ClinicAdmin));
            }
            // Grid view: users whose IsActive matches the current filter, most recently modified
            // first.
            BsUserList = _bsUserList.FindAll(t => t.IsActive == IsActive).OrderByDescending(t => t.ModiTime).ToList();
        }

        /// <summary>
        /// 后台线程结束处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // With no accounts nothing is selected and the grid stays unbound.
            if (BsUserList.Count == 0)
            {
                return;
            }
            // The first row becomes SelectedUser before the grid check, so the detail panel has
            // data even when no grid is known yet.
            SelectedUser = BsUserList.FirstOrDefault();
            if (_dataGrid == null)
            {
                return;
            }

            // Setting ItemsSource and index 0 directly lets DrgUserInfoMouseClickExecute read
            // SelectedItem as if the first row had been clicked.
            _dataGrid.ItemsSource = BsUserList;
            _dataGrid.SelectedIndex = 0;
            DrgUserInfoMouseClickExecute();

            this.ProgressIsBusy = false;

        }

        /// <summary>
        /// 病人DO后台线程作业处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundThreadPtDo_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // SelectedUser is read when the worker runs, not when it was requested, which is why
            // the completion handler compares user IDs.
            _bsUserPhoto = AlneDor.Config.Service.SystemMaintenance.GetBsUserPhoto(SelectedUser.ID);//通过传递选择用户id获取其中医头像实体
        }

        /// <summary>
        /// 后台线程结束处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _backgroundThreadPtDo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Photo fields apply only when a record was found (ID above zero) and belongs to the
            // user still selected; for example, if the selection moved from user 5 to user 8, a
            // photo with UserID 5 does not match 8 and user 8 is left unchanged.
            if (_bsUserPhoto.ID > 0 && SelectedUser.ID == _bsUserPhoto.UserID)
            {
                SelectedUser.PictureSource = _bsUserPhoto.PictureSource;
                SelectedUser.Specialty = _bsUserPhoto.Specialty;
            }            

            // The clone gives SelectedUser a new reference so its setter sees a changed value, and
            // later form edits go to the copy rather than to the row object in BsUserList.
            SelectedUser = SelectedUser.DeepClone() as BsUser;
            // Users without a photo are not cached, so selecting them again repeats the fetch.
            if (SelectedUser.PictureSource == null)
            {
                return;
            }
            // Replace-or-add by ID; removing first avoids the duplicate-key exception that
            // Dictionary.Add throws.
            if (_dictionaryBsUser.Keys.Contains(SelectedUser.ID))
            {
                _dictionaryBsUser.Remove(SelectedUser.ID);
                _dictionaryBsUser.Add(SelectedUser.ID, SelectedUser);
            }
            else
            {
                _dictionaryBsUser.Add(SelectedUser.ID, SelectedUser);
            }

            if (SelectedUser.PictureSource != null)
            {
                // Fills both the byte array and the display bitmap from the fetched photo.
                GetPhoto(SelectedUser.PictureSource);
            }

        }       
        #region init Command
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            #region 员工加载异步读取属性 
            // These must be assigned before UcFrmStaffMaintainLoadedExecute or the base-table
            // subscription invokes them.
            _funcBsDocLevel = LoadDocLevList;
            _funcGblRole = LoadRoleList;
            _funcBsRegType = LoadRegTypeList;
            _funcBsLocation = LoadLocationList;
            #endregion
            #region 权限命令
            //表格加载，第一次
            UcFrmStaffMaintainLoadedCommand = new ViewModelCommand(UcFrmStaffMaintainLoadedExecute);
            //新增，编辑后触发
            BtnSaveStaffClickCommand = new ViewModelCommand(param => BtnSaveStaffClickExecute(param));
            //新增
            BtnNewStaffClickCommand = new ViewModelCommand(delegate { this.BtnNewStaffClickExecute(); });
            //照片
            UpPhotoMouseDoubleClickCommand = new ViewModelCommand(param => UpPhotoMouseDoubleClickExecute(param));
            //单击记录，查询基础信息
            DrgUserInfoMouseClickCommand = new ViewModelCommand(param => DrgUserInfoMouseClickExecute());
            //用户名失去焦点
            TxtUserNameLostFocusCommand = new ViewModelCommand(param => TxtUserNameLostFocusExecute(param));
            //角色选择项变更
            CboRoleSelectionChangedCommand = new ViewModelCommand(param => CboRoleSelectionChangedExectue());
            //值改变触发编辑事件
            DrgUserInfoModifyCommand = new ViewModelCommand(param => DrgUserInfoModifyExecute(param as EventInformation<EventArgs>));
            //刷新
            RefreshCommand = new ViewModelCommand(param => Refresh());
            //查询
            BtnSearchClickCommand = new ViewModelCommand(param => BtnSearchClickExecute());
            //权限控制
            BtnSetClickCommand = new ViewModelCommand(param => BtnSetClickExecute());
            //删除照片
            BtnDeletePhotoCommand = new ViewModelCommand(param => BtnDeletePhotoExecute(param));
            //重置
            BtnResetClickCommand = new ViewModelCommand(BtnResetClickExecute);
            //重置密码
            BtnResetPassWordClickCommand = new ViewModelCommand(param => BtnResetPassWordClickExecute(param));
            //所属
            BtnSelectBelongClickCommand = new ViewModelCommand(param => BtnSelectBelongClickExecute());
            //可登录
            BtnSelectLoginClickCommand = new ViewModelCommand(param => BtnSelectLoginClickExecute());
#endregion
       }
        #endregion

        /// <summary>
        /// 订阅初始
        /// </summary>
        private void SubscribeInit()
        {
            // Role reload request: besides the channel name, the payload must equal the exact text
            // before roles are reloaded.
            base.EventAggregatorInstance.Subscribe<string>(this, "FrmStaffMaintainViewModel-刷新角色", (result) =>
            {
                if (result == "刷新角色")
                {
                    RehschRole();
                }
            });

            // Base-table change notice; only a BsLocation change reloads locations, through the
            // same loader and callback used at startup.
            this.EventAggregatorInstance.Subscribe<string>(this, "基本表更新通知", (model) =>
            {
                if (model == "BsLocation")
                {
                    _funcBsLocation.BeginInvoke(new AsyncCallback(LocationLoaderCallBack), _funcBsLocation);
                }                             
            });
        }

        /// <summary>
        /// 刷新角色
        /// </summary>
        private void RehschRole()
        {
            DispatcherHelper.Initialize();
            // Both cache reads run off the UI thread; only the list assignment and the RoleId
            // check are marshalled back through the dispatcher.
            Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        // Unfiltered role set, used only for the existence test below.
                        List<GblRole> allRoles = UtilsLocCache.GetCacheAll<GblRole>(false);
                        // List for the role combo box, which omits admin roles for everyone except
                        // user 9.
                        List<GblRole> GblRoleList = LoadRoleList();
                        DispatcherHelper.CheckBeginInvokeOnUI<List<GblRole>>(
                            (roleList) =>
                            {
                                this.GblRoleList = roleList;
                                // -1 stands for no role here, so a role already cleared is not
                                // checked again.
                                if (SelectedUser.RoleId != -1)
                                {
                                    // 角色已删除时才清空；管理员角色只是不在列表中
                                    int index = allRoles.Where(t => t.ID == SelectedUser.RoleId).Count();
                                    if (index == 0)
                                    {
                                        SelectedUser.RoleId = -1;
                                    }
                                }
                            }
                            , GblRoleList);
                    }
                    catch (Exception ex)
                    {
                        // Errors from either cache read are shown to the user instead of being
                        // lost inside the task.
                        BaseForm.FrmShowError.Show(ex);
                    }
                });
        }

        #region 属性加载器
        /// <summary>
        /// 异步获得职称列表
        /// </summary>
        /// <returns></returns>
        private List<BsDocLevel> LoadDocLevList()
        {
            // Title levels sorted by their OrderBy field.
            var DocLevelList = UtilsLocCache.GetCacheAll<BsDocLevel>(true).OrderBy(t => t.OrderBy).ToList();
     
            return DocLevelList;
        }

        /// <summary>
        /// 异步获得角色列表
        /// </summary>
        /// <returns></returns>
        private List<GblRole> LoadRoleList()
        {
            var roleList = UtilsLocCache.GetCacheAll<GblRole>(true).OrderBy(t => t.OrderBy).ToList();
            // Only user 9, the same value as _userId, keeps the admin and clinic-admin roles;
            // everyone else gets them filtered out.
            if (UserProfiles.UserID != 9)
            {
                roleList = roleList.Where(t => t.ID != (int)EnumRole.Admin && t.ID != (int)EnumRole.ClinicAdmin).ToList();
            }
            return roleList;
        }

        /// <summary>
        /// 异步获得职称类别列表
        /// </summary>
        /// <returns></returns>
        private List<BsRegType> LoadRegTypeList()
        {
            return UtilsLocCache.GetCacheAll<BsRegType>(true).OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        /// 异步获得地点列表
        /// </summary>
        /// <returns></returns>
        private List<BsLocation> LoadLocationList()
        {
            // Locations come straight from the database rather than the local cache; inactive ones
            // are dropped in LocationLoaderCallBack.
            return DBClientService.GetAllList<BsLocation>();
        }
        #endregion 

        /// <summary>
        /// 是否可以保存
        /// </summary>
        /// <returns></returns>
        private bool IsCheckSave()
        {
            // Checks run in order and stop at the first failure, each with its own message:
            // account code, mobile, login locations, then IsCheckMessage. Whitespace-only text
            // counts as empty because of the Trim test.
            if (string.IsNullOrEmpty(SelectedUser.Code) || SelectedUser.Code.Trim() == string.Empty)
            {
                FrmMessageRemind.Show("登陆账号账号不能为空!");
                return false;
            }
            else if (string.IsNullOrEmpty(SelectedUser.Mobile) || SelectedUser.Mobile.Trim() == string.Empty)
            {
                FrmMessageRemind.Show("手机号码不能为空，请重新输入!");
                return false;
            }
            else if (string.IsNullOrEmpty(LocationIDs))
            {
                FrmMessageRemind.Show("登录诊所不能为空！");
                return false;
            }

            bool success = IsCheckMessage();

            return success;
        }

        /// <summary>
        /// 是否可以保存
        /// </summary>
        /// <returns></returns>
        private bool IsCheckMessage()
        {
            // ID 0 marks an account not yet saved, as created by BtnNewStaffClickExecute.
            if (SelectedUser.ID == 0)
            {
                // New codes are checked against the database, which covers accounts outside the
                // location-filtered _bsUserList.
                if (DBClientService.GetList<BsUser>("Code=@0", SelectedUser.Code).Any())
                {
                    FrmMessageRemind.Show("登陆账号已存在，请重新输入!");
                    return false;
                }

                // Mobile duplicates are checked only against the in-memory _bsUserList, which for
                // non-admins holds just their location's accounts.
                if (_bsUserList.Find(t => t.Mobile == SelectedUser.Mobile) != null)
                {
                    FrmMessageRemind.Show("网站或APP登陆账号已存在，请重新输入!");
                    return false;
                }
                // A department is required only when creating an account.
                if (SelectedUser.DepartmentID <= 0)
                {
                    FrmMessageRemind.Show("医生的科室不能为空！");
                    return false;
                }
            }
            else
            {
                // A birth date equal to today's local date asks for confirmation; declining
                // cancels the save.
                if (SelectedUser.BirthDate == DateTime.Now.Date)
                {
                    var flag = FrmMessageBox.ShowDialog("确定将出生日期默认设置为今天吗？", "系统提示").Value;
                    if (!flag)
                    {
                        return false;
                    }
                }


                // An existing account may keep its own code; a match fails only when it belongs to
                // a different ID.
                var temp = _bsUserList.Find(t => t.Code == SelectedUser.Code);
                if (temp != null)
                {
                    if (temp.ID != SelectedUser.ID)//修改信息不能修改登录账号int类型
                    {
                        FrmMessageRemind.Show("登陆账号已存在，请重新输入!");
                        return false;
                    }
                }

                // Only RoleId 0 is rejected; other values, such as -1, pass this check.
                if (SelectedUser.RoleId == 0)
                {
                    FrmMessageRemind.Show("角色不能为空！");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps the byte array for saving and a decoded BitmapImage for display in step.
        /// </summary>
        private void GetPhoto(byte[] Photo)
        {

            this.DoctorPhoto = Photo;
            this.Photo = FileHelper.ByteArrayToBitmapImage(Photo);

        }

        /// <summary>
        /// 获取性别
        /// </summary>
        /// <returns></returns>
        private string GetSex()
        {
            // Male wins when several flags are true; with none set the result is Other.
            if (Male)
            {
                return EnumSex.Male.ToString();
            }
            else if (Female)
            {
                return EnumSex.Female.ToString();
            }
            else
            {
                return EnumSex.Other.ToString();
            }
        }
        /// <summary>
        /// 设置性别
        /// </summary>
        private void SetSex()
        {
            // All three are cleared first so that exactly one ends up true.
            this.Male = false;
            this.Female = false;
            this.Other = false;
            if (SelectedUser != null)
            {
                // Any Sex text other than the Male or Female names, including null, maps to Other.
                if (SelectedUser.Sex == EnumSex.Male.ToString())
                {
                    this.Male = true;
                }
                else if (SelectedUser.Sex == EnumSex.Female.ToString())
                {
                    this.Female = true;
                }
                else
                {
                    this.Other = true;
                }
            }
            else
            {
                // With no selected user the form shows Other.
                this.Other = true;
            }
        }

        #region 回调函数
        /// <summary>
        /// 主要的用户列表、用户属性数据源异步回调函数
        /// </summary>
        /// <param name="iAsyncResult"></param>
        private void DocLevLoaderCallBack(IAsyncResult iAsyncResult)
        {
            // AsyncState carries the delegate itself, passed as the last BeginInvoke argument,
            // because EndInvoke must be called on it.
            Func<List<BsDocLevel>> gridLoader = iAsyncResult.AsyncState as Func<List<BsDocLevel>>;
            //如果完成
            if (iAsyncResult.IsCompleted)
            {
                try
                {
                    // EndInvoke returns the loaded list and rethrows any exception the loader
                    // raised, which the catch reports; this runs on the thread-pool thread that
                    // ran the loader.
                    this.BsDocLevelList = gridLoader.EndInvoke(iAsyncResult);
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);

                }
            }
            else
            {
                FrmMessageRemind.Show("获取数据失败");
            }
        }

        /// <summary>
        /// 角色异步回调函数
        /// </summary>
        /// <param name="iAsyncResult"></param>
        private void RoleLoaderCallBack(IAsyncResult iAsyncResult)
        {
            Func<List<GblRole>> gridLoader = iAsyncResult.AsyncState as Func<List<GblRole>>;
            //如果完成
            if (iAsyncResult.IsCompleted)
            {
                try
                {
                    // Rethrown loader errors land in the catch below, as in the other callbacks.
                    this.GblRoleList = gridLoader.EndInvoke(iAsyncResult);
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);

                }
            }
            else
            {
                FrmMessageRemind.Show("获取数据失败");
            }
        }

        /// <summary>
        /// 职称类别异步回调函数
        /// </summary>
        /// <param name="iAsyncResult"></param>
        private void RegTypeLoaderCallBack(IAsyncResult iAsyncResult)
        {
            Func<List<BsRegType>> gridLoader = iAsyncResult.AsyncState as Func<List<BsRegType>>;
            //如果完成
            if (iAsyncResult.IsCompleted)
            {
                try
                {
                    // Same EndInvoke pattern: the returned list, or the loader's exception, is
                    // handled here.
                    this.BsRegTypeList = gridLoader.EndInvoke(iAsyncResult);
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);

                }
            }
            else
            {
                FrmMessageRemind.Show("获取数据失败");
            }
        }

        /// <summary>
        /// 地区异步回调函数
        /// </summary>
        /// <param name="iAsyncResult"></param>
        private void LocationLoaderCallBack(IAsyncResult iAsyncResult)
        {
            Func<List<BsLocation>> gridLoader = iAsyncResult.AsyncState as Func<List<BsLocation>>;
            //如果完成
            if (iAsyncResult.IsCompleted)
            {
                try
                {
                    this.BsLocationList = gridLoader.EndInvoke(iAsyncResult);
                    // Only active locations are offered in the pickers; the unfiltered result is
                    // assigned briefly before being replaced.
                    this.BsLocationList = this.BsLocationList.Where(m => m.IsActive == true).ToList();
                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);

                }
            }
            else
            {
                FrmMessageRemind.Show("获取数据失败");
            }
        }
        #endregion
        /// <summary>
        /// 刷新
        /// </summary>
        protected override void Refresh()
        {
            // A refresh requested while a load is still running is ignored rather than queued.
            if (!_backgroundThread.IsBusy)
            {
                _backgroundThread.RunWorkerAsync();
            }
        }
        
        /// <summary>
        /// 执行员工表格加载
        /// </summary>
        /// <param name="parameter"></param>
        private void UcFrmStaffMaintainLoadedExecute(object parameter)
        {
            // A null parameter keeps any grid captured earlier.
            if (parameter != null)
            {
                this._dataGrid = parameter as System.Windows.Controls.DataGrid;
            }

            // The four lookups start in parallel, and each list is filled by its own callback in
            // whatever order they finish.
            this._funcBsDocLevel.BeginInvoke(new AsyncCallback(DocLevLoaderCallBack), _funcBsDocLevel);
            this._funcGblRole.BeginInvoke(new AsyncCallback(RoleLoaderCallBack), _funcGblRole);
            this._funcBsRegType.BeginInvoke(new AsyncCallback(RegTypeLoaderCallBack), _funcBsRegType);
            this._funcBsLocation.BeginInvoke(new AsyncCallback(LocationLoaderCallBack), _funcBsLocation);


            // Only user 9 gets editing; others lose IsAdminEditable, while IsEnabledEdit keeps its
            // current value.
            if (UserProfiles.UserID == 9)
            {
                IsEnabledEdit = true;
            }
            else
            {
                IsAdminEditable = false;
            }

        }
        /// <summary>
        /// 执行员工列表表格重置
        /// </summary>
        /// <param name="obj"></param>
        private void BtnResetClickExecute(object obj)
        {

            // Setting SearchCondion already triggers SearchCondionSelectChange, which filters with
            // the old IsActive, so the list is filtered again after IsActive is reset.
            SearchCondion = string.Empty;// 查询条件
            IsActive = true; // 是否在职
            // The date range returns to one month back through now, both taken from server time as
            // in the field initializers; the reset filter itself does not apply these dates.
            BeginDate = DBClientService.GetServerTime().AddMonths(-1);// 开始日期
            EnterlDate = DBClientService.GetServerTime();//结束日期

            //数据过滤
            BsUserList = _bsUserList.FindAll(t => t.IsActive == IsActive);
        }

        /// <summary>
        /// 执行员工列表查询
        /// </summary>
        private void BtnSearchClickExecute()
        {
            //数据过滤
            BsUserList = _bsUserList.FindAll(t => t.IsActive == IsActive);
            //姓名
            if (!string.IsNullOrEmpty(SearchCondion))
            {
                // Substring match on name, code or mobile; for example, "138" matches mobile
                // "13812345678". Name and Mobile are null-checked before Contains.
                BsUserList = BsUserList.FindAll(t => (!string.IsNullOrEmpty(t.Name) && t.Name.Contains(SearchCondion)) || t.Code.Contains(SearchCondion) || (!string.IsNullOrEmpty(t.Mobile) && t.Mobile.Contains(SearchCondion)));
            }
            //时间 最后一次修改情况
            if (BeginDate.Date <= EnterlDate.Date)
            {
                // Filters on OperTime, both ends inclusive by date; if BeginDate is after
                // EnterlDate, for example the 10th to the 5th, the date filter is skipped and all
                // text matches remain.
                BsUserList = BsUserList.FindAll(t => t.OperTime.Date >= BeginDate.Date && t.OperTime.Date <= EnterlDate.Date);
            }
            // Cloning yields a new list reference, so the property value changes and the grid
            // receives fresh item objects.
            BsUserList = BsUserList.DeepClone() as List<BsUser>;
        }

        /// <summary>
        /// 执行员工结果变更  
        /// </summary>
        /// <param name="eventInformation"></param>
        private void DrgUserInfoModifyExecute(EventInformation<EventArgs> eventInformation)
        {
            if (eventInformation != null)
            {
                // A mouse event continues only for a left-button press that did not start on the
                // scroll viewer, a scrollbar chrome part or a column header border; other event
                // types, or a null event, go straight to edit mode.
                if (eventInformation.EventArgs is MouseEventArgs)
                {
                    MouseEventArgs e = eventInformation.EventArgs as MouseEventArgs;
                    if (!(e.LeftButton == MouseButtonState.Pressed && !(e.OriginalSource is ScrollViewer) && e.OriginalSource.GetType().FullName != "Microsoft.Windows.Themes.ScrollChrome") || e.OriginalSource.GetType().FullName == "Microsoft.Windows.Themes.DataGridHeaderBorder")
                    {
                        return;
                    }
                }
            }
            // An unset birth date (MinValue) is replaced with server time so the date editor has a
            // usable value.
            if (SelectedUser.BirthDate == DateTime.MinValue)
            {
                SelectedUser.BirthDate = DBClientService.GetServerTime();
            }
            // IsCanChange true also clears IsViewStatus, and IsEditStatus false also sets
            // IsEnable, so these two writes switch every paired flag to editing before the base
            // Modify runs.
            IsCanChange = true;
            IsEditStatus = false;
            Modify();
        }

        /// <summary>
        /// 用户名失去焦点
        /// </summary>
        /// <param name="param"></param>
        private void TxtUserNameLostFocusExecute(object param)
        {
            // The sender is the field's label TextBlock, and its text selects which field to
            // check; every check here only warns and never blocks a save.
            TextBlock tb = param as TextBlock;

            if (SelectedUser == null) { return; }
            if (tb.Text == "登录账号")
            {
                if (string.IsNullOrEmpty(SelectedUser.Code) || SelectedUser.Code.Trim() == string.Empty)
                {
                    FrmMessageRemind.Show("登录账号不能为空！");
                }
                else
                {
                    // The trimmed code is compared against _bsUserList; a match with a different
                    // ID means another account already uses it.
                    var tempCode = _bsUserList.Find(t => t.Code == SelectedUser.Code.Trim());
                    if (tempCode != null)
                    {
                        if (tempCode.ID != SelectedUser.ID)
                        {
                            FrmMessageRemind.Show("该登录账号已经存在！");
                        }
                    }
                }
            }
            else if (tb.Text == "手机号码")
            {
                if (string.IsNullOrWhiteSpace(SelectedUser.Mobile) || SelectedUser.Mobile.Trim() == string.Empty)
                {
                    FrmMessageRemind.Show(" 请输入正确的手机号码，以确保咨询工作的正常进行");
                }
                else
                {
                    // The pattern is not anchored, so it accepts any 11-digit run of 1, then 3 to
                    // 8, then nine digits anywhere in the text: "tel13812345678" passes, while
                    // "12812345678" fails.
                    Regex reg = new Regex(@"1[345678][0-9]{9}");
                    bool isRegular = reg.IsMatch(SelectedUser.Mobile.ToString());
                    if (isRegular==false)
                    {
                        FrmMessageRemind.Show(" 请输入正确的手机号码，以确保咨询工作的正常进行");
                    }
                    // The duplicate check runs even after a format warning, so both messages can
                    // appear.
                    var tempTel = _bsUserList.Find(t => t.Mobile == SelectedUser.Mobile.Trim());
                    if (tempTel != null)
                    {
                        if (tempTel.ID != SelectedUser.ID)
                        {
                            FrmMessageRemind.Show("该手机号码已经存在！");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 角色选择项变更
        /// </summary>
        private void CboRoleSelectionChangedExectue()
        {
            if (SelectedUser == null) { return; }

            // The role is looked up in the database; a name containing the doctor text turns
            // IsRecipe on, and nothing here turns it off for other roles.
            if (SelectedUser.RoleId > 0)
            {
                var model = DBClientService.GetModelByID<GblRole>(SelectedUser.RoleId);
                if (model == null || model.Name == null)
                {
                    return;
                }
                else if (model.Name.Contains("医生"))
                {
                    SelectedUser.IsRecipe = true;
                }
            }
            // Cloning makes the bound form pick up the IsRecipe change.
            SelectedUser = SelectedUser.DeepClone() as BsUser;
        }

        /// <summary>
        /// 执行 新增 查询用户信息
        /// </summary>
        private void BtnNewStaffClickExecute()
        {

            // The same module permission check as saving; without it no form state changes.
            bool isCanAccessThisModule = IsCanAccessThisModule("系统维护", "账号管理", "编辑");
            if (!isCanAccessThisModule)
            {
    
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }

            // Clears the photo and editing state left from the previous row before the blank user
            // is created.
            Photo = null;
            DoctorPhoto = null;
            Other = true;
            LocationIDs = string.Empty;
            IsEnabledEdit = true;
            IsEditStatus = false;
            IsCanChange = true;
            // New account: ID left unset, which IsCheckMessage treats as unsaved; active, with
            // birth date set to the server's date.
            SelectedUser = new BsUser() { IsActive = true, BirthDate = DBClientService.GetServerTime().Date };
            // The belonging location and the login location both default to the operator's current
            // location.
            SelectedUser.LocationId = UserProfiles.LocationID;
            LocationIDs = UserProfiles.LocationID.ToString();
            SelectedUser.LocationNames = DBClientService.Get<BsLocation>("ID=@0", UserProfiles.LocationID).Name;
            RaisePropertyChanged("SelectedUser"); // 登录位置在赋值后才填，界面重读
        }

        /// <summary>
        /// 执行用户列表单击事件
        /// </summary>
        private void DrgUserInfoMouseClickExecute()
        {
            // Nothing happens when no row is selected.
            if (_dataGrid.SelectedItem == null)
            {
                return;
            }
            // Clears the locations and photo first so nothing from the previous row remains if the
            // new row has none.
            LocationIDs = string.Empty;

            Photo = null;
            DoctorPhoto = null;

            DepartmentList = BsDepartmentList;
            // SelectedUser becomes the grid's own row object; GetUserCache may swap it for a
            // cached clone.
            SelectedUser = _dataGrid.SelectedItem as BsUser;
            SetSex();

            if (UserProfiles.UserID == 9)

            {
                IsEnabledEdit = true;
            }
            else
            {
                IsEnabledEdit = false;
            }
            // Login locations come from the row's stored pipe-joined IDs.
            LocationIDs = SelectedUser.LocationIDs;
            GetUserCache();
        }

        /// <summary>
        /// 病人获取后台作业缓存
        /// </summary>
        private void GetUserCache()
        {
            // A cached clone already carries its photo, so no fetch is needed.
            if (_dictionaryBsUser.Keys.Contains(SelectedUser.ID))
            {
                SelectedUser = _dictionaryBsUser[SelectedUser.ID];
                if (SelectedUser.PictureSource != null)
                {
                    GetPhoto(SelectedUser.PictureSource);
                }
            }
            else
            {
                if (SelectedUser.PictureSource == null)
                {
                    // A fetch starts only if the worker is idle at this point; CancelAsync merely
                    // requests cancellation, and the DoWork handler does not read that request.
                    if (_backgroundThreadPtDo.IsBusy)
                    {
                        _backgroundThreadPtDo.CancelAsync();
                    }
                    if (!_backgroundThreadPtDo.IsBusy)
                    {
                        _backgroundThreadPtDo.RunWorkerAsync();
                    }
                }
                else
                {
                    GetPhoto(SelectedUser.PictureSource);
                }
            }
        }

        /// <summary>
        /// 查询条件变化
        /// </summary>
        private void SearchCondionSelectChange()
        {
            // Live filter run on every change of the search text: it matches name, code or mobile
            // within the current IsActive set, without the date range, then selects and loads the
            // first row. Empty text restores the IsActive list without changing the selection.
            if (!string.IsNullOrEmpty(_searchCondion))
            {
                BsUserList = _bsUserList.FindAll(t => ((!string.IsNullOrEmpty(t.Name) && t.Name.Contains(_searchCondion)) || t.Code.Contains(_searchCondion) || (!string.IsNullOrEmpty(t.Mobile) && t.Mobile.Contains(_searchCondion))) && t.IsActive == IsActive);
                _dataGrid.SelectedIndex = 0;
                DrgUserInfoMouseClickExecute();
            }
            else
            {
                BsUserList = _bsUserList.FindAll(t => t.IsActive == IsActive);
            }
        }

        /// <summary>
        /// 员工头像
        /// </summary>
        /// <param name="param"></param>
        private void UpPhotoMouseDoubleClickExecute(object param)
        {
            if (param == null)
            {
                return;
            }
            // UpLoadPhoto yields a file path, empty when no file is chosen, which leaves the
            // current photo untouched.
            string filename = SystemCommon.UpLoadPhoto(param);
            if (!string.IsNullOrEmpty(filename))
            {
                // The file is read twice: once as a bitmap for display and once as the bytes that
                // GetSelectedUser saves.
                Photo = new System.Windows.Media.Imaging.BitmapImage(new Uri(filename));
                DoctorPhoto = FileHelper.FileContentToByteArray(filename);
            }
        }

        
        /// <summary>
        /// 删除照片
        /// </summary>
        /// <param name="parameter"></param>
        private void BtnDeletePhotoExecute(object parameter)
        {
            var obj = parameter;
            // An empty bitmap for display and null bytes, so the next save stores no picture; a
            // passed Image control is also updated directly and stretched.
            Photo = new System.Windows.Media.Imaging.BitmapImage();
            DoctorPhoto = null;
            if (obj is Image)
            {
                (obj as Image).Source = Photo;
                (obj as Image).Stretch = System.Windows.Media.Stretch.Fill;
            }

        }

        /// <summary>
        /// 权限配置
        /// </summary>
        private void BtnSetClickExecute()
        {
            // Swaps the displayed content for the permission settings screen, then sends it the
            // selected user's role object; Find gives null when that role is not in GblRoleList.
            LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmJurisdictionSet");
            this.SelfEventAggregator.Publish(GblRoleList.Find(t => t.ID == SelectedUser.RoleId), typeof(FrmJurisdictionSetViewModel));
        }

        /// <summary>
        /// 执行保存
        /// </summary>
        /// <param name="param"></param>
        public void BtnSaveStaffClickExecute(object param)
        {
            try
            {
                // The flow is permission, validation, copying form state, then the save call; any
                // failure shows a message and stops.
                bool isCanAccessThisModule = IsCanAccessThisModule("系统维护", "账号管理", "编辑");
                if (!isCanAccessThisModule)
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                    return;
                }

                if (!this.IsCheckSave())
                {
                    return;
                }
                GetSelectedUser();
                // ErrorCode 0 means success; otherwise ErrorMsg is shown and nothing local
                // changes.
                var result = OuPatientBusiness.SaveUser(SelectedUser, UserProfiles.UserID);
                if (result.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("保存成功");
                    // The local cache and grid are updated at once, then Refresh reloads the full
                    // list in the background if that worker is idle.
                    RenewCacheEntity();
                    this.Refresh();
                }
                else
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                }
            }
            catch (Exception e)
            {
                // Any exception during validation or save is reported with its message instead of
                // escaping the command.
                FrmMessageRemind.Show("保存失败！" + e.Message);
            }
        }

        /// <summary>
        /// 获取选中行员工
        /// </summary>
        private void GetSelectedUser()
        {
            // Copies view-only state (login locations, sex flags, photo bytes) onto the entity
            // that SaveUser receives.
            SelectedUser.LsStatus = 1;
            SelectedUser.LocationIDs = LocationIDs;
            SelectedUser.Sex = GetSex();
            SelectedUser.PictureSource = DoctorPhoto;
            // One server timestamp serves every time field, so a new account gets identical
            // OperTime and ModiTime.
            var dt = DBClientService.GetServerTime();
            if (SelectedUser.ID == 0)
            {
                // New accounts get the default password, stored as its MD5 hash; existing accounts
                // keep theirs.
                SelectedUser.Password = Security.MD5_Encrypt(DefaultPassword);
                SelectedUser.LsStatus = 1;
                SelectedUser.OperTime = dt;
                SelectedUser.ModiTime = dt;
            }
            else
            { 
                // Edits record who changed the account and when.
                SelectedUser.ModiOperId = UserProfiles.UserID;
                SelectedUser.ModiTime = dt;
            }
            SelectedUser.IsUserInputCode = true;
            SelectedUser.IsUserInputName = true;
            SelectedUser.IsUserInputPY = true;

        }

        /// <summary>
        /// 刷新缓存并且展示
        /// </summary>
        private void RenewCacheEntity()
        {
            // Updates the local cache with the saved user and reloads the user-location cache.
            UtilsLocCache.RenewCacheEntity(SelectedUser);
            UtilsLocCache.GetCacheAll<BsUserLocation>(false);
            // Only replaces an existing entry; a user saved for the first time is not added here.
            if (_dictionaryBsUser.Keys.Contains(SelectedUser.ID))
            {
                _dictionaryBsUser.Remove(SelectedUser.ID);
                _dictionaryBsUser.Add(SelectedUser.ID, SelectedUser);
            }
            // Leaves edit mode; the paired setters also reset IsViewStatus and IsEnable.
            IsCanChange = false;
            IsEditStatus = true;
            // Replaces the row by ID or appends it, and the following clone gives the grid a new
            // list reference.
            var nowData = BsUserList.FirstOrDefault(t => t.ID == SelectedUser.ID);
            if (nowData != null)
            {
                BsUserList.Remove(nowData);
            }
            BsUserList.Add(SelectedUser);
            BsUserList = BsUserList.DeepClone() as List<BsUser>;
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        public void BtnResetPassWordClickExecute(object param)
        {
            // Only saved accounts (ID above zero) can be reset; otherwise the button does nothing.
            if (SelectedUser.ID > 0)
            {
                // Counts operation-function rows with _functionId; one or more grants the reset.
                var funcs = _lstUspWindowOperFunction.Where(t => t.FunctionId == _functionId).ToArray().Length;
                // Allowed when UserProfiles.UserID equals the number of EnumRole.Admin or the
                // function grant exists; others get a permission message.
                if (UserProfiles.UserID == ((int)EnumRole.Admin) || funcs > 0)
                {
                    MessageBoxResult result = AlneDor.Toolkit.MessageBox.Show("密码重置为" + DefaultPassword + "，是否确认？", "询问", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        // The same MD5 hash of the default password used for new accounts.
                        string pasword = Security.MD5_Encrypt(DefaultPassword);
                        ReturnValue resultValue = OuPatientBusiness.ResetPassWord(pasword, SelectedUser.ID);
                        if (resultValue.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("重置成功！");
                        }
                        else
                        {
                            FrmMessageRemind.Show(resultValue.ErrorMsg);
                        }
                    }
                }
                else
                {
                    FrmMessageRemind.Show("你没有权限使用该项目功能,请与系统管理员联系！");
                }
            }
        }

        /// <summary>
        /// 选择所属科室 
        /// </summary>
        private void BtnSelectBelongClickExecute()
        {
            // The picker receives the mode text, the current single location and the active
            // locations, and returns its choice through Tag as a list.
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.SystemMaintenance.SelectLogin", _belong, SelectedUser.LocationId, BsLocationList);
            bool? result = window.ShowDialog();
            if (result == true)
            {
                // Only the first chosen location becomes the account's own location.
                var re = (window.Tag as List<BsLocation>).FirstOrDefault();
                if (re != null)
                {
                    SelectedUser.LocationId = re.ID;
                    SelectedUser = SelectedUser.DeepClone() as BsUser;
                }
            }
        }

        /// <summary>
        /// 选择可登录
        /// </summary>
        private void BtnSelectLoginClickExecute()
        {
            // The same window type in login mode, preselected from the pipe-joined LocationIDs.
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.SystemMaintenance.SelectLogin", _selectLogin, LocationIDs, BsLocationList);
            bool? result = window.ShowDialog();
            if (result == true)
            {
                List<BsLocation> list = window.Tag as List<BsLocation>;
                if (list != null)
                {
                    // IDs are joined with a pipe, so locations 3 and 7 give "3|7", and names with
                    // a full-width comma for display; LocationIDs reaches the entity only in
                    // GetSelectedUser at save time.
                    LocationIDs = string.Join("|", list.Select(p => p.ID));
                    SelectedUser.LocationNames = string.Join("，", list.Select(p => p.Name));
                    // The clone makes the form show the new location names.
                    SelectedUser = SelectedUser.DeepClone() as BsUser;
                }
            }
        }
        
        #region 属性

        #region 命令

        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand UcFrmStaffMaintainLoadedCommand { get; private set; }
        /// <summary>
        /// 新增
        /// </summary>
        public ICommand BtnNewStaffClickCommand { get; private set; }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand BtnSaveStaffClickCommand { get; private set; }

        /// <summary>
        /// 单击用列表搜获
        /// </summary>
        public ICommand DrgUserInfoMouseClickCommand { get; private set; }

        /// <summary>
        /// 员工头像双击
        /// </summary>
        public ICommand UpPhotoMouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// 用户名失去焦点
        /// </summary>
        public ICommand TxtUserNameLostFocusCommand { get; private set; }
        /// <summary>
        /// 角色选择项变更
        /// </summary>
        public ICommand CboRoleSelectionChangedCommand { get; private set; }
        /// <summary>
        /// 列表编辑后
        /// </summary>
        public ICommand DrgUserInfoModifyCommand { get; private set; }
        /// <summary>
        /// 员工查询
        /// </summary>
        public ICommand BtnSearchClickCommand { get; private set; }
        /// <summary>
        /// 配置权限
        /// </summary>
        public ICommand BtnSetClickCommand { get; private set; }
        /// <summary>
        /// 删除头像
        /// </summary>
        public ICommand BtnDeletePhotoCommand { get; private set; }

        /// <summary>
        /// 重置 命令
        /// </summary>
        public ICommand BtnResetClickCommand { get; private set; }

        /// <summary>
        /// 重置密码 命令
        /// </summary>
        public ICommand BtnResetPassWordClickCommand { get; private set; }

        /// <summary>
        /// 选择所属科室
        /// </summary>
        public ICommand BtnSelectBelongClickCommand { get; private set; }

        /// <summary>
        /// 选择可登录科室
        /// </summary>
        public ICommand BtnSelectLoginClickCommand { get; private set; }

        /// <summary>
        /// 员工编辑权限
        /// </summary>
        public bool IsEnabledEdit
        {
            get { return _isEnabledEdit; }
            set
            {
                // Enables the editing controls; load and row click set it true only for user 9.
                SetProperty<bool>(ref _isEnabledEdit, value, true);
            }
        }

        /// <summary>
        /// 展示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty<object>(ref _layoutDisplayContent, value, true); }
        }

        /// <summary>
        /// 打开权限设置（由界面提供）
        /// </summary>
        public Action OpenFrmJurisdictionSet { get; set; }
        /// <summary>
        ///  员工管
        /// </summary>
        public bool IsAdminEditable
        {
            get { return _isAdminEditable; }
            set { SetProperty(ref _isAdminEditable, value, true); }
        }
        /// <summary>
        /// 搜索条件
        /// </summary>
        public string SearchCondion
        {
            get { return _searchCondion; }
            // Every change to the search text refilters the grid at once through
            // SearchCondionSelectChange.
            set { SetProperty(ref _searchCondion, value, true); SearchCondionSelectChange(); }
        }
        /// <summary>
        /// 是否在职
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            // Changing IsActive alone does not refilter; the next search, reset or text change
            // applies it.
            set { SetProperty(ref _isActive, value, true); }
        }

        /// <summary>
        /// 员工list列表
        /// </summary>
        public List<BsUser> BsUserList
        {
            // Filtered view bound to the grid; _bsUserList holds the full set it is rebuilt from.
            get { return _bsUserBdList; }
            set
            {
                SetProperty<List<BsUser>>(ref _bsUserBdList, value, true);
            }
        }

        /// <summary>
        /// 职称列表
        /// </summary>
        public List<BsDocLevel> BsDocLevelList
        {
            get { return _bsDocLevelList; }
            set
            {
                SetProperty<List<BsDocLevel>>(ref _bsDocLevelList, value, true);
            }
        }

        /// <summary>
        /// 角色列表
        /// </summary>
        public List<GblRole> GblRoleList
        {
            get { return _gblRoleList; }
            set
            {
                SetProperty<List<GblRole>>(ref _gblRoleList, value, true);
            }
        }

        /// <summary>
        /// 职称类别列表
        /// </summary>
        public List<BsRegType> BsRegTypeList
        {
            get { return _bsRegTypeList; }
            set { SetProperty(ref _bsRegTypeList, value, true); }
        }


        /// <summary>
        /// 地点列表
        /// </summary>
        public List<BsLocation> BsLocationList
        {
            get { return _bsLocationList; }
            set { SetProperty(ref _bsLocationList, value, true); }
        }

        /// <summary>
        /// 医生照片
        /// </summary>
        public byte[] DoctorPhoto
        {
            get
            {
                return _doctorPhoto;
            }
            set
            {
                SetProperty<byte[]>(ref _doctorPhoto, value, true);
            }
        }

        /// <summary>
        /// 医生照片 面向绑定
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Photo
        {
            get
            {
                return _photo;
            }
            set
            {
                SetProperty<System.Windows.Media.Imaging.BitmapImage>(ref _photo, value, true);
            }
        }

        /// <summary>
        /// 编辑(true),保存(false)
        /// </summary>
        public bool IsEditStatus
        {
            get
            {
                return _isEditStatus;
            }
            set
            {
                SetProperty<bool>(ref _isEditStatus, value, true);
                // Keeps IsEnable as the opposite of IsEditStatus, so the editable fields turn on
                // when leaving view mode.
                IsEnable = !value;
            }
        }

        /// <summary>
        /// 密码框，注册号可写
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return _isEnable;
            }
            set
            {
                SetProperty<bool>(ref _isEnable, value, true);
            }
        }

        /// <summary>
        /// true时不是查看状态
        /// </summary>
        public bool IsViewStatus
        {
            get
            {
                return _isViewStatus;
            }
            set
            {
                SetProperty<bool>(ref _isViewStatus, value, true);
            }
        }

        /// <summary>
        /// 是否可以改变
        /// </summary>
        public bool IsCanChange
        {
            get
            {
                return _isCanChange;
            }
            set
            {
                SetProperty<bool>(ref _isCanChange, value, true);
                // IsViewStatus is kept as the opposite of IsCanChange.
                IsViewStatus = !value;
            }
        }

        /// <summary>
        /// 更新选中的用户
        /// </summary>
        public BsUser SelectedUser
        {
            get
            {
                return _selectedUser;
            }
            set
            {
                // Many callers assign a DeepClone here so the bound form reloads the user.
                SetProperty<BsUser>(ref _selectedUser, value, true);
            }
        }

        /// <summary>
        /// 男
        /// </summary>
        public bool Male
        {
            get { return _male; }
            set { SetProperty<bool>(ref _male, value, true); }
        }

        /// <summary>
        /// 女
        /// </summary>
        public bool Female
        {
            get { return _female; }
            set { SetProperty<bool>(ref _female, value, true); }

        }

        /// <summary>
        /// 其他
        /// </summary>
        public bool Other
        {
            get { return _other; }
            set
            {
                SetProperty<bool>(ref _other, value, true);
            }
        }
        /// <summary>
        /// 登录地点Id拼接
        /// </summary>
        public string LocationIDs
        {
            get { return _locationIDs; }
            // Pipe-joined location IDs, such as "3|7"; IsCheckSave rejects an empty value.
            set { SetProperty<string>(ref _locationIDs, value, true); }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        public bool ProgressIsBusy
        {
            get { return _progressIsBusy; }
            // Set true when the user-list worker starts and cleared at the end of its completion
            // handler.
            set { SetProperty<bool>(ref _progressIsBusy, value, true); }
        }

        /// <summary>
        /// 科室列表
        /// </summary>
        public List<BsDepartment> BsDepartmentList
        {
            get { return _bsDepartmentList; }
            set { SetProperty<List<BsDepartment>>(ref _bsDepartmentList, value, true); }
        }

        /// <summary>
        /// 安排科室列表
        /// </summary>
        public List<BsDepartment> DepartmentList
        {
            get { return _departmentList; }
            // Filled from BsDepartmentList on each row click.
            set { SetProperty(ref _departmentList, value, true); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginDate
        {
            get
            {
                return _beginDate;
            }
            set
            {
                // Start of the search date range; the range is ignored when it falls after
                // EnterlDate.
                SetProperty<DateTime>(ref _beginDate, value, true);
            }
        }


        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EnterlDate
        {
            get
            {
                return _enterlDate;
            }
            set
            {
                SetProperty<DateTime>(ref _enterlDate, value, true);
            }
        }

        /// <summary>
        /// 发红包显示状态
        /// </summary>
        public string ShowGiveRedEnvelopes
        {
            get { return _showGiveRedEnvelopes; }
            // Holds an EnumCheckShow name as text: Show for the Admin role string, Collapsed
            // otherwise, set by the list worker.
            set { SetProperty<string>(ref _showGiveRedEnvelopes, value, true); }
        }

        #endregion 数据属性

        #endregion 属性
    }    
}
