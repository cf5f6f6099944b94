using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// pit 界面的视图模型（首个提交没有说明它的业务）
    /// </summary>
    public class PitViewModel : ViewModelBase
    {
    }
}
