using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 短信预览ViewModel
    /// </summary>
    public partial class FrmSendMessageAndAegisViewModel : ViewModelBase
    {
    }
}
