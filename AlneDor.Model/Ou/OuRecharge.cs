using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊充值记录
    /// </summary>
    [Serializable]
    public class OuRecharge : BaseModel
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public double Balance { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Givenamount
        /// </summary>
        public double Givenamount { get; set; }

        /// <summary>
        /// Givenamounthis
        /// </summary>
        public double Givenamounthis { get; set; }

        /// <summary>
        /// Income
        /// </summary>
        public double Income { get; set; }

        /// <summary>
        /// 个人实付
        /// </summary>
        public double IndividualPay { get; set; }

        /// <summary>
        /// 个人Payhis
        /// </summary>
        public double IndividualPayhis { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoID { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegID { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperId { get; set; }

        /// <summary>
        /// 操作员时间
        /// </summary>
        public DateTime OperTime { get; set; }

        /// <summary>
        /// 操作员类型
        /// </summary>
        public int OperType { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        public int OperatorID { get; set; }

        /// <summary>
        /// 门诊RID
        /// </summary>
        public int OuRID { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatID { get; set; }

        /// <summary>
        /// 实付出
        /// </summary>
        public double PayOut { get; set; }

        /// <summary>
        /// 实付方式
        /// </summary>
        public int PayWay { get; set; }

        /// <summary>
        /// R日期
        /// </summary>
        public DateTime RDate { get; set; }

        /// <summary>
        /// R时间
        /// </summary>
        public DateTime RTime { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 会员卡编号
        /// </summary>
        public int VipCardID { get; set; }
    }
}
