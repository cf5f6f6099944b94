/*
 * Four codes 1 to 4, each naming a positive result of one test.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsCOther
    {
        暗视野显微镜检查阳性=1,
        ELISA阳性=2,
        VDRL阳性=3,
        FTA_ABS阳性=4
    }
}
