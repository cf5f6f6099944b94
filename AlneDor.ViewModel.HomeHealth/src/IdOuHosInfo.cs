/*
 * Pairs a patient visit query record with a string identifier.
 */
using AlneDor.Model.Custom;
namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 带标识的病人就诊信息
    /// </summary>
    public class IdOuHosInfo
    {
        public string ID { get; set; }
        public uspHisOuPatientQry HosInfo { get; set; }
    }
}
