/*
 * Two members whose values match their suffix digits, 1 and 2.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsResults
    {
        Results1=1,
        Results2=2
    }
}
