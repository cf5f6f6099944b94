namespace AlneDor.Model
{
    /// <summary>
    /// 返回值
    /// </summary>
    public enum EReturnValue
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 1
    }
}
