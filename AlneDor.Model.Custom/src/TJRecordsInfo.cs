using System;
using System.Collections.Generic;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 体检记录信息
    /// </summary>
    [Serializable]
    public class TJRecordsInfo : BaseModel
    {
        public bool ProgressIsBusy { get; set; }

        public List<TjItemResultInfo> TJItemRecordResultList { get; set; }

        public uspTjTotalSummary TJTotalSummaryInfo { get; set; }
    }
}
