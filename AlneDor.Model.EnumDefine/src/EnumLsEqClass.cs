/*
 * Letter classes map in order: A级 1, B级 2, C级 3.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 设备分类
    /// </summary>
    public enum EnumLsEqClass
    {
        A级=1,
        B级=2,
        C级=3
    }
}
