/*
 * 是 is 0 and 否 is 1, the reverse of EnumIsMax; the default zero is 是.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumIsForCharge
    {
        是=0,
        否=1
    }
}
