using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊发药记录
    /// </summary>
    [Serializable]
    public class OuDrugDistribute : BaseModel
    {
        /// <summary>
        /// 作废操作编号
        /// </summary>
        public int CancelOpId { get; set; }

        /// <summary>
        /// 作废时间
        /// </summary>
        public DateTime CancelTime { get; set; }

        /// <summary>
        /// 收费时间
        /// </summary>
        public DateTime ChargeTime { get; set; }

        /// <summary>
        /// 删除标志
        /// </summary>
        public bool DeleteFlag { get; set; }

        /// <summary>
        /// Distributet操作编号
        /// </summary>
        public int DistributetOpId { get; set; }

        /// <summary>
        /// Distributet时间
        /// </summary>
        public DateTime DistributetTime { get; set; }

        /// <summary>
        /// 执行数量
        /// </summary>
        public int ExeQty { get; set; }

        /// <summary>
        /// 执行科室编号
        /// </summary>
        public int ExecDeptId { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoId { get; set; }

        /// <summary>
        /// 发票号
        /// </summary>
        public string InvoNo { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否Distributed
        /// </summary>
        public bool IsDistributed { get; set; }

        /// <summary>
        /// 是否兑换
        /// </summary>
        public bool IsExchange { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// 是否Treat
        /// </summary>
        public bool IsTreat { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

        /// <summary>
        /// 包装大小
        /// </summary>
        public int PackSize { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        public int RecipeId { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
    }
}
