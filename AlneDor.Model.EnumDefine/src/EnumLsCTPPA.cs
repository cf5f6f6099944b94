/*
 * Shared test-result scale: 1 untested, 2 negative, 3 positive, as in EnumLsTesting.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsCTPPA
    {
        没检测=1,
        阴性=2,
        阳性=3
    }
}
