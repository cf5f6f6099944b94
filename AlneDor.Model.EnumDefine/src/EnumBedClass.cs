/*
 * Three bed classes coded 1 to 3, named by ordinal; zero matches none.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumBedClass
    {
        ClassOne=1,
        ClassTwo=2,
        ClassThree=3
    }
}
