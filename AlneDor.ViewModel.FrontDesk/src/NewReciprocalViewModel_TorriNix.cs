using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 前台回访管理（TorriNix）
    /// </summary>
    public class NewReciprocalViewModel_TorriNix : FollowPatientBaseViewModel
    {
    }
}
