using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病历模板
    /// </summary>
    [Serializable]
    public class EmrTemplate : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 号码
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// 上级编号
        /// </summary>
        public int ParentId { get; set; }
    }
}
