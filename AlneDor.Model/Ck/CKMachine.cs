using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检验仪器
    /// </summary>
    [Serializable]
    public class CKMachine : BaseModel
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
        /// 排序
        /// </summary>
        public int OrderBy { get; set; }
    }
}
