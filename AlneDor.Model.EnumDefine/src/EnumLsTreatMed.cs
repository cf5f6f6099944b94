namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 医疗分类
    /// </summary>
    public enum EnumLsTreatMed
    {
        /// <summary>
        /// Stored as codes starting at 1.
        /// </summary>
        医疗成本 =1,
        药品 = 2
    }
}
