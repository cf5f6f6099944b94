using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 系统设置维护
    /// </summary>
    public class SysSettingViewModel : ViewModelBase
    {
    }
}
