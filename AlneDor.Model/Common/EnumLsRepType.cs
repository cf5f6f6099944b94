namespace AlneDor.Model
{
    /// <summary>
    /// 处方类型
    /// </summary>
    public enum EnumLsRepType
    {
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 1,
        /// <summary>
        /// 理疗
        /// </summary>
        Physiotherapy = 2,
        /// <summary>
        /// 体检
        /// </summary>
        Unit = 3,
        /// <summary>
        /// 中药
        /// </summary>
        ChineseHerb = 4,
        /// <summary>
        /// 中药
        /// </summary>
        中药 = 4,
        /// <summary>
        /// 西药
        /// </summary>
        WesternHerb = 5,
        /// <summary>
        /// 西药
        /// </summary>
        西药 = 5,
        /// <summary>
        /// 其它
        /// </summary>
        Other = 7,
        /// <summary>
        /// 营养药
        /// </summary>
        NutrientHerb = 8
    }
}
