using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 护士执行单
    /// </summary>
    public class PitViewModel : ViewModelBase
    {
    }
}
