/*
 * Three delivery codes 1 to 3; zero is not a defined value.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 分娩方式
    /// </summary>
    public enum EnumLsBirth
    {
        足月顺产=1,
        早产=2,
        手术产=3
    }
}
