/*
 * Five outcome codes 1 to 5, 死亡 at 4 and 其他 at 5.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 疗治效果
    /// </summary>
    public enum EnumLsEffect
    {
        治愈 =1,
        好转=2,
        未愈=3,
        死亡=4,
        其他=5
    }
}
