/*
 * Three codes from 1 to 3; zero, the default, is none of them.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 无菌程度
    /// </summary>
    public enum EnumLsAsepsis
    {
        无菌 =1,
        一般=2,
        隔离=3,
    }
}
