using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 检验标本信息
    /// </summary>
    public class TheSpecimenViewModel : ViewModelBase
    {
    }
}
