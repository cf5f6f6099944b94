/*
 * Four condition codes 1 to 4; zero, the default, matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInIllness
    {
        Danger=1,
        Ungent=2,
        Common=3,
        Heavy=4
    }
}
