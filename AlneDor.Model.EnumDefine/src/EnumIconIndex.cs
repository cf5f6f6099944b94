/*
 * Zero-based codes 0 to 2, so the first member is also the default value.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumIconIndex
    {
        普通医师=0,
        上级医师=1,
        主任医师=2
    }
}
