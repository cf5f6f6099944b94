using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using Appointment = Telerik.Windows.Controls.Appointment;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 确认网络预约挂号：为网络预约的病人按所选医生与时间预约挂号；也用于修改已有的预约挂号
    /// </summary>
    public class FrmConfirmWebPreRegViewModel : ViewModelBase
    {
        /// <summary>
        /// 预约时长（分钟）
        /// </summary>
        private const int PreRegMinutes = 30;

        private readonly RadScheduler _scheduler;
        private Appointment _appointment;
        private OuWebPreReg _currentOuWebPreReg;
        private OuHosInfo _currentOuHosInfo;
        private BsPatient _currentBsPatientInfo;
        private List<BsUser> _lstDoctor;
        private int _selectedDoctorId;
        private DateTime _preRegTime;
        private string _comments;
        private string _message;
        private bool _isSendMessage;

        /// <summary>
        /// 构造函数：日程控件显示所选医生当天的预约
        /// </summary>
        public FrmConfirmWebPreRegViewModel(RadScheduler scheduler)
        {
            _scheduler = scheduler;
            InitCommand();
            LoadDoctors(UserProfiles.LocationID);
        }

        /// <summary>
        /// 预约所在诊所的医生（同简易挂号）：通过的记在登录诊所，修改的留在原诊所
        /// </summary>
        private void LoadDoctors(int locationId)
        {
            List<int> ids = DBClientService.GetList<BsUserLocation>("LocationId = @0", locationId).Select(t => t.OperId).ToList();
            LstDoctor = DBClientService.GetList<BsUser>("IsActive and IsRecipe").Where(t => ids.Contains(t.ID)).OrderBy(t => t.Name).ToList();
        }

        #region 属性

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public Action CloseClickAction { get; set; }

        /// <summary>
        /// 网络预约
        /// </summary>
        public OuWebPreReg CurrentOuWebPreReg
        {
            get { return _currentOuWebPreReg; }
            set { SetProperty(ref _currentOuWebPreReg, value); }
        }

        /// <summary>
        /// 预约的病人
        /// </summary>
        public BsPatient CurrentBsPatientInfo
        {
            get { return _currentBsPatientInfo; }
            set { SetProperty(ref _currentBsPatientInfo, value); }
        }

        /// <summary>
        /// 医生
        /// </summary>
        public List<BsUser> LstDoctor
        {
            get { return _lstDoctor; }
            set { SetProperty(ref _lstDoctor, value); }
        }

        /// <summary>
        /// 所选医生：改变时重新显示其当天的预约
        /// </summary>
        public int SelectedDoctorId
        {
            get { return _selectedDoctorId; }
            set
            {
                if (SetProperty(ref _selectedDoctorId, value))
                    LoadScheduler();
            }
        }

        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime PreRegTime
        {
            get { return _preRegTime; }
            set { SetProperty(ref _preRegTime, value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }

        /// <summary>
        /// 通知病人的短信
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        /// <summary>
        /// 保存后发短信通知病人
        /// </summary>
        public bool IsSendMessage
        {
            get { return _isSendMessage; }
            set { SetProperty(ref _isSendMessage, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 确认网络预约：tabSelectedIndex 为 0 时是待处理的预约，为 1 时是已确认的（修改其挂号）
        /// </summary>
        public void InitCurrentOuWebPreReg(OuWebPreReg ouWebPreReg, int tabSelectedIndex)
        {
            if (ouWebPreReg == null)
                return;
            CurrentOuWebPreReg = ouWebPreReg;
            if (tabSelectedIndex == 1 && ouWebPreReg.MzRegId != 0)
            {
                InitOuHosInfo(DBClientService.GetModelByID<OuHosInfo>(ouWebPreReg.MzRegId));
                return;
            }
            BsPatient patient = null;
            if (!string.IsNullOrWhiteSpace(ouWebPreReg.WebUserCode))
                patient = DBClientService.Get<BsPatient>("WebUserCode == @0 and IsActive and !IsHide", ouWebPreReg.WebUserCode);
            if (patient == null && !string.IsNullOrWhiteSpace(ouWebPreReg.Phone))
                patient = DBClientService.Get<BsPatient>("Name == @0 and Mobile == @1 and IsActive and !IsHide", ouWebPreReg.Name, ouWebPreReg.Phone);
            // 没有建档的病人，保存时建档
            CurrentBsPatientInfo = patient ?? new BsPatient
            {
                Name = ouWebPreReg.Name,
                Sex = ouWebPreReg.Sex,
                Mobile = ouWebPreReg.Phone,
                Phone = ouWebPreReg.Phone,
                WebUserCode = ouWebPreReg.WebUserCode,
                PatTypeId = (int)AdmissionType.FPATIENT,
                IsActive = true
            };
            _currentOuHosInfo = new OuHosInfo();
            PreRegTime = ouWebPreReg.PreRegTime;
            Comments = ouWebPreReg.Comments;
            LoadScheduler();
        }

        /// <summary>
        /// 修改已有的预约挂号
        /// </summary>
        public void InitUspHisOuPatientQry(uspHisOuPatientQry hisOuPatientQry)
        {
            if (hisOuPatientQry == null)
                return;
            CurrentOuWebPreReg = DBClientService.Get<OuWebPreReg>("MzRegId == @0", hisOuPatientQry.ID);
            InitOuHosInfo(DBClientService.GetModelByID<OuHosInfo>(hisOuPatientQry.ID));
        }

        private void InitOuHosInfo(OuHosInfo hosInfo)
        {
            if (hosInfo == null)
                return;
            _currentOuHosInfo = hosInfo;
            CurrentBsPatientInfo = DBClientService.GetModelByID<BsPatient>(hosInfo.PatId);
            PreRegTime = hosInfo.PRERegTime;
            Comments = hosInfo.Comments;
            LoadDoctors(hosInfo.RegDept != 0 ? hosInfo.RegDept : UserProfiles.LocationID);
            _selectedDoctorId = hosInfo.DoctorId;
            RaisePropertyChanged("SelectedDoctorId");
            LoadScheduler();
        }

        /// <summary>
        /// 日程：所选医生预约当天的其他预约，及本次预约（拖动它可改预约时间）
        /// </summary>
        private void LoadScheduler()
        {
            if (_scheduler == null || PreRegTime == DateTime.MinValue)
                return;
            _scheduler.View.StartDate = PreRegTime.Date;
            _scheduler.Appointments.Clear();
            if (SelectedDoctorId != 0)
            {
                foreach (UspPreRegInfoQry info in OuClinicDiagnosis.GetPreRegInfoByDoctorIDTime(SelectedDoctorId, PreRegTime.Date, PreRegTime.Date.AddDays(1))
                    .Where(t => _currentOuHosInfo == null || t.ID != _currentOuHosInfo.ID))
                    _scheduler.Appointments.Add(new Appointment { Start = info.PreRegTime, End = info.PreRegTime.AddMinutes(PreRegMinutes) });
            }
            _appointment = new Appointment { Start = PreRegTime, End = PreRegTime.AddMinutes(PreRegMinutes) };
            _scheduler.Appointments.Add(_appointment);
            _scheduler.SelectedAppointment = _appointment;
        }

        /// <summary>
        /// 保存预约挂号，网络预约置为已确认
        /// </summary>
        protected override bool Save()
        {
            if (CurrentBsPatientInfo == null || _currentOuHosInfo == null)
                return false;
            if (SelectedDoctorId == 0)
            {
                FrmMessageRemind.Show("请选择医生！", "提示");
                return false;
            }
            if (_appointment != null)
                PreRegTime = _appointment.Start;

            DateTime serverTime = DBClientService.GetServerTime();
            // 过期的预约不能修改或取消，同预约日历不收今天以前的日期
            if (PreRegTime.Date < serverTime.Date)
            {
                FrmMessageRemind.Show("预约日期不能小于今天！", "提示");
                return false;
            }
            OuHosInfo hosInfo = _currentOuHosInfo;
            // 已就诊且已收费的挂号不能改日期，同挂号(预约)
            if (hosInfo.ID > 0 && hosInfo.DiagnDept != 0 && hosInfo.IsCharge && PreRegTime.Date != hosInfo.RegTime.Date && PreRegTime.Date != hosInfo.PRERegTime.Date)
            {
                FrmMessageRemind.Show("此次挂号已收费，不允许更改就诊时间！", "提示");
                return false;
            }
            // 已就诊或已收费的挂号改到以后的日期要有挂号(预约)的允许修改已收费挂号信息（同挂号(预约)）
            if (hosInfo.ID > 0 && (hosInfo.DiagnDept != 0 || hosInfo.IsCharge) && PreRegTime.Date > serverTime.Date
                && !IsCanAccessThisModule("前台咨询", "挂号(预约)", "允许修改已收费挂号信息"))
            {
                FrmMessageRemind.Show("此次挂号已就诊（或已收费），不允许更改为预约！", "提示");
                return false;
            }
            hosInfo.Name = CurrentBsPatientInfo.Name;
            hosInfo.Sex = CurrentBsPatientInfo.Sex;
            hosInfo.Age = CurrentBsPatientInfo.Age;
            hosInfo.AgeString = CurrentBsPatientInfo.Age + "岁";
            // 有出生日期时同挂号(预约)由出生日期算今天的年龄（婴儿为月、天）
            if (CurrentBsPatientInfo.BirthDate != DateTime.MinValue && CurrentBsPatientInfo.BirthDate.Date <= serverTime.Date)
            {
                var birthday = new AlneDor.Utilities.CalBirthday(CurrentBsPatientInfo.BirthDate, serverTime);
                hosInfo.Age = birthday.Age;
                hosInfo.AgeString = birthday.AgeString;
            }
            hosInfo.BookingTel = CurrentBsPatientInfo.Mobile;
            hosInfo.DoctorId = SelectedDoctorId;
            hosInfo.OperId = UserProfiles.UserID;
            hosInfo.OperTime = serverTime;
            if (hosInfo.RegDept == 0)
                hosInfo.RegDept = UserProfiles.LocationID;
            hosInfo.IsPreReg = true;
            // 已拒绝的预约（其挂号已取消）修改保存后重新确认，挂号不再是取消的
            if (CurrentOuWebPreReg != null && CurrentOuWebPreReg.Status == 4)
                hosInfo.IsCancel = 0;
            hosInfo.PRERegTime = PreRegTime;
            hosInfo.TimeSpanId = Config.Common.Utils.GetTimeSpanID(PreRegTime);
            // 已到诊的挂号只在改到以后的日期时才变回未到的预约
            if (PreRegTime.Date > serverTime.Date) hosInfo.RegTime = DateTime.MinValue;
            hosInfo.TimeBegin = PreRegTime.ToString("HH:mm");
            hosInfo.TimeEnd = PreRegTime.AddMinutes(PreRegMinutes).ToString("HH:mm");
            hosInfo.Comments = Comments;

            ReturnValue rv = OuPatientBusiness.SaveRegPatient(CurrentBsPatientInfo, hosInfo);
            if (rv.ErrorCode != 0)
            {
                FrmMessageRemind.Show(rv.ErrorMsg, "提示");
                return false;
            }
            // 返回病人ID、卡号、挂号ID
            string[] ids = rv.Returns is string[] ? rv.Returns as string[] : new DrameTix.Tool.SerializerReverse().Json<string[]>(rv.Returns.ToString());
            CurrentBsPatientInfo.ID = Convert.ToInt32(ids[0]);
            CurrentBsPatientInfo.CardNo = ids[1];
            hosInfo.ID = Convert.ToInt32(ids[2]);
            // 病人搜索框取本机缓存：新建的病人加入（同挂号(预约)）
            Config.Common.UtilsLocCache.RenewCacheEntity(Config.Common.Utils.BsPatientConvertToCache(CurrentBsPatientInfo));
            if (CurrentOuWebPreReg != null)
            {
                CurrentOuWebPreReg.Status = 1;
                CurrentOuWebPreReg.MzRegId = hosInfo.ID;
                DBClientService.Update(CurrentOuWebPreReg);
            }
            string saved = "保存成功！";
            if (IsSendMessage && !string.IsNullOrWhiteSpace(Message) && !string.IsNullOrWhiteSpace(CurrentBsPatientInfo.Mobile))
            {
                ReturnValue sms = CommonServices.SendMessage(CurrentBsPatientInfo.Mobile, Message, UserProfiles.HospitalName);
                // 提示框在同一位置弹出：发送失败与保存成功合为一条，免得后一条盖住前一条
                if (sms.ErrorCode != 0)
                    saved = "保存成功，" + sms.ErrorMsg;
            }
            EventAggregatorInstance.Publish(string.Empty, "FrmDealWebPreRegViewModel-刷新");
            FrmMessageRemind.Show(saved);
            if (CloseClickAction != null)
                CloseClickAction();
            return true;
        }

        #endregion
    }
}
