/*
 * Typical1 to Typical3 carry values equal to their suffixes, 1 to 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsTypical
    {
        Typical1=1,
        Typical2=2,
        Typical3=3
    }
}
