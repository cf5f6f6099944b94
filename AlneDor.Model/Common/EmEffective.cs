namespace AlneDor.Model
{
    /// <summary>
    /// 是否有效
    /// </summary>
    public enum EmEffective
    {
        /// <summary>
        /// Effective
        /// </summary>
        Effective = 1,
        /// <summary>
        /// Ineffective
        /// </summary>
        Ineffective = 2
    }
}
