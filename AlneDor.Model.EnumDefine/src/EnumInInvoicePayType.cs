/*
 * Three settlement codes 1 to 3, ending with LeaveComplement at 3.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumInInvoicePayType
    {
        PayMidWay=1,
        payLeaveHospital=2,
        LeaveComplement=3
    }
}
