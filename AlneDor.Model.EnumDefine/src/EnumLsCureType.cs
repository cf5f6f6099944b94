/*
 * Three treatment codes 1 to 3; zero, the default, is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsCureType
    {
        MainTreatment=1,
        EmphasisAdvice=2,
        PrimaryCare=3
    }
}
