/*
 * Drives a weekly outpatient schedule screen: it fills filter lists from the local cache, queries
 * schedule rows on a background worker, and adds, loads, edits, deletes and saves one schedule
 * entry with its per-sub-span quota rows. Every requery goes through the one BackgroundWorker,
 * whether it comes from a filter, the week-day buttons, refresh, a delete or a save. That worker
 * calls SearchDocRegType with the current filter properties and WeekDay. Edits go through
 * BsDocRegTypeInfo and OuDocSpanSubList: choosing a time span splits LimitNum into quota rows, and
 * saving checks for a clashing row, validates, and hands both to the schedule business layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// Relies on ViewModelBase for SetProperty, RefreshCommand and the InitCommand and AddNew hooks
    /// it overrides; every bound property below stores its value through SetProperty.
    /// </summary>
    public class WeekScheduleViewModel : ViewModelBase
    {
        #region 字段
        //字段：控制窗体启用修改
        bool _isEditStatus;

        // 字段：医生限制挂号数量数据模型
        BsRegSpanSub _bsRegSpanSub;
        // 字段：门诊排班计划导向数据模型集合
        List<AlneDor.Model.Custom.uspGetDocRegTypeQry> _docRegTypeQryList;
        // 字段：诊所条件下拉列表值
        int _locationID;
        // 字段：医生条件下拉列表值
        int _doctorID;
        // 字段：班次条件下拉列表值
        int _timeSpanID;
        // 字段：挂号分类条件下拉列表值
        int _regTypeID;

        /// <summary>
        /// 门诊门诊排班设置数据模型
        /// </summary>
        BsDocRegType _bsDocRegTypeInfo = new BsDocRegType();
        /// <summary>
        /// 门诊班次时段关联数据模型
        /// </summary>
        List<OuDocSpanSub> _ouDocSpanSubList = new List<OuDocSpanSub>();

        //当前选择的星期
        int _weekday = -1;
        /// <summary>
        /// Backing field for ProgressIsBusy. The constructor and DoWork set it to true, and
        /// RunWorkerCompleted clears it after each query.
        /// </summary>
        bool _progressIsBusy = false;
        /// <summary>
        /// These lists start empty and are replaced by InitComboBox. Each filter list gets a blank
        /// item at index 0 when it has any rows.
        /// </summary>
        List<BsRegTimeSpan> _bsRegTimeSpanList = new List<BsRegTimeSpan>();
        List<BsRegSpanSub> _bsRegSpanSubList = new List<BsRegSpanSub>();
        List<BsLocation> _bsLocationList = new List<BsLocation>();
        List<BsUser> _bsDoctorList = new List<BsUser>();
        List<BsRegType> _bsRegTypeList = new List<BsRegType>();
        /// <summary>
        /// One worker serves every requery. RunWorkerAsync throws InvalidOperationException while a
        /// run is in progress, so each caller checks IsBusy first. A trigger that arrives during a
        /// query is dropped rather than queued.
        /// </summary>
        BackgroundWorker BackgroundThread = new BackgroundWorker()
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        public bool IsDocRegRype = true;
        /// <summary>
        /// 是否刷新界面
        /// </summary>
        bool _isRefresh = false;
        #endregion

        #region 公开属性

        #region 绑定命令

        /// <summary>
        /// 筛选项挂号类别SelectionChanged事件命令
        /// </summary>
        public ICommand CboRegiClassSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 筛选项诊所SelectionChanged事件命令
        /// </summary>
        public ICommand CboBsLocationSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 筛选项医生SelectionChanged事件命令
        /// </summary>
        public ICommand CboBsDoctorSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 筛选项预约类别SelectionChanged事件命令
        /// </summary>
        public ICommand CboBsRegTypeSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 星期专用按钮触发的Command
        /// </summary>
        public ICommand RdoWeekDaySelectionChangedCommand { get; private set; }

        /// <summary>
        /// 绑定使用：删除周排班
        /// </summary>
        public ICommand BtnDeleteWeekScheduleClickCommand { get; private set; }

        /// <summary>
        /// 绑定使用：启用添加新排班功能
        /// </summary>
        public ICommand BtnAddNewWeekScheduleClickCommand { get; private set; }

        /// <summary>
        /// 绑定使用：保存周排班
        /// </summary>
        public ICommand BtnSaveWeekScheduleClickCommand { get; private set; }

        /// <summary>
        /// 绑定使用：班次修改
        /// </summary>
        public ICommand TimeSpanIdSelectChangeCommand { get; private set; }

        /// <summary>
        /// 绑定使用：修改一览中所查询出来的门诊排班
        /// </summary>
        public ICommand SelectWeekScheduleClickCommand { get; private set; }

        /// <summary>
        /// 绑定使用：启用修改排班项
        /// </summary>
        public ICommand ModifyDoctorsSchedulingCommand { get; private set; }

        /// <summary>
        /// 绑定使用：清空查询条件
        /// </summary>
        public ICommand BtnResetClickCommand { get; private set; }
        #endregion
        /// <summary>
        /// 是否编辑状态
        /// </summary>
        public bool IsEditStatus
        {
            get { return _isEditStatus; }
            set { base.SetProperty(ref _isEditStatus, value); }
        }

        /// <summary>
        /// 医生限制挂号数量数据模型
        /// </summary>
        public BsRegSpanSub bsRegSpanSub
        {
            get { return _bsRegSpanSub; }
            set { base.SetProperty(ref _bsRegSpanSub, value); }
        }

        /// <summary>
        /// 门诊排班计划导向数据模型集合
        /// </summary>
        public List<AlneDor.Model.Custom.uspGetDocRegTypeQry> DocRegTypeQryList
        {
            // Replaced by every completed query, and assigned from the worker thread.
            get { return _docRegTypeQryList; }
            set { base.SetProperty(ref _docRegTypeQryList, value); }
        }

        /// <summary>
        /// 门诊门诊排班设置数据模型
        /// </summary>
        public BsDocRegType BsDocRegTypeInfo
        {
            // After an in-place edit of the current entry, a DeepClone is assigned here, so the
            // property is set to a new instance rather than the same reference.
            get { return _bsDocRegTypeInfo; }
            set { base.SetProperty(ref _bsDocRegTypeInfo, value); }
        }

        /// <summary>
        /// 门诊班次时段关联数据模型
        /// </summary>
        public List<OuDocSpanSub> OuDocSpanSubList
        {
            get { return _ouDocSpanSubList; }
            set { base.SetProperty(ref _ouDocSpanSubList, value); }
        }

        /// <summary>
        /// 当前选择的星期数
        /// </summary>
        public int WeekDay
        {
            // Starts at -1 until a day radio button is checked, and that value is passed to the
            // first query as the day filter.
            get { return _weekday; }
            set { base.SetProperty(ref _weekday, value); }
        }

        /// <summary>
        /// 查询条件：诊所
        /// 目前作为查询条件使用
        /// 在编辑窗体内时，绑定于排班医生的诊所
        /// </summary>
        public int LocationID
        {
            get { return _locationID; }
            set { base.SetProperty(ref _locationID, value); }
        }

        /// <summary>
        /// 查询条件：医生
        /// 目前作为查询条件使用
        /// 在编辑窗体内时，绑定于排班医生
        /// </summary>
        public int DoctorID
        {
            get { return _doctorID; }
            set { base.SetProperty(ref _doctorID, value); }
        }

        /// <summary>
        /// 查询条件：班次
        /// 目前作为查询条件使用
        /// 在编辑窗体内时，绑定于排班班次
        /// </summary>
        public int TimeSpanID
        {
            get { return _timeSpanID; }
            set { base.SetProperty(ref _timeSpanID, value); }
        }

        /// <summary>
        /// 查询条件：挂号类别
        /// 目前作为查询条件使用
        /// 在编辑窗体内时，绑定于排班的挂号类别
        /// </summary>
        public int RegTypeID
        {
            get { return _regTypeID; }
            set { base.SetProperty(ref _regTypeID, value); }
        }

        /// <summary>
        /// 加载进度条状态
        /// </summary>
        public bool ProgressIsBusy
        {
            // Also set from DoWork, which runs off the UI thread.
            get { return _progressIsBusy; }
            set { base.SetProperty(ref _progressIsBusy, value); }
        }
        /// <summary>
        /// 班次列表
        /// </summary>
        public List<BsRegTimeSpan> BsRegTimeSpanList
        {
            get { return _bsRegTimeSpanList; }
            set { base.SetProperty(ref _bsRegTimeSpanList, value); }
        }
        /// <summary>
        /// 限号类别
        /// </summary>
        public List<BsRegSpanSub> BsRegSpanSubList
        {
            get { return _bsRegSpanSubList; }
            set { base.SetProperty(ref _bsRegSpanSubList, value); }
        }
        /// <summary>
        /// 诊所列表
        /// </summary>
        public List<BsLocation> BsLocationList
        {
            get { return _bsLocationList; }
            set { base.SetProperty(ref _bsLocationList, value); }
        }
        /// <summary>
        /// 医生列表
        /// </summary>
        public List<BsUser> BsDoctorList
        {
            get
            {
                return _bsDoctorList;
            }
            set { base.SetProperty(ref _bsDoctorList, value); }
        }
        /// <summary>
        /// 挂号类别列表
        /// </summary>
        public List<BsRegType> BsRegTypeList
        {
            get { return _bsRegTypeList; }
            set { base.SetProperty(ref _bsRegTypeList, value); }
        }

        /// <summary>
        /// 星期枚举
        /// </summary>
        public List<EnumStruct> WeekDayList { get; set; }
        #endregion

        /// <summary>
        /// Lists and commands are built before the first query. Both worker handlers are attached
        /// before RunWorkerAsync, so the first run reaches SearchDocRegType and then clears the
        /// busy flag. That first query uses filters of 0 and WeekDay -1.
        /// </summary>
        public WeekScheduleViewModel()
        {
            Init();
            InitCommand();
            ProgressIsBusy = true;
            BackgroundThread.DoWork += new DoWorkEventHandler(BackgroundThread_DoWork);
            BackgroundThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundThread_RunWorkerCompleted);
            BackgroundThread.RunWorkerAsync();
        }

        /// <summary>
        /// Host-supplied callback run by SelectWeekSheduleClickExecute after a schedule row is
        /// loaded. When it is unset, loading still happens but nothing more is invoked.
        /// </summary>
        public Action OpenScheduleDoctorControl { get; set; }

        #region 异步后台线程

        /// <summary>
        /// BackgroundWorker runs this on a thread-pool thread, so the query and these property sets
        /// happen off the UI thread.
        /// </summary>
        private void BackgroundThread_DoWork(object sender, DoWorkEventArgs e)
        {
            ProgressIsBusy = true;
            SearchDocRegType();
        }

        /// <summary>
        /// Raised after every run, including one whose DoWork threw, so the busy flag is cleared
        /// each time. The event arguments are not read.
        /// </summary>
        private void BackgroundThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ProgressIsBusy = false;
        }
        #endregion

        #region 初始化

        /// <summary>
        /// 初始化Combobox字典表
        /// </summary>
        public void InitComboBox()
        {
            // Inactive time spans are dropped.
            List<BsRegTimeSpan> regTimeSpanList = UtilsLocCache.GetCacheAll<BsRegTimeSpan>(true).FindAll(t => t.IsActive);
            if (regTimeSpanList != null && regTimeSpanList.Count > 0)
            {
                // A default-constructed entry at index 0 gives the combo a blank first choice. It
                // is inserted only into a non-empty list, so an empty result is bound without it.
                // The lists below follow the same pattern.
                regTimeSpanList.Insert(0, new BsRegTimeSpan());
            }
            BsRegTimeSpanList = regTimeSpanList;

            List<BsLocation> bsLocationList = UtilsLocCache.GetCache<BsLocation>(t => t.IsActive, true);
            if (bsLocationList != null && bsLocationList.Count > 0)
            {
                bsLocationList.Insert(0, new BsLocation());
            }
            BsLocationList = bsLocationList;

            // Unlike the other lists, users are taken without an IsActive filter.
            List<BsUser> bsDoctorList = UtilsLocCache.GetCacheAll<BsUser>(true);
            if (bsDoctorList != null && bsDoctorList.Count > 0)
            {
                bsDoctorList.Insert(0, new BsUser());
            }
            BsDoctorList = bsDoctorList;

            List<BsRegType> bsRegTypeList = UtilsLocCache.GetCache<BsRegType>(t => t.IsActive, true);
            if (bsRegTypeList != null && bsRegTypeList.Count > 0)
            {
                bsRegTypeList.Insert(0, new BsRegType());
            }
            BsRegTypeList = bsRegTypeList;

            // The week-day list gets no blank entry.
            WeekDayList = EumConvertor.Convert(typeof(EnumWeekDay).FullName);

            // Every cached sub-span is loaded here. SetOuDocSpanSub later narrows this list to the
            // sub-spans of the chosen time span, or empties it.
            BsRegSpanSubList = UtilsLocCache.GetCacheAll<BsRegSpanSub>(true);
        }

        /// <summary>
        /// 初始化界面赋值
        /// </summary>
        private void Init()
        {
            // Only loads the combo lists; commands are created separately by InitCommand.
            InitComboBox();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            //查询条件挂号类别 执行的方法
            CboRegiClassSelectionChangedCommand = new ViewModelCommand(parameter => CboRegiClassSelectionChangedExecute());
            //查询条件诊所 执行的方法
            CboBsLocationSelectionChangedCommand = new ViewModelCommand(parameter => CboBsLocationSelectionChangedExecute());
            //查询条件医生 执行的方法
            CboBsDoctorSelectionChangedCommand = new ViewModelCommand(parameter => CboBsDoctorSelectionChangedExecute());
            //查询条件预约类别 执行的方法
            CboBsRegTypeSelectionChangedCommand = new ViewModelCommand(parameter => CboBsRegTypeSelectionChangedExecute());
            //星期按钮 执行的方法
            RdoWeekDaySelectionChangedCommand = new ViewModelCommand(parameter => RdoWeekDaySelectionChangedExecute(parameter));
            //查询操作  执行的方法
            RefreshCommand = new ViewModelCommand(parameter => BtnRefreshClickExecute());
            // The delete and select commands receive a grid row item as their parameter, and the
            // week-day command receives a Panel.
            BtnDeleteWeekScheduleClickCommand = new ViewModelCommand(parameter => BtnDeleteWeekScheduleClickExecute(parameter));
            //添加新班次 执行的方法
            BtnAddNewWeekScheduleClickCommand = new ViewModelCommand(parameter => BtnAddNewWeekScheduleClickExecute());
            //保存周排班信息 执行的方法
            BtnSaveWeekScheduleClickCommand = new ViewModelCommand(parameter => BtnSaveWeekScheduleClickExecute());
            //班次改变后 执行的方法
            TimeSpanIdSelectChangeCommand = new ViewModelCommand(parameter => TimeSpanIdSelectChangeExecute());
            //选择修改班次 执行的方法
            SelectWeekScheduleClickCommand = new ViewModelCommand(parameter => SelectWeekSheduleClickExecute(parameter));
            // Only switches to edit mode; the loaded entry is kept as it is.
            ModifyDoctorsSchedulingCommand = new ViewModelCommand(parameter => ModifyDoctorsSchedulingExecute());
            // Clears the four filters without starting a query.
            BtnResetClickCommand = new ViewModelCommand(parameter => BtnResetClickExecute());
        }

        /// <summary>
        /// 清空查询条件
        /// </summary>
        private void BtnResetClickExecute()
        {
            // While _isRefresh is true, the four filter selection commands return at once, so
            // clearing the filters starts no query through them. The reset itself runs none
            // either, so the list stays as it was until the next trigger.
            _isRefresh = true;
            LocationID = 0;
            DoctorID = 0;
            RegTypeID = 0;
            TimeSpanID = 0;
            _isRefresh = false;
        }

        /// <summary>
        /// 编辑班次后事件
        /// </summary>
        private void TimeSpanIdSelectChangeExecute()
        {
            // Reloads the quota rows saved under the current entry's ID before deciding whether to
            // rebuild them.
            if (BsDocRegTypeInfo != null)
            {
                //查询该id是否存在
                OuDocSpanSubList = DBClientService.GetList<AlneDor.Model.OuDocSpanSub>("WEEKPlanID = @0 ", BsDocRegTypeInfo.ID);
            }

            //判断总限制挂号数是否大于0
            //&& 不为0 〉绑定列表需要执行
            if (!(OuDocSpanSubList.Count != 0 &&
                        BsDocRegTypeInfo.LimitNum == 0 && BsDocRegTypeInfo.TimeSpanId == 0) || BsDocRegTypeInfo.DoctorId != 0)
            {
                // The rows are rebuilt unless saved rows exist while LimitNum and TimeSpanId are
                // both 0, and they are always rebuilt once a doctor is set. Example: saved rows
                // with LimitNum 0, TimeSpanId 0 and DoctorId 0 skip the rebuild and are kept. With
                // TimeSpanId 2 and LimitNum 10, the rows are rebuilt from the cached sub-spans of
                // span 2.
                SetOuDocSpanSub();
            }

            if (BsDocRegTypeInfo != null)
            {
                var selectResult = DBClientService.GetModelByID<BsUser>(BsDocRegTypeInfo.DoctorId);
                if (BsDocRegTypeInfo.RegTypeId == 0 && selectResult != null)
                {
                    // The registration type is filled from the doctor's own default only when none
                    // is chosen yet, so an explicit choice is kept; with no doctor picked yet it is
                    // left to the doctor picked later (taken on 保存), as 门诊排班's editors do.
                    BsDocRegTypeInfo.RegTypeId = selectResult.RegTypeId;
                    //设置挂号分类
                }
                BsDocRegTypeInfo = BsDocRegTypeInfo.DeepClone() as BsDocRegType;
            }
        }

        /// <summary>
        /// 保存周排班信息
        /// </summary>
        public bool BtnSaveWeekScheduleClickExecute()
        {
            try
            {
                // Operator and server time are stamped before any check, so they stay on the
                // object even when the save is rejected.
                BsDocRegTypeInfo.OperId = UserProfiles.UserID;
                BsDocRegTypeInfo.OperTime = DBClientService.GetServerTime();

                //添加的时候，同一个医生的周排班为一条
                List<BsDocRegType> list = DBClientService.GetList<BsDocRegType>("DoctorId=@0 and TimeSpanId=@1 and WeekDay=@2 and IsActive", BsDocRegTypeInfo.DoctorId, BsDocRegTypeInfo.TimeSpanId, BsDocRegTypeInfo.WeekDay);
                // Only active rows for the same doctor, time span and week day count, and only the
                // first match is compared. Example: editing entry 12 whose match is row 12 passes,
                // while an entry whose ID differs from the match is refused.
                if (list.Count > 0)
                {
                    if (list[0].ID != BsDocRegTypeInfo.ID)
                    {
                        FrmMessageRemind.Show("同一个医生同一天不能排相同班次");
                        return false;
                    }
                }
                

                // CheckSaveData shows its own message for each rule that fails.
                if (!CheckSaveData())
                {
                    return false;
                }
                // 号源在选医生之前分配的，挂号类别没选时取所选医生的（同分配号源时）
                if (BsDocRegTypeInfo.RegTypeId == 0)
                    BsDocRegTypeInfo.RegTypeId = DBClientService.GetModelByID<BsUser>(BsDocRegTypeInfo.DoctorId)?.RegTypeId ?? 0;
                // The entry and its quota rows go to the business layer in one call. A nonzero
                // ErrorCode shows ErrorMsg and returns false.
                AlneDor.Model.Parameter.ReturnValue result = AlneDor.Config.Business.OuScheduleBusiness.SaveNewSchedule(BsDocRegTypeInfo, OuDocSpanSubList);
                if (result.ErrorCode == 0)
                {
                    // Once the returned ID is stored, a second save of the same object matches its
                    // own stored row in the duplicate check instead of being refused.
                    BsDocRegTypeInfo.ID = Convert.ToInt32(result.Returns);
                    FrmMessageRemind.Show("保存成功！");
                    // If a query is still running, the list is not refreshed for this save.
                    if (!BackgroundThread.IsBusy)
                    {
                        BackgroundThread.RunWorkerAsync();
                    }
                }
                else
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                    return false;
                }
                // The method returns true only when validation passes and the save returned
                // ErrorCode 0.
                return true;
            }
            catch (Exception mesg)
            {
                // Any exception here, including one from the duplicate query or from validation,
                // is shown with its message and stack trace, and the save reports false.
                Client.Base.BaseForm.FrmShowError.Show("保存过程中出现错误！", mesg.Message + "\r\n" + mesg.StackTrace, "系统信息");
                return false;
            }
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// 选择跳转修改页面
        /// </summary>
        private void SelectWeekSheduleClickExecute(object parameter)
        {
            // Cleared first, so a parameter that is not a schedule row leaves no entry selected.
            BsDocRegTypeInfo = null;
            if (parameter is uspGetDocRegTypeQry)
            {
                uspGetDocRegTypeQry selectResult = parameter as uspGetDocRegTypeQry;
                IsEditStatus = true;
                //如果双击的是datagrid控件，则设置其值为编辑状态
                if (parameter is DataGrid)
                {
                    (parameter as DataGrid).IsReadOnly = false;
                }
                // If the row no longer exists, FirstOrDefault leaves BsDocRegTypeInfo null, while
                // the quota rows are still loaded for that ID.
                if (selectResult != null)
                {
                    //查询选择排班信息
                    BsDocRegTypeInfo = DBClientService.GetList<BsDocRegType>("ID=@0", selectResult.ID).FirstOrDefault();
                    //通过周排班ID查询挂号时间段
                    OuDocSpanSubList = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID = @0", selectResult.ID);
                }
                //点击事件的时候，调用其作用域外的方法在医生管理组件上加载排班选项卡
                if (OpenScheduleDoctorControl != null)
                {
                    // Called after both loads, so the callback runs with the selected entry and
                    // its rows already set.
                    OpenScheduleDoctorControl();
                }
            }
        }

        /// <summary>
        /// 修改排班项按钮后进入修改状态
        /// </summary>
        private void ModifyDoctorsSchedulingExecute()
        {
            // Only sets the edit flag; the entry and its rows are left as loaded.
            IsEditStatus = true;
        }

        /// <summary>
        /// 挂号类别下拉列表 更改触发的方法
        /// </summary>
        private void CboRegiClassSelectionChangedExecute()
        {
            // Skipped during a reset. A change made while a query is running is not queried, so
            // the list reflects the older filters until another trigger starts the worker. The
            // other three filter commands follow the same steps.
            if (_isRefresh)
            {
                return;
            }
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 诊所下拉列表 更改触发的方法
        /// </summary>
        private void CboBsLocationSelectionChangedExecute()
        {
            if (_isRefresh)
            {
                return;
            }
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }
        /// <summary>
        /// 医生下拉列表 更改触发的方法
        /// </summary>
        private void CboBsDoctorSelectionChangedExecute()
        {
            if (_isRefresh)
            {
                return;
            }
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 预约类别下拉列表 更改触发的方法
        /// </summary>
        private void CboBsRegTypeSelectionChangedExecute()
        {
            if (_isRefresh)
            {
                return;
            }
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 查询按钮  执行的方法
        /// </summary>
        private void BtnRefreshClickExecute()
        {
            // Not gated by _isRefresh, so it queries whenever the worker is idle.
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 添加新排班项
        /// </summary>
        private void BtnAddNewWeekScheduleClickExecute()
        {
            // Edit mode is turned on and the quota rows are emptied, then AddNew installs a fresh
            // entry with WeekDay 0.
            IsEditStatus = true;
            OuDocSpanSubList = new List<OuDocSpanSub>();
            AddNew();
        }

        /// <summary>
        /// 星期单选按钮改变执行方法
        /// </summary>
        /// <param name="parameter">Panel参数</param>
        private void RdoWeekDaySelectionChangedExecute(object parameter)
        {
            // WeekDay is set before the worker starts, so the query filters on the newly checked
            // day. If the worker is busy, the new day is not queried.
            GetSelectWeekDayValue(parameter);
            if (!BackgroundThread.IsBusy)
            {
                BackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 删除周排班
        /// </summary>
        /// <param name="parameter">行数据项</param>
        private void BtnDeleteWeekScheduleClickExecute(object parameter)
        {
            uspGetDocRegTypeQry regTypeQry = parameter as uspGetDocRegTypeQry;
            if (regTypeQry != null)
            {
                // Rows with an ID of 0 or less are ignored.
                if (regTypeQry.ID > 0)
                {
                    // The label uses the first non-empty day text in Monday-to-Sunday order and
                    // stays empty if all of them are empty. Example: an empty MDInfo and a TDInfo
                    // of "A" give 【星期二】【A】.
                    string tempDays = string.Empty;
                    if (regTypeQry.MDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期一】【{0}】", regTypeQry.MDInfo);
                    }
                    else if (regTypeQry.TDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期二】【{0}】", regTypeQry.TDInfo);
                    }
                    else if (regTypeQry.WDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期三】【{0}】", regTypeQry.WDInfo);
                    }
                    else if (regTypeQry.TUDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期四】【{0}】", regTypeQry.TUDInfo);
                    }
                    else if (regTypeQry.FDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期五】【{0}】", regTypeQry.FDInfo);
                    }
                    else if (regTypeQry.STDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期六】【{0}】", regTypeQry.STDInfo);
                    }
                    else if (regTypeQry.SUDInfo != string.Empty)
                    {
                        tempDays = string.Format("【星期日】【{0}】", regTypeQry.SUDInfo);
                    }

                    // Only a true dialog result leads to deletion.
                    if (FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】【{1}】{2}?", regTypeQry.LocationName, regTypeQry.TimeSpanName, tempDays), "系统提示") == true)
                    {
                        try
                        {
                            AlneDor.Config.Business.OuScheduleBusiness.DeleteScheduleByID(regTypeQry.ID);
                        }
                        catch (Exception mesg)
                        {
                            throw mesg;
                        }
                    }
                    // The list is requeried whether or not the deletion was confirmed.
                    if (!BackgroundThread.IsBusy)
                    {
                        BackgroundThread.RunWorkerAsync();
                    }
                }
            }
        }
        #endregion

        #region DBServices
        /// <summary>
        /// 添加或修改时调用的方法
        /// </summary> 
        private void SetOuDocSpanSub()
        {
            //如果这两个值为0
            if (BsDocRegTypeInfo.LimitNum == 0 && BsDocRegTypeInfo.TimeSpanId == 0)
            {
                // With both values zero, only the sub-span list is cleared; OuDocSpanSubList keeps
                // whatever rows it had.
                BsRegSpanSubList = new List<BsRegSpanSub>();
            }
            else
            {
                OuDocSpanSubList = new List<OuDocSpanSub>();
                //限号类别
                BsRegSpanSubList = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.TimeSpanId == BsDocRegTypeInfo.TimeSpanId, true);
                // Otherwise the rows are rebuilt, one per cached sub-span of the chosen time span.
                // Each row gets LimitNum divided by the sub-span count, using integer division.
                int spanLimitNum = 0;
                if (BsRegSpanSubList.Count > 0)
                {
                    //madel限数/类别数=结果 ，向下
                    spanLimitNum = BsDocRegTypeInfo.LimitNum / BsRegSpanSubList.Count;
                    // Cloned only when sub-spans exist, which gives the property a new instance.
                    BsDocRegTypeInfo = BsDocRegTypeInfo.DeepClone() as BsDocRegType;
                }

                // Zero sub-spans yield no rows. CheckSaveData then rejects a save, because the row
                // sum of 0 differs from any nonzero LimitNum.
                for (int i = 0; i < BsRegSpanSubList.Count; i++)
                {
                    OuDocSpanSub OuDocSpanSubInfo = new OuDocSpanSub();
                    //班次id = 限号类别id
                    OuDocSpanSubInfo.TimeSPANSubID = BsRegSpanSubList[i].ID;
                    //向下
                    OuDocSpanSubInfo.SPANLimitNum = spanLimitNum;
                    // Only the last row receives the remainder of the division. Example: LimitNum
                    // 10 over 3 sub-spans gives 3 each; 9 is below 10, so the last row gets 3 + 1
                    // = 4, giving rows of 3, 3 and 4. LimitNum 2 over 3 sub-spans gives 0, 0 and
                    // 2.
                    if ((spanLimitNum * BsRegSpanSubList.Count) < BsDocRegTypeInfo.LimitNum && i == BsRegSpanSubList.Count - 1)
                    {
                        OuDocSpanSubInfo.SPANLimitNum = spanLimitNum + (BsDocRegTypeInfo.LimitNum - (spanLimitNum * BsRegSpanSubList.Count));
                    }
                    OuDocSpanSubList.Add(OuDocSpanSubInfo);
                    // SubLimitNum is 60 percent of the row's limit, rounded with Math.Round: 3
                    // gives 1.8, so 2, and 4 gives 2.4, so 2. Setting it after Add still reaches
                    // the listed row, because the same object was added.
                    OuDocSpanSubInfo.SubLimitNum = Convert.ToInt32(Math.Round(OuDocSpanSubInfo.SPANLimitNum * 0.6));
                }
                // The list is cloned so the property receives a new instance holding the rebuilt
                // rows.
                OuDocSpanSubList = OuDocSpanSubList.DeepClone() as List<OuDocSpanSub>;
            }
        }

        /// <summary>
        /// 得到选择的星期几
        /// </summary>
        private void GetSelectWeekDayValue(object parameter)
        {
            if (parameter is Panel)
            {
                // Scans every RadioButton under the panel. If several are checked the last one
                // wins, and if none is checked WeekDay is unchanged. A Tag that is not integer
                // text makes int.Parse throw. A parameter that is not a Panel changes nothing.
                List<Visual> listRadioButton = ControlHelper.GetDescendantByType(parameter as Panel, typeof(RadioButton));
                foreach (Visual item in listRadioButton)
                {
                    RadioButton radioButton = (RadioButton)item;
                    if (radioButton.IsChecked == true)
                    {
                        WeekDay = int.Parse(radioButton.Tag.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 检查保存数据
        /// </summary>
        private bool CheckSaveData()
        {
            // The field checks form an else-if chain, so only the first failing one is reported.
            bool flag = true;
            if (BsDocRegTypeInfo.LocationId == 0)
            {
                FrmMessageRemind.Show("诊所不能为空！");
                flag = false;
            }
            else if (BsDocRegTypeInfo.TimeSpanId == 0)
            {
                FrmMessageRemind.Show("班次不能为空！");
                flag = false;
            }
            else if (BsDocRegTypeInfo.DoctorId == 0)
            {
                FrmMessageRemind.Show("医生不能为空！");
                flag = false;
            }
            else if (BsDocRegTypeInfo.LimitNum < 0)
            {
                FrmMessageRemind.Show("限号数不能为负数！");
                flag = false;
            }
            else if (BsDocRegTypeInfo.LimitNum == 0)
            {
                FrmMessageRemind.Show("限号数不能为空！");
                flag = false;
            }
            // The quota sum check runs apart from that chain, so two messages can appear. Example:
            // LimitNum 10 with rows of 3, 3 and 3 sums to 9 and fails, while rows of 3, 3 and 4
            // pass.
            if (OuDocSpanSubList.Sum(t => t.SPANLimitNum) != BsDocRegTypeInfo.LimitNum)
            {
                FrmMessageRemind.Show("限号数总和和挂号号源总和不相等！");
                flag = false;
            }
            return flag;
        }

        protected override void AddNew()
        {
            // base.AddNew runs first, then the entry is replaced with a blank one whose WeekDay is
            // 0.
            base.AddNew();
            BsDocRegTypeInfo = new BsDocRegType { WeekDay = 0 };
        }

        /// <summary>
        ///查询
        /// </summary>
        private void SearchDocRegType()
        {
            // Runs on the worker thread and reads the filter properties and WeekDay at that
            // moment, so a filter changed during the query only takes effect on the next run.
            DocRegTypeQryList = AlneDor.Config.Service.OuPatient.GetUspGetDocRegType(LocationID, TimeSpanID, DoctorID, RegTypeID, WeekDay, true);
        }
        #endregion
    }
}
