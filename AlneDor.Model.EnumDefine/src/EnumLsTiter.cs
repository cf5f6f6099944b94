/*
 * Eight members, Titer1 to Titer8, each valued at the digit ending its name.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 血清抗体滴度
    /// </summary>
    public enum EnumLsTiter
    {
        Titer1=1,
        Titer2=2,
        Titer3=3,
        Titer4=4,
        Titer5=5,
        Titer6=6,
        Titer7=7,
        Titer8=8
    }
}
