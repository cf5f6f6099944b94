using System;
using System.Collections.Generic;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊发票明细
    /// </summary>
    [Serializable]
    public class OuInvoiceDtl : BaseModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 金额实付
        /// </summary>
        public double AmountPay { get; set; }

        /// <summary>
        /// 收费编号
        /// </summary>
        public int ChargeId { get; set; }

        /// <summary>
        /// 收费类型
        /// </summary>
        public int ChargeType { get; set; }

        /// <summary>
        /// Combo编号
        /// </summary>
        public int ComboId { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public double DiscDiag { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// 执行数量
        /// </summary>
        public int ExeQty { get; set; }

        /// <summary>
        /// 执行科室编号
        /// </summary>
        public int ExecLocId { get; set; }

        /// <summary>
        /// 付数
        /// </summary>
        public int HowMany { get; set; }

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime InputTime { get; set; }

        /// <summary>
        /// 发票项目编码
        /// </summary>
        public string InvItemCode { get; set; }

        /// <summary>
        /// 发票项目编号
        /// </summary>
        public int InvItemId { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoId { get; set; }

        /// <summary>
        /// 发票Class
        /// </summary>
        public int InvoiceClass { get; set; }

        /// <summary>
        /// 是否兑换
        /// </summary>
        public bool IsExchange { get; set; }

        /// <summary>
        /// 是否Final
        /// </summary>
        public bool IsFinal { get; set; }

        /// <summary>
        /// 是否会员抵扣
        /// </summary>
        public bool IsVipDeduction { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// LsPerform
        /// </summary>
        public int LsPerform { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Otherdept
        /// </summary>
        public int Otherdept { get; set; }

        /// <summary>
        /// 包装大小
        /// </summary>
        public int PackSize { get; set; }

        /// <summary>
        /// 实付成本
        /// </summary>
        public double PayCost { get; set; }

        /// <summary>
        /// 实付Counts
        /// </summary>
        public double PayCounts { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 处理单记录
        /// </summary>
        public List<ProcessSlipRecord> ProcessSlips { get; set; } = new List<ProcessSlipRecord>();

        /// <summary>
        /// 处方项目编号
        /// </summary>
        public int RecipeItemId { get; set; }

        /// <summary>
        /// 销售科室编号
        /// </summary>
        public int SaleDeptId { get; set; }

        /// <summary>
        /// 体检科室编号
        /// </summary>
        public int TjLocationID { get; set; }

        /// <summary>
        /// 总量
        /// </summary>
        public double Totality { get; set; }

        /// <summary>
        /// 会员抵扣数量
        /// </summary>
        public int VipDeductionCount { get; set; }
    }
}
