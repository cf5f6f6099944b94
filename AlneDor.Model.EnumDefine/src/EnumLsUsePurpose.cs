/*
 * Three codes 1 to 3, with 治疗预防 as the combined choice at 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 抗菌药物应用目的
    /// </summary>
    public enum EnumLsUsePurpose
    {
        治疗=1,
        预防=2,
        治疗预防=3
    }
}
