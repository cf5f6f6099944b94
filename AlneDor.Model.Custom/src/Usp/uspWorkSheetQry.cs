using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 工作单查询结果
    /// </summary>
    [Serializable]
    public class uspWorkSheetQry : BaseModel
    {
        /// <summary>送件时间</summary>
        public DateTime SendTime { get; set; }

        /// <summary>完成时间</summary>
        public DateTime FinishTime { get; set; }

        /// <summary>试戴时间</summary>
        public DateTime TryoutTime { get; set; }

        /// <summary>数量</summary>
        public double Amount { get; set; }

        /// <summary>进价</summary>
        public double PriceIn { get; set; }
    }
}
