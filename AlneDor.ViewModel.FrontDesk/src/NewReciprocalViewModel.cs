using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 前台回访管理
    /// </summary>
    public class NewReciprocalViewModel : FollowPatientBaseViewModel
    {
    }
}
