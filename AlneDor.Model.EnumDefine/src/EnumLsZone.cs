/*
 * Six zone codes 1 to 6, widening from 本县区 to 外籍.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 区域
    /// </summary>
    public enum EnumLsZone
    {
        本县区=1,
        本市其它县区=2,
        本省其它地市=3,
        外省=4,
        港澳台=5,
        外籍=6
    }
}
