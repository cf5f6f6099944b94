/*
 * Six status codes 1 to 6, with 月经期 last at 6.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 妇女状态
    /// </summary>
    public enum EnumLsWomenStatus
    {
        早孕=1,
        妊娠=2,
        晚孕=3,
        围产期=4,
        哺乳期=5,
        月经期=6
    }
}
