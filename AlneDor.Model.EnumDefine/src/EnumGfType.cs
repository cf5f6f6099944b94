/*
 * Three payment types coded 1 to 3, with FixRatio last at 3.
 */
namespace AlneDor.Model.EnumDefine
{
   public enum EnumGfType
    {
        SocializedMedicine=1,
        OwnExpense=2,
        FixRatio=3
    }
}
