using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病人类型
    /// </summary>
    [Serializable]
    public class BsPatType : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 记账类型
        /// </summary>
        public int TallyTypeId { get; set; }
    }
}
