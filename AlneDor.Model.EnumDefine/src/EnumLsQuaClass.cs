/*
 * Each 级 numeral equals its value, 一级 1 to 四级 4.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    ///质量分级
    /// </summary>
    public enum EnumLsQuaClass
    {
        一级=1,
        二级=2,
        三级=3,
        四级=4
    }
}
