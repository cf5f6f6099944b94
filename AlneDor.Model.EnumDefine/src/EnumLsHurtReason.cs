/*
 * Fourteen members, LsHurtReason1 to LsHurtReason14, each valued at its own suffix, so codes run 1
 * to 14 without gaps and zero is no member.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 伤害的原因
    /// </summary>
    public enum EnumLsHurtReason
    {
        LsHurtReason1 = 1,
        LsHurtReason2 = 2,
        LsHurtReason3 = 3,
        LsHurtReason4 = 4,
        LsHurtReason5 = 5,
        LsHurtReason6 = 6,
        LsHurtReason7 = 7,
        LsHurtReason8 = 8,
        LsHurtReason9 = 9,
        LsHurtReason10 = 10,
        LsHurtReason11 = 11,
        LsHurtReason12 = 12,
        LsHurtReason13 = 13,
        LsHurtReason14 = 14
    }
}
