using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 专家信息编辑
    /// </summary>
    public class FrmSpecialistViewModel : ViewModelBase
    {
    }
}
