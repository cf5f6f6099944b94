/*
 * Three record codes 1 to 3, with 无 last at 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsLastTime
    {
        有见过记录=1,
        有未见过记录=2,
        无=3
    }
}
