/*
 * Duplicates EnumLsClass exactly, in names and in values 1 to 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 切口类型
    /// </summary>
    public enum EnumLsCutClass
    {
        清洁=1,
        清洁污染=2,
        污染=3
    }
}
