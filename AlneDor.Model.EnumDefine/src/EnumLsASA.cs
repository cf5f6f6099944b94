/*
 * Grade numerals match their values, I级 being 1 through V级 as 5.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 麻醉状态分级
    /// </summary>
    public enum EnumLsASA
    {
        I级 = 1,
        II级 = 2,
        III级 = 3,
        IV级 = 4,
        V级 = 5
    }
}
