/*
 * Ten members whose numeric suffix equals their value, from LsHurtPlace1 at 1 to LsHurtPlace10 at
 * 10; zero matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsHurtPlace
    {
        LsHurtPlace1 = 1,
        LsHurtPlace2 = 2,
        LsHurtPlace3 = 3,
        LsHurtPlace4 = 4,
        LsHurtPlace5 = 5,
        LsHurtPlace6 = 6,
        LsHurtPlace7 = 7,
        LsHurtPlace8 = 8,
        LsHurtPlace9 = 9,
        LsHurtPlace10 = 10
    }
}
