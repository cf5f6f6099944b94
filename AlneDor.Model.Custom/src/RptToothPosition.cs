using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 牙位报表
    /// </summary>
    [Serializable]
    public class RptToothPosition : BaseModel
    {
        public string Content { get; set; }

        public bool IsClearTooths { get; set; }

        public string Source { get; set; }

        public string ToothPositionLB { get; set; }

        public string ToothPositionLT { get; set; }

        public string ToothPositionRB { get; set; }

        public string ToothPositionRT { get; set; }
    }
}
