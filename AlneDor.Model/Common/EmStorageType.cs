namespace AlneDor.Model
{
    /// <summary>
    /// 入库类型
    /// </summary>
    public enum EmStorageType
    {
        /// <summary>
        /// 检查出
        /// </summary>
        CheckOut = 1,
        /// <summary>
        /// 号
        /// </summary>
        No = 2,
        /// <summary>
        /// Yes
        /// </summary>
        Yes = 3
    }
}
