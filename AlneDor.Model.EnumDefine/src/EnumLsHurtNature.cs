/*
 * Nine members, each valued at the digit that ends its name, from LsHurtNature1 at 1 to
 * LsHurtNature9 at 9.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 性质
    /// </summary>
    public enum EnumLsHurtNature
    {
        LsHurtNature1=1,
        LsHurtNature2=2,
        LsHurtNature3=3,
        LsHurtNature4=4,
        LsHurtNature5=5,
        LsHurtNature6=6,
        LsHurtNature7=7,
        LsHurtNature8=8,
        LsHurtNature9=9
    }
}
