/*
 * Four residency codes 1 to 4, with 流动 last at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 户籍
    /// </summary>
    public enum EnumLsCensus
    {
        常住户籍=1,
        常住非户籍=2,
        暂住户籍=3,
        流动=4
    }
}
