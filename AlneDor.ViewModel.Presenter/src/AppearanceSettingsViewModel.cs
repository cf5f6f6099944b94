using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 外观设置视图模型（外观设置窗口的数据上下文）
    /// </summary>
    public class AppearanceSettingsViewModel : ViewModelBase
    {
    }
}
