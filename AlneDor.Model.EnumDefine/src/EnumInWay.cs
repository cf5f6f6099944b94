/*
 * Four codes 1 to 4, with Other last at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInWay
    {
        BySelf = 1,
        Support=2,
        Stretcher=3,
        Other=4
    }
}
