/*
 * Long and temporary advice take 1 and 2, the same codes as EnumLsAdvType.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInDoctorAdviceType
    {
        InAdviceLong =1,
        InAdviceTemp=2,
        ChinRecipe=3
    }
}
