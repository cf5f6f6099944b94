/*
 * Shares 敏感 at 1 with EnumLsResult; values 2 and 3 name different results.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 敏感程度
    /// </summary>
    public enum EnumLsMic
    {
        敏感=1,
        中介=2,
        耐药=3
    }
}
