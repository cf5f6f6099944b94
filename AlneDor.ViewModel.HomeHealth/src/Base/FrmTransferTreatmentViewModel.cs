/*
 * Drives a referral form: the user picks a location, then a department within it, then a
 * prescribing doctor in that department, and confirms to refer the current patient. Picking
 * cascades through two selection-changed commands that filter full lists read from DBClientService
 * by LocationID and then by DepartmentID. The current patient arrives through event-aggregator
 * messages, either from the requests the constructor publishes or from the subscription in
 * SubscribeInit. The Load command reloads the patient's referral history. Confirming copies the
 * patient's existing OuHosInfo into a new row aimed at the chosen target, adds a YlReferralRecord,
 * and reloads the history when both inserts report rows.
 */
using System;
using System.Collections.Generic;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
namespace AlneDor.ViewModel.HomeHealth.Base
{
    /// <summary>
    /// 转诊对应的视图模型
    /// </summary>
    public class FrmTransferTreatmentViewModel : ViewModelBase
    {

        #region  变量区域——Field

        /// <summary>
        /// 选择转诊 院区
        /// </summary>
        private BsLocation _selelctLocation = null;

        /// <summary>
        /// 选择转诊医生
        /// </summary>
        private BsUser _selelctDoctor = null;
        /// <summary>
        /// 选择转诊科室
        /// </summary>
        private BsDepartment _selelctDepartment = null;
        /// <summary>
        /// 转诊备注
        /// </summary>
        private string _remarks = null;
        /// <summary>
        /// 转诊目的
        /// </summary>
        private string _referralObjective = null;
        /// <summary>
        /// 医疗机构
        /// </summary>

        private List<BsLocation> _location = DBClientService.GetAllList<BsLocation>();

        /// <summary>
        /// 医生
        /// </summary>
        private List<BsUser> _doctor = null;
        /// <summary>
        /// 科室
        /// </summary>
        private List<BsDepartment> _deBsDepartment = null;
        /// <summary>
        /// The default referral window runs from construction time to one hour later, so a form
        /// opened at 09:15 starts with 09:15 to 10:15 until the user edits either value.
        /// </summary>
        DateTime _referraBeginTime = DateTime.Now;

        DateTime _referraEndTime = DateTime.Now.AddHours(1);
        /// <summary>
        /// Stays null until a current patient is known at Load or through the subscription.
        /// </summary>
        List<UspReferralHistoryInquiry> _uspReferralHistoryInquiryList=null;
        
        uspHisOuPatientQry _currentPatient = null;

        #endregion
        #region 构造函数
        /// <summary>
        /// Commands are built first so the view can bind them, then the patient subscription is
        /// registered, then two requests for the current patient are published.
        /// </summary>
        public FrmTransferTreatmentViewModel()
        { 
            Init();

            SubscribeInit();

            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", (usp) =>
            {
                // A null patient or one with ID 0 shows a five-second reminder and leaves
                // CurrentPatient as it was.
                if (usp == null || usp.ID == 0)
                {
                    Client.Base.FrmMessageRemind.Show(string.Format("您尚未选择病人！"), new TimeSpan(0, 0, 5));
                    return;
                }
                CurrentPatient = usp;
               

            });
            // 门诊工作首页没有选中病人时，取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) CurrentPatient = usp; });
        }


        #endregion
        #region  方法区
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            CommandInit();
        }
        #endregion
        #region  属性区域——Properties
        /// <summary>
        /// 获取或设置院区
        /// </summary>
        public BsLocation SelelctLocation
        {
            get { return _selelctLocation; }
            set
            {
                SetProperty(ref _selelctLocation, value, true);
            }
        }
        /// <summary>
        /// 获取或设置医生
        /// </summary>
        public BsUser SelelctDoctor
        {
            get { return _selelctDoctor; }
            set
            {
                SetProperty(ref _selelctDoctor, value, true);
            }
        }
        /// <summary>
        /// 获取或设置科室
        /// </summary>
        public BsDepartment SelelctDepartment
        {
            get { return _selelctDepartment; }
            set
            {
                SetProperty(ref _selelctDepartment, value, true);
            }
        }
        /// <summary>
        /// 获取或设置数据
        /// </summary>
        public List<BsLocation> AllLocation
        {
            // Filled by the field initializer when the view model is created; neither Load nor any
            // selection change reloads it.
            get { return _location; }
            set
            {
                SetProperty(ref _location, value, true);
            }
        }


        /// <summary>
        /// 获取或设置医生
        /// </summary>
        public List<BsUser> Doctor
        {
            // Null until a department is picked; after that it holds only that department's users
            // whose IsRecipe is true.
            get { return _doctor; }
            set
            {
                SetProperty(ref _doctor, value, true);
            }
        }
        /// <summary>
        /// 获取或设置科室
        /// </summary>
        public List<BsDepartment> DeBsDepartment
        {
            // Null until a location is picked; after that it holds only the departments whose
            // LocationID matches that location.
            get { return _deBsDepartment; }
            set
            {
                SetProperty(ref _deBsDepartment, value, true);
            }
        }

        /// <summary>
        /// 获取或设置备注
        /// </summary>
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                SetProperty(ref _remarks, value, true);
            }
        }
        
        /// <summary>
        /// 获取或设置转诊目的
        /// </summary>
        public string ReferralObjective
        {
            get { return _referralObjective; }
            set
            {
                SetProperty(ref _referralObjective, value, true);
            }
        }

        /// <summary>
        /// 获取或设置转诊开始时间
        /// </summary>
        public DateTime ReferraBeginTime
        {
            get { return _referraBeginTime; }
            set
            {
                SetProperty(ref _referraBeginTime,value, true);
            }
        }
        /// <summary>
        /// 获取或设置转诊历史
        /// </summary>
        public List<UspReferralHistoryInquiry> UspReferralHistoryInquiryList
        {
            get { return _uspReferralHistoryInquiryList; }
            set
            {
                SetProperty(ref _uspReferralHistoryInquiryList,value, true);
            }
        }

        /// <summary>
        /// 获取或设置转诊结束时间
        /// </summary>
        public DateTime ReferraEndTime
        {
            get { return _referraEndTime; }
            set
            {
                SetProperty(ref _referraEndTime, value, true);
            }
        }
        
        #endregion

        #region  命令区域——Commands

        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand LoadCommand { get; private set; }

        /// <summary>
        /// 确认转诊命令
        /// </summary>
        public ICommand ReferralCommand { get; private set; }

        /// <summary>
        /// 选择院区改变的方法
        /// </summary>
        public ICommand BsDeptSelectionChangedCommand { get; private set; }
        /// <summary>
        /// 选择科室改变的方法
        /// </summary>
        public ICommand BsDepartmentSelectionChangedCommand { get; private set; }
      

        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                SetProperty(ref _currentPatient, value, true);
            }
        }
        /// <summary>
        /// 加载转诊历史
        /// </summary>
        /// <param name="parameter"></param>
        private void LoadExecute(object parameter)
        {
            // Registers the patient subscription again on each Load, in addition to the call made
            // in the constructor.
            SubscribeInit();
            
            // Without a patient, the history list keeps its previous value.
            if (CurrentPatient != null)
            {
                UspReferralHistoryInquiryList = ServicesHomeHealth.GetpReferralHistory(CurrentPatient);
            }
        }

        /// <summary>
        /// 命令初始化
        /// </summary>
        private void CommandInit()
        {
            // Each command forwards its binding parameter unchanged to a private handler, so each
            // handler checks its own input.
            LoadCommand = new ViewModelCommand(parameter =>
            {
                LoadExecute(parameter);

            });
            ReferralCommand = new ViewModelCommand(parameter =>
            {
                AddReferralRecord(parameter);
            });
            // Despite its name, this command handles location changes and expects a BsLocation
            // parameter.
            BsDeptSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                DeptSelectionChangedCommand(parameter);
            });
            BsDepartmentSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                DepartmentSelectionChangedCommand(parameter);
            });

        }
        /// <summary>
        /// 添加转诊记录
        /// </summary>
        /// <param name="parameter"></param>
        private void AddReferralRecord(object parameter)
        {
            // All four of patient, department, location and doctor must be set; if any is null,
            // the command does nothing and shows no message.
            if (CurrentPatient != null && SelelctDepartment != null && SelelctLocation != null && SelelctDoctor != null)
            {

                // The original side comes from the current patient (its DiagnDept as
                // OriginalHospitalidId, plus its DoctorId and DepartmentID). The referral side
                // comes from the three selections, together with the form's objective, remarks and
                // time window.
                YlReferralRecord ylReferralRecord = new YlReferralRecord()
                {
                    PatId = CurrentPatient.PatId,
                    OriginalHospitalidId = CurrentPatient.DiagnDept,
                    OriginaDoctorId = CurrentPatient.DoctorId,
                    OriginaDepartmentId = CurrentPatient.DepartmentID,
                    ReferralDepartmentId = SelelctDepartment.ID,
                    ReferralHospitalId = SelelctLocation.ID,
                    ReferralDoctorId = SelelctDoctor.ID,
                    ReferralObjective = ReferralObjective,
                    Remarks = Remarks,
                    OperatorId = UserProfiles.UserID,
                    OperatorTime = DateTime.Now,
                    ReferralTimeBegin = ReferraBeginTime,
                    ReferralTimeEnd = ReferraEndTime
                };

               
                // The patient's existing OuHosInfo row, looked up by CurrentPatient.ID, serves as
                // the template for the new stay, so any field not reset below carries over from
                // it.
                OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                // Setting ID to 0 lets Add insert a new row instead of updating the original stay;
                // it draws its own 门诊号, and RegTime is reset so the new stay starts now (its 时段,
                // arrival time and operator too), at the chosen clinic, department and doctor, not yet called, diagnosed or charged, and
                // neither booked nor a check-up visit (its items stay on the referred visit).
                ouHosInfo.ID = 0;
                // A fresh outpatient number is drawn from the MzRegNo sequence and stored as a
                // string.
                ouHosInfo.MzRegNo = CommonServices.GetSequenceNum(AlneDor.Model.EnumDefine.EnumSequenceNumType.MzRegNo).ToString();
                ouHosInfo.RegTime = DateTime.Now;
                ouHosInfo.TimeSpanId = Config.Common.Utils.GetTimeSpanID(ouHosInfo.RegTime);
                ouHosInfo.TimeSpanSubId = 0;
                // Both ends are kept as HH:mm text, so a RegTime of 23:45 gives a TimeBegin of
                // 23:45 and a TimeEnd that wraps to 00:15.
                ouHosInfo.TimeBegin = ouHosInfo.RegTime.ToString("HH:mm");
                // 同患者建档：到诊起的半小时
                ouHosInfo.TimeEnd = ouHosInfo.RegTime.AddMinutes(30).ToString("HH:mm");
                ouHosInfo.OperId = UserProfiles.UserID;
                ouHosInfo.OperTime = ouHosInfo.RegTime;
                // RegDept takes the chosen location's ID, while DiagnDept is cleared to 0 further
                // down.
                ouHosInfo.RegDept = SelelctLocation.ID;
                ouHosInfo.DepartmentID = SelelctDepartment.ID;
                ouHosInfo.DoctorId = SelelctDoctor.ID;
                ouHosInfo.DiagnDept = 0;
                ouHosInfo.IsCharge = false;
                ouHosInfo.IsVoice = false;
                ouHosInfo.IsPreReg = false;
                ouHosInfo.IsTj = false;
                ouHosInfo.IsTjOver = false;

                //新家庭病房病人添加
                int num= DBClientService.Add<OuHosInfo>(ouHosInfo);
               
                //原家庭病房病人转诊记录添加
                int referralNum= DBClientService.Add<YlReferralRecord>(ylReferralRecord);
                // Both Add calls must return a count above zero before the success message and
                // history reload happen; otherwise the form shows nothing.
                if (num > 0 && referralNum > 0)
                {
                    Client.Base.FrmMessageRemind.Show("保存成功！");
                    LoadExecute(parameter);
                }


            }
        }
        /// <summary>
        /// 院区选择改变
        /// </summary>
        /// <param name="parameter"></param>
        private void DeptSelectionChangedCommand(object parameter)
        {
            // A null parameter, or one that is not a BsLocation, returns early and keeps the
            // current department list.
            BsLocation ylGctd = parameter as BsLocation;
            if (ylGctd == null) return;
            var locationId = ylGctd.ID;
            // Every department is read and then filtered in memory; with location ID 3, only
            // departments whose LocationID is 3 remain.
            List<BsDepartment> deparments = DBClientService.GetAllList<BsDepartment>();
            DeBsDepartment = deparments.FindAll(t => t.LocationID == locationId);
        }
        /// <summary>
        /// 科室选择改变
        /// </summary>
        /// <param name="parameter"></param>
        private void DepartmentSelectionChangedCommand(object parameter)
        {
            // A null parameter, or one that is not a BsDepartment, returns early and keeps the
            // current doctor list.
            BsDepartment deparments = parameter as BsDepartment;
            if (deparments == null) return;
            var deparmentId = deparments.ID;
            List<BsUser> users = DBClientService.GetAllList<BsUser>();
            // A user must both belong to the picked department and have IsRecipe set to true to be
            // offered as a doctor.
            Doctor = users.FindAll(t => t.DepartmentID == deparmentId && t.IsRecipe == true);

        }
        /// <summary>
        /// 订阅初始化
        /// </summary>
        private void SubscribeInit()
        {

            // Each message on this key replaces CurrentPatient, even with null. The history is
            // reloaded only for a non-null patient, so a null message leaves the previous history
            // showing.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmInputResultViewModel-当前病人", (currentPatient) =>
            {

                CurrentPatient = currentPatient;
                // The history follows the new patient, loaded as on Loaded.
                if (CurrentPatient != null)
                {
                    UspReferralHistoryInquiryList = ServicesHomeHealth.GetpReferralHistory(CurrentPatient);
                }

            });
        }

        #endregion
    }
}
