/*
 * Three visit codes; 初诊 is 1 and 复诊 2, while EnumLsDiagType puts 复诊 at 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsClincType
    {
        初诊 = 1,
       复诊=2,
       急性发作=3
    }
}
