using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 处方限制
    /// </summary>
    [Serializable]
    public class BsRecipeLimit : BaseModel
    {
        /// <summary>
        /// 项目
        /// </summary>
        public int ItemId { get; set; }

        /// <summary>
        /// 限制内容
        /// </summary>
        public string LimitContent { get; set; }

        /// <summary>
        /// 限制名称
        /// </summary>
        public string LimitName { get; set; }

        /// <summary>
        /// 限制类型
        /// </summary>
        public int LimitType { get; set; }
    }
}
