using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药品通用名
    /// </summary>
    [Serializable]
    public class BsCommonName : BaseModel
    {
        /// <summary>
        /// 常用名称
        /// </summary>
        public string CommonName { get; set; }
    }
}
