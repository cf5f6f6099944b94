namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 项目字典维护（TorriNix 版）
    /// </summary>
    public class FrmTorriNixDictionaryMaintainViewModel : FrmDictionaryMaintainViewModel
    {
    }
}
