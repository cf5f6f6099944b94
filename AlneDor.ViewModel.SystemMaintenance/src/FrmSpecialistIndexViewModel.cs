using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 专家维护：专家列表
    /// </summary>
    public class FrmSpecialistIndexViewModel : ViewModelBase
    {
        private List<BsSpecialist> _lstSpecialist;

        public FrmSpecialistIndexViewModel()
        {
            LstSpecialist = DBClientService.GetAllList<BsSpecialist>();
        }

        /// <summary>
        /// 专家列表
        /// </summary>
        public List<BsSpecialist> LstSpecialist
        {
            get { return _lstSpecialist; }
            set { SetProperty(ref _lstSpecialist, value); }
        }
    }
}
