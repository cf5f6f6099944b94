/*
 * Numbered from 0, making 开发 the default; the other stages follow as 1 and 2.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 跨期类型
    /// </summary>
    public enum EnumLsSpanType
    {
        开发 =0,
        上线维稳=1,
        后期维护=2

    }
}
