/*
 * Six drinking-water sources coded 1 to 6, ending at 矿泉水.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 饮用水
    /// </summary>
    public enum EnumLsWater
    {
        自来水=1,
        河水=2,
        深井水=3,
        浅井水=4,
        纯净水=5,
        矿泉水=6
    }
}
