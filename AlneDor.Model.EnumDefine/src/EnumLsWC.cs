/*
 * Four toilet codes from 家庭坐厕 at 1 to 其他 at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 厕所类型
    /// </summary>
    public enum EnumLsWC
    {
        家庭坐厕=1,
        家庭登厕=2,
        公共厕所=3,
        其他=4
    }
}
