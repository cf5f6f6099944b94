namespace AlneDor.Model
{
    /// <summary>
    /// 计数状态
    /// </summary>
    public enum ECount
    {
        /// <summary>
        /// 是否Not
        /// </summary>
        IsNot = 0
    }
}
