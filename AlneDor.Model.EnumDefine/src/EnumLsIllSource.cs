/*
 * Types 甲 to 戊 take 1 to 5, then 未定型 6 and 病原携带者 7.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 病毒类型
    /// </summary>
    public enum EnumLsIllSource
    {
        甲型=1,
        乙型=2,
        丙型=3,
        丁型=4,
        戊型=5,
        未定型=6,
        病原携带者=7
    }
}
