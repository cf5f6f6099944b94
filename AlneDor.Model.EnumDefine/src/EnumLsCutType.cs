/*
 * Roman class numerals match their values 1 to 3, and 未手术 adds 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 切口等级
    /// </summary>
    public enum EnumLsCutType
    {
        I类 =1,
        II类=2,
        III类=3,
        未手术=4
    }
}
