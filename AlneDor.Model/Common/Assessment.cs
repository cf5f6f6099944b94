using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 评估项目
    /// </summary>
    [Serializable]
    public class Assessment : BaseModel
    {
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
