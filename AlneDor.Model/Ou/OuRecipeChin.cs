using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 门诊中药处方附加信息
    /// </summary>
    [Serializable]
    public class OuRecipeChin : BaseModel
    {
        /// <summary>
        /// 后水量
        /// </summary>
        public string AfterWater { get; set; }

        /// <summary>
        /// 前水量
        /// </summary>
        public string BeforeWater { get; set; }

        /// <summary>
        /// 煎法分
        /// </summary>
        public string CookMinute { get; set; }

        /// <summary>
        /// 煎药号
        /// </summary>
        public int DecoctNum { get; set; }

        /// <summary>
        /// 频次编号
        /// </summary>
        public int FrequencyId { get; set; }

        /// <summary>
        /// 煎法自
        /// </summary>
        public int LsCookSelf { get; set; }

        /// <summary>
        /// 火候
        /// </summary>
        public int LsFire { get; set; }

        /// <summary>
        /// 处方编号
        /// </summary>
        public int RecipeId { get; set; }

        /// <summary>
        /// 处方号
        /// </summary>
        public string RecipeNum { get; set; }

        /// <summary>
        /// 用法编号
        /// </summary>
        public int UsageId { get; set; }
    }
}
