/*
 * Four housing codes 1 to 4, with 其它 last at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 房屋类型
    /// </summary>
    public enum EnumLsHouseType
    {
        电梯楼 =1,
        非电梯楼=2,
        平房=3,
        其它=4
    }
}
