/*
 * Four codes; 复诊 is 3 here but 2 in EnumLsClincType.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊断类型
    /// </summary>
    public enum EnumLsDiagType
    {
        初诊=1,
        疑诊=2,
        复诊=3,
        确诊=4
    }
}
