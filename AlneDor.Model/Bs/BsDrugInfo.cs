using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药品信息
    /// </summary>
    [Serializable]
    public class BsDrugInfo : BaseModel
    {
        /// <summary>
        /// DosageId
        /// </summary>
        public string DosageId { get; set; }
    }
}
