/*
 * This view model drives the recycle station screen. It lists deleted patient records filtered by
 * a date range, search text, doctor and record category, and lets the user tick entries to delete
 * for good or to restore. The constructor builds commands that pass UI events to private Execute
 * methods. Delete and restore first run a check that needs a non-empty selection and the user's
 * confirmation. Ticked items collect in selectedUspRecycleItems, which the check and uncheck
 * handlers share with the delete and restore service calls. After either call,
 * GetLstUspRecycleItem reloads the list from the current filter properties; the loaded handler
 * builds the user lists and runs the first query through the category selection.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 回收站
    /// </summary>
    public class FrmRecycleStationViewModel : ViewModelBase
    {
        /// <summary>
        /// Only builds commands; no data is fetched until the view raises the loaded command.
        /// </summary>
        public FrmRecycleStationViewModel()
        {
            Init();
        }
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Commands are created first so they exist before anything else in initialisation
            // runs.
            InitCommands();
            SubscribeInit();
        }

        /// <summary>
        /// 初始化控件命令
        /// </summary>
        private void InitCommands()
        {
            // 加载
            this.UserControlLoadedCommand = new ViewModelCommand(parameter =>
            {
                this.UserControlLoadedExecute();
            });


            //删除
            this.DeleteCommand = new ViewModelCommand(parameter =>
            {
                // Deletion runs only when DeleteCanExecute confirms a non-empty selection and a
                // yes from the user.
                if (DeleteCanExecute())
                {
                    DeleteExecute();
                }
            });

            //还原
            this.ReductionPatientCommand = new ViewModelCommand(parameter =>
            {
                if (this.ReductionPatientCanExecute())
                {
                    this.ReductionPatientExecute();
                }
            });

            //查询
            this.SearchPatientCommand = new ViewModelCommand(parameter =>
            {
                this.SearchPatientExecute();
            });

            //清空
            this.ButtonClickReSetCommand = new ViewModelCommand(parameter =>
            {
                ButtonClickReSetExecute();
            });

            // 选中
            this.SelectedHandleCheckedCommand = new ViewModelCommand(parameter =>
            {
                // The binding parameter is cast with as, so a value that is not a UspRecycleItem
                // reaches the handler as null and is ignored there.
                this.SelectedHandleCheckedExecute(parameter as UspRecycleItem);
            });
            // 取消选中
            this.SelectedHandleUncheckedCommand = new ViewModelCommand(parameter =>
            {
                this.SelectedHandleUncheckedExecute(parameter as UspRecycleItem);
            });
            this.SelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                this.SelectionChangedExecute();
            });
        }

        /// <summary>
        /// 订阅传递过来的信息
        /// </summary>
        private void SubscribeInit()
        {
        }
        #endregion

        #region 属性

        /// <summary>
        /// 存在的回收站调用信息
        /// </summary>
        private List<UspRecycleItem> _lstUspRecycleItem;
        /// <summary>
        /// Replaced as a whole list on every query; SetProperty raises the change so the bound grid
        /// refreshes.
        /// </summary>
        public List<UspRecycleItem> LstUspRecycleItem
        {
            get { return _lstUspRecycleItem; }
            set { SetProperty<List<UspRecycleItem>>(ref _lstUspRecycleItem, value); }
        }

        /// <summary>
        /// 启用的回收站调用信息
        /// </summary>
        private UspRecycleItem _recycleItemPatient;
        public UspRecycleItem RecycleItemPatient
        {
            get { return _recycleItemPatient; }
            set { SetProperty<UspRecycleItem>(ref _recycleItemPatient, value); }
        }

        //筛查起始时间
        private DateTime _beginDateTime = DateTime.Today;
        /// <summary>
        /// Defaults to today's midnight, the start of the default one-day range.
        /// </summary>
        public DateTime BeginDateTime
        {
            get { return _beginDateTime; }
            set { SetProperty(ref _beginDateTime, value); }
        }

        //筛查结束时间
        private DateTime _endDateTime = DateTime.Today.AddDays(1).AddSeconds(-1);
        /// <summary>
        /// Today at 00:00 plus one day minus one second gives 23:59:59 today, so the default range
        /// covers the whole of today.
        /// </summary>
        public DateTime EndDateTime
        {
            get { return _endDateTime; }
            set { SetProperty(ref _endDateTime, value); }
        }

        /// <summary>
        /// 模糊查询
        /// </summary>
        private string _searchName = "";
        public string SearchName
        {
            get { return _searchName; }
            set { SetProperty(ref _searchName, value); }
        }



        private List<BsUser> _lstBsUser;
        /// <summary>
        /// 用户列表
        /// </summary>
        public List<BsUser> LstBsUser
        {
            get { return _lstBsUser; }
            set { SetProperty<List<BsUser>>(ref _lstBsUser, value); }
        }

        /// <summary>
        /// 选中医生
        /// </summary>
        private int _doctorID = UserProfiles.UserID;

        /// <summary>
        /// The initialiser reads UserProfiles.UserID when the view model is constructed, so the
        /// list starts filtered to the signed-in user.
        /// </summary>
        public int DoctorID
        {
            get { return _doctorID; }
            set { SetProperty(ref _doctorID, value); }
        }

        /// <summary>
        /// 医生列表
        /// </summary>
        private List<BsUser> _lstDoctors;

        public List<BsUser> LstDoctors
        {
            get { return _lstDoctors; }
            set { SetProperty<List<BsUser>>(ref _lstDoctors, value); }
        }

        /// <summary>
        /// 是否显示医生项
        /// </summary>
        private bool _isDropDown = false;
        /// <summary>
        /// Set to true on load only when the user has the access right for viewing other people's
        /// visits; otherwise it stays false.
        /// </summary>
        public bool IsDropDown
        {
            get { return _isDropDown; }
            set { SetProperty(ref _isDropDown, value); }
        }

        /// <summary>
        /// 历史记录筛查选中项目
        /// </summary>
        private int _searchSelectedIndex = 0;
        /// <summary>
        /// Maps to Category in SelectionChangedExecute: 0 basic info, 1 visits, 2 charges, 3
        /// appointments, 4 empty category.
        /// </summary>
        public int SearchSelectedIndex
        {
            get { return _searchSelectedIndex; }
            set { SetProperty(ref _searchSelectedIndex, value); }
        }

        private string _category;
        /// <summary>
        /// 选中功能类型
        /// </summary>
        public string Category
        {
            // Passed unchanged to the service as the category filter.
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 选中
        /// </summary>
        public ICommand SelectedHandleCheckedCommand { get; private set; }

        /// <summary>
        /// 取消选中
        /// </summary>
        public ICommand SelectedHandleUncheckedCommand { get; private set; }

        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// 还原
        /// </summary>
        public ICommand ReductionPatientCommand { get; private set; }

        /// <summary>
        /// 控件加载
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }

        /// <summary>
        /// 清空
        /// </summary>
        public ICommand ButtonClickReSetCommand { get; private set; }

        /// <summary>
        /// 下拉选择
        /// </summary>
        public ICommand SelectionChangedCommand { get; private set; }

        #endregion


        /// <summary>
        /// 选中的项目
        /// </summary>
        private ObservableCollection<UspRecycleItem> selectedUspRecycleItems = new ObservableCollection<UspRecycleItem>();

        /// <summary>
        /// Items are matched by ID, not by reference, so a re-fetched object with an ID already
        /// present is not added a second time.
        /// </summary>
        private void SelectedHandleCheckedExecute(UspRecycleItem parameter)
        {
            if (parameter == null)
            {
                return;
            }
            if (selectedUspRecycleItems.FirstOrDefault(u => u.ID == parameter.ID) == null)
            {
                selectedUspRecycleItems.Add(parameter);
            }
        }

        private void SelectedHandleUncheckedExecute(UspRecycleItem parameter)
        {
            if (parameter == null)
            {
                return;
            }
            // Counts the entries with the same ID, then removes one match per pass; for example,
            // two entries with ID 7 give a count of 2 and two removals.
            var count = selectedUspRecycleItems.Where(u => u.ID == parameter.ID) != null ? selectedUspRecycleItems.Where(u => u.ID == parameter.ID).Count() : 0;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    selectedUspRecycleItems.Remove(selectedUspRecycleItems.FirstOrDefault(u => u.ID == parameter.ID));
                }
            }
        }
        /// <summary>
        /// 还原前操作
        /// </summary>
        private bool ReductionPatientCanExecute()
        {
            var result = false;
            // With nothing ticked, a prompt is shown and false is returned without opening the
            // confirmation dialog.
            if (selectedUspRecycleItems.Count == 0)
            {
                ///请选择病人
                FrmMessageRemind.Show("请选择病人！");
                return result;
            }
            else
            {
                ///还原提醒
                var mb = FrmMessageBox.ShowDialog("您确定要还原选中的病人信息？", "系统提示");
                // Only an explicit true from the dialog confirms; false or a dialog closed without
                // an answer (null) cancels.
                if (mb.GetValueOrDefault() && mb != null)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 删除前操作
        /// </summary>
        private bool DeleteCanExecute()
        {
            var result = false;
            if (selectedUspRecycleItems.Count == 0)
            {
                ///请选择病人
                FrmMessageRemind.Show("请选择病人！");
                return result;
            }
            else
            {
                ///删除提醒
                var mb = FrmMessageBox.ShowDialog("您确定要删除选中的病人信息？" + Environment.NewLine + "删除后无法恢复！", "系统提示");
                if (mb.GetValueOrDefault() && mb != null)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 删除选中历史信息
        /// </summary>
        private void DeleteExecute()
        {
            //保存数据
            ReturnValue retValue = Service.OuPatient.DelectRecycle(selectedUspRecycleItems.ToList());
            //操作成功   
            if (retValue.ErrorCode == 0)
            {
                // The service's ErrorCode 0 counts as success; any other code shows ErrorMsg.
                FrmMessageRemind.Show("删除成功！");
                // A new empty collection clears the selection after success; on failure the
                // selection is kept so the user can try again.
                selectedUspRecycleItems = new ObservableCollection<UspRecycleItem>();
            }
            else
            {
                //删除失败
                FrmMessageRemind.Show("删除失败！" + retValue.ErrorMsg);
            }
            // Runs on success and on failure, so the grid always shows the server state for the
            // current filters.
            GetLstUspRecycleItem();
        }

        /// <summary>
        /// 还原选中历史信息
        /// </summary>
        private void ReductionPatientExecute()
        {

            //保存数据
            ReturnValue retValue = Service.OuPatient.ReductionRecycle(selectedUspRecycleItems.ToList());
            //操作成功   
            if (retValue.ErrorCode == 0)
            {
                // Refreshes the local patient cache on a background task so the UI is not blocked.
                // It loads patients for location UserProfiles.LocationID from midnight three
                // months ago up to today's midnight.
                Task t = Task.Factory.StartNew(() =>
                {
                    List<BsPatientCache> resultCache;
                    if (Global.CanSeeIllness)
                    {
                        resultCache = Service.CommonServices.GetAllPatientListCache(0, DateTime.Now.AddMonths(-3).Date, DateTime.Now.Date, UserProfiles.LocationID);
                        UtilsLocCache.RefreshCache(resultCache);
                    }
                    else
                    {
                        // Users without the illness right get a cache with records marked
                        // IsHideIllness removed before the refresh.
                        resultCache = Service.CommonServices.GetAllPatientListCache(0, DateTime.Now.AddMonths(-3).Date, DateTime.Now.Date, UserProfiles.LocationID).Where(p => p.IsHideIllness == false).ToList();
                        UtilsLocCache.RefreshCache(resultCache);
                    }
                });
                // The continuation runs only if the refresh task faults. It is queued on the
                // synchronization context captured here, the UI thread running the command, so the
                // message is shown on the UI thread.
                t.ContinueWith(task =>
                {
                    FrmMessageRemind.Show("病人缓存刷新失败！" + task.Exception.GetBaseException().Message);
                }, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
                // Shown at once, without waiting for the cache refresh; a later refresh failure
                // shows its own message.
                FrmMessageRemind.Show("还原成功！");
                selectedUspRecycleItems = new ObservableCollection<UspRecycleItem>();

            }
            else
            {
                //还原失败
                FrmMessageRemind.Show("还原失败！" + retValue.ErrorMsg);
            }
            GetLstUspRecycleItem();

        }

        /// <summary>
        /// 页面加载
        /// </summary>
        private void UserControlLoadedExecute()
        {
            //用户列表
            LstBsUser = UtilsLocCache.GetCacheAll<BsUser>(true);
            // Loads the operation-function list for the recycle station window and the current
            // user into a field.
            _lstUspWindowOperFunction = Service.CommonServices.GetUspWindowOperFunction((int)WindowsIDDefineclass.回收站, UserProfiles.UserID);

            if (IsCanAccessThisModule(FuctionAccess.查看他人就诊, false))
            {
                IsDropDown = true;
            }
            // Doctor choices are the active users with IsRecipe set, sorted by name.
            List<BsUser> doctorList = LstBsUser.Where(t => t.IsActive && t.IsRecipe).OrderBy(t => t.Name).ToList();
            if (doctorList != null && doctorList.Count > 0)
            {
                // A blank BsUser at index 0 gives an empty first choice; an empty doctor list gets
                // no blank entry.
                doctorList.Insert(0, new BsUser());
            }
            LstDoctors = doctorList;
            // Sets Category from the current index (0 by default, basic info) and runs the first
            // query; without this call the grid stays empty until a search.
            SelectionChangedExecute();
        }

        /// <summary>
        /// 获取历史信息
        /// </summary>
        private void GetLstUspRecycleItem()
        {
            // Sends all five filters to the service and sorts the result by delectTime, newest
            // first.
            LstUspRecycleItem = Service.OuPatient.GetUspRecycleItem(BeginDateTime, EndDateTime, SearchName, DoctorID, Category).OrderByDescending(t => t.delectTime).ToList();
        }

        /// <summary>
        /// 查询历史汇总信息
        /// </summary>
        private void SearchPatientExecute()
        {
            GetLstUspRecycleItem();
        }

        /// <summary>
        /// 清空
        /// </summary>
        private void ButtonClickReSetExecute()
        {
            // Restores the same defaults as the field initialisers, so a reset matches a fresh
            // load.
            BeginDateTime = DateTime.Today;
            EndDateTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            SearchName = "";
            DoctorID = UserProfiles.UserID;
            SearchSelectedIndex = 0;
            // Set directly to the index-0 category instead of through SelectionChangedExecute; a
            // single query then runs below.
            Category = "病人基本信息";
            GetLstUspRecycleItem();
        }

        /// <summary>
        /// 查询类型
        /// </summary>
        private void SelectionChangedExecute()
        {
            // Each of the indexes 0 to 4 sets its category and queries once; any other index
            // leaves Category and the list unchanged.
            if (SearchSelectedIndex == 0)
            {
                Category = "病人基本信息";
                GetLstUspRecycleItem();
            }

            if (SearchSelectedIndex == 1)
            {
                Category = "病人就诊信息";
                GetLstUspRecycleItem();
            }

            if (SearchSelectedIndex == 2)
            {
                Category = "病人收费信息";
                GetLstUspRecycleItem();
            }
            if (SearchSelectedIndex == 3)
            {
                Category = "病人预约信息";
                GetLstUspRecycleItem();
            }
            if (SearchSelectedIndex == 4)
            {
                // Index 4 sends an empty string as the category filter.
                Category = "";
                GetLstUspRecycleItem();
            }
        }
    }
}
