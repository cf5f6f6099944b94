using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 诊断建议
    /// </summary>
    public class FrmDiagnoseAdviseViewModel : ViewModelBase
    {
    }
}
