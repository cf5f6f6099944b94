/*
 * Three ranks where 上 is 1, 中 2 and 下 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 生长发育
    /// </summary>
    public enum EnumLsGrowth
    {
        上 = 1,
        中 = 2,
        下 = 3
    }
}
