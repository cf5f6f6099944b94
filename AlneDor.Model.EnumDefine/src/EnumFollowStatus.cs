namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 随访状态
    /// </summary>
    public enum EnumFollowStatus
    {
        /// <summary>
        /// 预约
        /// </summary>
        Appointment = 1,
        /// <summary>
        /// Backfeed
        /// </summary>
        Backfeed = 2,
        /// <summary>
        /// 所有回访
        /// </summary>
        所有回访 = 3
    }
}
