using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 剂型
    /// </summary>
    [Serializable]
    public class BsDrugForm : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
