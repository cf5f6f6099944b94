using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 会员管理：给病人办会员卡（会员等级下拉、充值面板的开关）
    /// </summary>
    public class VIPViewModel : ViewModelBase
    {
        private BsPatient _currentBsPatient;
        private bool _isVipBack;
        private bool _isMemberRechargeOpen;
        private List<BsVipLevel> _lstVipLevel = new List<BsVipLevel>();

        public VIPViewModel()
        {
            InitComBobox();
            EventAggregatorInstance.Subscribe<BsPatient>(this, "NewRegViewModel-BsPatient", patient => CurrentBsPatient = patient);
        }

        /// <summary>办卡的病人</summary>
        public BsPatient CurrentBsPatient
        {
            get { return _currentBsPatient; }
            set { SetProperty(ref _currentBsPatient, value); }
        }

        /// <summary>会员卡是否已办好（为假时返回要确认放弃办卡）</summary>
        public bool IsVipBack
        {
            get { return _isVipBack; }
            set { SetProperty(ref _isVipBack, value); }
        }

        /// <summary>充值面板是否打开</summary>
        public bool IsMemberRechargeOpen
        {
            get { return _isMemberRechargeOpen; }
            set { SetProperty(ref _isMemberRechargeOpen, value); }
        }

        /// <summary>有效的会员等级</summary>
        public List<BsVipLevel> LstVipLevel
        {
            get { return _lstVipLevel; }
            set { SetProperty(ref _lstVipLevel, value); }
        }

        /// <summary>
        /// 重取下拉内容（会员设置窗口关闭后）
        /// </summary>
        public void InitComBobox()
        {
            LstVipLevel = DBClientService.GetList<BsVipLevel>("IsActive");
        }

        /// <summary>关闭充值面板</summary>
        public void CloseMemberRechargeExecute()
        {
            IsMemberRechargeOpen = false;
        }
    }
}
