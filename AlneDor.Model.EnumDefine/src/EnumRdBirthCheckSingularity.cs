/*
 * Two check results: 正常 is 1 and 异常 is 2.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumRdBirthCheckSingularity
    {
        正常=1,
        异常=2
    }
}
