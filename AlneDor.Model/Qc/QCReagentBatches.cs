using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 质控试剂批号
    /// </summary>
    [Serializable]
    public class QCReagentBatches : BaseModel
    {
        public int CKMId { get; set; }

        public DateTime DueTime { get; set; }

        public int QCNum { get; set; }

        public string QCReagentlot { get; set; }

        public string QCReagentName { get; set; }

        public int QCstandId { get; set; }
    }
}
