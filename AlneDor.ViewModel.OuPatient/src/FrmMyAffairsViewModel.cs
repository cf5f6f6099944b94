/*
 * Backs a view where the signed-in user lists, adds, edits and deletes their own dated tasks
 * (MyAffairs), each with an optional reminder user. Loading resets the chosen date to today and
 * starts two delegate calls on the thread pool, one for that day's tasks and one for users, whose
 * callbacks fill LstAff and LstRemindUser. Choosing a task through CurrentAff copies its reminder
 * user into SelectedRemindID and SelectedRemindName. Saving writes those two values back onto the
 * task before AddNew or Save sends it to DBClientService and reloads. A
 * "FrmMyAffairsViewModel-Refresh" message on the event aggregator reruns only the task query.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmMyAffairsViewModel : ViewModelBase
    {
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmMyPatientsViewModel));

        #region 变量

        /// <summary>
        /// 后台读取提醒人与事务的委托（Init 中设置）
        /// </summary>
        private Func<List<BsUser>> bsUserLoader;
        /// <summary>
        /// The lambda built in Init reads SelectedYMD each time it runs, so a call started after
        /// the date changes queries the new date; that date is passed as both the start and the end
        /// of the range.
        /// </summary>
        private Func<List<MyAffairs>> myAffairsLoader;
        private string _selectedDate;
        private List<MyAffairs> _lstAff;
        private List<BsUser> _lstRemindUser;
        /// <summary>
        /// Starts as an empty task rather than null, so Save before any selection or New reaches
        /// the content check and shows the blank-content message.
        /// </summary>
        private MyAffairs _currentAff = new MyAffairs();
        /// <summary>
        /// Set true only by NewItemClickExecute and set back to false by every LoadData.
        /// </summary>
        private bool _canChange = false;
        private bool _modifyIsEnable = false;
        private bool _canChangeRemind = false;
        private int _selectedRemindID;
        private string _selectedRemindName;
        private List<string> _lstTimePart;
        /// <summary>
        /// Holds midnight of the chosen day; the time of day of a new task is kept separately on
        /// CurrentAff.AffairTime.
        /// </summary>
        private DateTime _selectedYMD = DateTime.Now.Date;

        #endregion

        #region 构造函数

        public FrmMyAffairsViewModel()
        {
            // Init must run first: it builds the loader delegates and commands that the refresh
            // handler registered by SubscribeInit and LoadData depend on.
            Init();
            SubscribeInit();
        }

        #endregion

        #region  属性

        /// <summary>
        /// 选择日期
        /// </summary>
        public string SelectedDate
        {
            get { return _selectedDate; }
            set { SetProperty(ref _selectedDate, value); }
        }
        /// <summary>
        /// 事务实体
        /// </summary>
        public MyAffairs CurrentAff
        {
            get { return _currentAff; }
            set
            {
                SetProperty(ref _currentAff, value);
                // A reminder counts as set only when the ID is positive and the name is not blank;
                // for example ID 5 with an empty name, or a null task, clears the selection to 0
                // and null and turns ModifyIsEnable off.
                if (value != null && value.RemindUserID > 0 && !string.IsNullOrWhiteSpace(value.RemindUserName))
                {
                    SelectedRemindID = value.RemindUserID;
                    SelectedRemindName = value.RemindUserName;
                    ModifyIsEnable = true;
                }
                else
                {
                    SelectedRemindID = 0;
                    SelectedRemindName = null;
                    ModifyIsEnable = false;
                }
            }
        }
        /// <summary>
        /// 事务队列
        /// </summary>
        public List<MyAffairs> LstAff
        {
            get { return _lstAff; }
            set
            {
                SetProperty(ref _lstAff, value);
            }
        }
        /// <summary>
        /// 提醒人列表
        /// </summary>
        public List<BsUser> LstRemindUser
        {
            get { return _lstRemindUser; }
            set
            {
                SetProperty(ref _lstRemindUser, value);
            }
        }
        /// <summary>
        /// 能更改选择时间和内容
        /// </summary>
        public bool CanChange
        {
            get { return _canChange; }
            set
            {
                SetProperty(ref _canChange, value);
            }
        }
        /// <summary>
        /// 提醒状态能更改
        /// </summary>
        public bool ModifyIsEnable
        {
            get { return _modifyIsEnable; }
            set
            {
                SetProperty(ref _modifyIsEnable, value);
            }
        }
        /// <summary>
        /// 提醒功能权限
        /// </summary>
        public bool CanChangeRemind
        {
            get { return _canChangeRemind; }
            set
            {
                SetProperty(ref _canChangeRemind, value);
            }
        }
        /// <summary>
        /// 选择项的提醒人ID
        /// </summary>
        public int SelectedRemindID
        {
            get { return _selectedRemindID; }
            set
            {
                SetProperty(ref _selectedRemindID, value);
            }
        }
        /// <summary>
        /// 被选中的提醒人
        /// </summary>
        public string SelectedRemindName
        {
            get { return _selectedRemindName; }
            set
            {
                SetProperty(ref _selectedRemindName, value);
            }
        }
        /// <summary>
        /// 时间段
        /// </summary>
        public List<string> LstTimePart
        {
            get
            {
                // Built once on first read and then cached: 24 hours times 6 ten-minute steps
                // gives 144 entries, from "00:00:00" to "23:50:00".
                if (_lstTimePart == null)
                {
                    _lstTimePart = new List<string>();
                    for (int i = 0; i < 24; i++)
                    {
                        for (int j = 0; j < 60; j += 10)
                        {
                            // The d2 format pads to two digits, so i = 9 and j = 0 gives
                            // "09:00:00".
                            _lstTimePart.Add(string.Format("{0:d2}:{1:d2}:00", i, j));
                        }
                    }
                }
                return _lstTimePart;
            }
        }
        /// <summary>
        /// 选中的日期
        /// </summary>
        public DateTime SelectedYMD
        {
            get { return _selectedYMD; }
            // This keeps the time of day and moves only the date of a task not yet saved. For
            // example, a new task at 14:30 on the 3rd, with the 10th picked, becomes 14:30 on the 10th.
            set
            {
                SetProperty(ref _selectedYMD, value);
                // ID 0 marks a task not yet saved; a saved task keeps its own date while the user
                // browses other days.
                if (CurrentAff != null && CurrentAff.ID == 0)
                {
                    TimeSpan ts = CurrentAff.AffairTime.TimeOfDay;
                    CurrentAff.AffairTime = value.Add(ts);
                }
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 页面加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand NewItemClickCommand { get; private set; }
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveItemClickCommand { get; private set; }
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteItemClickCommand { get; private set; }
        /// <summary>
        /// 按日期查询命令
        /// </summary>
        public ICommand SelectedDatesChangedCommand { get; private set; }

        #endregion

        #region 命令的执行

        /// <summary>
        /// 页面加载命令的执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            LoadData();
        }
        /// <summary>
        /// 新增命令的执行体
        /// </summary>
        /// <param name="parameter">命令的参数</param>
        private void NewItemClickExecute(object parameter)
        {
            CanChange = true;

            // Assigning through the CurrentAff setter clears the reminder selection, since a fresh
            // task has no reminder user; the next line then selects the signed-in user by ID only,
            // leaving SelectedRemindName null.
            CurrentAff = new MyAffairs();

            SelectedRemindID = UserProfiles.UserID;
            // The current time of day is moved onto the chosen date: clicking New at 09:42:17 with
            // the 5th selected gives 09:42:17 on the 5th.
            CurrentAff.AffairTime = DateTime.Now;
            TimeSpan ts = CurrentAff.AffairTime.TimeOfDay;
            CurrentAff.AffairTime = SelectedYMD.Add(ts);
        }
        /// <summary>
        /// 保存命令的执行体
        /// </summary>
        /// <param name="parameter">命令的参数</param>
        private void SaveItemClickExecute(object parameter)
        {
            if (CurrentAff != null)
            {
                // Blank or whitespace content stops both insert and update; otherwise a positive
                // ID updates the existing row and any other ID inserts a new one.
                if (string.IsNullOrWhiteSpace(CurrentAff.Content))
                {
                    FrmMessageRemind.Show("事务内容不能为空或空格");
                }
                else if (CurrentAff.ID > 0)
                {
                    Save();
                }
                else
                {
                    AddNew();
                }
            }
        }
        /// <summary>
        /// 按日期条件查询执行体
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedDatesChangedClickExecute(object parameter)
        {
            DateTime begin = SelectedYMD;
            // The same date is both start and end, so this is a one-day query; unlike the refresh
            // callback, the result is not sorted here.
            LstAff = AlneDor.Config.Business.OuPatientBusiness.GetLstMyAffairsByDateAndOperID(UserProfiles.UserID, begin, begin);
        }
        #endregion

        #region 初始化

        private void SubscribeInit()
        {
            // The refresh reloads only the task list on the thread pool; the chosen date, the user
            // list and CanChange stay as they were.
            EventAggregatorInstance.Subscribe<string>(this, "FrmMyAffairsViewModel-Refresh", str =>
            {
                myAffairsLoader.BeginInvoke(MyAffairsLoaderCallBack, myAffairsLoader);
            });
        }

        #endregion

        #region 行为方法

        /// <summary>
        /// 新增事务
        /// </summary>
        protected override void AddNew()
        {
            // The reminder is taken from the selected values, not from fields already on
            // CurrentAff, and LastUpdateTime comes from the server clock.
            CurrentAff.OperID = UserProfiles.UserID;
            CurrentAff.LastUpdateTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            CurrentAff.RemindUserID = SelectedRemindID;
            CurrentAff.RemindUserName = SelectedRemindName;
            AlneDor.Config.Service.DBClientService.Add<MyAffairs>(CurrentAff);
            FrmMessageRemind.Show("新增成功！");
            LoadData();
        }
        /// <summary>
        /// 修改事务
        /// </summary>
        public void Save()
        {
            CurrentAff.OperID = UserProfiles.UserID;
            CurrentAff.LastUpdateTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            CurrentAff.RemindUserID = SelectedRemindID;
            CurrentAff.RemindUserName = SelectedRemindName;
            // Each update clears LsState, whatever it held before.
            CurrentAff.LsState = false;
            AlneDor.Config.Service.DBClientService.Update(CurrentAff);
            FrmMessageRemind.Show("修改成功！");
            // LoadData resets the date to today, so after saving a task on another day the list
            // shows today's tasks.
            LoadData();
        }
        /// <summary>
        /// 删除事务
        /// </summary>
        protected override void Delete()
        {
            if (CurrentAff != null && CurrentAff.ID > 0)
            {
                bool? result = FrmMessageBox.ShowDialog("是否删除选中记录？", "系统提示");
                // Only an explicit true from the dialog goes on; false or null cancels the delete.
                if (result.GetValueOrDefault() && result.HasValue)
                {
                    // The row is deleted by a predicate text built from the ID, for example ID 42
                    // gives "t=>t.ID==42"; the success message and reload happen only when at
                    // least one row was removed.
                    if (AlneDor.Config.Service.DBClientService.Delete<MyAffairs>("t=>t.ID==" + CurrentAff.ID.ToString(), new string[] { }) > 0)
                    {
                        FrmMessageRemind.Show("删除成功");
                        LoadData();
                    }
                }
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取我的事务列表
        /// </summary>
        /// <returns>我的事务列表</returns>
        private List<MyAffairs> GetMyAffairsList()
        {
            // Uses the current moment, not SelectedYMD, as both ends of the range, and sets LstAff
            // as well as returning it.
            DateTime begin = DateTime.Now;
            LstAff = AlneDor.Config.Business.OuPatientBusiness.GetLstMyAffairsByDateAndOperID(UserProfiles.UserID, begin, begin);
            return LstAff;
        }
        /// <summary>
        /// 用户信息的异步回调
        /// </summary>
        /// <param name="ar"></param>
        private void BsUserLoaderCallBack(IAsyncResult ar)
        {
            // AsyncState is the delegate itself, passed as the state argument to BeginInvoke, so
            // EndInvoke runs on the instance that started the call; EndInvoke rethrows any
            // exception from the query, which is caught and shown.
            var del = ar.AsyncState as Func<List<BsUser>>;
            if (ar.IsCompleted)
            {
                try
                {
                    LstRemindUser = del.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }
            }
            else
            {
                FrmMessageRemind.Show("获取候诊病人数据失败");
            }
        }
        /// <summary>
        /// 病人事务的异步回调
        /// </summary>
        /// <param name="ar"></param>
        private void MyAffairsLoaderCallBack(IAsyncResult ar)
        {
            var del = ar.AsyncState as Func<List<MyAffairs>>;
            if (ar.IsCompleted)
            {
                try
                {
                    LstAff = del.EndInvoke(ar);
                    // Newest task time first.
                    LstAff = LstAff.OrderByDescending(t => t.AffairTime).ToList();
                }
                catch (Exception ex)
                {
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }
            }
            else
            {
                FrmMessageRemind.Show("获取候诊病人数据失败");
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // 事务：当前用户所选日期的事务；提醒人：启用的用户
            myAffairsLoader = () => AlneDor.Config.Business.OuPatientBusiness.GetLstMyAffairsByDateAndOperID(UserProfiles.UserID, SelectedYMD, SelectedYMD);
            bsUserLoader = () => AlneDor.Config.Service.DBClientService.GetList<BsUser>("IsActive", new object[0]);
            #region 命令绑定
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });
            NewItemClickCommand = new ViewModelCommand((parameter) =>
            {
                NewItemClickExecute(parameter);
            });
            SaveItemClickCommand = new ViewModelCommand((parameter) =>
            {
                SaveItemClickExecute(parameter);
            });
            DeleteItemClickCommand = new ViewModelCommand((parameter) =>
            {
                // Delete does its own checks: it needs a saved task (ID > 0) and a confirmed
                // dialog.
                Delete();
            });
            SelectedDatesChangedCommand = new ViewModelCommand((parameter) =>
            {
                SelectedDatesChangedClickExecute(parameter);
            });
            #endregion
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // Reloading resets the chosen date to today. Through the SelectedYMD setter, this also
            // moves an unsaved current task's date to today.
            SelectedYMD = DateTime.Now.Date;
            // The two loads run at the same time and may finish in either order; each callback
            // sets only its own list.
            myAffairsLoader.BeginInvoke(MyAffairsLoaderCallBack, myAffairsLoader);
            bsUserLoader.BeginInvoke(BsUserLoaderCallBack, bsUserLoader);
            // CanChange turns false at once, before either load has finished.
            CanChange = false;
        }

        #endregion
    }
}
