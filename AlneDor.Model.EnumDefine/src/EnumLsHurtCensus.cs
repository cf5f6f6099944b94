/*
 * Four numbered members, each name ending in its own value, 1 to 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 伤害病人户籍类型
    /// </summary>
    public enum EnumLsHurtCensus
    {
        LsHurtCensus1=1,
        LsHurtCensus2=2,
        LsHurtCensus3=3,
        LsHurtCensus4=4
    }
}
