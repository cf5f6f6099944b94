using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 沟通模板
    /// </summary>
    [Serializable]
    public class BsLinkUp : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public int IsActive { get; set; }

        /// <summary>
        /// 操作员类型
        /// </summary>
        public int LsOperType { get; set; }
    }
}
