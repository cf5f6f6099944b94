/*
 * Follows the 1 untested, 2 negative, 3 positive scale of EnumLsTesting.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsEIgM
    {
        没检测=1,
        阴性=2,
        阳性=3
    }
}
