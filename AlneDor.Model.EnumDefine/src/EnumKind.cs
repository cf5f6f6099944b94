/*
 * Four codes; 1 and 2 are swapped relative to EnumImport, while JointVenture is 3 in both.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumKind
    {
        Import=1,
        Homemate=2,
        JointVenture=3,
        ForeignCapital=4
    }
}
