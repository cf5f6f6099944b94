using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 科室设置
    /// </summary>
    public class FrmLocationSettingViewModel : ViewModelBase
    {
    }
}
