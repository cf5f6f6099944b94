/*
 * Severity rises with the value: 轻度 1, 中度 2, 重度 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 伤害的严重程度
    /// </summary>
    public enum EnumLsHurtDegree
    {
        轻度=1,
        中度=2,
        重度=3
    }
}
