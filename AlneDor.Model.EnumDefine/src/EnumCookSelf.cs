/*
 * Three codes 1 to 3; EnumLsCookSelf shares codes 1 and 2 but has no third value.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumCookSelf
    {
        CoctByHospital =1,
        CoctBySelf =2,
        CoctNone  =3
    }
}
