using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 报表模板
    /// </summary>
    [Serializable]
    public class BsReportTemplate : BaseModel
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 模板类型
        /// </summary>
        public int TemplateType { get; set; }
    }
}
