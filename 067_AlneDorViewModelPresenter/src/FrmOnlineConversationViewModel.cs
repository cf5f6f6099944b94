using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 在线交流视图模型（其事件聚合器由前台首页订阅与发布）
    /// </summary>
    public class FrmOnlineConversationViewModel : ViewModelBase
    {
    }
}
