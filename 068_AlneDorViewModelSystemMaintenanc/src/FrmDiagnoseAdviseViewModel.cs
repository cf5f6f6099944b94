namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 诊断建议：即疾病健康建议的维护（按疾病编码维护建议，可按类别、启用状态和名称检索）
    /// </summary>
    public class FrmDiagnoseAdviseViewModel : FrmDiagnoseAdviseViewModel_GalveTra
    {
    }
}
