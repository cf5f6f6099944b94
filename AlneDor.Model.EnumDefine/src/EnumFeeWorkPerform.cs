/*
 * Two codes: Charge is 1 and Refundment is 2; zero is undefined.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumFeeWorkPerform
    {
        Charge=1,
        Refundment=2
    }
}
