using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 疾病
    /// </summary>
    [Serializable]
    public class BsDis : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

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
