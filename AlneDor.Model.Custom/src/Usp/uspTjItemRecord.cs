using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检项目记录
    /// </summary>
    [Serializable]
    public class uspTjItemRecord : BaseModel
    {
        public int CKMId { get; set; }
        public int DoctorID { get; set; }
        public string GroupItemCode { get; set; }
        public bool IsApproval { get; set; }
        public bool IsGroup { get; set; }
        public bool IsOver { get; set; }
        public string ItemCode { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public DateTime OperTime { get; set; }
        public int SampleNum { get; set; }
        public bool SendStatus { get; set; }
        public string TjResult { get; set; }
    }
}
