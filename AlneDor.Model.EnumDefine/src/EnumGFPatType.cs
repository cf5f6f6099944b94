/*
 * Three patient categories coded 1 to 3, Family sitting between the two cadre codes.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumGFPatType
    {
        StateCadre=1,
        Family=2,
        RetireCadre=3
    }
}
