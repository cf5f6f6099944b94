/*
 * Seven consecutive codes from 1 to 7; unlike EnumAdviceTypeForSearch, there is no All member at
 * zero.
 */
namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医嘱类型
    /// </summary>
    public enum EnumAdviceTypeForSearchAll
    {
        TempTablet = 1,
        LongTablet = 2,
        AllReject = 3,
        DrugAnaes = 4,
        DrugMental = 5,
        DrugOut = 6,
        DrugTally = 7

    }
}
