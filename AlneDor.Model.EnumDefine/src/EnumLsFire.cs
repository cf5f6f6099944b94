/*
 * Three heat levels coded 1 to 3, from 文火 to 武火.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 火候描述
    /// </summary>
    public enum EnumLsFire
    {
        文火=1,
        中火=2,
        武火=3
    }
}
