using System;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 诊所信息：当前院区的信息与地图位置
    /// </summary>
    public class FrmClinicInfoViewModel : ViewModelBase
    {
        private uspBsHospitalQry _currentHospital;
        private bool _emailValidation = true;
        private bool _phoneValidation = true;

        public FrmClinicInfoViewModel()
        {
            BsHospital hospital = DBClientService.GetModelByID<BsHospital>(UserProfiles.HospitalID);
            if (hospital != null)
            {
                CurrentHospital = new uspBsHospitalQry
                {
                    ID = hospital.ID,
                    Name = hospital.Name,
                    Address = hospital.Address,
                    Phone = hospital.Phone,
                    Email = hospital.Email,
                    UserId = hospital.UserId,
                    ClinicLat = hospital.ClinicLat,
                    ClinicLng = hospital.ClinicLng,
                    LogoIcon = hospital.LogoIcon
                };
            }
        }

        /// <summary>
        /// 当前院区
        /// </summary>
        public uspBsHospitalQry CurrentHospital
        {
            get { return _currentHospital; }
            set { SetProperty(ref _currentHospital, value); }
        }

        /// <summary>
        /// 邮箱格式是否正确
        /// </summary>
        public bool EmailValidation
        {
            get { return _emailValidation; }
            set { SetProperty(ref _emailValidation, value); }
        }

        /// <summary>
        /// 电话是否已填
        /// </summary>
        public bool PhoneValidation
        {
            get { return _phoneValidation; }
            set { SetProperty(ref _phoneValidation, value); }
        }

        /// <summary>
        /// 保存当前院区：电话、邮箱须通过校验
        /// </summary>
        protected override bool Save()
        {
            if (CurrentHospital == null || !PhoneValidation || !EmailValidation)
                return false;
            if (!IsCanAccessThisModule("系统维护", "诊所信息", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            ReturnValue result = AlneDor.Config.Service.SystemMaintenance.SaveCurrentHospital(CurrentHospital);
            if (result.ErrorCode != 0)
            {
                FrmMessageRemind.Show("保存失败！" + result.ErrorMsg);
                return false;
            }
            FrmMessageRemind.Show("保存成功！");
            return true;
        }

        /// <summary>
        /// 打开诊所照片页面（由界面提供）
        /// </summary>
        public Action TextBoxTextEnterGoToClinicPhotoWebUrl { get; set; }

        /// <summary>
        /// 打开诊所简介页面（由界面提供）
        /// </summary>
        public Action TextBoxTextEnterGoToClinicPresentWebUrl { get; set; }
    }
}
