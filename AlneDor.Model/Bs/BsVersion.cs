using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 版本
    /// </summary>
    [Serializable]
    public class BsVersion : BaseModel
    {
        /// <summary>
        /// CurrentVersionNum
        /// </summary>
        public int CurrentVersionNum { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
