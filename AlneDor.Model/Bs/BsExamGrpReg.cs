using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检查组合登记
    /// </summary>
    [Serializable]
    public class BsExamGrpReg : BaseModel
    {
        /// <summary>
        /// 检查组
        /// </summary>
        public string ExamGroup { get; set; }

        /// <summary>
        /// 就诊
        /// </summary>
        public int hosId { get; set; }

        /// <summary>
        /// 是否使用
        /// </summary>
        public bool isUse { get; set; }

        /// <summary>
        /// 项目必检
        /// </summary>
        public string ItemRequired { get; set; }
    }
}
