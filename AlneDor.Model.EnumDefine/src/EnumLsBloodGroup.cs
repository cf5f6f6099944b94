/*
 * Groups take 1 to 4 in A, B, O, AB order, with 未知 as 5.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsBloodGroup
    {
        A=1,
        B=2,
        O=3,
        AB=4,
        未知=5
    }
}
