using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 生产厂家
    /// </summary>
    [Serializable]
    public class BsManufacturer : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 拼音码
        /// </summary>
        public string PyCode { get; set; }

        /// <summary>
        /// 五笔码
        /// </summary>
        public string WbCode { get; set; }
    }
}
