using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科X光片
    /// </summary>
    [Serializable]
    public class ToothXRay : BaseModel
    {
        public string CheckCTXRay { get; set; }

        public int DiagnoseID { get; set; }

        public int Id { get; set; }

        public string P1 { get; set; }

        public string P2 { get; set; }

        public string P3 { get; set; }

        public string P4 { get; set; }

        public int PatId { get; set; }

        public int QueueId { get; set; }

        public int RecordId { get; set; }

        public int TreatmentId { get; set; }

        public int CaseID { get; set; }
    }
}
