using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 欠费发票查询参数
    /// </summary>
    [Serializable]
    public class PMArrearageInvoice
    {
        public int Patid { get; set; }

        public string PatientName { get; set; }

        public int LocationId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
