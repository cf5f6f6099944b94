using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 诊疗处理过程
    /// </summary>
    [Serializable]
    public class DiseProcess : BaseModel
    {
        /// <summary>
        /// Doctordvs编号
        /// </summary>
        public int DoctordvsId { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int ItemType { get; set; }

        /// <summary>
        /// Process编号
        /// </summary>
        public int ProcessId { get; set; }

        /// <summary>
        /// Process名称
        /// </summary>
        public string ProcessName { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        public int RecipeId { get; set; }
    }
}
