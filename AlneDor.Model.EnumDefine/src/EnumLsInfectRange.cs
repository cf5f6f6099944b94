/*
 * Three extent codes 1 to 3, 无感染灶 being 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 感染范围
    /// </summary>
    public enum EnumLsInfectRange
    {
        全身=1,
        局部=2,
        无感染灶=3
    }
}
