using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 中药处方模板
    /// </summary>
    [Serializable]
    public class MedicineChineseRecipe : BaseModel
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
        /// 是否自煎
        /// </summary>
        public int LsCookSelf { get; set; }

        /// <summary>
        /// 火候
        /// </summary>
        public int LsFire { get; set; }

        /// <summary>
        /// 用法编号
        /// </summary>
        public int UsageId { get; set; }

        /// <summary>
        /// 所属处方模板
        /// </summary>
        public int TmpRecipeEmrID { get; set; }
    }
}
