namespace AlneDor.Model
{
    /// <summary>
    /// 状态
    /// </summary>
    public enum EmStatus
    {
        /// <summary>
        /// Enable
        /// </summary>
        Enable = 1
    }
}
