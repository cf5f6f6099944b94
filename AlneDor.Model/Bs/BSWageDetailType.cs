using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 工资明细类型
    /// </summary>
    [Serializable]
    public class BSWageDetailType : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否扣款
        /// </summary>
        public bool IsDeduct { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
