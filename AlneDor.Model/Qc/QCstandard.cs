using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 质控标准
    /// </summary>
    [Serializable]
    public class QCstandard : BaseModel
    {
        public int CKMId { get; set; }

        public string QCCode { get; set; }

        public string QCName { get; set; }
    }
}
