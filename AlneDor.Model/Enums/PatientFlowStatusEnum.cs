namespace AlneDor.Model
{
    /// <summary>
    /// 病人就诊流程状态
    /// </summary>
    public enum PatientFlowStatusEnum
    {
        /// <summary>
        /// 停诊
        /// </summary>
        停诊 = 5
    }
}
