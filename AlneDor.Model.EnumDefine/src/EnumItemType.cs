namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 项目类型（值为开方页签的序号）
    /// </summary>
    public enum EnumItemType
    {
        /// <summary>
        /// 治疗
        /// </summary>
        治疗 = 3,
        /// <summary>
        /// 检查
        /// </summary>
        检查 = 2,
        /// <summary>
        /// 草药
        /// </summary>
        草药 = 1,
        /// <summary>
        /// 西药
        /// </summary>
        西药 = 0,
        /// <summary>
        /// 其它
        /// </summary>
        其它 = 4,
        /// <summary>
        /// 营养片剂
        /// </summary>
        营养片剂 = 5
    }
}
