/*
 * Three codes where 已经完成 is 1 and 未开始 is 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 工作状态
    /// </summary>
    public enum EnumLsWorkStatus
    {
        已经完成=1,
        进行中=2,
        未开始=3
    }
}
