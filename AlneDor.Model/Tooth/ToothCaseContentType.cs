using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 牙科病例内容类型
    /// </summary>
    [Serializable]
    public class ToothCaseContentType : BaseModel
    {
        public string Name { get; set; }

        /// <summary>
        /// 所属类别（病历短语界面按此列出内容类型）
        /// </summary>
        public string TypeName { get; set; }
    }
}
