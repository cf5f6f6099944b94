using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 员工工资明细
    /// </summary>
    [Serializable]
    public class AFEmployeeWage : BaseModel
    {
        /// <summary>
        /// 员工
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int SequenceNo { get; set; }

        /// <summary>
        /// 工资金额
        /// </summary>
        public double WageAmount { get; set; }

        /// <summary>
        /// 工资明细
        /// </summary>
        public int WageDetailId { get; set; }

        /// <summary>
        /// 工资月
        /// </summary>
        public int WageMonth { get; set; }
    }
}
