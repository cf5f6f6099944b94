/*
 * Pain rises with the value, the reverse of EnumLsPain, where 重 is 1.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 疼痛等级
    /// </summary>
    public enum EnumLsMenalgia
    {
        无=1,
        轻=2,
        中=3,
        重=4,
    }
}
