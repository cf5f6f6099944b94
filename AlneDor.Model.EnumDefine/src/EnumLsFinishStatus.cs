/*
 * Five workflow stages coded 1 to 5 in their declared order.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 反馈问题的完成状态
    /// </summary>
    public enum EnumLsFinishStatus
    {
        登记未分配=1,
        分配未完成=2,
        已经修改=3,
        发布未确认=4,
        确认已解决=5
    }
}
