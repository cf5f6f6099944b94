/*
 * AA ranks before A, so the letter grades run from A at 2 to D at 5.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 管理优先级
    /// </summary>
    public enum EnumLsPriority
    {
        AA =1,
        A=2,
        B=3,
        C=4,
        D=5

    }
}
