/*
 * Eleven funding sources coded 1 to 11 without gaps, 其它 closing the list at 11.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 经费来源
    /// </summary>
    public enum EnumLsMoneyFrom
    {
        设备费=1,
        科研=2,
        基金=3,
        事业费=4,
        自筹=5,
        集资=6,
        合资= 7,
        贷款 = 8,
        借款 = 9,
        赠送 = 10,
        其它 = 11
    }
}
