using System.Collections.Generic;
using System.Linq;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 专家求助：选择专家，查看并发送求助信息
    /// </summary>
    public class FrmAppealViewModel : ViewModelBase
    {
        private List<BsSpecialist> _lstSpecialist;
        private BsSpecialist _selectedUser;
        private List<BsAppealHistory> _lstAppeal = new List<BsAppealHistory>();
        private string _sendString = string.Empty;

        public FrmAppealViewModel()
        {
            LstSpecialist = DBClientService.GetList<BsSpecialist>("IsActive", new object[0]);
        }

        /// <summary>
        /// 专家列表
        /// </summary>
        public List<BsSpecialist> LstSpecialist
        {
            get { return _lstSpecialist; }
            set { SetProperty(ref _lstSpecialist, value); }
        }

        /// <summary>
        /// 选中的专家，选中后读取当前用户向其求助的记录
        /// </summary>
        public BsSpecialist SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                SetProperty(ref _selectedUser, value);
                LstAppeal = value == null ? new List<BsAppealHistory>()
                    : DBClientService.GetList<BsAppealHistory>("SpecialistId = @0 and UserId = @1", value.ID, UserProfiles.UserID).OrderBy(t => t.SendTime).ToList();
            }
        }

        /// <summary>
        /// 求助记录
        /// </summary>
        public List<BsAppealHistory> LstAppeal
        {
            get { return _lstAppeal; }
            set { SetProperty(ref _lstAppeal, value); }
        }

        /// <summary>
        /// 要发送的求助信息
        /// </summary>
        public string SendString
        {
            get { return _sendString; }
            set { SetProperty(ref _sendString, value); }
        }
    }
}
