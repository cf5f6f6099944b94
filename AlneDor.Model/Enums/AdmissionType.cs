namespace AlneDor.Model
{
    /// <summary>
    /// 病人就诊类型
    /// </summary>
    public enum AdmissionType
    {
        /// <summary>
        /// 门诊病人
        /// </summary>
        FPATIENT = 116
    }
}
