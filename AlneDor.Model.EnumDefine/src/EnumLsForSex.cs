/*
 * Male is 1, Female 2, and Both 3 covers either.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsForSex
    {
        Male=1,
        Female=2,
        Both=3
    }
}
