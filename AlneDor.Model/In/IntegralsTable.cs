using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 积分记录
    /// </summary>
    [Serializable]
    public class IntegralsTable : BaseModel
    {
        /// <summary>
        /// 积分
        /// </summary>
        public double Integral { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int LsState { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 出积分
        /// </summary>
        public double OutIntegral { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 合计积分
        /// </summary>
        public double TotalIntegral { get; set; }
    }
}
