/*
 * Four stock states 1 to 4, 报废 being last at 4.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumLsStatus
    {
        在库=1,
        退回=2,
        发出=3,
        报废=4
    }
}
