using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 申领记录
    /// </summary>
    [Serializable]
    public class uspApplyRecord : BaseModel
    {
        /// <summary>单据号</summary>
        public string BillNo { get; set; }

        /// <summary>申领时间</summary>
        public DateTime OperTime { get; set; }

        /// <summary>申领人</summary>
        public string OperName { get; set; }

        /// <summary>物品名称</summary>
        public string ItemName { get; set; }

        public double ApplyNum { get; set; }
        public double BuyInPrice { get; set; }
        public double RetailPrice { get; set; }
    }
}
