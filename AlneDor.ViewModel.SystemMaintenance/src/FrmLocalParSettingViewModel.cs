using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 本机参数设置
    /// </summary>
    public class FrmLocalParSettingViewModel : ViewModelBase
    {
    }
}
