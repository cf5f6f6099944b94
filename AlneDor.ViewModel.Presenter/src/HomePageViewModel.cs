using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using DrameTix.API.Models;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 首页视图模型：今日收入、今日复诊、候诊病人、预警药品、生日提醒、离线消息
    /// </summary>
    public class HomePageViewModel : ViewModelBase
    {
        private PayWayAccountOfDaliyReport _todayIncome;
        private List<FollowPatient> _lstTodayReturnVisit;
        private List<uspHisOuPatientQry> _lstWaitingPatients;
        private uspHisOuPatientQry _selectedWaitingPatient;
        private List<uspHuStoreExpireDateWarningQry> _warningDrugs;
        private List<uspHuStoreUnderLineWarningQry> _otherWarningDrugs;
        private List<BsPatient> _lstBirthdayPatients;
        private List<OfflineMess> _lstOfflineMess;

        /// <summary>
        /// 构造函数
        /// </summary>
        public HomePageViewModel()
        {
            InitCommand();
            // 回访完成后刷新今日复诊
            EventAggregatorInstance.Subscribe<string>(this, "HomePageViewModel-刷新今日回访", s => LoadTodayReturnVisit());
            try
            {
                Refresh();
            }
            catch (Exception)
            { }
        }

        #region 属性

        /// <summary>
        /// 今日收入（本科室今日有效发票的收款合计与各支付方式金额）
        /// </summary>
        public PayWayAccountOfDaliyReport TodayIncome
        {
            get { return _todayIncome; }
            set { SetProperty(ref _todayIncome, value); }
        }

        /// <summary>
        /// 今日复诊（到期未回访的病人）
        /// </summary>
        public List<FollowPatient> LstTodayReturnVisit
        {
            get { return _lstTodayReturnVisit; }
            set { SetProperty(ref _lstTodayReturnVisit, value); }
        }

        /// <summary>
        /// 候诊病人（今日挂号未就诊）
        /// </summary>
        public List<uspHisOuPatientQry> LstWaitingPatients
        {
            get { return _lstWaitingPatients; }
            set { SetProperty(ref _lstWaitingPatients, value); }
        }

        /// <summary>
        /// 选中的候诊病人：交给主窗口的事件聚合器（医生首页打开该病人）
        /// </summary>
        public uspHisOuPatientQry SelectedWaitingPatient
        {
            get { return _selectedWaitingPatient; }
            set
            {
                if (SetProperty(ref _selectedWaitingPatient, value) && value != null)
                {
                    // 医生首页先打开（它的视图模型才订阅），再交给它
                    MainViewModel main = ViewModelManager.Instance.MainViewModel;
                    DisplayModule dcindex = main.LstDisplayModule.FirstOrDefault(t => t.EntityName == "AlneDor.Client.OuPatient.Dcindex");
                    if (dcindex == null)
                    {
                        AlneDor.Client.Base.FrmMessageRemind.Show("你没有门诊工作首页的权限,请与系统管理员联系！", "系统提示");
                        return;
                    }
                    main.OpenModuleCommand.Execute(dcindex);
                    AggregateMediator.Instance.GetEventAggregator(typeof(MainViewModel)).Publish(value);
                }
            }
        }

        /// <summary>
        /// 预警药品：近效期
        /// </summary>
        public List<uspHuStoreExpireDateWarningQry> WarningDrugs
        {
            get { return _warningDrugs; }
            set { SetProperty(ref _warningDrugs, value); }
        }

        /// <summary>
        /// 预警药品：低于库存下限
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> OtherWarningDrugs
        {
            get { return _otherWarningDrugs; }
            set { SetProperty(ref _otherWarningDrugs, value); }
        }

        /// <summary>
        /// 今日生日的病人
        /// </summary>
        public List<BsPatient> LstBirthdayPatients
        {
            get { return _lstBirthdayPatients; }
            set { SetProperty(ref _lstBirthdayPatients, value); }
        }

        /// <summary>
        /// 离线消息
        /// </summary>
        public List<OfflineMess> LstOfflineMess
        {
            get { return _lstOfflineMess; }
            set { SetProperty(ref _lstOfflineMess, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 刷新首页各项
        /// </summary>
        protected override void Refresh()
        {
            DateTime today = DBClientService.GetServerTime().Date;
            TodayIncome = DataAnalysis.GetPayWayCountOfDaliyReport(UserProfiles.LocationID, today);
            LoadTodayReturnVisit();
            LstWaitingPatients = OuClinicDiagnosis.GetRegisterList(UserProfiles.LocationID, UserProfiles.DoctorID, false, false, today, today.AddDays(1));
            int houseId = UserProfiles.HouseID;
            if (houseId == 0)
            {
                BsHouse house = DBClientService.GetList<BsHouse>("LocationId =@0 and IsActive", UserProfiles.LocationID).FirstOrDefault();
                houseId = house == null ? 0 : house.ID;
            }
            WarningDrugs = LoginServices.GetHuStoreExpireDateWarning(houseId);
            OtherWarningDrugs = HuRmCommon.GetuspHuStoreUnderLineWarning(houseId);
            LstBirthdayPatients = DBClientService.GetList<BsPatient>("IsActive and !IsHide and LocationId == @2 and BirthDate.Month == @0 and BirthDate.Day == @1", today.Month, today.Day, UserProfiles.LocationID);
            string userCode = string.IsNullOrWhiteSpace(UserProfiles.ThirdUserCode) ? UserProfiles.UserCode : UserProfiles.ThirdUserCode.Trim();
            try
            {
                LstOfflineMess = new UserInterface().GetOfflinemess(userCode);
            }
            catch (Exception)
            {
                // 网站接口连不上时没有离线消息
                LstOfflineMess = new List<OfflineMess>();
            }
        }

        /// <summary>
        /// 今日复诊：当前用户到期未回访的病人
        /// </summary>
        private void LoadTodayReturnVisit()
        {
            LstTodayReturnVisit = OuClinicDiagnosis.GetNoFollowPatientList(UserProfiles.UserID);
        }

        #endregion
    }
}
