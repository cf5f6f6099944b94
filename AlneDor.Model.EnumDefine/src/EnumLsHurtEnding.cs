/*
 * Members LsHurtEnding1 to LsHurtEnding4 each equal the digit in their names.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsHurtEnding
    {
        LsHurtEnding1=1,
        LsHurtEnding2=2,
        LsHurtEnding3=3,
        LsHurtEnding4=4
    }
}
