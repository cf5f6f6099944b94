/*
 * Three limit scopes coded 1 to 3; zero matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLimitDay
    {
        Everyday=1,
        EveryTime=2,
        GroupTop=3
    }
}
