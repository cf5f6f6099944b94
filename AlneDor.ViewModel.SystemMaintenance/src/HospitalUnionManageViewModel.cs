using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 医院联合体管理
    /// </summary>
    public class HospitalUnionManageViewModel : ViewModelBase
    {
    }
}
