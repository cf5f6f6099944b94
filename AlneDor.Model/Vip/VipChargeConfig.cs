using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 会员充值配置
    /// </summary>
    [Serializable]
    public class VipChargeConfig : BaseModel
    {
        public int VipLevelID { get; set; }
    }
}
