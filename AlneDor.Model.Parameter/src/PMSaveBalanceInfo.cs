using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 保存结算信息参数
    /// </summary>
    [Serializable]
    public class PMSaveBalanceInfo
    {
        public uspHisOuPatientQry currentPatient { get; set; }

        public uspHisOuPatientQry CurrentPatient { get; set; }

        public int LocationId { get; set; }

        public int InvoiceId { get; set; }

        public double VipScoreToMoney { get; set; }

        public OuInvoice ouinvoice { get; set; }

        public OuInvoice OuInvoice { get; set; }

        public OuHosInfo ouhos { get; set; }

        public OuRecharge ourecharge { get; set; }

        public OuAdvancecharge ouAdvancecharge { get; set; }

        public VipCard vipCardInfo { get; set; }

        public PMTreatmentPlan treatmentPlan { get; set; }

        public bool NextSchedule { get; set; }

        public List<OuInvoiceDtl> lstOuInvoiceDtl { get; set; }

        public List<OuInvoiceDtl> OuInvoiceDtlList { get; set; }

        public List<OuInvoicePay> lstOuInvoicePay { get; set; }

        public List<OuInvoicePay> lstAdvanceChargePay { get; set; }

        public List<OuInvoiceInvItemSum> lstOuInvoiceInvItemSum { get; set; }

        public List<uspOuInvoiceInvItemGoupSumQry> lstAssortmentSum { get; set; }

        public List<uspOuInvoiceInvItemGoupSumQry> AssortmentSumList { get; set; }

        public List<OuRecipeDtl> lstOuRecipeDtl { get; set; }

        public List<BsPatient> lstBsPatientSave { get; set; }

        public List<VipIntegral> lstVipIntegralSave { get; set; }

        public List<VipReckoningCharge> lstVipReckoningCharge { get; set; }

        /// <summary>
        /// 浅复制
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
