using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 质控检测记录
    /// </summary>
    [Serializable]
    public class uspQCDetection : BaseModel
    {
        public double CV { get; set; }
        public string GroupItemName { get; set; }
        public DateTime OpenTime { get; set; }
        public double QCstandardadd1 { get; set; }
        public double QCstandardadd2 { get; set; }
        public double QCstandardadd3 { get; set; }
        public double QCstandardremove1 { get; set; }
        public double QCstandardremove2 { get; set; }
        public double QCstandardremove3 { get; set; }
        public double SD { get; set; }
        public double Theaverage { get; set; }
        public int TjItemId { get; set; }
        public int TjItemRecordId { get; set; }
        public string TjResult { get; set; }
        public string TjResultName1 { get; set; }
        public string TjResultName2 { get; set; }
        public string TjResultName3 { get; set; }
    }
}
