using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目记录
    /// </summary>
    [Serializable]
    public class TjItemRecord : BaseModel
    {
        public string AbnormalTips { get; set; }

        public int CKMId { get; set; }

        public string Commentary { get; set; }

        public string CommonProblem { get; set; }

        public string DataType { get; set; }

        public string Describe { get; set; }

        public int DoctorId { get; set; }

        public string GroupItemCode { get; set; }

        public bool IsAbNormal { get; set; }

        public bool IsApproval { get; set; }

        public bool IsCharge { get; set; }

        public bool IsGroup { get; set; }

        public bool IsOver { get; set; }

        public bool IsSelected { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public string LastTjResult { get; set; }

        public int MzRegId { get; set; }

        public int OperId { get; set; }

        public DateTime OperTime { get; set; }

        public int OuRecipeDtlID { get; set; }

        public int PatID { get; set; }

        public string Properties { get; set; }

        public string QCReagentlot { get; set; }

        public int QCstandId { get; set; }

        public double ReferLow { get; set; }

        public string ReferLowT { get; set; }

        public double ReferTop { get; set; }

        public string ReferTopT { get; set; }

        public string ReferType { get; set; }

        public int SourceId { get; set; }

        public string TestIllustration { get; set; }

        public string TjCode { get; set; }

        public string TjItemCode { get; set; }

        public int TjLocationID { get; set; }

        public string TjResult { get; set; }

        public string TjResultCopy { get; set; }

        public string ZuHeCode { get; set; }

        public int SampleNum { get; set; }

        public bool SendStatus { get; set; }
    }
}
