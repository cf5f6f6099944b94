using System;
using System.Linq.Expressions;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 单据查询参数
    /// </summary>
    [Serializable]
    public class PMDocumentQuery
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public int DoctorId { get; set; }

        public string PatName { get; set; }

        public int OperId { get; set; }

        public int LocationID { get; set; }

        public int PayWay { get; set; }

        public string InvoNo { get; set; }

        public string HospNo { get; set; }

        public int PatientId { get; set; }

        public int VisitId { get; set; }

        [field: NonSerialized]
        public Expression<Func<UspOuInvoiceList, bool>> expressions { get; set; }
    }
}
