/*
 * Five fuel codes from 1 to 5; zero is not a member.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 做饭燃料
    /// </summary>
    public enum EnumLsFuel
    {
        罐装液化气=1,
        天然气=2,
        沼气=3,
        煤炉=4,
        管道煤制气=5
    }
}
