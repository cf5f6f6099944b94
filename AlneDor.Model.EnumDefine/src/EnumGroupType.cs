/*
 * Three item groups coded 1 to 3, starting at Medicine; zero matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumGroupType
    {
        Medicine=1,
        Cure=2,
        Meterial=3
    }
}
