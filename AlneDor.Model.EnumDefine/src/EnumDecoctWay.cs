/*
 * Seven ways coded 1 to 7; None is 1, not zero, so zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumDecoctWay
    {
        None = 1,
        FirstdeCoct=2,
        AfterPutIn=3,
        CuriumDose=4,
        Tomelt=5,
        WithWater=6,
        OtherWay=7
    }
}
