namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 项目字典维护（Galvetra 版）
    /// </summary>
    public class FrmGalvetraDictionaryViewModel : FrmDictionaryMaintainViewModel
    {
    }
}
