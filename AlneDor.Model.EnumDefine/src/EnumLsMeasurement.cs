/*
 * Amounts fall as values rise: 多 1, 中 2, 少 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsMeasurement
    {
        多=1,
        中=2,
        少=3
    }
}
