/*
 * 全部 takes 1 rather than 0, so the default value matches no member.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumOuCheckRecipeSource
    {
        全部=1,
        门诊 = 2,
        住院 = 3,
        体检 = 4

    }
}
