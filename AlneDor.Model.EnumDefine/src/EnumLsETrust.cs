/*
 * Same values as EnumLsCTrust: 1 untested, 2 negative, 3 positive.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsETrust
    {
        没检测=1,
        阴性=2,
        阳性=3
    }
}
