/*
 * Three thermometer kinds coded 1 to 3; zero is not a member.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumHeatType
    {
        口表 = 1,
        腋表=2,
        肛表=3
    }
}
