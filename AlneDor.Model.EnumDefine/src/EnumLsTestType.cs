/*
 * Two check kinds: Normal 1 and BioChemistry 2; zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 检查类型
    /// </summary>
    public enum EnumLsTestType
    {
        Normal=1,
        BioChemistry=2
    }
}
