using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 基础表项
    /// </summary>
    [Serializable]
    public class GblBaseTableItem : BaseModel
    {
        /// <summary>
        /// 基础表
        /// </summary>
        public string BaseTable { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 上级
        /// </summary>
        public int ParentID { get; set; }
    }
}
