/*
 * No is zero, so the default value reads as No; Yes is 1, All 2.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumExecuteStatus
    {
        No=0,
        Yes=1,
        All=2
    }
}
