using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病历部位
    /// </summary>
    [Serializable]
    public class RecordLocation : BaseModel
    {
        public int LocationId { get; set; }

        public string LocationDescribe { get; set; }
    }
}
