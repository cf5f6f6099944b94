namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 治疗项目类别
    /// </summary>
    public enum EnumTreatGenre
    {
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 1,
        /// <summary>
        /// 检查
        /// </summary>
        Check = 3,
        /// <summary>
        /// 中药
        /// </summary>
        ChinaMedicine = 4,
        /// <summary>
        /// 西药
        /// </summary>
        Medicine = 5,
        /// <summary>
        /// 其它项目
        /// </summary>
        Chil = 7
    }
}
