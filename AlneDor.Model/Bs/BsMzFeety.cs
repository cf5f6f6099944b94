using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊费用类别
    /// </summary>
    [Serializable]
    public class BsMzFeety : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 发票项目
        /// </summary>
        public int InvItemId { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 是否有效护士医生
        /// </summary>
        public bool IsActiveNurseDoctor { get; set; }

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
