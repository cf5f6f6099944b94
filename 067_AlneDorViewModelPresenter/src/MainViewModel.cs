using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 主窗口视图模型（其事件聚合器由前台首页订阅）
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
    }
}
