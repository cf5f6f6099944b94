using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 充值记录
    /// </summary>
    [Serializable]
    public class RechargeRecords
    {
        public VipCard VIPCardInfo { get; set; }

        public PMVIPConsumingRecords VIPRecordsInfo { get; set; }

        public bool ProgressIsBusy { get; set; }
    }
}
