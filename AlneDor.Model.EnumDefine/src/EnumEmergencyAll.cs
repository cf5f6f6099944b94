/*
 * Two filter codes, 1 and 2, with no member at the zero default.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumEmergencyAll
    {
        紧急=1,
        全部=2
    }
}
