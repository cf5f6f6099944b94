using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using SystemMaintenanceService = AlneDor.Config.Service.SystemMaintenance;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 修改当前用户的登录密码
    /// </summary>
    public class FrmChangePasswordViewModel : ViewModelBase
    {
        private string _oldPassword = string.Empty;
        private string _newPassword = string.Empty;
        private string _confirmPassword = string.Empty;

        public FrmChangePasswordViewModel()
        {
            InitCommand();
        }

        /// <summary>
        /// 原密码
        /// </summary>
        public string OldPassword
        {
            get { return _oldPassword; }
            set { SetProperty(ref _oldPassword, value); }
        }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPassword
        {
            get { return _newPassword; }
            set { SetProperty(ref _newPassword, value); }
        }

        /// <summary>
        /// 确认新密码
        /// </summary>
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { SetProperty(ref _confirmPassword, value); }
        }

        /// <summary>
        /// 原密码正确、新密码不为空且两次一致时，保存新密码（MD5）
        /// </summary>
        protected override bool Save()
        {
            BsUser user = DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            if (user == null || user.Password != Security.MD5_Encrypt(OldPassword))
            {
                FrmMessageRemind.Show("原密码不正确！");
                return false;
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                FrmMessageRemind.Show("新密码不能为空！");
                return false;
            }
            if (NewPassword != ConfirmPassword)
            {
                FrmMessageRemind.Show("两次输入的新密码不一致！");
                return false;
            }
            SystemMaintenanceService.UpdateUserPassword(UserProfiles.UserID, Security.MD5_Encrypt(NewPassword));
            OldPassword = NewPassword = ConfirmPassword = string.Empty;
            FrmMessageRemind.Show("密码修改成功！");
            return true;
        }
    }
}
