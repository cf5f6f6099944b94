namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 项目字典维护（VeldaLix 版）
    /// </summary>
    public class FrmVeldaLixDictionaryMaintainViewModel : FrmDictionaryMaintainViewModel
    {
    }
}
