using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检项目结果信息
    /// </summary>
    [Serializable]
    public class TjItemResultInfo : BaseModel
    {
        public string DoctorName { get; set; }

        public bool IsCheckLocation { get; set; }

        public bool IsOver { get; set; }

        public string Suggestion { get; set; }

        public string Summary { get; set; }

        public DateTime SummaryOperTime { get; set; }

        public List<uspTjItemRecordResult> TJItemRecordResultInfo { get; set; }

        public string TjLocationName { get; set; }
    }
}
