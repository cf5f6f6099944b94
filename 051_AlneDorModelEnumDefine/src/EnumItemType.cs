namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 项目类型
    /// </summary>
    public enum EnumItemType
    {
        /// <summary>
        /// 治疗
        /// </summary>
        治疗 = 1,
        /// <summary>
        /// 检查
        /// </summary>
        检查 = 3,
        /// <summary>
        /// 草药
        /// </summary>
        草药 = 4,
        /// <summary>
        /// 西药
        /// </summary>
        西药 = 5,
        /// <summary>
        /// 其它
        /// </summary>
        其它 = 7,
        /// <summary>
        /// 营养片剂
        /// </summary>
        营养片剂 = 8
    }
}
