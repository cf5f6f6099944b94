/*
 * Grades 甲, 乙 and 丙 map to 1, 2 and 3 in order.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 愈合等级
    /// </summary>
    public enum EnumLsCure
    {
        甲级愈合 =1,
        乙级愈合=2,
        丙级愈合=3
    }
}
