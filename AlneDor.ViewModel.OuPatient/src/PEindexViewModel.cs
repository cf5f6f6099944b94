using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 体检首页：当前选中的体检病人（会诊、病人详情等功能按它打开）
    /// </summary>
    public class PEindexViewModel : ViewModelBase
    {
        private uspHisOuPatientQry _currentPatient;

        /// <summary>当前病人</summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }
    }
}
