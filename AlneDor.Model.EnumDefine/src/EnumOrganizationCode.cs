/*
 * Ten area codes numbered 1 to 10 without gaps; zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumOrganizationCode
    {
        肇庆市直=1,
        端州区 = 2,
        高要市=3,
        鼎湖区=4,
        德庆县=5,
        封开县=6,
        大旺区=7,
        广宁县=8,
        四会市=9,
        怀集县=10
    }
}
