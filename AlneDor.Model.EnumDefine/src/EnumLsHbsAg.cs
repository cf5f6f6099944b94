/*
 * Unlike the test-result enums, 阴性 is 1 and 阳性 2, with 未知 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsHbsAg
    {
        阴性 = 1,
        阳性 = 2,
        未知=3
    }
}
