/*
 * Subset of EnumLsIllnessType at the same values, so each code here casts there with the same
 * name.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊断类型(2周内作为诊疗疾病，2周以后列入死亡疾病诊断)
    /// </summary>
    public enum EnumLsIllnessType2
    {
        
        初步诊断 = 3,
        
        补充诊断 = 7,
        修正诊断 = 8,
        最后诊断 = 9

    }
}
