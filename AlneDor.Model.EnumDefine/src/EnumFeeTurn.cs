/*
 * Three codes where All is 1, not zero as in EnumExecuteTime.
 */
namespace AlneDor.Model.EnumDefine
{
   /// <summary>
   /// 计价系统窗口切换
   /// </summary>
    public enum EnumFeeTurn
    {
        All=1,
        OutPatient=2,
        InPatient=3
    }
}
