/*
 * Six bed states coded 1 to 6, with Occupy as 2 and Open as 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumBedStatus
    {
        Cleaning=1,
        Occupy=2,
        Open=3,
        Pollute=4,
        Isolation=5,
        Forbid=6
    }
}
