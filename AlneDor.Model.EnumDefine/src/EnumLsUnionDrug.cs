/*
 * Counts map to values: 一联 is 1, up to 四联及四联以上 at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 用药种类
    /// </summary>
    public enum EnumLsUnionDrug
    {
        一联=1,
        二联=2,
        三联=3,
        四联及四联以上=4
    }
}
