using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员优惠券
    /// </summary>
    [Serializable]
    public class VipCoupon : BaseModel
    {
    }
}
