/*
 * Three codes 1 to 3, running from 全种 to 未种.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsPreventive
    {
        全种=1,
        部分=2,
        未种=3
    }
}
