using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 质控检测记录
    /// </summary>
    [Serializable]
    public class QCDetection : BaseModel
    {
        public int CkmId { get; set; }

        public string TjItemCode { get; set; }

        public int QCstandId { get; set; }
    }
}
