/*
 * Seven members whose names end in the same digit as their value, 1 to 7, so only that number
 * tells them apart.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 伤害发生的活动
    /// </summary>
    public enum EnumLsHurtActivity
    {
        LsHurtActivity1=1,
        LsHurtActivity2=2,
        LsHurtActivity3=3,
        LsHurtActivity4=4,
        LsHurtActivity5=5,
        LsHurtActivity6=6,
        LsHurtActivity7=7
    }
}
