using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 医患沟通视图模型（医患沟通界面的数据上下文）
    /// </summary>
    public class DoctorPatientCommunicationViewModel : ViewModelBase
    {
    }
}
