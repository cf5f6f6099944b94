using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 会员消费记录
    /// </summary>
    [Serializable]
    public class PMVIPConsumingRecords
    {
        public List<OuRecharge> RechargeDtl { get; set; }

        public List<VipReckoningCharge> VipReckoningChargeDtl { get; set; }

        public List<VipIntegral> VipIntegralDtl { get; set; }

        public List<VipBinding> MemberDtl { get; set; }

        public List<VipCardLog> VIPCardLogDtl { get; set; }
    }
}
