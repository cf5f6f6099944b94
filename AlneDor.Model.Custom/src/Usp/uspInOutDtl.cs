using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 入出库明细
    /// </summary>
    [Serializable]
    public class uspInOutDtl : BaseModel
    {
        public int ItemId { get; set; }

        /// <summary>物品名称</summary>
        public string ItemName { get; set; }

        /// <summary>规格</summary>
        public string Spec { get; set; }

        /// <summary>单位名称</summary>
        public string UnitName { get; set; }

        /// <summary>批号</summary>
        public string PNo { get; set; }

        /// <summary>单据号</summary>
        public string BillNo { get; set; }

        /// <summary>发生时间</summary>
        public DateTime HappenTime { get; set; }

        /// <summary>发生数量（出库亦为正数）</summary>
        public double HappenNum { get; set; }

        public double TotalPrice { get; set; }
        public double TotalRetail { get; set; }
    }
}
