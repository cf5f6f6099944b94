namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 门诊费用类别
    /// </summary>
    public enum EnumFeeMzId
    {
        /// <summary>
        /// 中药药品
        /// </summary>
        ChineseMedicine = 5400,
        /// <summary>
        /// 空
        /// </summary>
        Empty = 0,
        /// <summary>
        /// Examination
        /// </summary>
        Examination = 5540,
        /// <summary>
        /// 其他
        /// </summary>
        Other = 4,
        /// <summary>
        /// Threatment
        /// </summary>
        Threatment = 21,
        /// <summary>
        /// 西药药品
        /// </summary>
        WesternMedicine = 5521,
        /// <summary>
        /// 中药
        /// </summary>
        中药 = 7,
        /// <summary>
        /// 诊
        /// </summary>
        诊 = 8
    }
}
