using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊发票
    /// </summary>
    [Serializable]
    public class OuInvoice : BaseModel
    {
        /// <summary>
        /// 账户金额
        /// </summary>
        public double AccountAmount { get; set; }

        /// <summary>
        /// 账户RenDone
        /// </summary>
        public double AccountRenDone { get; set; }

        /// <summary>
        /// 添加费用
        /// </summary>
        public double AddFee { get; set; }

        /// <summary>
        /// 金额实付
        /// </summary>
        public double AmountPay { get; set; }

        /// <summary>
        /// 欠费类型编号
        /// </summary>
        public int ArrearsTypeId { get; set; }

        /// <summary>
        /// Beprice
        /// </summary>
        public double Beprice { get; set; }

        /// <summary>
        /// 作废备注
        /// </summary>
        public string CancelMemo { get; set; }

        /// <summary>
        /// 作废操作员编号
        /// </summary>
        public int CancelOperId { get; set; }

        /// <summary>
        /// 作废操作员时间
        /// </summary>
        public DateTime CancelOperTime { get; set; }

        /// <summary>
        /// 检查时间
        /// </summary>
        public DateTime CheckTime { get; set; }

        /// <summary>
        /// 当前欠费
        /// </summary>
        public double CurrentArrears { get; set; }

        /// <summary>
        /// 当前实付
        /// </summary>
        public double CurrentPay { get; set; }

        /// <summary>
        /// DJ挂号编号
        /// </summary>
        public string DJRegid { get; set; }

        /// <summary>
        /// 优惠号
        /// </summary>
        public double DiscountNum { get; set; }

        /// <summary>
        /// 医生编号
        /// </summary>
        public int DoctorId { get; set; }

        /// <summary>
        /// FactGet
        /// </summary>
        public double FactGet { get; set; }

        /// <summary>
        /// 主机名称
        /// </summary>
        public string HOSTName { get; set; }

        /// <summary>
        /// 隐藏操作员编号
        /// </summary>
        public int HideOperID { get; set; }

        /// <summary>
        /// 隐藏操作员时间
        /// </summary>
        public DateTime HideOperTime { get; set; }

        /// <summary>
        /// 医院编号
        /// </summary>
        public int HospitalId { get; set; }

        /// <summary>
        /// Insurance
        /// </summary>
        public int Insurance { get; set; }

        /// <summary>
        /// 发票日期
        /// </summary>
        public DateTime InvoDate { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public int InvoId { get; set; }

        /// <summary>
        /// 发票号
        /// </summary>
        public string InvoNo { get; set; }

        /// <summary>
        /// 退费时所退的原收费单
        /// </summary>
        public int InvoLastId { get; set; }

        /// <summary>
        /// 发票状态
        /// </summary>
        public int InvoStatus { get; set; }

        /// <summary>
        /// 发票时间
        /// </summary>
        public DateTime InvoTime { get; set; }

        /// <summary>
        /// 发票编号
        /// </summary>
        public string InvoiceId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否作废
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHide { get; set; }

        /// <summary>
        /// 是否打印发票
        /// </summary>
        public bool IsPrintInvoice { get; set; }

        /// <summary>
        /// 是否记账
        /// </summary>
        public bool IsTally { get; set; }

        /// <summary>
        /// 是否Verify
        /// </summary>
        public bool IsVerify { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// 病历金额
        /// </summary>
        public double MedicalAmount { get; set; }

        /// <summary>
        /// 门诊挂号编号
        /// </summary>
        public int MzRegId { get; set; }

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
        /// 患者类型编号
        /// </summary>
        public int PatTypeId { get; set; }

        /// <summary>
        /// 患者编号
        /// </summary>
        public int PatientId { get; set; }

        /// <summary>
        /// 实付自
        /// </summary>
        public double PaySelf { get; set; }

        /// <summary>
        /// Prepay号
        /// </summary>
        public double PrepayNum { get; set; }

        /// <summary>
        /// 上次欠费
        /// </summary>
        public double PreviousArrears { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// Scale编号
        /// </summary>
        public int ScaleID { get; set; }

        /// <summary>
        /// 记账作废操作员编号
        /// </summary>
        public int TallyCancelOperId { get; set; }

        /// <summary>
        /// 记账号
        /// </summary>
        public string TallyNo { get; set; }

        /// <summary>
        /// 会员卡编号
        /// </summary>
        public int VipCardID { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string VipCode { get; set; }

        /// <summary>
        /// 就诊编号
        /// </summary>
        public int VisitId { get; set; }

        /// <summary>
        /// 医保门诊挂号编号
        /// </summary>
        public string YBMzRegid { get; set; }
    }
}
