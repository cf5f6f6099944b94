using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 库房申领单
    /// </summary>
    [Serializable]
    public class HuStockReq : BaseModel
    {
        /// <summary>
        /// 申请Hander
        /// </summary>
        public string ApplyHander { get; set; }

        /// <summary>
        /// 申请Idea
        /// </summary>
        public string ApplyIdea { get; set; }

        /// <summary>
        /// 申请时间
        /// </summary>
        public DateTime ApplyTime { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 库房编号
        /// </summary>
        public int HouseId { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 门诊挂号号
        /// </summary>
        public string MzRegNo { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatId { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public int CompId { get; set; }

        /// <summary>
        /// 状态（病人采购计划领用后大于0）
        /// </summary>
        public int Status { get; set; }
    }
}
