/*
 * Codes 1 to 3; EnumKind puts Import at 1 and its home-made member at 2, so casting between them
 * swaps those two, while JointVenture is 3 in both.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumImport
    {
        HomeMade=1,
        Import=2,
        JointVenture=3
    }
}
