/*
 * Same names and values as EnumLsCutClass, from 1 to 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    ///cl类
    /// </summary>
    public enum EnumLsClass
    {
        清洁=1,
        清洁污染=2,
        污染=3
    }
}
