/*
 * Three situation codes: 术后 is 1, 产后 2, and 其它 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsLoadType
    {
        术后=1,
        产后=2,
        其它=3
    }
}
