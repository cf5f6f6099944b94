/*
 * No is 1 and Yes is 2, unlike EnumExecuteStatus, where No is 0.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumPrintStatus
    {
        No=1,
        Yes=2
    }
}
