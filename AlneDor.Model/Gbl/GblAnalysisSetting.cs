using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 分析设置
    /// </summary>
    [Serializable]
    public class GblAnalysisSetting : BaseModel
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
        /// 诊所
        /// </summary>
        public int LocationID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 上级
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 存储过程名称
        /// </summary>
        public string ProcName { get; set; }
    }
}
