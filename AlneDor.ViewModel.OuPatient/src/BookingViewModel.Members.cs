using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 前台预约：属性、命令与列表加载
    /// </summary>
    public partial class BookingViewModel
    {
        #region 属性
        /// <summary>
        /// 当前病人档案
        /// </summary>
        public BsPatient BsPatientInfo
        {
            get { return _bsPatientInfo; }
            set { SetProperty(ref _bsPatientInfo, value); }
        }

        /// <summary>
        /// 是否启用新版预约（启用时隐藏旧版预约内容）
        /// </summary>
        public bool IsEnableNewBooking
        {
            get { return _isEnableNewBooking; }
            set
            {
                SetProperty(ref _isEnableNewBooking, value);
                BookedContentVisibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// 旧版预约内容是否显示
        /// </summary>
        public Visibility BookedContentVisibility
        {
            get { return _bookedContentVisibility; }
            set { SetProperty(ref _bookedContentVisibility, value); }
        }

        /// <summary>
        /// 是否不取上次挂号的医生
        /// </summary>
        public bool IsNotGetlastOuHosInfoDoctorId
        {
            get { return _isNotGetlastOuHosInfoDoctorId; }
            set { SetProperty(ref _isNotGetlastOuHosInfoDoctorId, value); }
        }

        /// <summary>
        /// 电话是否必填
        /// </summary>
        public bool PhoneMustInput { get; set; }

        /// <summary>
        /// 模块权限信息集合
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get { return _lstDisplayModule; }
            set { SetProperty(ref _lstDisplayModule, value); }
        }

        /// <summary>
        /// 布局显示内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// 今日患者列表
        /// </summary>
        public ObservableCollection<uspHisOuPatientQry> LstOuHosPatientQry
        {
            get { return _LstOuHosPatientQry; }
            set { SetProperty(ref _LstOuHosPatientQry, value); }
        }

        /// <summary>
        /// 旧患者列表
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _LstOldOuHosPatient; }
            set { SetProperty(ref _LstOldOuHosPatient, value); }
        }

        /// <summary>
        /// 旧患者加载中
        /// </summary>
        public bool GetPatientsProgressIsBusy
        {
            get { return _getPatientsProgressIsBusy; }
            set { SetProperty(ref _getPatientsProgressIsBusy, value); }
        }

        /// <summary>
        /// 旧患者搜索范围（0全部 1近一周 2近一月 3近三月 4近一年）
        /// </summary>
        public int SearchSelectedIndex
        {
            get { return _searchSelectedIndex; }
            set { SetProperty(ref _searchSelectedIndex, value); }
        }

        /// <summary>
        /// 患者展示类型（0全部 1未收费）
        /// </summary>
        public int PatShowTypeIndex
        {
            get { return _patShowTypeIndex; }
            set { SetProperty(ref _patShowTypeIndex, value); }
        }

        /// <summary>
        /// 查询到的病人挂号信息
        /// </summary>
        public List<uspHisOuPatientQry> LstSearchPatient
        {
            get { return _lstSearchPatient; }
            set { SetProperty(ref _lstSearchPatient, value); }
        }

        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime RegTime
        {
            get { return _regTime; }
            set { SetProperty(ref _regTime, value); }
        }

        /// <summary>
        /// 是否老病人挂号
        /// </summary>
        public bool OldReg
        {
            get { return _OldReg; }
            set { SetProperty(ref _OldReg, value); }
        }

        /// <summary>
        /// 年龄（岁）
        /// </summary>
        public int Age
        {
            get { return _age; }
            set { SetProperty(ref _age, value); }
        }

        /// <summary>
        /// 年龄（月）
        /// </summary>
        public int Months
        {
            get { return _months; }
            set { SetProperty(ref _months, value); }
        }

        /// <summary>
        /// 年龄（天）
        /// </summary>
        public int Days
        {
            get { return _days; }
            set { SetProperty(ref _days, value); }
        }

        /// <summary>
        /// 新建病人、回访病人列表右键查看档案
        /// </summary>
        public ICommand NewAddListAndFollowPatientListMenuClickCommand { get; private set; }
        #endregion

        #region 初始化
        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            ResetCommand = new ViewModelCommand(ResetCommandClick);
            SearchPatientCommand = new ViewModelCommand(p => SetNewPatient((int)p));
            SearchFollowPatientCommand = new ViewModelCommand(p => SearchFollowPatient(p == null ? string.Empty : p.ToString()));
            SearchNewAddPatientCommand = new ViewModelCommand(p => SearchNewAddPaitent(p == null ? string.Empty : p.ToString()));
            NewAddListAndFollowPatientListMenuClickCommand = new ViewModelCommand(NewAddListAndFollowPatientListMenuClick);
            BookingCommand = new ViewModelCommand(p => SaveBooking());
        }

        /// <summary>
        /// 初始化：定时刷新今日病人
        /// </summary>
        private void Init()
        {
            loadPatientInfoTimer.Interval = TimeSpan.FromMinutes(1);
            loadPatientInfoTimer.Tick += loadPatientInfoTimer_Tick;
            loadPatientInfoTimer.Start();
            _isLoading = false;
        }

        /// <summary>
        /// 订阅：删除病人、预约日历打开预约
        /// </summary>
        private void SubscribeInit()
        {
            EventAggregatorInstance.Subscribe<int>(this, "BookingViewModel-删除病人", id =>
            {
                if (LstOuHosPatientQry != null)
                {
                    foreach (uspHisOuPatientQry item in LstOuHosPatientQry.Where(t => t.ID == id || t.PatId == id).ToList())
                        LstOuHosPatientQry.Remove(item);
                }
                if (LstOldOuHosPatient != null)
                    LstOldOuHosPatient = LstOldOuHosPatient.FindAll(t => t.ID != id && t.PatId != id);
            });

            //预约日历：预约ID（0为新预约）或新预约日期
            IEventAggregator calendarAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmAppointmentCalendarViewModel));
            calendarAggregator.Subscribe<int>(this, id =>
            {
                ResetCommandClick(null);
                // 新预约记在日历所选的医生下（全部时为 0，保存时取登录医生）
                _ouHosInfo.DoctorId = ViewModelManager.Instance.FrmAppointmentCalendarViewModel.DoctorID;
                if (id > 0)
                {
                    _ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(id);
                    BsPatientInfo = DBClientService.GetModelByID<BsPatient>(_ouHosInfo.PatId);
                    SetNewPatient(_ouHosInfo.PatId);
                    RegTime = _ouHosInfo.PRERegTime;
                }
            });
            calendarAggregator.Subscribe<DateTime>(this, date =>
            {
                ResetCommandClick(null);
                _ouHosInfo.DoctorId = ViewModelManager.Instance.FrmAppointmentCalendarViewModel.DoctorID;
                RegTime = date;
            });
        }
        #endregion

        #region 病人
        /// <summary>
        /// 性别：男（男、女都不选时存为未填）
        /// </summary>
        public bool Male
        {
            get { return _male; }
            set { SetProperty(ref _male, value); }
        }

        /// <summary>
        /// 性别：女
        /// </summary>
        public bool Female
        {
            get { return _female; }
            set { SetProperty(ref _female, value); }
        }

        /// <summary>
        /// 清空当前病人及预约信息
        /// </summary>
        private void ResetCommandClick(object param)
        {
            BsPatientInfo = new BsPatient();
            _ouHosInfo = new OuHosInfo();
            _followPatient = null;
            _bookingPurpose = string.Empty;
            Male = false;
            Female = false;
            Age = 0;
            Months = 0;
            Days = 0;
            RegTime = DBClientService.GetServerTime();
            _CanLoadExistPatient = true;
        }

        /// <summary>
        /// 载入病人：性别与年龄取自病人档案
        /// </summary>
        private void SetNewPatient(int patId)
        {
            if (BsPatientInfo == null || BsPatientInfo.ID != patId)
                BsPatientInfo = DBClientService.GetModelByID<BsPatient>(patId);
            if (BsPatientInfo == null)
                return;
            Male = BsPatientInfo.Sex == "M";
            Female = BsPatientInfo.Sex == "F";
            Age = BsPatientInfo.Age;
            Months = 0;
            Days = 0;
        }

        /// <summary>
        /// 刷新回访病人列表
        /// </summary>
        private void SearchFollowPatient(string condition)
        {
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
        }

        /// <summary>
        /// 刷新新建病人列表
        /// </summary>
        private void SearchNewAddPaitent(string condition)
        {
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
        }

        /// <summary>
        /// 未回访病人
        /// </summary>
        private void GetLstFollowPatient()
        {
            List<FollowPatient> list = OuClinicDiagnosis.GetNoFollowPatientList(UserProfiles.DoctorID);
            _lstFollowPatient = Global.CanSeeIllness ? list : list.Where(t => !t.IsHideIllness).ToList();
        }

        /// <summary>
        /// 今日新建病人档案
        /// </summary>
        private void GetListNewAddBsPastient()
        {
            DateTime today = DBClientService.GetServerTime().Date;
            _lstNewAddBspatient = DBClientService.GetList<BsPatient>("OperTime >= @0 and IsActive and LocationId = @1", today, UserProfiles.LocationID);
        }
        #endregion

        #region 预约
        /// <summary>
        /// 保存病人与预约就诊，刷新今日病人列表后关闭预约界面
        /// </summary>
        private void SaveBooking()
        {
            if (!IsCanAccessThisModule("前台咨询", "挂号(预约)", "编辑"))
            {
                FrmMessageRemind.Show("你没有相关的权限,请与系统管理员联系！");
                return;
            }
            DateTime serverTime = DBClientService.GetServerTime();
            if (string.IsNullOrWhiteSpace(BsPatientInfo.Name))
            {
                FrmMessageRemind.Show("姓名不能为空！");
                return;
            }
            if (PhoneMustInput && string.IsNullOrWhiteSpace(BsPatientInfo.MobileOrPhone))
            {
                FrmMessageRemind.Show("电话不能为空！");
                return;
            }
            if (BsPatientInfo.BirthDate.Date > serverTime.Date)
            {
                FrmMessageRemind.Show("出生日期不能大于或等于今天！");
                return;
            }
            // 过期的预约不能修改或取消，同简易挂号不收今天以前的日期
            if (RegTime.Date < serverTime.Date)
            {
                FrmMessageRemind.Show("预约日期不能小于今天！");
                return;
            }
            // 已就诊且已收费的挂号不能改日期，同挂号(预约)
            if (_ouHosInfo.DiagnDept != 0 && _ouHosInfo.IsCharge && _ouHosInfo.ID > 0 && RegTime.Date != _ouHosInfo.RegTime.Date && RegTime.Date != _ouHosInfo.PRERegTime.Date)
            {
                FrmMessageRemind.Show("此次挂号已收费，不允许更改就诊时间！");
                return;
            }
            // 已就诊或已收费的挂号改为以后的预约，须有“允许修改已收费挂号信息”的权限
            if ((_ouHosInfo.DiagnDept != 0 || _ouHosInfo.IsCharge) && _ouHosInfo.ID > 0 && RegTime.Date > serverTime.Date
                && !LoginServices.GetRoleModule(int.Parse(UserProfiles.UserRoleIDs)).Any(t => t.Name == "允许修改已收费挂号信息" && t.IsChecked))
            {
                FrmMessageRemind.Show("此次挂号已就诊（或已收费），不允许更改为预约！");
                return;
            }
            BsPatientInfo.Sex = _male ? "M" : _female ? "F" : "O";
            // 没选出生日期时由岁、月、天推出，选了时年龄由出生日期算
            if (BsPatientInfo.BirthDate == DateTime.MinValue && (Age != 0 || Months != 0 || Days != 0)) BsPatientInfo.BirthDate = AlneDor.Utilities.CalBirthday.CalculateBirthday(Age.ToString(), Months.ToString(), Days.ToString(), serverTime);
            else if (BsPatientInfo.BirthDate != DateTime.MinValue) Age = new AlneDor.Utilities.CalBirthday(BsPatientInfo.BirthDate, serverTime).Age;
            BsPatientInfo.Age = Age;
            // 预约列表的年龄取病人的年龄文字
            if (BsPatientInfo.BirthDate != DateTime.MinValue) BsPatientInfo.AgeString = new AlneDor.Utilities.CalBirthday(BsPatientInfo.BirthDate, serverTime).AgeString;
            if (BsPatientInfo.ID == 0)
            {
                BsPatientInfo.PatTypeId = (int)AdmissionType.FPATIENT;
                BsPatientInfo.OperID = UserProfiles.UserID;
                BsPatientInfo.LocationId = UserProfiles.LocationID;
            }
            BsPatientInfo.ModiOperId = UserProfiles.UserID;
            _ouHosInfo.Age = Age;
            _ouHosInfo.BookingTel = BsPatientInfo.MobileOrPhone;
            _ouHosInfo.OperId = UserProfiles.UserID;
            if (_ouHosInfo.RegDept == 0) _ouHosInfo.RegDept = UserProfiles.LocationID;
            if (_ouHosInfo.DoctorId == 0) _ouHosInfo.DoctorId = ViewModelManager.Instance.FrmAppointmentCalendarViewModel.DoctorID != 0 ? ViewModelManager.Instance.FrmAppointmentCalendarViewModel.DoctorID : UserProfiles.DoctorID;
            _ouHosInfo.IsPreReg = true;
            // 日期框只给日期：改了日期的预约保留原来的时刻
            DateTime storedDate = _ouHosInfo.PRERegTime.Date;
            if (RegTime.TimeOfDay == TimeSpan.Zero) RegTime = RegTime.Date + _ouHosInfo.PRERegTime.TimeOfDay;
            _ouHosInfo.PRERegTime = RegTime;
            // 仍无时刻（新预约只选了日期）时取预约医生当日在预约诊所（RegDept）未停诊排班的时段；没有医生或无排班时按时刻算。
            // 已有时段的预约在原来那天再存时不改时段（只给日期的预约按时刻算会落到上午）
            if (_ouHosInfo.ID == 0 || _ouHosInfo.TimeSpanId == 0 || RegTime.Date != storedDate)
            {
                int scheduleTimeSpanId = RegTime.TimeOfDay == TimeSpan.Zero && _ouHosInfo.DoctorId != 0 ? Config.Business.OuScheduleBusiness.GetOuScheduleByDate(RegTime, _ouHosInfo.RegDept, _ouHosInfo.DoctorId, 0, 1, false).Select(t => t.TimeSpanId).FirstOrDefault() : 0;
                _ouHosInfo.TimeSpanId = scheduleTimeSpanId != 0 ? scheduleTimeSpanId : Config.Common.Utils.GetTimeSpanID(RegTime);
            }
            // 到诊时按开始时刻记挂号时间；时长保留原来的，没有时同网络预约为半小时
            if (RegTime.TimeOfDay != TimeSpan.Zero)
            {
                TimeSpan begin, end;
                int minutes = TimeSpan.TryParse(_ouHosInfo.TimeBegin, out begin) && TimeSpan.TryParse(_ouHosInfo.TimeEnd, out end) && end > begin ? (int)(end - begin).TotalMinutes : 30;
                _ouHosInfo.TimeBegin = RegTime.ToString("HH:mm");
                _ouHosInfo.TimeEnd = RegTime.AddMinutes(minutes).ToString("HH:mm");
            }
            // 已到诊的挂号只在改到以后的日期时才变回未到的预约
            if (RegTime.Date > serverTime.Date) _ouHosInfo.RegTime = DateTime.MinValue;
            if (_ouHosInfo.RegTime == DateTime.MinValue) _ouHosInfo.AdviserStatus = (int)AdviserStatus.Prebooking;
            _returnValue = Config.Business.OuPatientBusiness.SavePatAndHos(BsPatientInfo, _ouHosInfo, UserProfiles.HostName, UserProfiles.ClientComputerGuid);
            if (_returnValue.ErrorCode != 0)
            {
                FrmMessageRemind.Show(_returnValue.ErrorMsg);
                return;
            }
            FrmMessageRemind.Show("保存成功！");
            // 病人搜索框取本机缓存：新建的病人加入（同挂号(预约)）
            Config.Common.UtilsLocCache.RenewCacheEntity(Config.Common.Utils.BsPatientConvertToCache(BsPatientInfo));
            EventAggregatorInstance.Publish<string>(((string[])_returnValue.Returns)[0], "BookingViewModel-保存后刷新今日病人列表");
            // 预约日历重新加载当前页签
            SelfEventAggregator.Publish<bool>(true, typeof(FrmAppointmentCalendarViewModel));
            CloseFrmEditBooking();
        }
        #endregion

        #region 旧患者
        /// <summary>
        /// 旧患者快捷查询：空条件重新加载，否则在已加载的列表中过滤
        /// </summary>
        private void SearchOldRegisterPatientList(string condition)
        {
            condition = condition.Trim();
            List<uspHisOuPatientQry> cache = SearchSelectedIndex == 1 ? _LstOneWeekOldHisOuPatientQry : _LstOneMonthOldHisOuPatientQry;
            if (condition == string.Empty || cache.Count == 0)
            {
                if (!bwGetOldPatientList.IsBusy)
                    bwGetOldPatientList.RunWorkerAsync(condition == string.Empty ? null : condition);
            }
            else
            {
                LstOldOuHosPatient = FilterOldPatientQry(cache, condition);
            }
        }

        /// <summary>
        /// 按拼音码、五笔码、卡号、姓名、手机号开头过滤
        /// </summary>
        private List<uspHisOuPatientQry> FilterOldPatientQry(List<uspHisOuPatientQry> list, string condition)
        {
            return list.FindAll(hos => (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower()))
                || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower()))
                || (hos.CardNo != null && hos.CardNo.StartsWith(condition))
                || (hos.PatientName != null && hos.PatientName.StartsWith(condition))
                || (hos.Mobile != null && hos.Mobile.StartsWith(condition)));
        }

        /// <summary>
        /// 今日病人排序
        /// </summary>
        private List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> list)
        {
            return list.OrderBy(t => t.SortNo).ThenBy(t => t.IsCharge).ThenBy(t => t.TimeSpanId).ThenByDescending(t => t.IsPreReg).ThenBy(t => t.BeginTime).ThenBy(t => t.OperTime).ToList();
        }
        #endregion
    }
}
