/*
 * Same four names and values as EnumLsSaniPerson, 优 1 to 差 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 卫生习惯
    /// </summary>
    public enum EnumLsSaniHabit
    {
        优=1,
        良=2,
        一般=3,
        差 = 4,
    }
}
