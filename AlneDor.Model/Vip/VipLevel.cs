using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员等级
    /// </summary>
    [Serializable]
    public class VipLevel : BaseModel
    {
        public double Discount { get; set; }
    }
}
