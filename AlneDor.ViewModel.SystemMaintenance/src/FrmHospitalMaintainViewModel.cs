using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 院区维护
    /// </summary>
    public class FrmHospitalMaintainViewModel : ViewModelBase
    {
    }
}
