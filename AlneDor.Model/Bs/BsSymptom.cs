using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 症状
    /// </summary>
    [Serializable]
    public class BsSymptom : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
