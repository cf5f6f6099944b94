using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 日常杂支登记查询结果
    /// </summary>
    [Serializable]
    public class uspDailyExpensesQry : BaseModel
    {
        public double Amount { get; set; }
        public int ExpensesTypeId { get; set; }
        public DateTime HappenTime { get; set; }
        public string ItemName { get; set; }
        public int LocationId { get; set; }
        public int OperId { get; set; }
        public string OperName { get; set; }
        public DateTime OperTime { get; set; }
        public int SequenceNo { get; set; }
    }
}
