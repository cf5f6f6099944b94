/*
 * Six codes from 1 to 6; only DepositPayIn and PayIn end in In, the rest in Out.
 */
namespace AlneDor.Model.EnumDefine
{
    public enum EnumChargeType
    {
        DepositPayOut=1,
        DepositPayIn=2,
        PayIn=3,
        DepositRefundOut=4,
        PayRefundOut=5,
        DepositCancelOut=6
    }
}
