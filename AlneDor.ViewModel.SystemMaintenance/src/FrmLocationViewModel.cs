/*
 * Backs a WPF screen for maintaining clinic locations: it loads area, user and location data,
 * filters which locations the current user may see, and lets them add, edit, audit and attach
 * licence or certificate images to a location. The constructor narrows the hospital-union list by
 * the user's role, and the loaded command then fills the location lists on a worker task and
 * selects the first active location on the UI thread. Every change of SelectBsLocation reloads
 * both photos from the location's byte arrays and puts the toolbar back into Query mode, so
 * commands that add or edit must set the toolbar status after assigning it. Saves write through
 * DBClientService and keep BsLocationList and the bound observable collection in step, then reload
 * the shared location cache.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using AlneDor.Config.Common;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmLocationViewModel : ViewModelBase
    {
        #region 成员
        /// <summary>
        /// User ID that is exempt from the role-based filtering in Init and GetDataFromCache; for
        /// this user every union and location is kept.
        /// </summary>
        private const int _userId = 9;
        /// <summary>
        /// Report name stamped on a location only when it is first inserted in SaveBsLocation.
        /// </summary>
        private const string _cashierReport = "CashierNew120x150";
        private const string _strImageName = "imgLicensePhoto";//变量值和xaml里面的对应;
        /// <summary>
        /// Lookup lists filled from the local cache when the view loads; the observable collections
        /// below are filtered views of them for the cascading area pickers.
        /// </summary>
        private List<BsAreaProvince> _bsAreaProvinceList = null;
        private List<BsAreaRegion> _bsAreaRegionList = null;
        private List<BsArea> _bsAreaList = null;
        private List<BsHospitalUnion> _bsHospitalUnionList = null;
        private List<BsUser> _bsUserList = null;
        private ObservableCollection<BsAreaRegion> _bsAreaRegionObservableCollection = null;
        private ObservableCollection<BsArea> _bsAreaObservableCollection = null;
        private bool _isBusy = false;
        private bool _isCanOper = false;
        /// <summary>
        /// Every location the current user may see, loaded once. Searches filter from this list, so
        /// saves must also update it or an edited location would revert on the next search.
        /// </summary>
        private List<BsLocation> _bsLocationList = null;
        private ObservableCollection<BsLocation> _bsLocationObservableCollection = null;
        private BsLocation _selectBsLocation = null;
        private BitmapImage _licensePhtoto = null;//药店执照
        private BitmapImage _certificatePhtoto = null;//销售证书
        private string _searchString = string.Empty;
        private bool _isActive = false;
        private BsAreaProvince _bsAreaProvince;
        private BsAreaRegion _bsAreaRegion;
        #endregion
        #region 构造函数
        /// <summary>
        /// Init must run before the commands are created, and before the loaded command fires,
        /// because GetDataFromCache reads the filtered BsHospitalUnionList.
        /// </summary>
        public FrmLocationViewModel()
        {
            this.Init();
            this.InitCommand();
        }
        /// <summary>
        /// Loads all hospital unions and, unless the user is the exempt ID, keeps only those the
        /// user's role allows. Role 1239 keeps the union of the user's own location; role 1238
        /// keeps the unions whose AdminId is the user; any other role keeps the full list.
        /// </summary>
        private void Init()
        {
            SetControlStatus(ToolbarStatus.Query);
            this.BsHospitalUnionList = DBClientService.GetAllList<BsHospitalUnion>();
            var bsUser = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            var locationModel = DBClientService.GetModelByID<BsLocation>(UserProfiles.LocationID);
            if (UserProfiles.UserID != _userId)//系统设置里面选的区分医院
            {
                if (bsUser.RoleId == 1239)
                {
                    this.BsHospitalUnionList = this.BsHospitalUnionList.Where(t => t.ID == locationModel.BsHospitalUnionID).ToList();

                }
                else if (bsUser.RoleId == 1238)
                {
                    this.BsHospitalUnionList = this.BsHospitalUnionList.Where(t => t.AdminId == UserProfiles.UserID).ToList();
                }
            }
        }
        /// <summary>
        /// Each command only forwards to its Execute method. AuditCommand, CancelAuditCommand and
        /// SearchCommand are assigned here but declared outside this region.
        /// </summary>
        private void InitCommand()
        {
            this.UcFrmLocationLoadedCommand = new ViewModelCommand(
                   (obj) =>
                   {
                       this.UcFrmLocationLoadedExecute();
                   });
            this.SearchCommand = new ViewModelCommand(
                   (param) =>
                   {
                       this.SearchExecute();
                   });
            this.BtnSelectAdminClickCommand = new ViewModelCommand(
                      (param) =>
                      {
                          this.BtnSelectAdminClickExecute();
                      });
            this.BtnSelectSpecialClickCommand = new ViewModelCommand(
                      (param) =>
                      {
                          this.BtnSelectSpecialClickExecute();
                      });
            this.DrgLoctionSelectedCellsChangedCommand = new ViewModelCommand(
                   (param) =>
                   {
                       this.DrgLoctionSelectedCellsChangedExecute();
                   });
            this.BtnAddLocationClickCommand = new ViewModelCommand(
                (obj) =>
                {
                    this.BtnAddLocationClick();
                });
            this.BtnSaveLocationClickCommand = new ViewModelCommand(
                (obj) =>
                {
                    this.BtnSaveLocationClickExecute();
                });
            this.UpPhotoMouseDoubleClickCommand = new ViewModelCommand(
                   (param) =>
                   {
                       this.UpPhotoMouseDoubleClickExecute(param);
                   });
            this.BtnDeleteLicensePhotoClickCommand = new ViewModelCommand(
   (param) =>
   {
       this.BtnDeleteLicensePhotoClickExecute(param);
   });
            this.BtnDelectCertificatePhotoCommand = new ViewModelCommand(
   (param) =>
   {
       this.BtnDelectCertificatePhotoExecute(param);
   });
            this.AuditCommand = new ViewModelCommand(
   (obj) =>
   {
       this.AuditExecute();
   });
            this.CancelAuditCommand = new ViewModelCommand(
   (obj) =>
   {
       this.CancelAuditExecute();
   });
        }
        #region 命令
        public ICommand BtnDeleteLicensePhotoClickCommand
        {
            get;
            private set;
        }
        public ICommand BtnDelectCertificatePhotoCommand
        {
            get;
            private set;
        }
        public ICommand UcFrmLocationLoadedCommand
        {
            get;
            private set;
        }
        public ICommand DrgLoctionSelectedCellsChangedCommand
        {
            get;
            private set;
        }
        public ICommand BtnAddLocationClickCommand
        {
            get;
            private set;
        }
        public ICommand BtnSaveLocationClickCommand
        {
            get;
            private set;
        }
        public ICommand UpPhotoMouseDoubleClickCommand
        {
            get;
            private set;
        }
        public ICommand BtnSelectSpecialClickCommand
        {
            get;
            private set;
        }
        public ICommand BtnSelectAdminClickCommand
        {
            get;
            private set;
        }
        #endregion
        #endregion


        /// <summary>
        /// Overrides the base modify action so the toolbar enters Edit mode for the selected
        /// location.
        /// </summary>
        protected override void Modify()//修改方法
        {
            this.SetControlStatus(ToolbarStatus.Edit);
        }

        #region 命令执行方框
        /// <summary>
        /// 加载方法
        /// </summary>
        private void UcFrmLocationLoadedExecute()
        {
            // Must be initialised before the worker task runs, because GetDataFromCache marshals
            // the collection update back through DispatcherHelper.
            DispatcherHelper.Initialize();  //初始化线程

            //开线程获取数据
            Task.Factory.StartNew(
                () =>
                {
                    // IsCanOper and IsBusy lock the screen while loading. The continuation clears
                    // them whether or not loading failed, because the catch block handles the
                    // exception inside the task.
                    this.IsCanOper = false;
                    this.IsBusy = true;
                    try
                    {
                        this.GetDataFromCache();
                    }
                    catch (Exception ex)
                    {
                        AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                    }
                }).ContinueWith(  //获取数据完成，更新显示信息
                (Task newTask) =>
                {
                    this.IsCanOper = true;
                    this.IsBusy = false;
                });
        }

        /// <summary>
        /// Runs on the worker thread. Area lists are sorted by their OrderBy field, while provinces
        /// and users are limited to active records. Locations are then narrowed by role: role 1239
        /// keeps only the user's own location; any other role keeps the locations of the union this
        /// user administers, or all of them if no union lists the user as admin.
        /// </summary>
        private void GetDataFromCache()
        {
            this.BsAreaProvinceList = UtilsLocCache.GetCache<BsAreaProvince>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
            this.BsAreaRegionList = UtilsLocCache.GetCacheAll<BsAreaRegion>(true).OrderBy(t => t.OrderBy).ToList();
            this.BsAreaList = UtilsLocCache.GetCacheAll<BsArea>(true).OrderBy(t => t.OrderBy).ToList();
            this.BsUserList = UtilsLocCache.GetCache<BsUser>(t => t.IsActive, true);
            var locationList = AlneDor.Config.Service.SystemMaintenance.GetAllLocation();
            var bsUser = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            if (UserProfiles.UserID != _userId)
            {
                if (bsUser.RoleId == 1239)
                {
                    locationList = locationList.FindAll(t => t.ID == bsUser.LocationId);
                }
                else
                {
                    var bsHospitalUnion = this.BsHospitalUnionList.FirstOrDefault(t => t.AdminId == UserProfiles.UserID);
                    if (bsHospitalUnion != null)
                    {
                        locationList = locationList.FindAll(t => t.BsHospitalUnionID == bsHospitalUnion.ID);
                    }
                }
            }
            this.BsLocationList = locationList;
            // The bound observable collection is replaced on the UI thread. Only active locations
            // are shown at first, and the first one is re-read from the database so the detail
            // panel holds a fresh copy with its image bytes.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.BsLocationObservableCollection = BsLocationList.Where(t => t.IsActive).ToObservableCollection();
                var firstLocation = this.BsLocationObservableCollection.FirstOrDefault();
                if (firstLocation != null)
                {
                    this.SelectBsLocation = DBClientService.GetModelByID<BsLocation>(firstLocation.ID);
                }
            });
        }
        /// <summary>
        /// 搜索方法
        /// </summary>
        private void SearchExecute()
        {
            // Keeps locations whose IsActive equals the IsActive toggle and whose name contains
            // the search text. For example, with the toggle off and text "East", only inactive
            // locations named with "East" remain.
            this.BsLocationObservableCollection = BsLocationList.Where(t => t.IsActive == IsActive && (t.Name.Contains(SearchString))).ToObservableCollection();
            // A blank or whitespace-only search drops the name filter and shows every location
            // matching the active toggle. Without this, text of a single space would match only
            // names that contain a space.
            if (string.IsNullOrWhiteSpace(SearchString))
            {
                this.BsLocationObservableCollection = BsLocationList.Where(t => t.IsActive == IsActive).ToObservableCollection();
            }
            // When nothing matches, only the licence image is cleared; the selected location and
            // its certificate image stay as they were.
            if (this.BsLocationObservableCollection.Count == 0)
            {
                this.LicensePhoto = null;
            }
        }
        /// <summary>
        /// 选中多个中的第一个
        /// </summary>
        private void DrgLoctionSelectedCellsChangedExecute()
        {
            // The grid selection is replaced with a fresh database copy of the same ID, so edits
            // are made on that copy and the setter reloads both photos from it.
            if (this.SelectBsLocation != null)
            {
                this.SelectBsLocation = DBClientService.GetModelByID<BsLocation>(this.SelectBsLocation.ID);
            }
        }
        /// <summary>
        /// Requires edit permission on the clinic-information module. The new location has ID 0,
        /// and SaveBsLocation treats an ID of 0 as an insert.
        /// </summary>
        private void BtnAddLocationClick()
        {
            bool isCanAccess = IsCanAccessThisModule("系统维护", "诊所信息", "编辑");
            if (!isCanAccess)
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }
            BsLocation bsLocation = new BsLocation
            {
                ModiOperId = UserProfiles.UserID
            };
            SelectBsLocation = bsLocation;
            // Set after the assignment, because the SelectBsLocation setter puts the toolbar back to Query.
            this.SetControlStatus(ToolbarStatus.Add);
        }
        /// <summary>
        /// Checks edit permission again before saving, and rejects a location with a blank name
        /// before any database call. Errors thrown while saving are caught and shown in a message
        /// rather than passed on.
        /// </summary>
        private void BtnSaveLocationClickExecute()
        {
            bool isCanAccess = IsCanAccessThisModule("系统维护", "诊所信息", "编辑");
            if (!isCanAccess)
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关权限！", "系统提示");
                return;
            }
            if (string.IsNullOrWhiteSpace(SelectBsLocation.Name))
            {
                FrmMessageRemind.Show("请正确填写信息！");
                return;
            }
            List<BsLocation> newInsert = BsLocationObservableCollection.Where(t => t.IsModify || t.ID <= 0).ToList();
            try
            {

                this.SaveBsLocation();
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show("保存失败！" + ex.Message);
            }
        }
        /// <summary>
        /// Inserts when ID is 0, otherwise updates. After either branch the shared BsLocation cache
        /// is reloaded, even when the write did not succeed.
        /// </summary>
        private void SaveBsLocation()
        {
            if (this.SelectBsLocation.ID == 0)
            {
                this.SelectBsLocation.CashierReport = _cashierReport;
                // Add returns the new record's ID. A value above zero counts as success and
                // becomes the location's ID before it is added to both lists.
                var blnAdd = DBClientService.Add<BsLocation>(this.SelectBsLocation);
                if (blnAdd > 0)
                {
                    this.SelectBsLocation.ID = blnAdd;
                    this.BsLocationObservableCollection.Add(this.SelectBsLocation);
                    this.BsLocationList.Add(this.SelectBsLocation);
                    FrmMessageRemind.Show("新增成功！");
                    SetControlStatus(ToolbarStatus.Query);
                    // The default warehouse code is the total number of warehouses across all
                    // locations plus one. For example, with 5 existing warehouses the new one gets
                    // code "6" and OrderBy 6.
                    var houseCount = DBClientService.GetAllList<BsHouse>().Count + 1;//自动插入默认仓库
                    this.AddBsHouse(blnAdd, houseCount);
                }
            }
            else
            {
                if (DBClientService.Update(this.SelectBsLocation))
                {
                    FrmMessageRemind.Show("修改成功！");
                    // The saved object is added and the old entry with the same ID is removed, so
                    // the grid shows the updated instance; the updated row moves to the end of the
                    // collection.
                    var m = this.BsLocationObservableCollection.Where(t => t.ID == this.SelectBsLocation.ID).FirstOrDefault();
                    this.BsLocationObservableCollection.Add(this.SelectBsLocation);
                    this.BsLocationObservableCollection.Remove(m);
                    // 查询在载入时读取的列表中筛选：改后的诊所也换入其中
                    this.BsLocationList.RemoveAll(t => t.ID == this.SelectBsLocation.ID);
                    this.BsLocationList.Add(this.SelectBsLocation);
                    SetControlStatus(ToolbarStatus.Query);
                }
            }
            // 排班、挂号等界面的诊所取自缓存：重新读取
            UtilsLocCache.GetCacheAll<BsLocation>(false);
        }
        /// <summary>
        /// Creates one active warehouse for a newly inserted location. blnAdd is the new location
        /// ID from SaveBsLocation, and the pinyin and wubi codes are derived from the location
        /// name.
        /// </summary>
        private void AddBsHouse(int blnAdd, int houseCount)
        {
            BsHouse bsHouse = new BsHouse
            {
                Code = houseCount.ToString(),
                Name = this.SelectBsLocation.Name + "仓库",
                WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(this.SelectBsLocation.Name),
                PyCode = AlneDor.Utilities.PyWbHelper.SixBitPYCode(this.SelectBsLocation.Name),
                OrderBy = houseCount,
                IsActive = true,
                IconIndex = 0,
                LocationID = blnAdd,
                ISWZGL = true,
                ModiOperId = UserProfiles.UserID,
                ModiTime = DBClientService.GetServerTime()
            };
            DBClientService.Add<BsHouse>(bsHouse);
        }
        /// <summary>
        /// 上传证件
        /// </summary>
        /// <param name="param"></param>
        private void UpPhotoMouseDoubleClickExecute(object param)
        {
            string imgName = string.Empty;
            if (param == null)
            {
                return;
            }
            if (param is System.Windows.Controls.Image)
            {
                System.Windows.Controls.Image img = param as System.Windows.Controls.Image;
                imgName = img.Name;
            }
            string fileString = null;
            // Returns the chosen file path, or empty when the user cancels, in which case nothing
            // changes.
            fileString = SystemCommon.UpLoadPhoto(param);
            if (string.IsNullOrEmpty(fileString))
            {
                return;
            }
            if (imgName == _strImageName)
            {
                // Both the preview and the byte array on the selected location are updated. The
                // bytes reach the database only when the location is saved.
                this.LicensePhoto = new BitmapImage(new Uri(fileString));
                this.SelectBsLocation.License = FileHelper.FileContentToByteArray(fileString);
            }
            else
            {
                this.CertificatePhoto = new BitmapImage(new Uri(fileString));
                this.SelectBsLocation.Certificate = FileHelper.FileContentToByteArray(fileString);
            }
        }
        /// <summary>
        /// 删除证件
        /// </summary>
        /// <param name="param"></param>
        private void BtnDeleteLicensePhotoClickExecute(object param)
        {
            this.LicensePhoto = null;//设为null 就可显示默认的图片
            // An empty array rather than null marks the licence as removed; it is stored only when
            // the location is saved.
            this.SelectBsLocation.License = new byte[0];
        }
        /// <summary>
        /// 删除证件
        /// </summary>
        /// <param name="param"></param>
        private void BtnDelectCertificatePhotoExecute(object param)
        {
            this.CertificatePhoto = null;
            this.SelectBsLocation.Certificate = new byte[0];
        }
        /// <summary>
        /// Only a saved location (ID above zero) can be audited. IsAudit is set on the selected
        /// object before the update, and after a successful update the collection is rebuilt as a
        /// new instance so the grid rebinds and shows the new audit state.
        /// </summary>
        private void AuditExecute()
        {
            if (SearchString == null)
                return;

            if (SelectBsLocation.ID > 0)
            {
                SelectBsLocation.IsAudit = true;
                bool blnResult = DBClientService.Update(SelectBsLocation);
                if (blnResult)
                {
                    FrmMessageRemind.Show("审核成功！");
                    BsLocationObservableCollection = new ObservableCollection<BsLocation>(BsLocationObservableCollection);
                }
                else
                {
                    FrmMessageRemind.Show("审核失败！");
                }
            }
        }

        /// <summary>
        /// Mirrors AuditExecute but clears IsAudit, and has the same ID and success handling.
        /// </summary>
        private void CancelAuditExecute()
        {
            if (SearchString == null)
                return;

            if (SelectBsLocation.ID > 0)
            {
                SelectBsLocation.IsAudit = false;
                bool blnResult = DBClientService.Update(SelectBsLocation);
                if (blnResult)
                {
                    FrmMessageRemind.Show("取消成功！");
                    BsLocationObservableCollection = new ObservableCollection<BsLocation>(BsLocationObservableCollection);
                }
                else
                {
                    FrmMessageRemind.Show("取消失败！");
                }
            }
        }
        /// <summary>
        /// 选择特色
        /// </summary>
        private void BtnSelectSpecialClickExecute()
        {
            // Without a selected location there is nothing to attach specialties to, so the user
            // is told to pick a clinic first.
            if (SelectBsLocation == null)
            {
                FrmMessageRemind.Show("请选择诊所！");
                return;
            }
            // The dialog receives the current specialty IDs so it can preselect them, and on OK it
            // returns its choice as a list of BsSpecialist in its Tag.
            Window win = RoleModuleTreeHelper.SelectWindow("SelectSpecial", SelectBsLocation.BsSpecialistIDs);
            bool? result = win.ShowDialog();
            if (result == true)
            {
                var list = win.Tag as List<BsSpecialist>;
                SelectBsLocation.BsSpecialistNames = string.Empty;
                SelectBsLocation.BsSpecialistIDs = string.Empty;
                // IDs are joined with "|" and names with ",". For example, specialties 3
                // "Acupuncture" and 7 "Massage" give "3|7" and "Acupuncture,Massage".
                SelectBsLocation.BsSpecialistIDs = string.Join("|", list.Select(p => p.ID));
                SelectBsLocation.BsSpecialistNames = string.Join(",", list.Select(p => p.Name));
                // Assigning a deep clone gives the property a new reference, so the change is
                // raised and the bound fields refresh; the setter also reloads the photos and
                // returns the toolbar to Query mode.
                SelectBsLocation = SelectBsLocation.DeepClone() as BsLocation;
            }
        }
        /// <summary>
        /// 选择管理员
        /// </summary>
        private void BtnSelectAdminClickExecute()
        {
            if (SelectBsLocation == null)
            {
                FrmMessageRemind.Show("请选择诊所！");
                return;
            }
            // The dialog is given the current admin's user ID, and only the first user it returns
            // in Tag is used. If it returns none, the location is left unchanged.
            Window win = RoleModuleTreeHelper.SelectWindow("SelectAdmin", SelectBsLocation.UserId);
            bool? result = win.ShowDialog();
            if (result == true)
            {
                var admin = (win.Tag as List<BsUser>).FirstOrDefault();
                if (admin != null)
                {
                    SelectBsLocation.UserId = admin.ID;
                    // Cloned for the same reason as in BtnSelectSpecialClickExecute: a new
                    // reference makes the binding refresh.
                    SelectBsLocation = SelectBsLocation.DeepClone() as BsLocation;
                }
            }
        }
        #endregion
        #region Model


        public List<BsAreaProvince> BsAreaProvinceList
        {
            get
            {
                return this._bsAreaProvinceList;
            }
            set
            {
                SetProperty<List<BsAreaProvince>>(ref this._bsAreaProvinceList, value, true, "BsAreaProvinceList");
            }
        }
        public List<BsAreaRegion> BsAreaRegionList
        {
            get
            {
                return this._bsAreaRegionList;
            }
            set
            {
                SetProperty<List<BsAreaRegion>>(ref this._bsAreaRegionList, value, true, "BsAreaRegionList");
            }
        }
        public List<BsArea> BsAreaList
        {
            get
            {
                return this._bsAreaList;
            }
            set
            {
                SetProperty<List<BsArea>>(ref this._bsAreaList, value, true, "BsAreaList");
            }
        }
        /// <summary>
        /// Unlike the other properties, the setter raises no change notification; the list is only
        /// read in code, by Init and GetDataFromCache.
        /// </summary>
        public List<BsHospitalUnion> BsHospitalUnionList
        {
            get
            {
                return _bsHospitalUnionList;
            }
            set
            {
                this._bsHospitalUnionList = value;
            }
        }
        public List<BsUser> BsUserList
        {
            get
            {
                return _bsUserList;
            }
            set
            {
                SetProperty<List<BsUser>>(ref this._bsUserList, value, true, "BsUserList");
            }
        }
        public ObservableCollection<BsAreaRegion> BsAreaRegionObservableCollection
        {
            get
            {
                return _bsAreaRegionObservableCollection;
            }
            set
            {
                SetProperty<ObservableCollection<BsAreaRegion>>(ref this._bsAreaRegionObservableCollection, value, true, "BsAreaRegionObservableCollection");
            }
        }
        public ObservableCollection<BsArea> BsAreaObservableCollection
        {
            get
            {
                return _bsAreaObservableCollection;
            }
            set
            {
                SetProperty<ObservableCollection<BsArea>>(ref this._bsAreaObservableCollection, value, true, "BsAreaObservableCollection");
            }
        }
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty<bool>(ref this._isBusy, value, true, "IsBusy");
            }
        }
        public bool IsCanOper
        {
            get
            {
                return _isCanOper;
            }
            set
            {
                SetProperty<bool>(ref this._isCanOper, value, true, "IsCanOper");
            }
        }
        public List<BsLocation> BsLocationList
        {
            get
            {
                return this._bsLocationList;
            }
            set
            {
                SetProperty<List<BsLocation>>(ref this._bsLocationList, value, true, "BsLocationList");
            }
        }
        public ObservableCollection<BsLocation> BsLocationObservableCollection
        {
            get
            {
                return this._bsLocationObservableCollection;
            }
            set
            {
                SetProperty<ObservableCollection<BsLocation>>(ref this._bsLocationObservableCollection, value, true, "BsLocationObservableCollection");
            }
        }
        /// <summary>
        /// Whenever a non-null location is assigned, both preview images are rebuilt from its
        /// stored bytes and the toolbar is reset to Query. Callers that need Add or Edit mode must
        /// set it after this assignment.
        /// </summary>
        public BsLocation SelectBsLocation
        {
            get
            {
                return this._selectBsLocation;
            }
            set
            {
                SetProperty<BsLocation>(ref this._selectBsLocation, value, true, "SelectBsLocation");
                if (this._selectBsLocation == null)
                {
                    return;
                }
                this.GetPhoto(this._selectBsLocation.License);
                this.GetPhoto1(this._selectBsLocation.Certificate);
                SetControlStatus(ToolbarStatus.Query);
            }
        }
        public BitmapImage LicensePhoto
        {
            get
            {
                return this._licensePhtoto;
            }
            set
            {
                SetProperty<BitmapImage>(ref this._licensePhtoto, value, true, "LicensePhoto");
            }
        }
        public BitmapImage CertificatePhoto
        {
            get
            {
                return this._certificatePhtoto;
            }
            set
            {
                SetProperty<BitmapImage>(ref this._certificatePhtoto, value, true, "CertificatePhoto");
            }
        }
        public string SearchString
        {
            get
            {
                return _searchString;
            }
            set
            {
                SetProperty<string>(ref this._searchString, value, true, "SearchString");
            }
        }
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                SetProperty<bool>(ref this._isActive, value, true, "IsActive");
            }
        }
        /// <summary>
        /// Choosing a province rebuilds the region picker from BsAreaRegionList, keeping only the
        /// active regions whose ProvId matches. Clearing the province leaves the previous regions
        /// in place.
        /// </summary>
        public BsAreaProvince BsAreaProvince
        {
            get
            {
                return this._bsAreaProvince;
            }
            set
            {
                SetProperty<BsAreaProvince>(ref this._bsAreaProvince, value, true, "BsAreaProvince");
                if (this._bsAreaProvince == null)
                {
                    return;
                }
                this.BsAreaRegionObservableCollection = this.BsAreaRegionList.Where(t => t.ProvId == this._bsAreaProvince.ID && t.IsActive).ToObservableCollection();
            }
        }
        /// <summary>
        /// Choosing a region rebuilds the area picker the same way, keeping only the active areas
        /// whose RegionId matches the region.
        /// </summary>
        public BsAreaRegion BsAreaRegion
        {
            get
            {
                return this._bsAreaRegion;
            }
            set
            {
                SetProperty<BsAreaRegion>(ref this._bsAreaRegion, value, true, "BsAreaRegion");
                if (this._bsAreaRegion == null)
                {
                    return;
                }
                this.BsAreaObservableCollection = this.BsAreaList.Where(t => t.RegionId == this._bsAreaRegion.ID && t.IsActive).ToObservableCollection();
            }

        }
        /// <summary>
        /// Converts the stored licence bytes into the bound preview image; the certificate has its
        /// own method so each preview property is set separately.
        /// </summary>
        private void GetPhoto(byte[] photo)
        {
            this.LicensePhoto = FileHelper.ByteArrayToBitmapImage(photo);//WPF系统控件图片自动加载为绝对路径
        }
        private void GetPhoto1(byte[] photo)
        {
            this.CertificatePhoto = FileHelper.ByteArrayToBitmapImage(photo);//WPF系统控件图片自动加载为绝对路径
        }
        #endregion

    }
}
