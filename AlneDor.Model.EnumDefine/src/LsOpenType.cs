namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 模板、套餐的开放范围（LsOpenType 字段的值）
    /// </summary>
    public enum LsOpenType
    {
        /// <summary>
        /// 未选择
        /// </summary>
        None = 0,
        /// <summary>
        /// 个人
        /// </summary>
        Self = 1,
        /// <summary>
        /// 诊所
        /// </summary>
        ClinicalADMIN = 2,
        /// <summary>
        /// 公共
        /// </summary>
        ProjectADMIN = 3
    }
}
