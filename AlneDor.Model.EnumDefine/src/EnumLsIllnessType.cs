/*
 * Nine diagnosis codes 1 to 9; EnumLsIllnessType2 keeps only 3, 7, 8 and 9 with identical names.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊断类型(2周内作为诊疗疾病，2周以后列入死亡疾病诊断)
    /// </summary>
    public enum EnumLsIllnessType
    {
        门诊诊断=1,
        入院诊断=2,
        初步诊断=3,
        转科诊断=4,
        其他诊断=5,
        出院诊断=6,
        补充诊断=7,
        修正诊断=8,
        最后诊断=9

    }
}
