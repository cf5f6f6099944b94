using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 表格合计
    /// </summary>
    [Serializable]
    public class DataGridSummary : BaseModel
    {
        /// <summary>
        /// 零售合计
        /// </summary>
        public double RetailTotal { get; set; }

        /// <summary>
        /// 行数
        /// </summary>
        public int Rows { get; set; }

        /// <summary>
        /// 库存合计
        /// </summary>
        public double StockTotal { get; set; }
    }
}
