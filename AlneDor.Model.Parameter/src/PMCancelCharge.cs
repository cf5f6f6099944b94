using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 取消收费参数
    /// </summary>
    [Serializable]
    public class PMCancelCharge
    {
        public OuInvoice OuInvoiceInfo { get; set; }

        public int CancelOperID { get; set; }

        public string CancelMemo { get; set; }

        public int HospitalID { get; set; }

        public int LocationID { get; set; }

        public bool RealTimeReduction { get; set; }
    }
}
