/*
 * Two codes: LocalChange is 1 and SectionChange is 2; zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInChangeBedLsLocal
    {
        LocalChange=1,
        SectionChange=2
    }
}
