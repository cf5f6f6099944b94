namespace AlneDor.Model
{
    /// <summary>
    /// 预约病人状态
    /// </summary>
    public enum BookedPatientStatusEnum
    {
        /// <summary>
        /// 超时
        /// </summary>
        OutOfTime = 2
    }
}
