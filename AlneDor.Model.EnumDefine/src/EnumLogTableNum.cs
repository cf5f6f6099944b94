namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 日志表编号
    /// </summary>
    public enum EnumLogTableNum
    {
        /// <summary>
        /// 治疗计划
        /// </summary>
        TreatmentPlan = 1
    }
}
