/*
 * Three levels coded 1 to 3, from Fine to Bad.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 质量等级
    /// </summary>
    public enum EnumLsQuality
    {
        Fine=1,
        Commonly=2,
        Bad=3
    }
}
